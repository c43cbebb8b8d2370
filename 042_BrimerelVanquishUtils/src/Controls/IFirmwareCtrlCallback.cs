namespace Brimerel.Vanquish.Utils.Controls
{
    /// <summary>
    /// Used to communicate from <see cref="frmFirmwareUpgrade"/> to the parent dialog which initializes that form.  Allows the specialized
    /// behavior needed to accommodate the differences among devices (pump, autosampler, column compartment)
    /// </summary>
    public interface IFirmwareCtrlCallback
    {
        /// <summary>
        /// Used to send a command and to receive the command's response as a single operation
        /// </summary>
        /// <param name="inStr">The command to send </param>
        /// <param name="outStr">Contains upon exit the response from the command (should be non-null even if error occured)</param>
        void SendReceive(string inStr, out string outStr);

        /// <summary>
        /// Called by the parent dialog (see <see cref="frmFirmwareUpgrade"/>) to set the dialog's current state
        /// </summary>
        /// <param name="newState">The new dialog state</param>
        void UpdateDialogState(VanquishUtilities.DialogState newState);

        /// <summary>
        /// Allows the parent dialog (see <see cref="frmFirmwareUpgrade"/>) to set the dialog's Ok/Cancel result explicitly
        /// </summary>
        /// <param name="newRes">New state to use for determining the dialog result</param>
        void UpdateDialogResult(System.Windows.Forms.DialogResult newRes);

        /// <summary>
        /// Indicates whether a firmware upgrade is currently possible
        /// </summary>
        bool CanUpgradeFirmware { get; }
    }
}
