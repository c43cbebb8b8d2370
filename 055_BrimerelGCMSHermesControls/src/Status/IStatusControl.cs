/*
 * Declares members to take a configuration and a status, or to clear status, given whether the
 * server failed.
 */
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.Status
{
    public interface IStatusControl
    {
        void SetConfig(HermesConfig config);
        void ClearStatus(bool serverFailed);
        void UpdateStatus(HermesStatus status);
    }
}
