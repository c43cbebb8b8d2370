namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Returned by IFlowHandler.CreateFlowRampHandler; the switches below choose which values are
	/// recomputed while a flow ramp runs.
	/// </summary>
	public interface IFlowRampHandler
	{
		/// <summary>
		/// Try to update nominal flows during flow ramps (only slow solvent ramps enabled, all other flow targets remain constant
		/// </summary>
		bool UpdateFlowNominal{ get; set; }

		/// <summary>
		/// Detailed update of the flows including all pressure effects through partial flow switches and actual flow difference through
		/// slow valve switching
		/// </summary>
		bool UpdateFlowActual{ get; set; }

		/// <summary>
		/// Enables calculated solvent compositions at its property to support more closely the actual equate behavior during slow ss and fs valve equates.
		/// </summary>
		bool UpdateSolventCompositions{ get; set; }

		/// <summary>
		/// Interval between ramp updates; it is a double and its unit is not fixed by this
		/// interface.
		/// </summary>
		double TimeBetweenUpdates{ get; set; }
		
		/// <summary>
		/// Access to the Maximum rampup flow property.
		/// </summary>
		IDoubleProperty MaxRampUpProperty{ get; set; }

		/// <summary>
		/// Access to the maximum rampdown flow property.
		/// </summary>
		IDoubleProperty MaxRampDownProperty{ get; set; }

		/// <summary>
		/// suppression of pump starts durnig flow ramps of state ramps.
		/// </summary>
		IIntProperty MotorOnProperty{ get; set; }

		/// <summary>
		/// Masking of solvents
		/// </summary>
		int[] SolventSelectorMask{ get; set; }
		
		/// <summary>
		/// Connect and Disconnect are declared as a pair, so a handler that was connected is
		/// expected to be disconnected again.
		/// </summary>
		void Connect();
		void Disconnect();
	}
}
