using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// The arguments a program was started with: parameters "name=value" (also "/name=value", "-name=value").
    /// </summary>
    public class ApplicationLaunchArguments
    {
        private readonly Dictionary<string, string> m_Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The user the starting program had logged on, or null.
        /// </summary>
        public LogonUserData LogonUserData { get; private set; }

        public void Parse(string[] args)
        {
            foreach (string arg in args ?? new string[0])
            {
                string text = arg.TrimStart('/', '-');
                int equals = text.IndexOf('=');
                if (equals > 0)
                {
                    m_Parameters[text.Substring(0, equals)] = text.Substring(equals + 1);
                }
                else if (text.Length > 0)
                {
                    m_Parameters[text] = string.Empty;
                }
            }
        }

        public bool TryGetParameterValue(string name, out string value)
        {
            return m_Parameters.TryGetValue(name, out value);
        }
    }
}
