// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// A TreeViewAdv takes the designer's BeginInit/EndInit around its set-up; there is nothing to defer.
using System.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools
{
    public partial class TreeViewAdv
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
