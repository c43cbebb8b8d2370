// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// Office2007Form is a plain Form; the Office colour schemes and looks are only kept.
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public class Office2007Form : Form
    {
        public bool UseOffice2007SchemeBackColor { get; set; }
    }

    /// <summary>Colours of the Office 2007 look; the stand-in answers with system colours.</summary>
    public class Office2007Colors
    {
        public static Office2007Colors Default { get; } = new Office2007Colors();

        public Color GroupBarBorderColor => SystemColors.ControlDark;
    }

    public enum Office2007Theme
    {
        Managed,
        Default
    }

    public enum VisualStyle
    {
        Office2010
    }

    public enum OfficeScrollBars
    {
        None,
        Office2007
    }

    public enum Office2007ColorScheme
    {
        Managed
    }

    public enum Office2010ColorScheme
    {
        Managed
    }
}
