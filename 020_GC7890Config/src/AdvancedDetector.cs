/*
 * Shows a modal dialog that edits the port, factor, offset and unit in a ChannelInfoConfig's
 * ExtendedConfiguration. The constructor builds the form, and Bind loads a config into it; Bind
 * must run before OK is pressed, because OnOk writes to the bound config. OnOk rejects ports in
 * the used-ports map and factor or offset text that is not a number. It writes all four values
 * only when both checks pass, then closes with DialogResult.OK. Cancel closes without changing the
 * config.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GC7890ConfigHelper;

namespace GC7890Config
{
    /// <summary>
    /// The advanced settings of a detector's signal channel: the port its data arrive on (which no other
    /// channel may use), and the factor, offset and unit of the signal.
    /// </summary>
    public class AdvancedDetector : Form
    {
        /// <summary>
        /// Maps a port to the name of the channel that holds it; that name appears in the
        /// duplicate-port message.
        /// </summary>
        private readonly Dictionary<int, string> m_UsedPorts;
        /// <summary>
        /// Only ports from 1024 to 65535 can be entered.
        /// </summary>
        private readonly NumericUpDown m_Port = new NumericUpDown { Minimum = 1024, Maximum = 65535 };
        private readonly TextBox m_Factor = new TextBox();
        private readonly TextBox m_Offset = new TextBox();
        private readonly TextBox m_Unit = new TextBox();
        private ChannelInfoConfig m_Config;

        public AdvancedDetector(Dictionary<int, string> usedPorts)
        {
            m_UsedPorts = usedPorts;
            Text = "Advanced";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // With two columns, each AddRow call fills one row with its label and control, and the
            // OK and Cancel buttons share the last row.
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            AddRow(table, "Port", m_Port);
            AddRow(table, "Factor", m_Factor);
            AddRow(table, "Offset", m_Offset);
            AddRow(table, "Unit", m_Unit);
            Button ok = new Button { Text = "OK" };
            // Cancel closes the form through its DialogResult; OK has none, so the form stays open
            // until OnOk sets DialogResult.
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += OnOk;
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(table);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public void Bind(ChannelInfoConfig config)
        {
            m_Config = config;
            // The stored port is clamped because NumericUpDown throws on a Value outside its
            // range, so 80 shows as 1024 and 70000 as 65535.
            m_Port.Value = Math.Max(m_Port.Minimum, Math.Min(m_Port.Maximum, config.ExtendedConfiguration.Port));
            m_Factor.Text = config.ExtendedConfiguration.ChannelFactor.ToString();
            m_Offset.Text = config.ExtendedConfiguration.ChannelOffset.ToString();
            m_Unit.Text = config.ExtendedConfiguration.ChannelUnit;
        }

        private void OnOk(object sender, EventArgs e)
        {
            int port = (int)m_Port.Value;
            double factor, offset;
            // A taken port leaves the dialog open with nothing written.
            if (m_UsedPorts.ContainsKey(port))
            {
                MessageBox.Show(Properties.Resources.ERROR_DUPLICATE_PORT + " (" + m_UsedPorts[port] + ")", Properties.Resources.ERROR_CAPTION,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The offset is parsed only if the factor parsed, and either failure returns before
            // anything is written.
            if (!double.TryParse(m_Factor.Text, out factor) || !double.TryParse(m_Offset.Text, out offset))
            {
                MessageBox.Show(Properties.Resources.ERROR_CAPTION, Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            m_Config.ExtendedConfiguration.Port = port;
            m_Config.ExtendedConfiguration.ChannelFactor = factor;
            m_Config.ExtendedConfiguration.ChannelOffset = offset;
            m_Config.ExtendedConfiguration.ChannelUnit = m_Unit.Text;
            // Setting DialogResult on the modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
