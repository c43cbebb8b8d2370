// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// StatusStripEx is a StatusStrip and StatusStripLabel a ToolStripStatusLabel; the Office and
// Metro colours are only kept.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>Same values as System.Windows.Forms.DockStyle.</summary>
    public enum DockStyleEx
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    public class ToolStripEx : ToolStrip
    {
        public enum ColorScheme
        {
            Silver
        }
    }

    public class StatusStripEx : StatusStrip
    {
        public new DockStyleEx Dock
        {
            get { return (DockStyleEx)base.Dock; }
            set { base.Dock = (DockStyle)value; }
        }

        public Size BeforeTouchSize { get; set; }

        public Color MetroColor { get; set; }

        public ToolStripEx.ColorScheme OfficeColorScheme { get; set; }
    }

    public class StatusStripLabel : ToolStripStatusLabel
    {
    }
}
