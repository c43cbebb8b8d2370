/*
 * Represents a time step node in the script: its time, converted between the SDK's MethodTime and
 * the node's own time type, and the steps nested under it, wrapped as a StepList over the node's
 * children. GetDeviceSteps filters those steps by type and, optionally, by whether they carry a
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Brimerel.Torrerix.Sdk.Interfaces.Data.InstrumentMethodScript;

namespace Brimerel.Torrerix.Sdk.Data.InstrumentMethodScript
{
    internal class TimeStep : ScriptElement, ITimeStep
    {
        public TimeStep(ScriptContext context, ITimeStepNode adaptee)
            : base(context, adaptee)
        {
            Elements = new StepList(context, adaptee.Children);
        }

        #region ITimeStep Members

        public MethodTime Time
        {
            get { return TimeStepAdaptee.Time.GetSdkMethodTime(); }
            // The value is converted before the assignment, and only the assignment itself runs
            // inside PerformScriptAction.
            set { PerformScriptAction(() => TimeStepAdaptee.Time = ScriptHelpers.CmMethodTime(value)); }
        }

        public IList<IStep> Steps
        {
            // Returns the StepList created in the constructor from the node's children.
            get { return Elements as StepList; }
        }

        public IEnumerable<IStep> GetDeviceSteps(StepType stepType, bool validValuesOnly)
        {
            // The filter is lazy: it runs when the result is enumerated, so it sees the step list
            // as it is at that time.
            return Steps.Where(step => Filter(step, stepType, validValuesOnly));
        }

        #endregion

        /// <summary>
        /// Cast the adaptee to a <code>ITimeStepNode</code> object
        /// </summary>
        internal ITimeStepNode TimeStepAdaptee
        {
            get { return Adaptee as ITimeStepNode; }
        }

        /// <summary>
        /// With validValuesOnly true, a step of the requested type whose ValueAsDouble and
        /// ValueAsString are both null is dropped. With it false, that step is kept; a step of
        /// another type is always dropped.
        /// </summary>
        private static bool Filter(IStep step, StepType stepType, bool validValuesOnly) {
            if (step.StepType != stepType) {
                return false;
            }

            if (validValuesOnly) {
                if (step.ValueAsDouble == null && step.ValueAsString == null) {
                    return false;
                }
            }

            return true;
        }
    }
}
