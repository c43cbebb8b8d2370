/*
 * Outcome passed to a command callback; it starts as Acknowledged with Ready status, and the links
 * overwrite both fields for errors, timeouts and bad packages.
 */
using Mivotor.Torrerix.Symbols;

namespace GalleVan.LC200Series.TELNELIX
{
    public class TELNELIXCommandResponse
    {
        public TELNELIXCommandResponse ()
        {
            response = CommandResponseEnums.Acknowledged;
            errorCode = DeviceStatus.Ready;
        }

        public CommandResponseEnums Response
        {
            get {return response;}
            set {response = value;}
        }

        public DeviceStatus ErrorCode
        {
            get {return errorCode;}
            set {errorCode = value;}
        }

        private CommandResponseEnums response;
        private DeviceStatus errorCode;
    }
}
