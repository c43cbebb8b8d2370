namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Message identifiers.
	/// </summary>
	internal static class MessageId
	{
		/// <summary>
		/// This value exceeds int.MaxValue, so it only fits an unsigned type.
		/// </summary>
		internal const uint SampleAborted = 3241148434u;
	}
}
