using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Mivotor.Torrerix.CommonControls
{
    /// <summary>
    /// Adds items to the system menu of a form. A click on an item reaches the form's WndProc as a
    /// WM_SYSCOMMAND message with the item's id, which <see cref="IsMessageOfId"/> recognises.
    /// Where the windowing system has no system menu (no user32), the items are offered in the form's
    /// context menu instead, and a click sends the form the same message.
    /// </summary>
    public class SystemMenuHelper
    {
        private const int WM_SYSCOMMAND = 0x0112;
        private const int MF_STRING = 0x0000;
        private const int MF_SEPARATOR = 0x0800;
        private const int MF_BYCOMMAND = 0x0000;
        private const int MF_GRAYED = 0x0001;
        private const int MF_ENABLED = 0x0000;

        private readonly Form m_Form;
        private readonly IntPtr m_SystemMenu;
        private readonly ContextMenuStrip m_FallbackMenu;
        private readonly Dictionary<int, ToolStripMenuItem> m_FallbackItems = new Dictionary<int, ToolStripMenuItem>();

        public SystemMenuHelper(Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            m_Form = form;
            try
            {
                m_SystemMenu = GetSystemMenu(form.Handle, false);
            }
            catch (DllNotFoundException)
            {
                m_SystemMenu = IntPtr.Zero;
            }
            catch (EntryPointNotFoundException)
            {
                m_SystemMenu = IntPtr.Zero;
            }

            if (m_SystemMenu == IntPtr.Zero)
            {
                m_FallbackMenu = form.ContextMenuStrip ?? new ContextMenuStrip();
                form.ContextMenuStrip = m_FallbackMenu;
            }
        }

        public void AppendSeparator()
        {
            if (m_FallbackMenu != null)
            {
                m_FallbackMenu.Items.Add(new ToolStripSeparator());
                return;
            }
            AppendMenu(m_SystemMenu, MF_SEPARATOR, IntPtr.Zero, null);
        }

        public void AppendItem(string text, int id)
        {
            if (m_FallbackMenu != null)
            {
                var item = new ToolStripMenuItem(text);
                item.Click += (sender, e) => SendSystemCommand(id);
                m_FallbackItems[id] = item;
                m_FallbackMenu.Items.Add(item);
                return;
            }
            AppendMenu(m_SystemMenu, MF_STRING, new IntPtr(id), text);
        }

        public void EnableMenuItem(int id, bool enabled)
        {
            if (m_FallbackMenu != null)
            {
                ToolStripMenuItem item;
                if (m_FallbackItems.TryGetValue(id, out item))
                {
                    item.Enabled = enabled;
                }
                return;
            }
            EnableMenuItem(m_SystemMenu, (uint)id, MF_BYCOMMAND | (enabled ? MF_ENABLED : MF_GRAYED));
        }

        /// <summary>
        /// True when <paramref name="m"/> is the click on the system-menu item <paramref name="id"/>.
        /// </summary>
        public static bool IsMessageOfId(ref Message m, int id)
        {
            return m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt64() & 0xFFFF) == id;
        }

        /// <summary>
        /// Hands the form the message that a click on the system-menu item would have sent.
        /// </summary>
        private void SendSystemCommand(int id)
        {
            Message message = Message.Create(m_Form.Handle, WM_SYSCOMMAND, new IntPtr(id), IntPtr.Zero);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(Message).MakeByRefType() }, null);
            wndProc.Invoke(m_Form, new object[] { message });
        }

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool AppendMenu(IntPtr hMenu, int uFlags, IntPtr uIDNewItem, string lpNewItem);

        [DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, int uEnable);
    }
}
