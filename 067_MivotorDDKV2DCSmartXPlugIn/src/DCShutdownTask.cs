/*
 * Brackets one temperature control's shutdown or standby steps with exclusive-access commands:
 * acquire in the first time step of the stage being built, release in the first time step of the
 * End stage. Step creation is gated by a delegate that reads the matching category node's
 * selection. The task also registers a Disconnect stage at zero minutes.
 */
using System;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    internal class DCShutdownTask : ISmartXTask
    {
        private readonly ISymbol m_DeviceSymbol;
        /// <summary>
        /// Queried on each CanCreateSteps read.
        /// </summary>
        private readonly Func<bool> m_Enabler;
        private readonly string m_DeviceName;

        public DCShutdownTask(ISymbol deviceSymbol, string deviceName, Func<bool> enabler)
        {
            if (deviceSymbol == null) throw new ArgumentNullException("parentSymbol");
            if (deviceName == null) throw new ArgumentNullException("deviceName");

            m_DeviceSymbol = deviceSymbol;
            m_DeviceName = deviceName;
            m_Enabler = enabler;
        }

        #region Implementation of ISmartXTask

        /// <summary>
        /// Evaluates the delegate on every read, so the answer reflects the category node's current
        /// selection, not its value at construction.
        /// </summary>
        public bool CanCreateSteps
        {
            get { return m_Enabler(); }
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            var method = args.Method;
            // The acquire command goes into the first time step of whatever stage the framework
            // passes in args.
            var coolDownStep = args.Stage.TimeSteps[0];
            //First command must be Acquire Exclusive Access for Column, Compartment, and ReactionCoil
            string path = m_DeviceName + ".AcquireExclusiveAccess";
            method.AddCommandStep(coolDownStep, m_DeviceSymbol.Child(path) as ICommand);

            //Last command must be Release Exclusive Access for Column, Compartment, and ReactionCoil
            var end = method.GetShutdownStage(SmartShutdownStage.End).TimeSteps[0];
            path = m_DeviceName + ".ReleaseExclusiveAccess";
            method.AddCommandStep(end, m_DeviceSymbol.Child(path) as ICommand);
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            // Registers the Disconnect stage at a time of 0 minutes.
            args.RegisterStage(SmartShutdownStage.Disconnect, MethodTime.FromMinutes(0));
        }

        #endregion

    }
}
