/*
 * Reports an error whenever a run marked manual assigns any of the given properties or executes
 * any of the given commands during preflight. The symbols are copied once into a list. Attaching
 * subscribes each command to its preflight-command event and each property to its set-property
 * event, and both handlers pass the symbol and its device to one shared check.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using CmHelpers.Properties;

namespace CmHelpers.ConstraintController
{
    public class ManualExecutionForbiddenController : AbstractConstraintController
    {
        private IList<ISymbol> m_Symbols;

        public ManualExecutionForbiddenController(IEnumerable<ISymbol> symbols)
        {
            Init(symbols);
        }

        public ManualExecutionForbiddenController(params ISymbol[] symbols)
        {
            Init(symbols);
        }

        /// <summary>
        /// Gets or sets a value indicating whether manual execution is allowed outside of sample runs.
        /// </summary>
        public bool AllowMonitorBaseline
        {
            get; set;
        }

        private void Init(IEnumerable<ISymbol> symbols)
        {
            // List copies the items, so later changes to the passed sequence are not seen; a null
            // sequence makes the List constructor throw ArgumentNullException.
            m_Symbols = new List<ISymbol>(symbols);
        }

        internal override void AttachToEvents()
        {
            foreach (ISymbol sym in m_Symbols)
            {
                ICommand command = sym as ICommand;
                IProperty property = sym as IProperty;
                // A symbol that is both a command and a property is only watched as a command; a
                // symbol that is neither is not watched.
                if (command != null)
                {
                    command.OnPreflightCommand += cmd_OnPreflightCommand;
                }
                else if (property != null)
                {
                    property.OnPreflightSetProperty += prop_OnPreflightSetProperty;
                }
            }
        }

        internal override void DetachFromEvents()
        {
            foreach (ISymbol sym in m_Symbols)
            {
                ICommand command = sym as ICommand;
                IProperty property = sym as IProperty;
                if (command != null)
                {
                    command.OnPreflightCommand -= cmd_OnPreflightCommand;
                }
                else if (property != null)
                {
                    property.OnPreflightSetProperty -= prop_OnPreflightSetProperty;
                }
            }
        }

        private void cmd_OnPreflightCommand(CommandEventArgs args)
        {
            CheckConstraint(args.RunContext, args.Command, args.Command.Device);
        }

        private void prop_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            CheckConstraint(args.RunContext, args.Property, args.Property.Device);
        }

        private void CheckConstraint(IRunContext context, ISymbol symbol, IDevice device)
        {
            // Non-manual runs never report here; in a manual run the error is withheld only when
            // it is not a sample run and AllowMonitorBaseline is true.
            if (ExecuteChecks(context) && context.IsManual)
            {
                // Baseline always start in Off and doesn't mind its status changed manually if not sample run.
                if (context.IsSample || !AllowMonitorBaseline)
                {
                    // Symbols that are not properties, which from the subscriptions can only be
                    // commands, get the command message.
                    if (symbol is IProperty)
                    {
                        ReportError(
                            device,
                            String.Format(
                                ConstraintMessages.ErrorManaulAssignmentOfProperty,
                                PreflightHelper.BuildQualifiedSymbolName(symbol, device)));
                    }
                    else
                    {
                        ReportError(
                            device,
                            String.Format(
                                ConstraintMessages.ErrorManaulExecutionOfCommandProperty,
                                PreflightHelper.BuildQualifiedSymbolName(symbol, device)));
                    }
                }
            }
        }
    }
}
