/*
 * Callbacks a channel uses toward its driver: auditing, disconnecting, and the symbol groups it
 * serves.
 */
using Mivotor.Torrerix.Symbols;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface ICommunicationContext
    {
        void AuditMessage(AuditLevel auditLevel, string message);
        void DisconnectDriver();

        IEnumerable<ISymbolGroup> CmSymbolGroups { get; }
    }
}
