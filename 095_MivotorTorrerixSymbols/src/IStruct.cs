using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Struct is a symbol for creating a symbol set on the fly. Its properties
	/// may be used to populate a symbol provided to an workflow component.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IStruct : ISymbol
	{
		/// <summary>
		/// Same factory methods as IDevice, but the properties are placed under this struct.
		/// </summary>
		IIntProperty CreateProperty	( string name, string helpText, ITypeInt symType );
		IDoubleProperty CreateProperty	( string name, string helpText, ITypeDouble symType );
		IIntProperty CreateBooleanProperty ( string name, string helpText, string text0, string text1 );
		IStringProperty CreateProperty	( string name, string helpText, ITypeString symType );
		/// <summary>
		/// Standard properties are identified by StandardPropertyID.
		/// </summary>
		IIntProperty CreateStandardProperty	( StandardPropertyID id, ITypeInt symType );
		IDoubleProperty CreateStandardProperty	( StandardPropertyID id, ITypeDouble symType );
		IStringProperty CreateStandardProperty	( StandardPropertyID id, ITypeString symType );
		/// <summary>
		/// Default set and get properties for the struct, as on IDevice.
		/// </summary>
		IProperty DefaultSetProperty { get; set; }
		IProperty DefaultGetProperty { get; set; }
	}
}
