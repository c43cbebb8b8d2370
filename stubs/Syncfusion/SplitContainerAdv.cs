// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// SplitContainerAdv is a SplitContainer whose two panels hold a filling SplitterPanelAdv each,
// which keeps a BrushInfo background.
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public class SplitContainerAdv : SplitContainer, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }

        private readonly SplitterPanelAdv m_Panel1 = new SplitterPanelAdv();
        private readonly SplitterPanelAdv m_Panel2 = new SplitterPanelAdv();

        public SplitContainerAdv()
        {
            base.Panel1.Controls.Add(m_Panel1);
            base.Panel2.Controls.Add(m_Panel2);
            base.SplitterMoved += (sender, e) => SplitterMoved?.Invoke(this, new Events.SplitterMoveEventArgs());
        }

        public new SplitterPanelAdv Panel1 => m_Panel1;

        public new SplitterPanelAdv Panel2 => m_Panel2;

        /// <summary>Vertical puts the panels one above the other, Horizontal side by side: the reverse of SplitContainer's.</summary>
        public new Orientation Orientation
        {
            get { return base.Orientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical; }
            set { base.Orientation = value == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical; }
        }

        public new Enums.FixedPanel FixedPanel
        {
            get { return (Enums.FixedPanel)base.FixedPanel; }
            set { base.FixedPanel = (System.Windows.Forms.FixedPanel)value; }
        }

        private BrushInfo m_BackgroundColor;

        /// <summary>Background of the splitter; it paints the brush's first colour.</summary>
        public BrushInfo BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                m_BackgroundColor = value;
                if (value != null)
                {
                    BackColor = value.BackColor;
                }
            }
        }

        /// <summary>
        /// HotBackgroundColor, BeforeTouchSize, HotExpandLine and Style are only stored in this
        /// stub and change nothing on screen; in Syncfusion they affect how the splitter looks.
        /// </summary>
        public BrushInfo HotBackgroundColor { get; set; }

        public int BeforeTouchSize { get; set; }

        public Color HotExpandLine { get; set; }

        public Enums.Style Style { get; set; }

        public new event Events.SplitterMoveEventHandler SplitterMoved;
    }

    public class SplitterPanelAdv : Panel
    {
        private BrushInfo m_BackgroundColor;

        public SplitterPanelAdv()
        {
            Dock = DockStyle.Fill;
        }

        public BrushInfo BackgroundColor
        {
            get { return m_BackgroundColor; }
            set
            {
                m_BackgroundColor = value;
                if (value != null)
                {
                    BackColor = value.BackColor;
                }
            }
        }
    }
}

namespace Syncfusion.Windows.Forms.Tools.Enums
{
    /// <summary>Same values as System.Windows.Forms.FixedPanel.</summary>
    public enum FixedPanel
    {
        None,
        Panel1,
        Panel2
    }

    public enum Style
    {
        Office2007Silver,
        Office2010Blue,
        Metro
    }
}

namespace Syncfusion.Windows.Forms.Tools.Events
{
    public delegate void SplitterMoveEventHandler(object sender, SplitterMoveEventArgs e);

    public class SplitterMoveEventArgs : System.EventArgs
    {
    }
}
