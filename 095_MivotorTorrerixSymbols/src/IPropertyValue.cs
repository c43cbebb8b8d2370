namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Point of a device that can be exported. Value is pupulated into Chromeleon instrument
	/// method after device preflight. Type information might be changed 	by device driver
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IPropertyValue
	{
		/// <summary>
		/// Property, which provides values
		/// </summary>
		IProperty Property { get; }
	}
}
