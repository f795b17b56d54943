#region Using Directives

using System.Collections.Generic;

#endregion

namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// The queue view holds the batch queue. The queue is a collection
	/// of work orders. Of those, one item is submitted to the Work
	/// module. Work orders can be added to the queue, removed, resubmitted,
	/// etc.
	/// </summary>
	public interface IQueueView
	{
		/// <summary>
		/// The collection of items displayed by the queue view. These items
		/// consist of work orders.
		/// </summary>
		IList<BatchJob> Items { set; }
	}
}
