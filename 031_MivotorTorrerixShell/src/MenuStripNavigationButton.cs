using System.Windows.Forms;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// The back and forward buttons of the shell's menu strip: a click goes one step, the drop-down lists the places
    /// to go to.
    /// </summary>
    internal class MenuStripNavigationButton : ToolStripSplitButton
    {
    }
}
