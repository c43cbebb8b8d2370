// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// The editor controls are the plain WinForms ones (TextBox, ComboBox, NumericUpDown); their border
// colour is only kept. MaskedEditBox is a TextBox that may hide its text as a password.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TextBoxExt : TextBox, System.ComponentModel.ISupportInitialize
    {
        public Color BorderColor { get; set; }

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Unlike Syncfusion's MaskedEditBox, which checks typed characters against a mask, this one
    /// has no mask and accepts any text.
    /// </summary>
    public class MaskedEditBox : TextBox, System.ComponentModel.ISupportInitialize
    {
        public Color BorderColor { get; set; }

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
    }

    public class ComboBoxAdv : ComboBox, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
    }

    public class NumericUpDownExt : NumericUpDown
    {
    }

    public enum AutoLabelPosition
    {
        Left,
        TopLeft
    }

    /// <summary>
    /// A label that keeps itself at (DX, DY) from the top left corner of its labeled control and
    /// follows the control when it moves.
    /// </summary>
    public class AutoLabel : Label
    {
        private Control m_LabeledControl;
        private int m_DX;
        private int m_DY;

        public AutoLabel()
        {
            AutoSize = true;
        }

        public Control LabeledControl
        {
            get { return m_LabeledControl; }
            set
            {
                if (m_LabeledControl != null)
                {
                    m_LabeledControl.LocationChanged -= OnLabeledControlMoved;
                }

                m_LabeledControl = value;
                if (m_LabeledControl != null)
                {
                    m_LabeledControl.LocationChanged += OnLabeledControlMoved;
                }

                FollowLabeledControl();
            }
        }

        /// <summary>
        /// Position is only kept: the label always sits at DX, DY from the control's top left
        /// corner, whereas Syncfusion's AutoLabel places itself to the left of or above the control
        /// by this value.
        /// </summary>
        public AutoLabelPosition Position { get; set; }

        public int DX
        {
            get { return m_DX; }
            set
            {
                m_DX = value;
                FollowLabeledControl();
            }
        }

        public int DY
        {
            get { return m_DY; }
            set
            {
                m_DY = value;
                FollowLabeledControl();
            }
        }

        private void OnLabeledControlMoved(object sender, System.EventArgs e)
        {
            FollowLabeledControl();
        }

        private void FollowLabeledControl()
        {
            if (m_LabeledControl != null)
            {
                Location = new Point(m_LabeledControl.Left + m_DX, m_LabeledControl.Top + m_DY);
            }
        }
    }

    /// <summary>A Panel with a BrushInfo background; it paints the brush's first colour.</summary>
    public class GradientPanel : Panel, System.ComponentModel.ISupportInitialize
    {
        private Syncfusion.Drawing.BrushInfo m_BackgroundColor;

        public Syncfusion.Drawing.BrushInfo BackgroundColor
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

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Shows SplashImage in a borderless window while the host form loads, for TimerInterval
    /// milliseconds.
    /// </summary>
    public class SplashControl : System.ComponentModel.Component
    {
        private Form m_HostForm;

        public Form HostForm
        {
            get { return m_HostForm; }
            set
            {
                if (m_HostForm != null)
                {
                    m_HostForm.Load -= OnHostFormLoad;
                }

                m_HostForm = value;
                if (m_HostForm != null)
                {
                    m_HostForm.Load += OnHostFormLoad;
                }
            }
        }

        public Image SplashImage { get; set; }

        public int TimerInterval { get; set; } = 1000;

        private void OnHostFormLoad(object sender, System.EventArgs e)
        {
            if (SplashImage == null)
            {
                return;
            }

            var splash = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                TopMost = true,
                ClientSize = SplashImage.Size,
                BackgroundImage = SplashImage
            };
            var timer = new Timer { Interval = System.Math.Max(1, TimerInterval) };
            timer.Tick += (s, args) =>
            {
                timer.Dispose();
                splash.Close();
                splash.Dispose();
            };
            splash.Show();
            timer.Start();
        }
    }
}
