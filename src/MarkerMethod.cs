namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// These are the marker packing methods supported by the batching system.
	/// </summary>
	public enum MarkerMethod
	{
		/// <summary>
		/// No packing
		/// </summary>
		None = 0,

		/// <summary>
		/// Medium packing
		/// </summary>
		Med = 1,

		/// <summary>
		/// Automatic packing
		/// </summary>
		Auto = 2,

		/// <summary>
		/// Dynamic packing
		/// </summary>
		Lay = 3,

		/// <summary>
		/// To Stay
		/// </summary>
		Anst = 4
	}
}
