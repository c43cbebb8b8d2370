/*
 * Reports a preflight error whenever a run assigns or ramps one of the chosen properties or calls
 * one of the chosen commands, so these symbols are left to manual execution. The constructor sorts
 * the given symbols into a property list and a command list. AttachToEvents hooks a handler onto
 * each symbol's own preflight event, and DetachFromEvents unhooks the same handlers. Each handler
 * reports only when the inherited ExecuteChecks accepts the run context, and it always reports
 * against the stored device.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// This controller allows to specify that an assignment can only manually be done.
    /// </summary>
    public class ManualExecutionController : AbstractConstraintController
    {
        /// <summary>
        /// Filled once by the constructor and read by both attach and detach, so the two always
        /// walk the same symbols.
        /// </summary>
        List<IProperty> m_PropertiesToControl;
        List<ICommand> m_CommandsToControl;
        readonly IDevice m_Device;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ManualExecutionController( IDevice device, params ISymbol[] symbolsToControl )
        {
            if ( device == null )
            {
                throw new ArgumentNullException( "device" );
            }
            
            if ( symbolsToControl == null )
            {
                throw new ArgumentNullException( "symbolsToControl" );
            }

            m_PropertiesToControl = new List<IProperty>();
            m_CommandsToControl = new List<ICommand>();
            m_Device = device;
            // Manual execution is the only case left unflagged, while semantic checks, sample
            // runs, emergency and power-failure runs are all flagged.
            FailOnManualExecution = false;
            FailOnSemanticCheck = true;
            FailOnSampleExecution = true;
            FailOnEmergency = true;
            FailOnPowerFailure = true;

            if ( symbolsToControl != null )
            {
                foreach ( var symbol in symbolsToControl )
                {
                    // A symbol that is both a property and a command goes into both lists, and a
                    // symbol that is neither is ignored.
                    IProperty p = symbol as IProperty;
                    ICommand c = symbol as ICommand;
                    if ( p != null )
                    {
                        m_PropertiesToControl.Add( p );
                    }

                    if ( c != null )
                    {
                        m_CommandsToControl.Add( c );
                    }
                }
            }
        }

        internal override void AttachToEvents()
        {
            foreach ( var p in m_PropertiesToControl )
            {
                p.OnPreflightSetProperty += new SetPropertyEventHandler( OnPreflightSetProperty );
                p.OnPreflightSetRamp += new SetRampEventHandler( OnPreflightSetRamp );
            }

            foreach ( var c in m_CommandsToControl )
            {
                c.OnPreflightCommand += new CommandEventHandler( OnPreflightCommand );
            }
        }

        /// <summary>
        /// A new delegate built from the same method and instance is equal to the one added, so -=
        /// removes exactly what AttachToEvents attached.
        /// </summary>
        internal override void DetachFromEvents()
        {
            foreach ( var p in m_PropertiesToControl )
            {
                p.OnPreflightSetProperty -= new SetPropertyEventHandler( OnPreflightSetProperty );
                p.OnPreflightSetRamp -= new SetRampEventHandler( OnPreflightSetRamp );
            }

            foreach ( var c in m_CommandsToControl )
            {
                c.OnPreflightCommand -= new CommandEventHandler( OnPreflightCommand );
            }
        }

        private void OnPreflightSetProperty( SetPropertyEventArgs args )
        {
            if ( ExecuteChecks( args.RunContext ) )
            {
                // The name is qualified with m_Device, not with the property's own device.
                ReportError( m_Device,
                    String.Format( ConstraintMessages.ErrorOnlyManualAssignmentOfProperty,
                    PreflightHelper.BuildQualifiedSymbolName( args.Property, m_Device ) ) );
            }
        }

        private void OnPreflightSetRamp( SetRampEventArgs args )
        {
            if ( ExecuteChecks( args.RunContext ) )
            {
                // A ramp gets the same assignment message as a plain set, since either one changes
                // the property.
                ReportError( m_Device,
                    String.Format( ConstraintMessages.ErrorOnlyManualAssignmentOfProperty,
                    PreflightHelper.BuildQualifiedSymbolName( args.Property, m_Device ) ) );
            }
        }

        private void OnPreflightCommand( CommandEventArgs args )
        {
            if ( ExecuteChecks( args.RunContext ) )
            {
                ReportError( m_Device,
                    String.Format( ConstraintMessages.ErrorOnlyManualExecutionOfCommand,
                    PreflightHelper.BuildQualifiedSymbolName( args.Command, m_Device ) ) );
            }
        }
    }
}
