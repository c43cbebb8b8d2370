using System;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// Represents an class which observes the constraints of a pump or a pressuregradientmixer
    /// </summary>
    [CLSCompliant(true)]
    public interface IConstraintController
    {
        #region Events

        /// <summary>
        /// Occurs when the constraint check fails (exception).
        /// </summary>
        event EventHandler<ConstraintFailedEventArgs> ConstraintCheckFailed;

        #endregion

        #region Manipulative Methods

        /// <summary>
        /// Activate the ConstraintController
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivate the ConstraintController
        /// </summary>
        void Deactivate();

        #endregion
		
		#region Properties

        /// <summary>
        /// Gets or sets the audit level used for the check.
        /// </summary>
        AuditLevel AuditLevel { get; set; }

        /// <summary>
        /// Gets or sets the device which is the sender of the exception.
        /// </summary>
        IDevice ErrorReportingDevice { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the PumpMode is manual
        /// </summary>
        bool FailOnManualExecution { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument is is emergency state (EIS)
        /// </summary>
        bool FailOnEmergency { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument power failure state (power failure)
        /// </summary>
        bool FailOnPowerFailure { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument is in standalone mode
        /// </summary>
        bool FailOnStandAlone { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument is in sample execution
        /// </summary>
        bool FailOnSampleExecution { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the script has a semantic error
        /// </summary>
        bool FailOnSemanticCheck { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument is in ready check state 
        /// </summary>
        bool FailOnReadyCheck { get; set; }

        /// <summary>
        /// ConstraintChecks fails if the instrument is in preexecution mode 
        /// </summary>
        bool FailOnPreExecutionCheck { get; set; } 

		#endregion
    }
}
