/*
 * Exposes a communication channel and its settable session state.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface ICommunicationProvider
    {
        ICommunication Communication { get; }

        CommunicationSession CommunicationSession { get; set; }
    }
}
