/*
 * Declares members to receive a configuration, show a method, commit edits and track modification,
 * and inherits the ISupportInitialize begin and end initialization calls.
 */
using System.Windows.Forms;

using Brimerel.GCMS.Hermes;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    public interface IMethodEditor : System.ComponentModel.ISupportInitialize
    {
        bool IsModified
        {
            get;
            set;
        }
        bool Commit();
        void SetConfig(HermesConfig config);
        void ShowMethod(HermesMethod method);
        bool CommitMethod(HermesMethod method);
    }
}
