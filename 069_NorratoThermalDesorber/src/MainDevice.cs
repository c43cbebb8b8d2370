/*
 * Creates the main device through the driver's DDK, builds five handlers and a state machine over
 * one shared property collection, and connects them with events before any of them is initialised.
 * Init must run once before the other members are used. It stores the new device here and on the
 * driver, wires status, preflight, method, system and sequence events into each other, then calls
 * each Init in a fixed order, and finally links the preflight handler to the system handler's
 * inject handler. Audit messages go to the preparing sample when one is prepared ahead of the
 * running one.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Handlers;
using Norrato.ThermalDesorber.State;
using Norrato.ThermalDesorber.Symbols;

namespace Norrato.ThermalDesorber {
    internal class MainDevice : IDisposable {
        /// <summary>
        /// Every handler receives this same instance.
        /// </summary>
        private readonly PropertyCollection m_Properties = new PropertyCollection();
        
        private LanroVio Driver { get; set; }
        public IDevice DDKDevice { get; set; }
        public MethodPropertyHandler MethodHandler { get; private set; }
        public SystemPropertyHandler SystemHandler { get; private set; }
        public SequenceHandler SequenceHandler { get; private set; }
        public StateMachine StateMachine { get; private set; }

        private PreflightHandler m_PreflightHandler;
        private StatusPropertyHandler m_StatusHandler;
        private bool m_Disposed;

        public MainDevice(LanroVio driver) {
            Driver = driver;
        }

        internal void Init() {
            // The chained assignment stores the new device on the driver as well, so both refer to
            // the same object.
            DDKDevice = Driver.DDKMainDevice = Driver.DDK.CreateDevice(Driver.Config.DeviceName, Properties.Resources.MainDevice);
            
            MethodHandler = new MethodPropertyHandler(Driver, DDKDevice, m_Properties);
            m_StatusHandler = new StatusPropertyHandler(Driver, DDKDevice, m_Properties);
            SystemHandler = new SystemPropertyHandler(Driver, DDKDevice, m_Properties);
            m_PreflightHandler = new PreflightHandler(Driver, DDKDevice, m_Properties);
            SequenceHandler = new SequenceHandler(Driver, DDKDevice, m_Properties);
            

            StateMachine = new StateMachine(Driver, DDKDevice);
            // This is subscribed before any Init call, so status changes raised by the Init calls
            // below already reach the state machine.
            m_StatusHandler.DriverStatusChanged += StateMachine.OnDriverStatusChanged;

            // define cross handler interactions
            m_PreflightHandler.TransferPreflightToRun += SequenceHandler.TransferToRun;
            // Multicast events call subscribers in the order they were added.
            // PreflightTransferedToRun runs MethodHandler.TransferredToRun before
            // SystemHandler.TransferredToRun, and StateChanged reaches SystemHandler before
            // SequenceHandler.
            m_PreflightHandler.MethodBuild            += MethodHandler.BuildMethod;
            m_PreflightHandler.PreflightTransferedToRun += MethodHandler.TransferredToRun;
            StateMachine.StateChanged                 += SystemHandler.OnStateChanged;
            StateMachine.StateChanged                 += SequenceHandler.OnStateChanged;
            // The state machine notifies SystemHandler, and SystemHandler sends inject commands
            // back, so the two call into each other through events.
            SystemHandler.InjectCommand               += StateMachine.OnInjectCommand;
            m_PreflightHandler.PreflightTransferedToRun += SystemHandler.TransferredToRun;

            // initialise functional handlers
            MethodHandler.Init();
            // All wiring is finished before these calls, so events raised while a handler
            // initialises find their subscribers.
            m_StatusHandler.Init();
            SystemHandler.Init();
            m_PreflightHandler.Init();
            SequenceHandler.Init();
            StateMachine.Init();
            
            // handle special wiring and dependent
            // initialisation
            m_PreflightHandler.HandleInjectPreflight(SystemHandler.InjectHandler);
        }

        /// <summary>
        /// Before Init, SequenceHandler is null and this throws. If the preparing sample differs
        /// from the running one, for example PreparingIndex 5 and RunningIndex 4, the context is
        /// set to 5 for this one message and then to 0, not back to any earlier value. Otherwise
        /// the message goes out under the context already set.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string msg) {
            if (SequenceHandler.PreparingIndex != null && SequenceHandler.PreparingIndex != SequenceHandler.RunningIndex) {
                DDKDevice.SetAuditContextSample((int) SequenceHandler.PreparingIndex);
                DDKDevice.AuditMessage(auditLevel, msg);
                DDKDevice.SetAuditContextSample(0);
            } else {
                DDKDevice.AuditMessage(auditLevel, msg);
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (m_Disposed) {
                return;
            }
            
            if (disposing) {
                // Only the status handler is disposed here. The null-conditional covers Dispose
                // before Init, and m_Disposed makes later calls return at once.
                m_StatusHandler?.Dispose();
            }

            m_Disposed = true;
        }
    }
}
