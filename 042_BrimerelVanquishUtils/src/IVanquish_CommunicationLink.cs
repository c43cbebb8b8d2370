/*
 * Declares what a module uses to reach the driver: finding a device and prefix from a source
 * string, sending task commands in several forms, and a resource table of firmware errors.
 */
using Mivotor.Torrerix.Symbols;
using System.Resources;

namespace Brimerel.Vanquish.Utils
{
    public interface IVanquish_CommunicationLink
    {
        IDevice GetDeviceFromSource(string source);

        string GetPrefixFromSource(string source);

        IDevice DDKMainDevice { get; }

        void TaskSend(VanquishCommPackage cmd);

        void TaskSend(string id);

        void TaskSend(string id, int value);

        void TaskSend(string id, string value);

        ResourceManager FirmwareErrorList { get; }
    }
}
