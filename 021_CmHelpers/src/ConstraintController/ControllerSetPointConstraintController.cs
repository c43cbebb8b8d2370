using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// A constraint controller for controller property and a dependent property.
    /// </summary>
    public class ControllerSetPointConstraintController : AbstractConstraintController
    {
        #region Class Members

        private IIntProperty m_ControllerProperty;
        private IProperty m_DependentProperty;
        private int m_OnValue;
        private readonly List<IProperty> m_PropertyList;
        /// <summary>
        /// The controller counts as on when its integer value equals m_OnValue, which is 1 unless a
        /// constructor supplies another value.
        /// </summary>
        private const int DefaultOnValue = 1;
        #endregion Class Members

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="ControllerSetPointConstraintController"/> class from being created.
        /// </summary>
        protected ControllerSetPointConstraintController()
        {
            FailOnManualExecution = false;
            FailOnEmergency = false;
            FailOnPowerFailure = false;
            FailOnSemanticCheck = false;
            UseCurrentPropertyValueDuringCheck = true;
            FailOnControllerPropertyNotAssigned = true;
            AuditLevel = AuditLevel.Message;
            m_OnValue = DefaultOnValue;
            // Capacity 2 holds the dependent property and, when given, the controller property.
            m_PropertyList = new List<IProperty>(2);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerSetPointConstraintController"/> class.
        /// </summary>
        /// <param name="controllerProperty">Controller property.</param>
        /// <param name="dependentProperty">Dependent property.</param>
        /// <param name="onValue">On value.</param>
        public ControllerSetPointConstraintController(IIntProperty controllerProperty, IProperty dependentProperty, int onValue)
            :this()
        {
            CreateController(controllerProperty, dependentProperty, onValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerSetPointConstraintController"/> class.
        /// </summary>
        /// <param name="controllerProperty">Controller property.</param>
        /// <param name="dependentProperty">Dependent property.</param>
        public ControllerSetPointConstraintController(IIntProperty controllerProperty, IProperty dependentProperty)
            :this()
        {
            CreateController(controllerProperty, dependentProperty, DefaultOnValue);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the constraint check should use the current value of the "Controller Property" during
        /// the check.  When set to <c>true</c>, the code will first check to see if the user has manually changed the current value of the
        /// controller property, and if so, use this value during the check instead of looking for any methods that define that property.
        /// </summary>
        public bool UseCurrentPropertyValueDuringCheck
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether missing controller property assignments should cause the constraint to fail.
        /// </summary>
        public bool FailOnControllerPropertyNotAssigned
        {
            get;
            set;
        }

        #endregion Properties

        #region Event Handlers

        private void OnPreflightEnd(PreflightEventArgs args)
        {
            CheckConstraint(args.RunContext);
        }

        #endregion Event Handlers

        #region General Helper Functions

        private void CreateController(IIntProperty controllerProperty, IProperty dependentProperty, int onValue)
        {
            if (dependentProperty == null)
            {
                throw new ArgumentNullException("dependentProperty");
            }

            m_DependentProperty = dependentProperty;
            m_ControllerProperty = controllerProperty;
            m_OnValue = onValue;

            m_PropertyList.Add(m_DependentProperty);

            // A null controller property is allowed here, but AttachToEvents then hooks nothing,
            // so the check never runs.
            if (m_ControllerProperty != null)
            {
                m_PropertyList.Add(m_ControllerProperty);
            }
        }

        #endregion General Helper Functions

        #region Overridden AbstractConstraintController Methods

        internal override void AttachToEvents()
        {
            if (m_ControllerProperty != null)
            {
                m_ControllerProperty.Device.OnPreflightEnd += OnPreflightEnd;
            }
        }

        internal override void DetachFromEvents()
        {
            if (m_ControllerProperty != null)
            {
                m_ControllerProperty.Device.OnPreflightEnd -= OnPreflightEnd;
            }
        }


        private void CheckConstraint(IRunContext runContext)
        {
            if (ExecuteChecks(runContext))
            {
                IEnumerable<IProgramStep> systemAndPropertiesSteps = PreflightHelper.GetSystemAndPropertiesSteps(runContext,
                    m_PropertyList);
                if (systemAndPropertiesSteps == null)
                    return;

                List<IProgramStep> steps = new List<IProgramStep>(systemAndPropertiesSteps);

                bool? on = null;
                // During pre-execution and ready checks, the live controller value seeds the
                // on/off state. A missing value counts as 0, which is off unless m_OnValue is 0.
                // An assignment to the controller later in the program overrides this.
                if (runContext != null && (runContext.IsPreExecCheck || runContext.IsReadyCheck) && UseCurrentPropertyValueDuringCheck)
                {
                    on = m_ControllerProperty.Value.GetValueOrDefault() == m_OnValue;
                }

                IPropertyAssignmentStep ctrlStep = null;
                IProgramStep propStep = null;

                foreach (IProgramStep step in steps)
                {
                    ISyncStep syncStep = step as ISyncStep;
                    IPropertyAssignmentStep propertyAssignmentStep = step as IPropertyAssignmentStep;
                    IRampStep rampStep = step as IRampStep;

                    if (propertyAssignmentStep != null)
                    {
                        // is this for our controlling property?
                        if (propertyAssignmentStep.Property == m_ControllerProperty)
                        {
                            ctrlStep = propertyAssignmentStep;
                            IIntPropertyValue intValue = propertyAssignmentStep.Value as IIntPropertyValue;
                            if (intValue != null)
                            {
                                if (intValue.Value != null)
                                {
                                    // An assignment with a null value leaves the previous on/off
                                    // state unchanged.
                                    on = intValue.Value.Value == m_OnValue;
                                }
                            }
                        }
                        //or is it for our dependent property?
                        if (propertyAssignmentStep.Property == m_DependentProperty)
                        {
                            propStep = propertyAssignmentStep;
                        }
                    }
                    // Check if the we are ramping our dependent property.
                    if (rampStep != null)
                    {
                        if (rampStep.StartValue.Property == m_DependentProperty)
                        {
                            // Record the ramp as the dependent step.
                            propStep = rampStep;
                        }
                    }

                    // Errors are only evaluated at sync (time) steps after the dependent property
                    // has been assigned. The state accumulates across time steps rather than
                    // resetting.
                    if (syncStep != null && propStep != null)
                    {
                        // we have an error if the dependent property is set later than the controlling property,
                        // or if the controlling property is not assigned and that is to fail the check,
                        // or if the controlling property is off
                        if (ctrlStep != null && propStep.Retention > ctrlStep.Retention ||
                            FailOnControllerPropertyNotAssigned && on == null ||
                            (on != null && !on.Value))
                        {
                           ReportError(m_ControllerProperty.Device,
                               String.Format(CultureInfo.CurrentCulture,
                               ConstraintMessages.WarningConstraintControllerOffPropertySet,
                               PreflightHelper.BuildQualifiedSymbolName(m_DependentProperty, m_DependentProperty.Device)));
                           // we just found an erorr, let's get out of the loop as well
                           break;
                        }
                    }
                
               } // foreach
            }
        }
        #endregion Overriden AbstractConstraintController Methods

    }
}
