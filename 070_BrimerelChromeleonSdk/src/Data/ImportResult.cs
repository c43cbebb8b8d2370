/*
 * Gathers import log messages into separate info, warning and error lists, filled through
 * AddMessage while an import runs and read afterwards through three enumerable properties.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class ImportResult : IImportResult
    {
        internal enum MessageType
        {
            Info,
            Warning,
            Error
        }

        private readonly List<string> m_Errors = new List<string>();
        private readonly List<string> m_Warnings = new List<string>();
        private readonly List<string> m_Infos = new List<string>();

        internal void AddMessage(string message, MessageType type)
        {
            switch (type)
            {
                case MessageType.Info:
                    m_Infos.Add(message);
                    break;
                case MessageType.Warning:
                    m_Warnings.Add(message);
                    break;
                case MessageType.Error:
                    m_Errors.Add(message);
                    break;
                // Reached only by a MessageType cast from an undefined integer; such messages are
                // kept as infos rather than dropped.
                default:
                    m_Infos.Add(message);
                    break;
            }
        }

        /// <summary>
        /// Returns the live list, so a caller holding it sees messages added later.
        /// </summary>
        public IEnumerable<string> Infos
        {
            get { return m_Infos; }
        }

        public IEnumerable<string> Warnings
        {
            get { return m_Warnings; }
        }

        public IEnumerable<string> Errors
        {
            get { return m_Errors; }
        }
    }
}
