using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Returned by IDevice.CreateFlowHandler; it bundles the nominal, actual, component and equate
	/// properties of a flow generating device.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IFlowHandler
	{
		/// <summary>
		/// Get an interface to do flow ramp specific semantic checks and handlind
		/// </summary>
		IFlowRampHandler CreateFlowRampHandler();

		/// <summary>
		/// Access to the nominal flow property.
		/// </summary>
		IDoubleProperty FlowNominalProperty { get; }

		/// <summary>
		/// Access to the actual flow value property
		/// </summary>
		IDoubleProperty FlowValueProperty { get; }

		/// <summary>
		/// Access to the component property array.
		/// </summary>
		IDoubleProperty[] ComponentProperties { get; }

		/// <summary>
		/// Access to the optional equate properties for setting individual equates.
		/// </summary>
		IStringProperty[] EquateProperties { get; }
		/// <summary>
		/// When set, the equate properties are no longer updated automatically and the driver is
		/// responsible for updating them.
		/// </summary>
		bool NoAutoUpdateForEquateProperties { get; set; }
	}
}
