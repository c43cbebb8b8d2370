using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for a string value Chromeleon symbol property of a device or driver.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IStringProperty : IProperty
	{
		/// <summary>
		/// Update the Chromeleon property value if it is not read-only.
		/// This method is used in executing context.
		/// </summary>
		/// <param name="newValue">Value that has been obtained from the device</param>
		void Update( string newValue );

		/// <summary>
		/// Type information about the property value. It may be changed runtime if the type of control
		/// in HMI depends on value. Be aware that if you don't do type checking in a method event, your
		/// property may be set by the HMI/Key database loader which ignores many of the types. In this 
		/// case, your driver will need to cope on its own.
		/// </summary>
		ITypeString DataType { get; }

		/// <summary>
		/// The target (or default) value of the property that has been last set (manually or
		/// programatically) and may be used in preflight execution mode.
		/// </summary>
		string Value { get; }
	}
}
