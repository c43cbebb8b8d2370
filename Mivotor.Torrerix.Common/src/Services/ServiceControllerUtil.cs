using System.IO;
using System.Security;

namespace Mivotor.Torrerix.Common.Services
{
    public static class ServiceControllerUtil
    {
        /// <summary>
        /// A read-only secure string of all characters <paramref name="reader"/> gives.
        /// </summary>
        public static SecureString CreateSecureString(TextReader reader)
        {
            var secure = new SecureString();
            int c;
            while ((c = reader.Read()) >= 0)
            {
                secure.AppendChar((char)c);
            }
            secure.MakeReadOnly();
            return secure;
        }

        /// <summary>
        /// Splits "DOMAIN\user" (or "user@domain") into domain and user; a name without either has no domain.
        /// </summary>
        public static void SplitAccountNameFormat(string accountName, out string domain, out string user)
        {
            accountName = accountName ?? string.Empty;
            int backslash = accountName.IndexOf('\\');
            int at = accountName.LastIndexOf('@');
            if (backslash >= 0)
            {
                domain = accountName.Substring(0, backslash);
                user = accountName.Substring(backslash + 1);
            }
            else if (at >= 0)
            {
                domain = accountName.Substring(at + 1);
                user = accountName.Substring(0, at);
            }
            else
            {
                domain = string.Empty;
                user = accountName;
            }
        }
    }
}
