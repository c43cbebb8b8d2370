using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// This controller allows to set checks for properties that must not
    /// be changed during acquisition. This works well, if the properties
    /// are set with the commands AcquisitionOn and AcquisitionOff.
    /// </summary>
    /// <example>
    /// The following code sets up a <see cref="ConstantPropertyDuringAcquisitionController"/> for the OptionalPressureTrace
    /// property of &lt;TuneModule&gt; Channel cm_channel_1 
    /// <code>
    /// [OnChannelStart]
    /// void Constructor()
    /// {
    ///     IChannel channel = this;
    ///     using ( channel.Activate() )
    ///     {
    ///         var configurator = channel.GetConfigurator();
    ///         ConstantPropertyDuringAcquisitionController controller =
    ///             new ConstantPropertyDuringAcquisitionController(
    ///                 channel.GetActiveChannelTune(),
    ///                 channel.GetConfigurator().OptionalPressureTrace );
    ///         channel.AddConstraintController( controller );
    ///     }
    /// }
    /// </code>
    /// </example>
    public class ConstantPropertyDuringAcquisitionController : AbstractConstraintController
    {
        private IChannel m_Channel;
        private List<IProperty> m_DependentProperties;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channel">The parent channel.</param>
        /// <param name="dependentProperties">The properties that shall be checked.</param>
        public ConstantPropertyDuringAcquisitionController( IChannel channel, IEnumerable<IProperty> dependentProperties )
        {
            Init( channel, dependentProperties );
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="channel">The parent channel.</param>
        /// <param name="dependentProperties">The properties that shall be checked.</param>
        public ConstantPropertyDuringAcquisitionController( IChannel channel, params IProperty[] dependentProperties )
        {
            Init( channel, dependentProperties );
        }

        private void Init( IChannel channel, IEnumerable<IProperty> dependentProperties )
        {
            if ( channel == null )
            {
                throw new ArgumentNullException( "channel" );
            }

            if ( dependentProperties == null )
            {
                throw new ArgumentNullException( "dependentProperties" );
            }

            m_Channel = channel;
            // The properties are copied, so changes the caller makes to the source collection
            // later do not affect the check.
            m_DependentProperties = new List<IProperty>( dependentProperties );
            // Manual assignments during acquisition are not reported. Only program-based checks
            // fail.
            FailOnManualExecution = false;
            FailOnSemanticCheck = true;
        }

        internal override void AttachToEvents()
        {
            if ( m_Channel != null )
            {
                m_Channel.OnPreflightEnd += Device_OnPreflightEnd;
            }
        }

        internal override void DetachFromEvents()
        {
            if ( m_Channel != null )
            {
                m_Channel.OnPreflightEnd -= Device_OnPreflightEnd;
            }
        }

        void CheckPropertyIsConstant( IProperty property, bool acquiring )
        {
            // Every assignment or ramp of a listed property is reported while acquiring, even when
            // the value does not change.
            if ( acquiring && m_DependentProperties.Contains( property ) )
            {
                ReportError( m_Channel, string.Format( ConstraintMessages.ErrorPropertyAccessedDuringAcq,
                    PreflightHelper.BuildQualifiedSymbolName( property, property.Device ) ) );
            }
        }

        void Device_OnPreflightEnd( PreflightEventArgs args )
        {
            CheckConstraint( args.RunContext );
        }

        void CheckConstraint( IRunContext runContext )
        {
            if ( !ExecuteChecks( runContext ) )
            {
                return;
            }

            bool acquiring = false;

            // The walk follows program order, so it depends on the AcquisitionOn step coming
            // before the assignments it should cover.
            foreach ( var symbol in runContext.ProgramSteps )
            {
                //cast the step
                ICommandStep commandStep = symbol as ICommandStep;
                IRampStep rampStep = symbol as IRampStep;
                IPropertyAssignmentStep propertyAssignStep = symbol as IPropertyAssignmentStep;

                if ( commandStep != null )
                {
                    if ( commandStep.Command == m_Channel.AcquisitionOnCommand )
                    {
                        acquiring = true;
                    }
                    else if ( commandStep.Command == m_Channel.AcquisitionOffCommand )
                    {
                        // once the acquisition is stopped, then the rest of the method can be skipped
                        return;
                    }
                }
                else if ( propertyAssignStep != null )
                {
                    CheckPropertyIsConstant( propertyAssignStep.Property, acquiring );
                }
                else if ( rampStep != null )
                {
                    // A ramp is judged by its start value's property only.
                    CheckPropertyIsConstant( rampStep.StartValue.Property, acquiring );
                }
            }
        }
    }
}
