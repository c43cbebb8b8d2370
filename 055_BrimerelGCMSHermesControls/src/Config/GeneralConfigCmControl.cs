/*
 * Private properties that SetConfig and CommitConfig read and write, each forwarding to a control
 * except TCPPort and TCPTimeout, which are held only here and change through the network-settings
 * dialog.
 */
using System;
using System.Windows.Forms;
using Brimerel.GCMS.Hermes.Controls.Properties;
using System.Net;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class GeneralConfigCmControl: UserControl, IConfigEditor
    {
        //=================================================================================================
        // properties
        //=================================================================================================

        private IPAddress IPAddress
        {
            get { return this.ctrlIPAddress.IPAddress; }
            set { this.ctrlIPAddress.IPAddress = value; }
        }

        private int TCPPort { get; set; }

        private TimeSpan TCPTimeout { get; set; }

        private PressureUnits PressureUnits
        {
            // Needs an item selected; with none, unboxing the null SelectedItem throws.
            get { return ((PressureUnitsItem) this.cboPressureUnits.SelectedItem).Units; }
            // A fresh item still selects the listed one, because struct equality compares the
            // Units field.
            set { this.cboPressureUnits.SelectedItem = new PressureUnitsItem(value); }
        }

        private bool LockGCInput
        {
            get { return this.chkLockKeypad.Checked; }
            set { this.chkLockKeypad.Checked = value; }
        }

        private bool AutoStart
        {
            get { return this.chkAutoStart.Checked; }
            set { this.chkAutoStart.Checked = value; }
        } 
    }
}
