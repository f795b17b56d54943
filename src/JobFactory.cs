/*
 * Builds a new BatchJob from the current values of an IJobView.
 */
using System.Diagnostics;
using System.Linq;

namespace Talnonex.AccuMark.Batch
{
  public class JobFactory
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IJobView view;

    public JobFactory(IJobView view)
    {
      this.view = view;
    }

    /// <summary>
    /// Properties are set in the listed order, so an out-of-range view Priority throws and no job
    /// is returned. No handlers are attached yet, so setting Priority and Status raises no events.
    /// </summary>
    public BatchJob CreateNewJob()
    {
      return new BatchJob
      {
        BatchTable = view.BatchTable,
        Cut = view.Cut,
        Cutfile = view.Cutfile,
        Marker = view.Marker,
        Method = view.Method,
        Number = view.Number,
        Order = view.Order,
        Plot = view.Plot,
        Priority = view.Priority,
        Status = view.Status,
      };
    }
  }
}
