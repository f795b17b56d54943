using System;

namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// This is the interface for the view of a batch table.
	/// </summary>
	public interface IBatchTableView
	{
		/// <summary>
		/// This event is called when a new batch table is created.
		/// </summary>
		event EventHandler BatchTableAdded;

		/// <summary>
		/// An optional annotation to be added to each layout.
		/// </summary>
		string Annotation { get; set; }

		/// <summary>
		/// The character size for the annotations.
		/// </summary>
		double CharacterSize { get; set; }

		/// <summary>
		/// Determines whether the marker is cut at the end of batching.
		/// </summary>
		bool Cut { get; set; }

		/// <summary>
		/// The cutter to which is sent the marker at the end of batching.
		/// </summary>
		string Cutter { get; set; }

		/// <summary>
		/// The export folder for hot folder data.
		/// </summary>
		string ExportFolder { get; set; }

		/// <summary>
		/// Determines whether to group plots of the same sizes.
		/// </summary>
		bool GroupPlots { get; set; }

		/// <summary>
		/// The name of the marker plot that the job should write to disk.
		/// </summary>
		string MarkerPlot { get; set; }

		/// <summary>
		/// The method for placing pieces.
		/// </summary>
		MarkerMethod Method { get; set; }

		/// <summary>
		/// The number of minutes allocated for packing the batch.
		/// </summary>
		double MinutesToPack { get; set; }

		/// <summary>
		/// The batching options, such as whether to add an annotation
		/// </summary>
		BatchOptions Options { get; set; }

		/// <summary>
		/// How the pieces should be plotted: Apply or Ignore markers.
		/// </summary>
		PieceOptions PieceOptions { get; set; }

		/// <summary>
		/// The objective for placing pieces: minimize the length of the
		/// marker or maximize the number of pieces in a specified area.
		/// </summary>
		PlacementStrategy Placement { get; set; }

		/// <summary>
		/// Determines whether the job should be plotted or not.
		/// </summary>
		bool Plot { get; set; }

		/// <summary>
		/// The numeric priority for the marker (0-9), where the higher
		/// the numberic value, the higher the priority.
		/// </summary>
		int Priority { get; set; }

		/// <summary>
		/// The number of plies to be cut of the entire marker.
		/// </summary>
		int Quantity { get; set; }

		/// <summary>
		/// The AccuMark Work module queue that receives the marker.
		/// </summary>
		string QueueName { get; set; }

		/// <summary>
		/// The storage area (a folder on disk) to which marker layouts
		/// should be stored by the Work module.
		/// </summary>
		StorageArea StorageArea { get; set; }

		/// <summary>
		/// The time interval for packing marker layouts.
		/// </summary>
		TimeIntervals TimeInterval { get; set; }

		/// <summary>
		/// The amount of time (in the run module) for packing the batch.
		/// </summary>
		double TimeLimit { get; set; }
	}
}
