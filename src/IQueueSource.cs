#region Using Directives

using System.Collections.Generic;

#endregion

namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// This interface returns a collection of batch jobs from the
	/// queue or writes a collection of jobs to the queue.
	/// </summary>
	public interface IQueueSource
	{
		/// <summary>
		/// Write the job list to the queue.
		/// </summary>
		/// <param name="jobs">The list of jobs to write to disk.</param>
		void Write(IList<BatchJob> jobs);

		/// <summary>
		/// Read the batch jobs from the queue, if the queue exists. If
		/// the queue does not exist, an empty list should be returned.
		/// </summary>
		/// <returns>
		/// A list of batch jobs or an empty list if the queue is empty
		/// or does not exist.
		/// </returns>
		IList<BatchJob> Read();
	}
}
