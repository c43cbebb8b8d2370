using System;
using System.IO;
using System.Linq;
using System.Text;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.Data.Common
{
    public static class LogNames
    {
        /// <summary>The logger name of <paramref name="type"/>: its name without the namespace.</summary>
        public static string ShortName(Type type)
        {
            return type.Name;
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>
        /// The message of the exception and of each inner exception, one per line, outermost first.
        /// </summary>
        public static string GetAllMessages(this Exception exception)
        {
            var messages = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (messages.Length > 0)
                {
                    messages.AppendLine();
                }
                messages.Append(e.Message);
            }
            return messages.ToString();
        }
    }

    /// <summary>
    /// Whether a text can name an item.
    /// </summary>
    public static partial class DataItemArgumentTester
    {
        private static readonly char[] s_Invalid = { '\\', '/', ':', '*', '?', '"', '<', '>', '|', ';', '\'' };

        public sealed class Result
        {
            public Result(string message)
            {
                Successful = message == null;
                Message = message;
            }

            public bool Successful { get; private set; }

            public string Message { get; private set; }
        }

        /// <summary>
        /// A vault's name: at most 128 characters, no leading or trailing blank, none of \ / : * ? " &lt; &gt; | ; '.
        /// </summary>
        public static Result ValidateDataVaultName(string name)
        {
            if (name.Length > 128)
            {
                return new Result("The name is longer than 128 characters.");
            }
            if (name.Trim() != name)
            {
                return new Result("The name begins or ends with a blank.");
            }
            char invalid = name.FirstOrDefault(c => s_Invalid.Contains(c) || char.IsControl(c));
            return new Result(invalid == default(char) ? null : "The name must not contain the character '" + invalid + "'.");
        }
    }

    /// <summary>
    /// Where the files of a new vault go.
    /// </summary>
    public static class DataSourceMaintenance
    {
        /// <summary>The folder of a standard vault's database and raw data.</summary>
        public static string DataVaultFolderSuggestion(string dataVaultName)
        {
            return Path.Combine(ApplicationFolders.GetProductDataFolder(DataSourceUserLevel.System), "DataVaults", dataVaultName);
        }

        /// <summary>The folder of a multi-user vault's raw data.</summary>
        public static string RawFileFolderSuggestion(string dataVaultName)
        {
            return Path.Combine(ApplicationFolders.GetProductDataFolder(DataSourceUserLevel.System), "RawFiles", dataVaultName);
        }
    }
}

namespace Mivotor.Torrerix.Data.Configuration.AuditTrail
{
    /// <summary>
    /// The administrative audit trail could not be written.
    /// </summary>
    public class AuditTrailException : Exception
    {
        public AuditTrailException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
