namespace Fiona
{
	using System.Net.Sockets;
	using System.Windows.Forms;
    class Monitor
    {
        public Monitor()
        {
        }
        /// <summary>
        /// Always returns 0 without doing any work.
        /// </summary>
        public int activate()
        {
            int i = 0;
            return i;
        }
    }
}
