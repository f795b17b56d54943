namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// The placement strategy for a batch table.
	/// </summary>
	public enum PlacementStrategy
	{
		/// <summary>
		/// Minimize the length of the marker.
		/// </summary>
		Length = 0,

		/// <summary>
		/// Maximize ampunt placed in a specified area.
		/// </summary>
		Area = 1
	}
}
