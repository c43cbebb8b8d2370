namespace Mivotor.Torrerix.Symbols
{
    /// <summary>Constants of the symbol table that drivers name.</summary>
    public static class CmSymbolConstants
    {
        /// <summary>Audit level of the properties only an administrator (service) sees.</summary>
        public const AuditLevel AUDIT_ADMIN = AuditLevel.Service;
    }
}
