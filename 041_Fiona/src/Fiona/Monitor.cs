/*
 * Placeholder monitor whose activate call does nothing and always returns zero.
 */
namespace Fiona
{
	using System.Net.Sockets;
	using System.Windows.Forms;
    class Monitor
    {
        public Monitor()
        {
        }
        public int activate()
        {
            return 0;
        }
    }
}
