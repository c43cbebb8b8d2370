using System.Linq;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// Whether a text can name an item, and why not.
    /// </summary>
    public sealed class ValidationResult
    {
        public ValidationResult(string message)
        {
            Successful = message == null;
            Message = message;
        }

        public bool Successful { get; private set; }

        public string Message { get; private set; }
    }

    public static partial class DataItemArgumentTester
    {
        /// <summary>
        /// An item's name: not empty, and as a vault's name (at most 128 characters, no leading or trailing blank, none
        /// of \ / : * ? " &lt; &gt; | ; ').
        /// </summary>
        public static ValidationResult ValidateItemName(string name, ItemTypeId typeId)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new ValidationResult("The name is empty.");
            }
            return new ValidationResult(ValidateDataVaultName(name).Message);
        }

        /// <summary>
        /// <paramref name="name"/> made valid: each character a name must not hold replaced by
        /// <paramref name="separator"/>, blanks trimmed, cut to 128 characters.
        /// </summary>
        public static string SanitiseItemName(string name, ItemTypeId typeId, string separator)
        {
            string sanitised = string.Concat((name ?? string.Empty).Select(c => s_Invalid.Contains(c) || char.IsControl(c) ? separator : c.ToString())).Trim();
            return sanitised.Length > 128 ? sanitised.Substring(0, 128).Trim() : sanitised;
        }
    }
}
