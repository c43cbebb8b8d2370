namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Point of a device that can be exported. Value is pupulated into Chromeleon instrument
	/// method after device preflight. Type information might be changed 	by device driver
	/// </summary>
    [System.CLSCompliant(true)]
    public interface IIntPropertyValue : IPropertyValue
	{
		/// <summary>
		/// Value of a property
		/// </summary>
		int? Value { get; }

	}
}
