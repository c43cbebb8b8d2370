namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A single tube of a rack layout, as returned by ITubesGroup.AddSingleTube.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ITube
	{
	}
}
