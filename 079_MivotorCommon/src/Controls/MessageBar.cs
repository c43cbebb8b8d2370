/*
 * Window helpers shared by the forms: a one-message bar docked at the top, a controller that keeps
 * several messages with importances and puts the winning one on that bar, a 3D separator line, a
 * message filter that sends mouse-wheel input to the control under the cursor, a text box with a
 * filter-text alias, and two holders that collect and raise event handlers. The controller is the
 * only piece that drives another. Every add or clear recomputes the top message and writes it to
 * the bar's Message, which in turn sets the label text and its visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// The members are declared from least to most important, and the controller sorts on their
    /// underlying values. A new member must therefore be placed by its rank, not simply appended.
    /// </summary>
    public enum MessageImportance
    {
        Information,
        Warning,
        WillLoseData,
        Error,
        Urgent,
    }

    /// <summary>
    /// A bar above a window's content that shows one message.
    /// </summary>
    public class MessageBar : Label
    {
        private string m_Message;

        public MessageBar()
        {
            Dock = DockStyle.Top;
            // Hidden until a message arrives; the Message setter decides when it appears.
            Visible = false;
        }

        public bool AutoHeight { get; set; }
        public bool AutoHideOnResponse { get; set; }
        public bool AutoShowOnNewMessage { get; set; }
        public bool SlideEffect { get; set; }

        [DefaultValue(null)]
        public string Message
        {
            get { return m_Message; }
            // Null and empty both clear the text and hide the bar. A non-empty message shows the
            // bar only when AutoShowOnNewMessage is set; otherwise the visibility stays as it was,
            // so a hidden bar stays hidden with its new text.
            set
            {
                m_Message = value;
                // Text gets empty text for null while m_Message keeps the null, so Message reads
                // back exactly what was set.
                Text = value ?? string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    Visible = false;
                }
                else if (AutoShowOnNewMessage)
                {
                    Visible = true;
                }
            }
        }
    }

    public interface IMultiMessageBarController
    {
        Guid AddMessage(string message, MessageImportance importance);
        void ClearMessage(Guid messageId);
    }

    /// <summary>
    /// Several messages on one <see cref="MessageBar"/>: it shows the most important, newest first.
    /// </summary>
    public class MultiMessageBarController : IMultiMessageBarController
    {
        private readonly MessageBar m_MessageBar;
        /// <summary>
        /// Entries as (id, text, importance) in the order they were added; the position in this
        /// list is what makes one message newer than another.
        /// </summary>
        private readonly List<Tuple<Guid, string, MessageImportance>> m_Messages = new List<Tuple<Guid, string, MessageImportance>>();

        public MultiMessageBarController(MessageBar messageBar)
        {
            m_MessageBar = messageBar;
        }

        public IEnumerable<string> Messages
        {
            get { return m_Messages.Select(message => message.Item2); }
        }

        public Guid AddMessage(string message, MessageImportance importance)
        {
            Guid id = Guid.NewGuid();
            m_Messages.Add(Tuple.Create(id, message, importance));
            // Every change recomputes which message the bar shows.
            Show();
            return id;
        }

        public void ClearMessage(Guid messageId)
        {
            // An unknown id removes nothing but still refreshes the bar.
            m_Messages.RemoveAll(message => message.Item1 == messageId);
            Show();
        }

        private void Show()
        {
            // Highest importance wins, and among equal importances the one added last (the larger
            // list index) wins. Example: Warning A, Error B and Error C added in that order show
            // C; clearing C shows B; clearing B and C shows A.
            var top = m_Messages.OrderByDescending(message => message.Item3).ThenByDescending(message => m_Messages.IndexOf(message)).FirstOrDefault();
            if (m_MessageBar != null)
            {
                // With no messages top is null, which sets Message to null and so hides the bar.
                m_MessageBar.Message = top == null ? null : top.Item2;
            }
        }
    }

    /// <summary>
    /// A horizontal line that separates groups of controls.
    /// </summary>
    public class SeparatorLine : Label
    {
        public SeparatorLine()
        {
            // AutoSize is turned off first so the label keeps the fixed 2-pixel height instead of
            // sizing to its text.
            AutoSize = false;
            Height = 2;
            BorderStyle = BorderStyle.Fixed3D;
        }

        public System.Drawing.Color LineColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }
    }

    /// <summary>
    /// Sends mouse-wheel messages to the control under the mouse rather than the one with the focus.
    /// </summary>
    public class MouseWheelRedirectFilter : IMessageFilter
    {
        private const int WM_MOUSEWHEEL = 0x020A;

        public bool PreFilterMessage(ref Message m)
        {
            // Every other message passes untouched; returning false lets normal dispatch go on.
            if (m.Msg != WM_MOUSEWHEEL)
            {
                return false;
            }
            // The control the wheel message was sent to, usually the one with the focus.
            Control target = Control.FromChildHandle(m.HWnd);
            Control underMouse = null;
            foreach (Form form in Application.OpenForms)
            {
                // If several visible forms contain the cursor, the last one in OpenForms decides.
                if (form.Visible && form.Bounds.Contains(Control.MousePosition))
                {
                    // GetChildAtPoint looks only at the form's direct children, so this is the
                    // top-level child under the cursor, not necessarily the innermost control.
                    underMouse = form.GetChildAtPoint(form.PointToClient(Control.MousePosition));
                }
            }
            // There is nothing to redirect when no child is under the cursor, when it already is
            // the target, or when it has no window handle yet (reading Handle would create one).
            if (underMouse == null || underMouse == target || !underMouse.IsHandleCreated)
            {
                return false;
            }
            // The same wheel data goes to the control under the cursor. Its PreProcessMessage
            // result decides whether the original message is consumed (true) or still delivered to
            // the focused control.
            Message redirected = Message.Create(underMouse.Handle, m.Msg, m.WParam, m.LParam);
            return underMouse.PreProcessMessage(ref redirected);
        }
    }

    /// <summary>
    /// A text box that filters a list by what the user types.
    /// </summary>
    public class FilterBar : TextBox
    {
        public string FilterText
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    /// <summary>
    /// The handlers of one event, raised with empty arguments.
    /// </summary>
    public class EventManager
    {
        private EventHandler m_Handlers;

        public void Add(EventHandler handler)
        {
            m_Handlers += handler;
        }

        public void Remove(EventHandler handler)
        {
            m_Handlers -= handler;
        }

        public void RaiseEvent(object sender)
        {
            // The delegate is copied first, so a Remove between the null check and the call can't
            // null it. Handlers removed during the raise still get this one call.
            EventHandler handlers = m_Handlers;
            if (handlers != null)
            {
                handlers(sender, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The handlers of <see cref="INotifyPropertyChanged.PropertyChanged"/>.
    /// </summary>
    public class PropertyChangeManager
    {
        private PropertyChangedEventHandler m_Handlers;

        public void Add(PropertyChangedEventHandler handler)
        {
            m_Handlers += handler;
        }

        public void Remove(PropertyChangedEventHandler handler)
        {
            m_Handlers -= handler;
        }

        public void RaiseEvent(string propertyName, object sender)
        {
            RaiseEvent(new PropertyChangedEventArgs(propertyName), sender);
        }

        public void RaiseEvent(PropertyChangedEventArgs e, object sender)
        {
            // Same copy-then-check as EventManager.RaiseEvent.
            PropertyChangedEventHandler handlers = m_Handlers;
            if (handlers != null)
            {
                handlers(sender, e);
            }
        }
    }
}

namespace Mivotor.Common.Utilities
{
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public T Data { get; private set; }
    }
}
