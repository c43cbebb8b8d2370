using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// The purpose of this controller is to disallow properties with certain values,
    /// if a certain property has a given value.
    /// </summary>
    public class IncompatiblePropertiesController : AbstractConstraintController
    {
        /// <summary>
        /// A null value means that any assignment to the master property counts as the master being
        /// present. A null key means a command is the master.
        /// </summary>
        KeyValuePair<IProperty, object> m_Master;
        /// <summary>
        /// Maps each incompatible property to its listed values. A null entry means any assignment
        /// to that property is incompatible.
        /// </summary>
        readonly Dictionary<IProperty, List<object>> m_IncompatibleProperties = new Dictionary<IProperty, List<object>>();
        readonly string m_ErrorMessage;
        ICommand m_MasterCommand;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyValue">The value of the porperty.</param>
        /// <param name="incompatibleProperties">The properties with incompatible value.</param>
        public IncompatiblePropertiesController( IProperty property, object propertyValue, params KeyValuePair<IProperty, object>[] incompatibleProperties )
        {
            m_Master = new KeyValuePair<IProperty, object>( property, propertyValue );
            Init( incompatibleProperties );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyValue">The value of the porperty.</param>
        /// <param name="errorMessage">This message will be displayed, if compatibility is not given.</param>
        /// <param name="incompatibleProperties">The properties with incompatible value.</param>
        public IncompatiblePropertiesController( IProperty property, object propertyValue, string errorMessage, params KeyValuePair<IProperty, object>[] incompatibleProperties )
        {
            m_ErrorMessage = errorMessage;
            m_Master = new KeyValuePair<IProperty, object>( property, propertyValue );
            Init( incompatibleProperties );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="incompatibleProperties">The properties with incompatible value.</param>
        public IncompatiblePropertiesController( ICommand command, params KeyValuePair<IProperty, object>[] incompatibleProperties )
        {
            m_MasterCommand = command;
            Init( incompatibleProperties );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="errorMessage">This message will be displayed, if compatibility is not given.</param>
        /// <param name="incompatibleProperties">The properties with incompatible value.</param>
        public IncompatiblePropertiesController( ICommand command, string errorMessage, params KeyValuePair<IProperty, object>[] incompatibleProperties )
        {
            m_MasterCommand = command;
            m_ErrorMessage = errorMessage;
            Init( incompatibleProperties );
        }

        /// <summary>
        /// This message will be displayed, if the maste property/command does not have the specified value and the 
        /// incompatible property could not be determined (for instance, because the command is being called while a sequence is executing)
        /// </summary>
        public string MessageGeneralGeneral
        {
            get;
            set;
        }

        /// <summary>
        /// This message will be displayed, if the maste property/command does have the specified value and the 
        /// incompatible property could not be determined (for instance, because the command is being called while a sequence is executing)
        /// </summary>
        public string MessageGeneralSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// This message will be displayed, if the maste property/command does not have the specified value and the 
        /// incompatible property does have a value that it is incompatible with the master property's value.
        /// </summary>
        public string MessageSpecificGeneral
        {
            get;
            set;
        }

        /// <summary>
        /// This message will be displayed, if the maste property/command does have the specified value and the 
        /// incompatible property does have a value that it is incompatible with the master property's value.
        /// </summary>
        public string MessageSpecificSpecific
        {
            get;
            set;
        }

        private void Init( KeyValuePair<IProperty, object>[] incompatibleProperties )
        {
            MessageGeneralGeneral = ConstraintMessages.ErrorIncompatibleAssignmentsGeneralGerneral;
            MessageGeneralSpecific = ConstraintMessages.ErrorIncompatibleAssignmentsGerneralSpecific;
            MessageSpecificGeneral = ConstraintMessages.ErrorIncompatibleAssignmentsSpecificGeneral;
            MessageSpecificSpecific = ConstraintMessages.ErrorIncompatibleAssignmentsSpecificSpecific;

            foreach ( var pair in incompatibleProperties )
            {
                if ( !m_IncompatibleProperties.ContainsKey( pair.Key ) )
                {
                    m_IncompatibleProperties[pair.Key] = new List<object>();
                }

                m_IncompatibleProperties[pair.Key].Add( pair.Value );
            }
        }

        internal override void AttachToEvents()
        {
            // A property master takes precedence over a command master. The same condition must be
            // used when detaching, so that the handler is removed from the device it was added to.
            if ( m_Master.Key != null && m_Master.Key.Device != null )
            {
                m_Master.Key.Device.OnPreflightEnd += new PreflightEventHandler( OnDevicePreflightEnd );
            }
            else if ( m_MasterCommand != null && m_MasterCommand.Device != null )
            {
                m_MasterCommand.Device.OnPreflightEnd += new PreflightEventHandler( OnDevicePreflightEnd );
            }
        }

        internal override void DetachFromEvents()
        {
            if ( m_Master.Key != null && m_Master.Key.Device != null )
            {
                m_Master.Key.Device.OnPreflightEnd -= new PreflightEventHandler( OnDevicePreflightEnd );
            }
            else if ( m_MasterCommand != null && m_MasterCommand.Device != null )
            {
                m_MasterCommand.Device.OnPreflightEnd -= new PreflightEventHandler( OnDevicePreflightEnd );
            }
        }

        void OnDevicePreflightEnd( PreflightEventArgs args )
        {
            CheckConstraint( args.RunContext );
        }

        void CheckConstraint( IRunContext runContext )
        {
            if ( !ExecuteChecks( runContext ) )
            {
                return;
            }

            // The master and the incompatible assignments are collected across the whole program
            // regardless of order, so an incompatible step before the master step is still
            // reported.
            bool masterFound = false;
            Dictionary<IProperty, List<object>> incompatibleFound = new Dictionary<IProperty, List<object>>();

            foreach ( var symbol in runContext.ProgramSteps )
            {
                IRampStep rampStep = symbol as IRampStep;
                IPropertyAssignmentStep propertyAssignStep = symbol as IPropertyAssignmentStep;
                ICommandStep commandStep = symbol as ICommandStep;

                IProgramStep step = null;
                IProperty currentProperty = null;

                if ( propertyAssignStep != null )
                {
                    currentProperty = propertyAssignStep.Property;
                    step = propertyAssignStep;
                }
                else if ( rampStep != null )
                {
                    currentProperty = rampStep.StartValue.Property;
                    step = rampStep;
                }
                else if ( commandStep != null && commandStep.Command == m_MasterCommand )
                {
                    masterFound = true;
                }

                if ( currentProperty != null && step != null )
                {
                    // Once the master has been found it is not re-evaluated, so a later assignment
                    // of a different value does not clear it.
                    if ( !masterFound && currentProperty == m_Master.Key )
                    {
                        if ( m_Master.Value == null )
                        {
                            //just the existance of the property assingment is important
                            masterFound = true;
                        }
                        else
                        {
                            object value = GetValueFromPropertyStep( step, m_Master.Value );
                            if ( !ParamValuesDiffer( currentProperty, value, m_Master.Value ) )
                            {
                                masterFound = true;
                            }
                        }
                    }

                    List<object> foundIncompatibleValues;
                    if ( m_IncompatibleProperties.TryGetValue( currentProperty, out foundIncompatibleValues ) )
                    {
                        List<object> foundValues = new List<object>();
                        // Reuses the list already stored for this property, so matches from
                        // several steps accumulate.
                        if ( incompatibleFound.ContainsKey( currentProperty ) )
                        {
                            foundValues = incompatibleFound[currentProperty];
                        }

                        if ( foundIncompatibleValues.Contains( null ) )
                        {
                            //just the existance of the property assingment is important
                            incompatibleFound[currentProperty] = null;
                        }
                        else
                        {
                            foreach ( object incompatibleValue in foundIncompatibleValues )
                            {
                                object value = GetValueFromPropertyStep( step, incompatibleValue );
                                if ( !ParamValuesDiffer( currentProperty, value, incompatibleValue ) )
                                {
                                    foundValues.Add( incompatibleValue );
                                    incompatibleFound[currentProperty] = foundValues;
                                }
                            }
                        }
                    }
                }
            }

            if ( masterFound )
            {
                if ( incompatibleFound.Count > 0 )
                {
                    // A custom message replaces all per-property messages and is reported only
                    // once.
                    if ( !string.IsNullOrEmpty( m_ErrorMessage ) )
                    {
                        ReportError( m_MasterCommand != null ? m_MasterCommand.Device : m_Master.Key.Device, m_ErrorMessage );
                        return;
                    }

                    foreach ( var item in incompatibleFound )
                    {
                        if ( m_MasterCommand != null )
                        {
                            ReportErrorForMasterCommand( item );
                        }
                        else
                        {
                            ReportErrorForMasterProperty( item );
                        }
                    }
                }
            }
        }

        void ReportErrorForMasterProperty( KeyValuePair<IProperty, List<object>> item )
        {
            // A null list means the incompatible property was flagged for any assignment. The
            // message variant depends on whether the master also matches any value or a specific
            // value.
            if ( item.Value == null )
            {
                if ( m_Master.Value == null )
                {
                    ReportError( m_Master.Key.Device, String.Format( MessageGeneralGeneral,
                        PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                        PreflightHelper.BuildQualifiedSymbolName( m_Master.Key, m_Master.Key.Device )
                        ) );
                }
                else
                {
                    ReportError( m_Master.Key.Device, String.Format( MessageGeneralSpecific,
                        PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                        PreflightHelper.BuildQualifiedSymbolName( m_Master.Key, m_Master.Key.Device ),
                        m_Master.Value ) );
                }
            }
            else
            {
                foreach ( object incompatible in item.Value )
                {
                    if ( m_Master.Value == null )
                    {
                        ReportError( m_Master.Key.Device, String.Format( MessageSpecificGeneral,
                            PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                            incompatible,
                            PreflightHelper.BuildQualifiedSymbolName( m_Master.Key, m_Master.Key.Device ) ) );
                    }
                    else
                    {
                        ReportError( m_Master.Key.Device, String.Format( MessageSpecificSpecific,
                            PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                            incompatible,
                            PreflightHelper.BuildQualifiedSymbolName( m_Master.Key, m_Master.Key.Device ),
                            m_Master.Value ) );
                    }
                }
            }
        }


        void ReportErrorForMasterCommand( KeyValuePair<IProperty, List<object>> item )
        {
            if ( item.Value == null )
            {
                ReportError( m_MasterCommand.Device, String.Format( MessageGeneralGeneral,
                    PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                    PreflightHelper.BuildQualifiedSymbolName( m_MasterCommand, m_MasterCommand.Device )
                    ) );
            }
            else
            {
                foreach ( object incompatible in item.Value )
                {
                    // A command master has no value, so only the "General" master message variants
                    // are used.
                    ReportError( m_MasterCommand.Device, String.Format( MessageSpecificGeneral,
                        PreflightHelper.BuildQualifiedSymbolName( item.Key, item.Key.Device ),
                        incompatible,
                        PreflightHelper.BuildQualifiedSymbolName( m_MasterCommand, m_MasterCommand.Device ) ) );
                }
            }
        }
    }
}
