using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.UserInterface.CommonControls.AboutForm
{
    /// <summary>
    /// The About box of a program: its product name, version and copyright, and on request the
    /// licence server's answer for the logged-on user.
    /// </summary>
    public class AboutForm : Form
    {
        private readonly Button m_ButtonLicenseDetails;

        public AboutForm()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            string product = Attribute<AssemblyProductAttribute>(program)?.Product ?? Application.ProductName;
            string copyright = Attribute<AssemblyCopyrightAttribute>(program)?.Copyright ?? string.Empty;

            Text = "About " + product;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
            var labelProduct = new Label { Text = product, AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            var labelVersion = new Label { Text = "Version " + program.GetName().Version, AutoSize = true };
            var labelCopyright = new Label { Text = copyright, AutoSize = true };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            m_ButtonLicenseDetails = new Button { Text = "License Details...", AutoSize = true };
            m_ButtonLicenseDetails.Click += OnLicenseDetailsClick;
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(m_ButtonLicenseDetails);
            layout.Controls.Add(labelProduct);
            layout.Controls.Add(labelVersion);
            layout.Controls.Add(labelCopyright);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            AcceptButton = buttonOk;
            CancelButton = buttonOk;
        }

        /// <summary>
        /// Whether the box offers to show the licence details; on by default.
        /// </summary>
        public bool ShowLicenseDetailsButton
        {
            get { return m_ButtonLicenseDetails.Visible; }
            set { m_ButtonLicenseDetails.Visible = value; }
        }

        private void OnLicenseDetailsClick(object sender, EventArgs e)
        {
            string details;
            try
            {
                LogonUserData user = LogonData.GlobalLogonUserData;
                ILicenseInfo license = ServiceLocator.GetService<ILicenseClient>().GetLicense(
                    user == null ? null : user.User.Name, new FeatureSet(null));
                details = license.LicenseError == LicenseError.None
                    ? "The licence server grants the licences of this program."
                    : "The licence server grants no licence: " + license.LicenseError + ".";
            }
            catch (Exception exception)
            {
                details = exception.Message;
            }
            MessageBox.Show(this, details, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static T Attribute<T>(Assembly assembly) where T : Attribute
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0 ? (T)attributes[0] : null;
        }
    }
}
