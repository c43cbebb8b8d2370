/*
 * Adapts an SDK ready-check controller to the client IReadyCheckController interface. It forwards
 * Canceled and converts each client operation and state with GetSdkWrapper before passing it on.
 */
using Brimerel.Torrerix.Sdk.Utilities;
using ReadyCheckOperation = Mivotor.Torrerix.Instruments.Client.ReadyCheckOperation;
using ReadyCheckState = Mivotor.Torrerix.Instruments.Client.ReadyCheckState;
using Implementation = Brimerel.Torrerix.Sdk.Instruments.Queue;

namespace Brimerel.Torrerix.Sdk.Instruments.Queue
{
    internal class ReadyCheckController: Mivotor.Torrerix.Instruments.Client.IReadyCheckController
    {
        #region members
        private readonly Interfaces.Instruments.Queue.IReadyCheckController m_SdkReadyCheckController;
        #endregion

        #region constructors

        /// <summary>
        /// Without a supplied controller, ready checks are answered by DefaultController.
        /// </summary>
        public ReadyCheckController()
        {
            m_SdkReadyCheckController = new Implementation.DefaultController();
        }

        public ReadyCheckController(Interfaces.Instruments.Queue.IReadyCheckController controller)
        {
            // A null controller falls back to DefaultController, so m_SdkReadyCheckController is
            // never null.
            m_SdkReadyCheckController = controller ?? new Implementation.DefaultController();
        }
        #endregion

        #region public interface IReadyCheckController

        public bool Canceled
        {
            get { return m_SdkReadyCheckController.Canceled; }
        }

        public void SetOperation( ReadyCheckOperation operation)
        {
            // The client value is converted to its SDK counterpart before it is forwarded.
            m_SdkReadyCheckController.SetOperation( operation.GetSdkWrapper());
        }

        public void SetState( ReadyCheckState state)
        {
            m_SdkReadyCheckController.SetState(state.GetSdkWrapper());
        }

        #endregion

    }
}
