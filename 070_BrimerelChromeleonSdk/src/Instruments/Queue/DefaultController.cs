/*
 * No-op ready-check controller: it is never canceled and ignores every state and operation update
 * it receives.
 */
namespace Brimerel.Torrerix.Sdk.Instruments.Queue
{
    using Interfaces.Instruments.Queue;

    internal class DefaultController : IReadyCheckController
    {
        public DefaultController()
        {
        }

        public bool Canceled
        {
            get
            {
                // Fixed at false, so callers never see a cancel.
                return false;
            }
        }

        public void SetState(ReadyCheckState state)
        {
        }

        public void SetOperation(ReadyCheckOperation operation)
        {
        }
    }
}
