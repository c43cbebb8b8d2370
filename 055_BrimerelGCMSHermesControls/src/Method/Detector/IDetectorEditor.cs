/*
 * Declares a write-only boolean setting that implementers must accept.
 */
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
    public interface IDetectorEditor
    {
        bool ShowAcquireData
        {
            set;
        }

    }
}
