/*
 * Contract for recording an audit entry at a given level from either a message string or an
 * exception.
 */
using Mivotor.Torrerix.Symbols;
using System;

namespace Mivotor.Torrerix.DDK.IC
{
    public interface IAudit
    {
        void AuditMessage(AuditLevel auditLevel, String message);
        void AuditMessage(AuditLevel auditLevel, Exception ex);
    }
}
