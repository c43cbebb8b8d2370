/*
 * Two code-built dialogs that write to a maintenance log through the IMaintenanceControl the
 * caller passes in. The first shows every MaintenanceItem value as a check box and, on OK, sends
 * each checked item in turn. The second sends one trimmed line of free text. In both, a refused or
 * invalid entry shows the same error message and sets DialogResult to None, so the dialog stays
 * open instead of closing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>Adds entries for the standard maintenance items the user checks to the GC's maintenance log.</summary>
    public class MaintenanceLogAddStdEntryDlg : Form
    {
        private readonly IMaintenanceControl m_control;
        private readonly CheckedListBox lstItems;

        public MaintenanceLogAddStdEntryDlg(IMaintenanceControl control)
        {
            m_control = control;
            Text = Resources.AddMaintLog_AddEntries;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 250);
            lstItems = new CheckedListBox { Name = "lstItems", Left = 8, Top = 8, Width = 284, Height = 200, CheckOnClick = true };
            // Every enum value is listed, in the order Enum.GetValues returns them. Wrapping each
            // value in Item makes the list show its message text instead of the enum name.
            foreach (MaintenanceItem item in Enum.GetValues(typeof(MaintenanceItem)))
                lstItems.Items.Add(new Item(item));
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 120, Top = 216, Width = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 210, Top = 216, Width = 80 };
            ok.Click += (sender, e) =>
            {
                // Items are sent one at a time, and the loop stops at the first refusal. Items
                // sent before it stay sent, and they are sent again if the user presses OK once
                // more with them still checked. With nothing checked, OK closes without any call.
                foreach (Item item in lstItems.CheckedItems.Cast<Item>())
                {
                    if (!m_control.SetMaintenanceItem(item.Value))
                    {
                        MessageBox.Show(this, Resources.Error_SetMaintenanceItem, Text);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
            };
            Controls.AddRange(new Control[] { lstItems, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Carries one enum value in the list. ToString supplies the text the CheckedListBox
        /// displays.
        /// </summary>
        private sealed class Item
        {
            public readonly MaintenanceItem Value;

            public Item(MaintenanceItem value)
            {
                Value = value;
            }

            public override string ToString()
            {
                return Value.ToStringMsg();
            }
        }
    }

    /// <summary>Adds an entry of the user's own text to the GC's maintenance log.</summary>
    public class MaintenanceLogAddCustEntryDlg : Form
    {
        private readonly IMaintenanceControl m_control;
        private readonly TextBox txtEntry;

        public MaintenanceLogAddCustEntryDlg(IMaintenanceControl control)
        {
            m_control = control;
            Text = Resources.AddMaintLog_AddEntry;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(360, 80);
            txtEntry = new TextBox { Name = "txtEntry", Left = 8, Top = 10, Width = 344 };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 180, Top = 45, Width = 80 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 270, Top = 45, Width = 80 };
            ok.Click += (sender, e) =>
            {
                // Whitespace-only text is rejected before any call is made. The trimmed text is
                // what gets sent. An empty entry and a refused call show the same message.
                if (txtEntry.Text.Trim().Length == 0 || !m_control.AppendCustomMaintenanceItem(txtEntry.Text.Trim()))
                {
                    MessageBox.Show(this, Resources.Error_SetMaintenanceItem, Text);
                    DialogResult = DialogResult.None;
                }
            };
            Controls.AddRange(new Control[] { txtEntry, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
