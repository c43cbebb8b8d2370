/*
 * Names message kinds; Unknown, being zero, is the default value.
 */
namespace ModuleCommunication
{
    public enum MessageType
    {
        Unknown,
        CommandResponse,
        StatusResponse,
        StatusNotification,
        Event,
        DataPackage
    }
}
