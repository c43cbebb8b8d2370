namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Handler to receive a FIFO element.
	/// </summary>
	/// <param name="e">The FIFO element arguments</param>
	public delegate void FifoElementHandler( FifoElementArgs e );
}
