// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// ButtonAdv, RadioButtonAdv and CheckBoxAdv are the plain WinForms buttons; their looks (Office,
// Metro, themes) are only kept.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public enum ButtonAppearance
    {
        Office2007,
        Office2010,
        Metro
    }

    public class ButtonAdv : Button
    {
        public ButtonAppearance Appearance { get; set; }

        public bool UseVisualStyle { get; set; }

        public Size BeforeTouchSize { get; set; }

        public bool IsBackStageButton { get; set; }

        public Office2007Theme Office2007ColorScheme { get; set; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public enum RadioButtonAdvStyle
    {
        Metro
    }

    public class RadioButtonAdv : RadioButton, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }

        /// <summary>Raised when Checked changes.</summary>
        public event EventHandler CheckChanged;

        public RadioButtonAdvStyle Style { get; set; }

        public bool ThemesEnabled { get; set; }

        /// <summary>
        /// WrapText is only kept and never wraps the text, unlike Syncfusion's RadioButtonAdv,
        /// which wraps long text when it is set.
        /// </summary>
        public bool WrapText { get; set; }

        public ContentAlignment TextContentAlignment
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            CheckChanged?.Invoke(this, e);
        }
    }

    public class CheckBoxAdv : CheckBox, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }

        public bool ThemesEnabled { get; set; }
    }
}
