using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Define the Brimerel MS type
	/// </summary>
	[Flags()]
	public enum	BrimerelMSType : long
	{
		/// <summary>
		/// None MS type
		/// </summary>
		None = 0,
		/// <summary>
		/// GC/MS
		/// </summary>
		GcMs = 1L << 0,
		/// <summary>
		/// LC/MS
		/// </summary>
		LcMs = 1L << 1
		
	};
}
