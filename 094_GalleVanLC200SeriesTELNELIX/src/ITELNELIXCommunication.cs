/*
 * Contract for a serial device link: queue commands, close the port, report acquisition.
 */
namespace GalleVan.LC200Series.TELNELIX
{
    public interface ITELNELIXCommunication
    {
        void PushCommand(TELNELIXCommand cmd);

        void CloseCOMPort();

        bool AcquisitionRunning
        {
            get;
        }
    }
}
