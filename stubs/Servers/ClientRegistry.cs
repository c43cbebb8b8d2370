// Stand-in for the client list of the discovery service: the states the clients publish, kept while the process runs.
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Stubs.Servers
{
    public sealed class ClientRegistry : IClientRegistry
    {
        public static readonly ClientRegistry Instance = new ClientRegistry();
        private readonly Dictionary<string, string> m_Clients = new Dictionary<string, string>();

        /// <summary>
        /// "computer/application/process" -> the user logged on ("" when none) of every client that runs.
        /// </summary>
        public IDictionary<string, string> Clients
        {
            get
            {
                lock (m_Clients)
                {
                    return m_Clients.ToDictionary(pair => pair.Key, pair => pair.Value);
                }
            }
        }

        public void Publish(string computerName, string application, int processId, string userName, bool loggedOn, bool ended)
        {
            string key = computerName + "/" + application + "/" + processId;
            lock (m_Clients)
            {
                if (ended)
                {
                    m_Clients.Remove(key);
                }
                else
                {
                    m_Clients[key] = loggedOn ? userName ?? string.Empty : string.Empty;
                }
            }
        }
    }
}
