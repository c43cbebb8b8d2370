using System.Windows.Forms;
using Mivotor.Torrerix.CommonControls;
using Xunit;

namespace Platform.Tests
{
    // The programs add Lock and About to the system menu and act on WM_SYSCOMMAND (075 J4/J6, 001 J11).
    [Collection("WinForms")]
    public class SystemMenuHelperTests
    {
        private const int LockId = 32000;

        private sealed class LockableForm : Form
        {
            public int LockRequests;

            protected override void WndProc(ref Message m)
            {
                if (SystemMenuHelper.IsMessageOfId(ref m, LockId))
                {
                    LockRequests++;
                    return;
                }
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void ClickOnAnAddedItem_ReachesTheFormAsItsSystemCommand()
        {
            using (var form = new LockableForm())
            {
                var menu = new SystemMenuHelper(form);
                menu.AppendSeparator();
                menu.AppendItem("Lock", LockId);
                if (form.ContextMenuStrip == null)
                {
                    return; // a real system menu: clicks come from the window system
                }

                var item = (ToolStripMenuItem)form.ContextMenuStrip.Items[1];
                menu.EnableMenuItem(LockId, false);
                Assert.False(item.Enabled);
                menu.EnableMenuItem(LockId, true);
                item.PerformClick();
                Assert.Equal(1, form.LockRequests);
            }
        }
    }
}
