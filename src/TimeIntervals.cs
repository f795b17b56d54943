namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// The time intervals by which to measure packing time.
	/// </summary>
	public enum TimeIntervals
	{
		/// <summary>
		/// Time is measured in hours.
		/// </summary>
		Hours = 0,

		/// <summary>
		/// Time is measured in minutes.
		/// </summary>
		Minutes = 1,

		/// <summary>
		/// Time is measured in nimutes per piece.
		/// </summary>
		MinutesPerPiece = 2,

		/// <summary>
		/// Time is measured in seconds per piece.
		/// </summary>
		SecondsPerPiece = 3
	}
}
