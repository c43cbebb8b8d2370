/*
 * Checks that a script never sets a device's nominal temperature above its upper temperature
 * limit. This device's steps that assign either symbol are replayed in order, starting from
 * optional passed-in limit and nominal values. Each limit step updates the limit, and each nominal
 * step is checked against the limit in force at that point. A violation stops the check by
 * throwing a preflight exception rather than adding a message.
 */
#region Using Directives
using Brimerel.galnovel.CommonDDK.V1.Preflighting;
using System.Collections.Generic;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;
using System.Linq;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Extras;
using Mivotor.Torrerix.Symbols;
#endregion Using Directives

namespace LorraTix.ELSD.Master.DriverCore.Preflight
{
    public class TemperatureChecks : PreflightChecks
    {
        public TemperatureChecks(string deviceName) : base(deviceName) { }

        public PreflightMessage[] TemperatureIsInsideMaxLimit(Assignment[] steps, string temperatureUpperSymbol, string temperatureSymbol, double? upperLimit = null, double? tempNominal = null)
        {
            List<PreflightMessage> messages = new List<PreflightMessage>();

            List<IntPropertyAssignment> temperatureAssignments = new List<IntPropertyAssignment>();

            foreach (Assignment step in steps.Where(step => step.DeviceName == DeviceName))
            {
                if (step is IntPropertyAssignment && (step.ContainsSymbolWithName(temperatureUpperSymbol) || step.ContainsSymbolWithName(temperatureSymbol)))
                {
                    temperatureAssignments.Add((IntPropertyAssignment)step);
                }
            }
        
            foreach (IntPropertyAssignment assignment in temperatureAssignments)
            {
                // A step that names the upper symbol counts as a limit change even if it also
                // names the temperature symbol. A null ValueInt clears the limit, which turns the
                // check off until a later limit step sets it again.
                if (assignment.ContainsSymbolWithName(temperatureUpperSymbol))
                {
                    upperLimit = assignment.ValueInt == null ? (double?)null : assignment.ValueInt;
                    continue;
                }

                tempNominal = assignment.ValueInt == null ? (double?)null : assignment.ValueInt;

                // Example: a limit of 80 followed by a nominal of 85 throws. A nominal of 85 with
                // no limit set passes, because a lifted comparison with a null side is false.
                messages.AddRange(CheckTemperatureIsInsideRange(upperLimit, tempNominal, temperatureSymbol));                
            }

            // Without a nominal step the passed-in nominal stays in force and is checked against
            // the final limit.
            if (temperatureAssignments.All(assignment => assignment.ContainsSymbolWithName(temperatureUpperSymbol)))
            {
                // All is also true for an empty list, so with no matching steps the two passed-in
                // values are compared directly.
                messages.AddRange(CheckTemperatureIsInsideRange(upperLimit, tempNominal, temperatureSymbol));
            }

            return messages.ToArray();
        }
        
        private IEnumerable<PreflightMessage> CheckTemperatureIsInsideRange(double? upperLimit, double? tempNominal, string temperatureSymbol)
        {
            List<PreflightMessage> messages = new List<PreflightMessage>();

            // Throws rather than returning a message, so the first violation ends the whole scan;
            // the returned sequence is always empty.
            if (tempNominal > upperLimit)
            {
                throw new PreflightCheckException(DeviceName, null, temperatureSymbol, Resources.PreflightMessages.TemperatureNominalIsAboveMaximum, AuditLevel.Abort);
            }
            
            return messages;
        }
    }
}
