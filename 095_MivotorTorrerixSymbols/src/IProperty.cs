using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Point of a device that can be exported. Value is pupulated into Chromeleon instrument
	/// method after device preflight. Type information might be changed 	by device driver
	/// </summary>
    [System.CLSCompliant(true)]
    public interface IProperty : ISymbol
	{
		/// <summary>
		/// Device of this property.
		/// </summary>
		IDevice Device { get; }

		/// <summary>
		/// Suboffset within a pump or gc device class.
		/// </summary>
		int Offset { get; }

		/// <summary>
		/// If set, user or program is allowed to set this property. Otherwise this
		/// property is an information only and can not be changed by the user
		/// or from the program.
		/// </summary>
		bool Writeable { get; set; }
		
		/// <summary>
		/// Only a setter is declared; ISymbol.IsRampSyntax is the place to read it back.
		/// </summary>
		bool RampSyntax { set; }

		/// <summary>
		/// Determines whether or not there is a method event handler for this property to
		/// set the value of this property.
		/// </summary>
		bool DefaultSet { get; }

		/// <summary>
		/// The read counterpart of DefaultSet.
		/// </summary>
		bool DefaultGet { get; }

		/// <summary>
		/// Determines whether or not values of this property can be stored permanently
		/// in the instrument method.
		/// </summary>
		bool StorePermanently { get; set; }
		
		/// <summary>
		/// All the information about the type of value and how it may be parsed or
		/// should be displayed.
		/// </summary>
		IType ValueType { get; }

		/// <summary>
		/// An event to notify the driver that the value has been set; use this,
		/// if you don't care if the default method events are set or not.
		/// </summary>
		event SetPropertyEventHandler OnSetProperty;

		/// <summary>
		/// Event to notify the driver that the value has been set during preflight execution; use this,
		/// if you don't care if the default methods events are set or not.
		/// </summary>
		event SetPropertyEventHandler OnPreflightSetProperty;

		/// <summary>
		/// Fires when a ramp is set, as opposed to OnSetProperty, which fires for a single value.
		/// </summary>
		event SetRampEventHandler OnSetRamp;

		/// <summary>
		/// The preflight counterpart of OnSetRamp.
		/// </summary>
		event SetRampEventHandler OnPreflightSetRamp;

		/// <summary>
		/// Writes the current value to the log.
		/// </summary>
		void LogValue();
	}
}
