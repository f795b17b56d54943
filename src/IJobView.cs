using System;

namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// This interface specifies the view of the batching job.
	/// </summary>
	public interface IJobView
	{
		/// <summary>
		/// This event is called when the view detects the job is to be added.
		/// </summary>
		event EventHandler JobAdded;

		/// <summary>
		/// The name of the batch table to use for batching.
		/// </summary>
		string BatchTable { get; set; }

		/// <summary>
		/// Determines whether the marker is to be cut.
		/// </summary>
		bool Cut { get; set; }

		/// <summary>
		/// The name of the cutter to which the marker is sent for
		/// cutting.
		/// </summary>
		string Cutfile { get; set; }

		/// <summary>
		/// The name of the marker. We call this Marker instead of
		/// Markername because the "name" is usually the file path of
		/// of the marker.
		/// </summary>
		string Marker { get; set; }

		/// <summary>
		/// The method of packing to use.
		/// </summary>
		MarkerMethod Method { get; set; }

		/// <summary>
		/// The number of markers to be cut. Note that a value may appear
		/// in the Marker, such as 4PRLTH, which indicates that four
		/// plies in the lengthwise direction should be cut.
		/// </summary>
		double Number { get; set; }

		/// <summary>
		/// The name of the order, such as 10050. If this name does not
		/// exist in the AccuMark Style module, add is not called, and the
		/// batch job is not added to the queue. Null is allowed to facilitate
		/// marker queue processing where the order number is not required.
		/// </summary>
		string Order { get; set; }

		/// <summary>
		/// Determines whether the pieces of the marker are plotted.
		/// </summary>
		bool Plot { get; set; }

		/// <summary>
		/// The numeric priority (0-9) of the batching job, where a higher
		/// numeric value indicates a higher priority.
		/// </summary>
		int Priority { get; set; }

		/// <summary>
		/// The status of the batching job.
		/// </summary>
		BatchStatus Status { get; set; }
	}
}
