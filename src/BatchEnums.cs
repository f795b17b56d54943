using System;

namespace Talnonex.AccuMark.Batch
{
    /// <summary>
    /// The individual options for what a batch should do.
    /// </summary>
    [Flags]
    public enum BatchOptions
    {
        /// <summary>
        /// Do not submit the plot into the plotting queue
        /// </summary>
        DoNotSubmitPlotDataToPlotter = 0x0001,
        /// <summary>
        /// Deletes the cut data file from the cutfiles directory after export
        /// </summary>
        DeleteCutDataAfterExport = 0x0002,
        /// <summary>
        /// Deletes the marker after the plot has plotted
        /// </summary>
        DeleteMarkerAfterPlot = 0x0004,
        /// <summary>
        /// Saves the plot to the storage area
        /// </summary>
        SavePlotFile = 0x0008,
        /// <summary>
        /// Requires the user to manually approve the markers
        /// </summary>
        ManualApprovalOfMarkers = 0x0010,
        /// <summary>
        /// Verifies the marker status before marker creation
        /// </summary>
        VerifyMarkerStatusBeforeOrderProcess = 0x0020,
        /// <summary>
        /// Pack the marker to try and save fabric
        /// </summary>
        PackMadeMarkers = 0x0040,
        /// <summary>
        /// Option to manually approve the packings
        /// </summary>
        ManuallyApprovePackedMarkers = 0x0080,
        /// <summary>
        /// Generate the marker report immediately after marker generation
        /// </summary>
        AutomaticallyGenerateMarkerReports = 0x0100,
        /// <summary>
        /// Automatially print the marker after marker generation
        /// </summary>
        PrintMarker = 0x0200
    }

    /// <summary>
    /// The statuses that queue files can be in
    /// </summary>
    public enum BatchStatus
    {
        /// <summary>
        /// Queued is the fallback for any unrecognised status text read from the queue file.
        /// </summary>
        Queued,
        OrderLoadFailed,
        OrderLoad,
        MarkerPending,
        Paused,
        Stopped
    }
}
