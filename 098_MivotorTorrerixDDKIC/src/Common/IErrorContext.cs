/*
 * Lets error handling audit a message or respond with a code and driver error.
 */
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface IErrorContext
    {
        void Audit(AuditLevel auditLevel, string message);
        void Respond(ushort errorCode, DriverError driverError);
    }
}
