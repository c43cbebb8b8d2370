using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Program step for assigning a property.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IPropertyAssignmentStep : IProgramStep
	{
		/// <summary>
		/// The property to which the value is to be assigned.
		/// </summary>
		IProperty Property{ get; }

		/// <summary>
		/// The value for the property.
		/// </summary>
		IPropertyValue Value { get; }
	}
}
