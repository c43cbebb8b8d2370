namespace Mivotor.Torrerix.DDK.Implementation
{
    using System.Linq;
    using System.Reflection;
    using Mivotor.Torrerix.Symbols;

    /// <summary>
    /// The symbol name of a standard property: the first name StandardPropertyID declares for the ID (the enum gives
    /// some IDs further names, and an enum value's ToString picks any one of them).
    /// </summary>
    internal static class StandardPropertyNames
    {
        public static string Of(StandardPropertyID id)
        {
            return typeof(StandardPropertyID).GetFields(BindingFlags.Public | BindingFlags.Static)
                .First(field => (StandardPropertyID)field.GetValue(null) == id).Name;
        }

        /// <summary>The name of an audit level in the symbol table: the first name AuditLevel declares for it, or, for a
        /// combination of flags, the enum's comma-separated names.</summary>
        public static string Of(AuditLevel level)
        {
            FieldInfo first = typeof(AuditLevel).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(field => (AuditLevel)field.GetValue(null) == level);
            return first != null ? first.Name : level.ToString();
        }
    }
}
