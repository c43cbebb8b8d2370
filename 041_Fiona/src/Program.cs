namespace Fiona
{
    using System;
    using System.Windows.Forms;

    internal static class Program
    {
        /// <summary>The window reads its own command line (CommandLineArgs).</summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new Fiona());
        }
    }
}
