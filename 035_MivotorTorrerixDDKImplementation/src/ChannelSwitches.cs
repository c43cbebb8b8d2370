namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Attribute categories of the switches a channel reports in the symbol table. They lie in the channel range
	/// of the general attribute categories (0x0110 to 0x011F), after the generic type (0x0110).
	/// </summary>
	internal enum ChannelSwitches : short
	{
		NeedsIntegration = 0x0111,
	}
}
