/*
 * Callbacks a channel uses toward its driver: auditing, disconnecting, symbol groups, and handling
 * a command response.
 */
using Mivotor.Torrerix.Symbols;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public interface ICommunicationContext
    {
        void AuditMessage(AuditLevel auditLevel, string message);
        void DisconnectDriver();

        IEnumerable<ISymbolGroup> SymbolGroups { get; }

        bool DriverProcessResponse(Command cmd);
    }
}
