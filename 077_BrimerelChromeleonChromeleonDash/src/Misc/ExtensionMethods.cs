/*
 * Moves a progress bar to a value by overshooting by one and stepping back, then blocks the
 * calling thread for 50 ms.
 */
using System.Windows.Forms;
using System.Threading;
using Mivotor.Torrerix.Instruments.Server;
using Brimerel.Chromeleon.ChromeleonDashboard.Properties;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Misc
{
    public static class ExtensionMethods
    {
        public static void SetProgressNoAnimation(this ProgressBar pb, int value)
        {
            // At Maximum, Maximum is briefly raised by one so the overshoot fits.
            if (value == pb.Maximum)
            {
                pb.Maximum = value + 1;
                pb.Value = value + 1;
                pb.Maximum = value;
            }
            else
            {
                pb.Value = value + 1;
            }

            pb.Value = value;
            Thread.Sleep(50);
        }
    }
}
