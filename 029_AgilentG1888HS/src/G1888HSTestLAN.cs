/*
 * Checks whether a TCP connection to port 10001 of the named server can be opened. A failed
 * connection leaves the fields null, so TestConnection returns false; otherwise it closes the
 * connection and returns true, so each instance serves one test.
 */
using System.Net.Sockets;

namespace Agilent.G1888HS
{
    public class G1888HSTestLAN
    {
        private TcpClient m_Client;
        private NetworkStream m_Stream;

        public G1888HSTestLAN(string serverName)
        {
            int port = 10001;
            try
            {
                m_Client = new TcpClient(serverName, port);
                m_Stream = m_Client.GetStream();
            }
            catch { }
        }

        public bool TestConnection()
        {
            if (m_Stream == null || m_Client == null)
            {
                return false;
            }

            try
            {
                m_Stream.Close();
                m_Client.Close();
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
