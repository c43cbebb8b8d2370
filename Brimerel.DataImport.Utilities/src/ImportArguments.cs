using System;
using System.Collections.Generic;
using System.Globalization;
using Brimerel.DataImport.Utilities.Properties;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// The data importer's command line. The import dialogs: "-destination &lt;folder or vault URI&gt;
    /// [-processid &lt;console process&gt;] [file]..."; the helper process that runs one task: "-guid &lt;task&gt;
    /// -endpoint &lt;endpoint&gt; [-session &lt;logon session&gt;]" (see ImportService.ServiceBackgroundWorker).
    /// </summary>
    public sealed class ImportArguments
    {
        private readonly List<string> m_Files = new List<string>();
        private Guid m_Session;

        private ImportArguments()
        {
        }

        public Uri Destination { get; private set; }

        public string[] Files
        {
            get { return m_Files.ToArray(); }
        }

        public Guid Guid { get; private set; }

        public Guid EndPoint { get; private set; }

        public int ProcessId { get; private set; }

        /// <summary>
        /// The logon of the session the starting process passed on (it goes on in this process); null when
        /// none was passed or it has ended.
        /// </summary>
        public LogonUserData LogonUserData
        {
            get { return m_Session == Guid.Empty ? null : LogonData.ResumeLogon(m_Session); }
        }

        /// <exception cref="ArgumentException">An option is unknown or lacks its value.</exception>
        /// <exception cref="FormatException">A value is no URI, number or GUID.</exception>
        public static ImportArguments Parse(string[] args)
        {
            var arguments = new ImportArguments();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (!arg.StartsWith("-", StringComparison.Ordinal))
                {
                    arguments.m_Files.Add(arg);
                    continue;
                }
                if (i + 1 >= args.Length)
                {
                    throw new ArgumentException(string.Format(Resources.ImportArguments_MissingValue, arg));
                }
                string value = args[++i];
                switch (arg.ToLowerInvariant())
                {
                    case "-destination":
                        arguments.Destination = new Uri(value);
                        break;
                    case "-processid":
                        arguments.ProcessId = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "-guid":
                        arguments.Guid = new Guid(value);
                        break;
                    case "-endpoint":
                        arguments.EndPoint = new Guid(value);
                        break;
                    case "-session":
                        arguments.m_Session = new Guid(value);
                        break;
                    default:
                        throw new ArgumentException(string.Format(Resources.ImportArguments_UnknownArgument, arg));
                }
            }
            return arguments;
        }
    }
}
