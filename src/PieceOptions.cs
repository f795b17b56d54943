namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// How pieces are to be processed for batching.
	/// </summary>
	public enum PieceOptions
	{
		/// <summary>
		/// Obey piece instructions.
		/// </summary>
		Apply = 0,

		/// <summary>
		/// Disobey piece instructions.
		/// </summary>
		Ignore = 1,

		/// <summary>
		/// As ordered in the marker.
		/// </summary>
		AsOrdered = 2,

		/// <summary>
		/// Engineered for size 1
		/// </summary>
		EngOne = 3,

		/// <summary>
		/// Engineered for size 2
		/// </summary>
		EngTwo = 4,

		/// <summary>
		/// Engineered for size 3
		/// </summary>
		EngThree = 5,

		/// <summary>
		/// Engineered for all sizes.
		/// </summary>
		AllEng = 6
	}
}
