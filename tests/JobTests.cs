/*
 * Checks that JobFactory copies an IJobView into a BatchJob and rejects bad priorities. Also
 * checks that a BatchJob's control methods set Status and Priority and raise their change events
 * only when the value actually changes.
 */
using System;
using Xunit;

namespace Talnonex.AccuMark.Batch.Tests
{
   public class JobTests
   {
      /// <summary>
      /// A property bag in the form's place; JobAdded accepts and drops handlers.
      /// </summary>
      private class JobView : IJobView
      {
         public event EventHandler JobAdded { add { } remove { } }
         public string BatchTable { get; set; }
         public bool Cut { get; set; }
         public string Cutfile { get; set; }
         public string Marker { get; set; }
         public MarkerMethod Method { get; set; }
         public double Number { get; set; }
         public string Order { get; set; }
         public bool Plot { get; set; }
         public int Priority { get; set; }
         public BatchStatus Status { get; set; }
      }

      [Fact]
      public void CreateNewJobTakesTheViewsValues()
      {
         JobView view = new JobView
         {
            BatchTable = "shirts", Cut = true, Cutfile = "CUT1", Marker = "SHIRT-M",
            Method = MarkerMethod.Auto, Number = 3, Order = "10050", Plot = true, Priority = 7,
            Status = BatchStatus.MarkerPending
         };

         // Each of the ten view values must reach the job unchanged, including Status.
         BatchJob job = new JobFactory(view).CreateNewJob();

         Assert.Equal("shirts", job.BatchTable);
         Assert.True(job.Cut);
         Assert.Equal("CUT1", job.Cutfile);
         Assert.Equal("SHIRT-M", job.Marker);
         Assert.Equal(MarkerMethod.Auto, job.Method);
         Assert.Equal(3, job.Number);
         Assert.Equal("10050", job.Order);
         Assert.True(job.Plot);
         Assert.Equal(7, job.Priority);
         Assert.Equal(BatchStatus.MarkerPending, job.Status);
      }

      [Fact]
      public void CreateNewJobRejectsAPriorityOutsideOneToNine()
      {
         // Priority 0 and priority 10 each make CreateNewJob throw ArgumentException.
         Assert.Throws<ArgumentException>(() => new JobFactory(new JobView { Priority = 0 }).CreateNewJob());
         Assert.Throws<ArgumentException>(() => new JobFactory(new JobView { Priority = 10 }).CreateNewJob());
      }

      [Fact]
      public void ControlsSetTheStatusAndRushMovesTowardOneRaisingOnlyOnRealChanges()
      {
         BatchJob job = new BatchJob { Priority = 2, Status = BatchStatus.MarkerPending };
         int statusChanges = 0, priorityChanges = 0;
         job.StatusChanged += (s, e) => statusChanges++;
         job.PriorityChanged += (s, e) => priorityChanges++;

         // The second Pause leaves Status at Paused and raises nothing. So Pause, Pause, Stop and
         // Process give three StatusChanged calls, not four.
         job.Pause();
         job.Pause();
         Assert.Equal(BatchStatus.Paused, job.Status);
         job.Stop();
         Assert.Equal(BatchStatus.Stopped, job.Status);
         job.Process();
         Assert.Equal(BatchStatus.Queued, job.Status);
         Assert.Equal(3, statusChanges);

         // The first Rush takes priority 2 to 1. The second finds it already at 1 and raises no
         // PriorityChanged.
         job.Rush();
         job.Rush();
         Assert.Equal(1, job.Priority);
         Assert.Equal(1, priorityChanges);
      }
   }
}
