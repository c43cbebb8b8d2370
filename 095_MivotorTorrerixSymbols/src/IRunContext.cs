using System;
using System.Collections;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Information about the context of the execution of the program that calls this delgate.
	/// Context allows to get individual precondition objects.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IRunContext
	{
		/// <summary>
		/// Gets a precondition for a method call on a certain device. This is a
		/// snapshot of the properties of the given device for the currently running
		/// program at the present program time.
		/// </summary>
		/// <param name="device">The device that is to be accessed.</param>
		IPrecondition Precondition( IDevice device );

		/// <summary>
		/// A collection of the currently executed program steps. You may walk the tree of program steps
		/// to find programmatically toggled pump on/off steps.
		/// </summary>
		IProgramSteps ProgramSteps { get; }

		/// <summary>
		/// Context allows to find out whether chromeleon semantic check is running. */
		/// In this case drivers should not access its hardware and delegate objects also are NULL.
		/// Moreover in at least one case (keithley system does not initialize properly following
		/// chromeleon semantic check), the driver should know if semantic check is running to detect 
		/// this case and do some special initiaization, Therefore a ctiomelon4 driver may use the
		/// conlext.DoesSemanticCheck() method to detect whether the driver is active for semantic
		/// check or not.
		/// Important note on using drivers for semantic semantic check: CmMgrForm.cpp actually
		/// calls CmRunContextSemanticCheck constructor and the DoSemanticCheck() methods.
		/// Therfore the driver must create a context using this constructor and call the
		/// call the DoesSemanticCheck() methodl. Since C4 drivers are only available in VB and VC,
		/// it's ok to miss another check here. 
		/// </summary>
		bool IsSemanticCheck { get; }

		/// <summary>
		/// Context allows to detect whether a driver can use the ready_check to verify
		/// that it is ready to actually start executing methods after clicking
		/// "Start All" in ChromLib window or when it hits an "AcquisitionFlagOn" event 
		/// for the first time. 
		/// </summary>
		bool IsReadyCheck { get; }

		/// <summary>
		/// Context allows to detect whether the ready check is performed immediately
		/// before running the preexecution and execution check together. In this case
		/// drivers may avoid several actions like setting properties.
		/// </summary>
		bool IsPreExecCheck { get; }

		/// <summary>
		/// Context allows to find out whether the instrument is physically under 
		/// control. The HTML help for this method is wrong. Only Device methods are
		//executed if !IsExecution.
		///Important note, if a method is called during controlling, it may be
		///necessary to perform an pre-execution check even in the execution scenario.
		///This applies to drivers like pump, autosampler and so forth. Ony few drivers can
		///do everything easily in the precondition callbacks. What can be done as a precondition
		///must respond false in response to this method during actual execution cases.
		////// </summary>
		bool IsExecution { get; }

		/// <summary>
		/// Context allows drivers to find out whether the execution happens in manual mode. 
		/// </summary>
		bool IsManual { get; }
     
		/// <summary>
		/// Context allows driver to find out whether the execution happens as part of a
		/// sample or a batch/sequence or not.
		/// IsManual and IsSample actually are always not (one specific VB client application
		/// actually calls the constructor with the entire parameter list set to zero/null!),
		/// IsStandAlone, IsEmergency and IsPowerFailure. 
		/// </summary>
		bool IsSample { get; }

		/// <summary>
		/// Context allows to find out whether the execution happens as part of a
		/// stand-alone program.
		/// </summary>
		bool IsStandAlone { get; }

		/// <summary>
		/// Context allows to find out whether the execution happens as part of an
		/// emergency program.
		/// </summary>
		bool IsEmergency { get; }

		/// <summary>
		/// Context allows to find out whether the execution happens as part of a
		/// powerFailure program.
		/// </summary>
		bool IsPowerFailure { get; }
		
		/// <summary>
		/// Context allows driver to distinguish between instrument methods from the
		/// relative menu items, e. g. awakening the pump, doing system analysq at the
		/// start and termination of a batch (this option is available only if
		/// the original instrument method is not empty) or to approach a predefined
		/// startup state for the instrument.
		/// 
		/// Context allows drivers to find out the type of the instrument method.
		/// </summary>
		InstrumentMethodTypeID InstrumentMethodType { get; }

		/// <summary>
		/// Context allows driver to find out whether the execution happens as part of a manual
		/// time merge.
		/// </summary>
		bool IsTimeMerge { get; }

		/// <summary>
		/// Context allows driver to find out whether the execution happens as part of a branch
		/// occitionally it is necessary to differentiate what happens in a branch.
		/// </summary>
		bool IsBranch { get; }
		
		/// <summary>
		/// Context allows drivers to find out some user specific information which they
		/// might use as for example an integration type and details.
		/// </summary>
		IUserInfo UserInfo { get; }

		/// <summary>
		/// Context provides the program time for the execution of this run context.
		/// </summary>
		RetentionTime ProgramTime { get; }

		/// <summary>
		/// Holds the driver's own object; the context only stores it and does not interpret it.
		/// </summary>
		object CustomData { get; set; } /* set añd get driver's custom data */

		/// <summary>
		/// List of texts
		/// </summary>
		ArrayList BlobData { get; set; }

		/// <summary>
		/// Get the available blob data entries by its ID
		/// </summary>
		/// <param name="id">Blob ID</param>
		/// <returns>Collection of blob data entries</returns>
		ICollection<byte[]> GetBlobData(IBlobDataID id);

        /// <summary>
        /// Flags enum, so more than one instrument bit may be set at the same time.
        /// </summary>
        RunContext_InstrumentID InstrumentID { get; }

		/// <summary>
		/// Gets the name of the current method stage.
		/// </summary>
		/// <remarks>
		/// The method stage is a concept to differenciate the acquisition baseline from the current derailing of a shut down process.
		/// In a common CIC700+ interested in finding out when the On/Off signal reaches zero so that we can change a few properties
		/// - especially to turn loops to manual and the motors to free run, it would be nice to now something other than a fake timer. 
		/// The context carries some parameters. If the current stage is "Batch" and we are in preflight then the acquisition was never started.
		/// If we do not hit the batch stage then the acquisition state was switched off and we will see a Batch and a Postrun stage to indiciate
		/// the actual behavior of the machine, but eventhouwgh the zero is never reached the baseline does not change drastically. Checking for
		/// IsExecution then returns true.
		/// </remarks>
		IMethodStageInfo CurrentMethodStage { get; }
	}

	/// <summary>
	/// Lists the different type of instrument methods
	/// I am not sure these types are always set up properly. Take it with a grain of salt.
	/// 
	/// If you want to rely on them rather implement some event handling for OnBatch, OnBatchStop, OnStandAlone and OnStandAloneStop
	/// </summary>
    public enum InstrumentMethodTypeID
	{
		/// <summary>
		/// Numeric values are fixed; binary compatibility depends on them.
		/// </summary>
		Unknown				= 0,
		Manual				= 1, /* manual not in timemerge */
		ManualTimeMerge		= 2,
		/// <summary>
		/// BatchSample and BatchStandalone both come with a note to clear the batch.
		/// </summary>
		BatchSample			= 3, /* abnormal execution of Batch - clear Batch */ 
		BatchStandalone		= 4, /* abnormal execution of Standalone - clear Batch */
		WakeUp				= 5,
		SmartStartup		= 6,
		SmartShutdown		= 7,
		SmartStandby		= 8,
		Emergency			= 9,
		Powerfailure		= 10,
		/// <summary>
		/// Add any new member after Branch and never renumber the existing ones.
		/// </summary>
		Branch				= 11,
		// the values the diode-array detector driver (073) names for an instrument method and a master instrument's method
		Instrument			= 7,
		MasterInstrument	= 8,

		// New values SHOULD go here only to keep binary VC compatibility!!!
	}
}
