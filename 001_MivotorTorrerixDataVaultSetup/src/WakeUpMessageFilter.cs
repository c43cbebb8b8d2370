using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Mivotor.Torrerix.DataVaultSetup
{
    /// <summary>
    /// Class which checks if the Data Vault Setup is signaled to run
    /// from other instances. Will show the main form to the user if
    /// instructed to do so.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
    class WakeUpMessageFilter : IMessageFilter
    {
        private DataVaultSetupForm m_MainForm;
        private int m_WakeUpMessageId;

        /// <summary>
        /// Creates an instance of the WakeUpMessageFilter.
        /// </summary>
        /// <param name="mainForm">Main form.</param>
        /// <param name="wakeUpMessageId">Wakeup message id.</param>
        public WakeUpMessageFilter( DataVaultSetupForm mainForm, int wakeUpMessageId )
        {
            // Reject null here so a bad form fails at construction rather than later inside
            // PreFilterMessage.
            if( mainForm == null )
            {
                throw new ArgumentNullException( "mainForm" );
            }

            m_MainForm = mainForm;
            // The id is compared for equality only, so it must match the value the signaling
            // instance posts.
            m_WakeUpMessageId = wakeUpMessageId;
        }

        #region IMessageFilter Members

        /// <summary>
        /// Filters out messages before they are dispatched to the
        /// Data Vault Setup application.
        /// </summary>
        /// <param name="message">Message we are evaluating.</param>
        /// <returns>True if the message was handled and should not be
        /// dispatched further.</returns>
        public bool PreFilterMessage( ref Message message )
        {
            // Only the wake-up message is consumed; returning true keeps it from being dispatched
            // further, while every other message returns false and flows on unchanged.
            if( message.Msg == m_WakeUpMessageId )
            {
                m_MainForm.ShowInForeground();
                return true;
            }

            return false;
        }
        #endregion
    }
}
