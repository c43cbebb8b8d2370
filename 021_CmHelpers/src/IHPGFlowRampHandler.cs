using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
	/// <summary>
	/// Interface for handling automatic ramping of flow values on the the
	/// Variable Solvent Selection of the HP Pump
	/// Only One instance active at the same time supported.
	/// </summary>
	public interface IHPGFlowRampHandler:
			IEluentConsumptionCalculation
	{
		/// <summary>
		/// Flag, whether NominalFlow should be updated
		/// </summary>
		bool UpdateFlowNominal { get; set; }

		/// <summary>
		/// Flag, whether actual Flow should be updated
		/// </summary>
		bool UpdateFlowActual { get; set; }

		/// <summary>
		/// Flag whether solvent compositions should be updated
		/// </summary>
		bool UpdateSolventCompositions { get; set; }

		/// <summary>
		///  Time between updates (in Min.) default 0.01
		///  The flow values are updated if it is this amount of time between the last 
		///  update, even if the Variable Solvent Selection produces the same values
		/// </summary>
		double TimeBetweenUpdates { get; set; }

		/// <summary>
		/// MaxRamp up property of VariableSolventSelection - primary property when activated
		/// </summary>
		IDoubleProperty MaxRampUpProperty { get; set; }

		/// <summary>
		/// MaxRamp down property of VariableSolventSelection
		/// </summary>
		IDoubleProperty MaxRampDownProperty { get; set; }

		/// <summary>
		/// Motor on property of VariableSolventSelection
		/// </summary>
		IIntProperty MotorOnProperty { get; set; }

		/// <summary>
		/// Curve property of VariableSolventSelection
		/// </summary>
		IIntProperty CurveProperty { get; set; }

		/// <summary>
		/// Solvent selector properties of VariableSolventSelection - primary property between 0..NumPumpSolvents-1 (e.g 0..1 for two solvent pumps)
		/// </summary>
		IIntProperty[] SolventSelectorProperties { set; }

		/// <summary>
		/// Return selector index of the property
		/// The property must be a member of one of the SolventSelectorProperties
		/// </summary>
		/// <param name="prop"></param>
		/// <returns></returns>
		int GetSelectorIndexFromProperty(IIntProperty prop);

		/// <summary>
		/// Connect the HPGFlowRampHandler
		/// </summary>
		void Connect();

		/// <summary>
		/// Disconnect the HPGFlowRampHandler
		/// </summary>
		void Disconnect();

		/// <summary>
		/// Event callback implemented by the user when solvent name received
		/// </summary>
		event HPGSolventNamePropCB OnSolventNamePropertyCallback;

		/// <summary>
		/// If event returns true, the flow at this point in time is updated
		/// </summary>
		event FlowUpdatedEventHandler FlowValuesUpdated;
	}
    /// <summary>
    /// Represents structs which have limit properties
    /// </summary>
    [CLSCompliant(true)]
    public interface IStructWithLimits : IStruct
    {
        /// <summary>
        /// Gets the lower limit property from the struct.
        /// </summary>
        IDoubleProperty LowerLimitProperty
        {
            // Callers are expected to read the limit value from this property rather than from the
            // wrapped Struct, which is reached separately through the Struct property.
            get;
        }
        /// <summary>
        /// Gets the upper limit property from the struct.
        /// </summary>
        IDoubleProperty UpperLimitProperty
        {
            // Together with LowerLimitProperty this bounds the struct's value. Nothing in the
            // interface enforces that the lower limit stays at or below the upper one.
            get;
        }

        /// <summary>
        /// Gets the wrapped struct.
        /// </summary>
        IStruct Struct
        {
            // This is the struct wrapped by the limit view. The interface also derives from
            // IStruct itself, so an implementation both is a struct and exposes one, and callers
            // must decide which of the two they address.
            get;
        }
    }

    /// <summary>
    /// Run is pinned to 0, so a default-initialised RampRunState field reads as Run. Hold and Stop
    /// follow implicitly as 1 and 2, so adding a member before them shifts their values.
    /// </summary>
    internal enum RampRunState
    {
		/// <summary>
		/// Run
		/// </summary>
		Run = 0,
		/// <summary>
		/// Hold 
		/// </summary>
		Hold,
		/// <summary>
		/// Stop
		/// </summary>
		Stop,
    }

    /// <summary>
    /// Simple enum for the predictive performance counters
    /// </summary>
    public enum PredPerfCounterType
    {
        /// <summary>
        /// Counter of prediction upwards
        /// </summary>
        Upwards, 
        /// <summary>
        /// Counter of prediction downwards
        /// </summary>
        Downwards,
        // name the library of the Vanquish driver family (042) uses for a counter that counts up
        Main = Upwards
    }
}
