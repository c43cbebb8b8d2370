/*
 * A startup task that wraps the startup in exclusive access to a named sub-device. It sends the
 * acquire command in the stage it is given and the release command in the Complete stage. Whether
 * it runs is decided by the enabler delegate, which is called on every CanCreateSteps read.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Mivotor.DDK.V2.DC.SmartXPlugIn
{
    internal class SharedDeviceTask : ISmartXTask
    {
        private readonly ISymbol m_DeviceSymbol;
        private readonly Func<bool> m_Enabler;
        private readonly string m_DeviceName;
        
        public SharedDeviceTask(ISymbol deviceSymbol, string deviceName, Func<bool> enabler)
        {
            if (deviceSymbol == null)
            {
                throw new ArgumentNullException("parentSymbol");
            }
            if (deviceName == null)
            {
                throw new ArgumentNullException("deviceName");
            }

            m_DeviceSymbol = deviceSymbol;
            m_Enabler = enabler;
            m_DeviceName = deviceName;
        }

        public bool CanCreateSteps
        {
            get { return m_Enabler(); }
        }

        /// <summary>
        /// Each command symbol is named "&lt;device&gt;." plus the constant. For example,
        /// "Cube1_TC.AcquireExclusiveAccess" goes into the first time step of args.Stage, and the
        /// release goes into the first time step of the Complete stage.
        /// </summary>
        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            IEditSmartXMethod method = args.Method;
            ITimeStep timeStep = args.Stage.TimeSteps[0];

            string name = m_DeviceName + "." + Symbol.AcquireExclusiveAccess;
            method.AddCommandStep(timeStep, m_DeviceSymbol.Child(name) as ICommand);

            timeStep = args.Method.GetStartupStage(SmartStartupStage.Complete).TimeSteps[0];
            name = m_DeviceName + "." + Symbol.ReleaseExclusiveAccess;
            method.AddCommandStep(timeStep, m_DeviceSymbol.Child(name) as ICommand);
        }

        /// <summary>
        /// Registers the SetupEventsAndMetadata stage at zero minutes.
        /// </summary>
        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.SetupEventsAndMetadata, MethodTime.FromMinutes(0));
        }
    }
}
