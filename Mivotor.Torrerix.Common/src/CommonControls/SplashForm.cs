/*
 * A borderless, centered startup window kept off the taskbar. It shows the product name in large
 * type and a status line at the bottom, which starts as "Starting..." and is read and replaced
 * through StatusText.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mivotor.Torrerix.CommonControls
{
    /// <summary>
    /// The window a program shows while it starts: its name and what it does.
    /// </summary>
    public class SplashForm : Form
    {
        private readonly Label m_LabelStatus = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft, Name = "m_LabelStatus" };

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 200);
            ShowInTaskbar = false;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Application.ProductName, Font = new Font(FontFamily.GenericSansSerif, 20f), TextAlign = ContentAlignment.MiddleCenter });
            // Added after the fill label, so it is docked first and the name fills only the space
            // above it.
            Controls.Add(m_LabelStatus);
            m_LabelStatus.Text = "Starting...";
        }

        public string StatusText
        {
            get { return m_LabelStatus.Text; }
            set { m_LabelStatus.Text = value; }
        }
    }
}
