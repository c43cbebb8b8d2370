// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// GroupBar is an Outlook-style navigation bar: a header with the selected item's text, the
// selected item's client control below it, and one button per item stacked at the bottom.
// Collapsing narrows it to its buttons; the stand-in opens no popup for a collapsed bar.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum TextAlignment
    {
        Center
    }

    public class GroupBarItemSelectionChangingEventArgs : CancelEventArgs
    {
    }

    public delegate void GroupBarItemSelectionChangingEventHandler(object sender, GroupBarItemSelectionChangingEventArgs args);

    public class GroupBarItem : Component
    {
        private string m_Text = string.Empty;
        private Icon m_Icon;
        private Control m_Client;

        internal GroupBar Owner { get; set; }

        internal Button Button { get; } = new Button { FlatStyle = FlatStyle.Flat, TextImageRelation = TextImageRelation.ImageBeforeText, ImageAlign = ContentAlignment.MiddleLeft };

        public string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                Button.Text = m_Text;
                Owner?.UpdateHeader();
            }
        }

        public Icon Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                Button.Image = value?.ToBitmap();
            }
        }

        public int Padding { get; set; }

        /// <summary>The control shown in the bar while this item is selected.</summary>
        public Control Client
        {
            get { return m_Client; }
            set
            {
                if (m_Client != null && Owner != null)
                {
                    Owner.Controls.Remove(m_Client);
                }

                m_Client = value;
                Owner?.AttachClient(this);
            }
        }
    }

    public class GroupBarItemCollection : Collection<GroupBarItem>
    {
        private readonly GroupBar m_Owner;

        internal GroupBarItemCollection(GroupBar owner)
        {
            m_Owner = owner;
        }

        protected override void InsertItem(int index, GroupBarItem item)
        {
            base.InsertItem(index, item);
            m_Owner.OnItemAdded(index, item);
        }

        protected override void RemoveItem(int index)
        {
            GroupBarItem item = this[index];
            base.RemoveItem(index);
            m_Owner.OnItemRemoved(index, item);
        }
    }

    public class GroupBar : Control, ISupportInitialize
    {
        private readonly Label m_Header = new Label { TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button m_CollapseButton = new Button { FlatStyle = FlatStyle.Flat, Text = "<" };
        private readonly ToolTip m_ToolTip = new ToolTip();
        private int m_SelectedItem = -1;
        private bool m_Collapsed;
        private string m_CollapsedText = string.Empty;
        private string m_MinimizeButtonToolTip = string.Empty;
        private string m_ExpandButtonToolTip = string.Empty;
        private BorderStyle m_BorderStyle;

        public GroupBar()
        {
            GroupBarItems = new GroupBarItemCollection(this);
            m_CollapseButton.Click += (sender, e) => Collapsed = !Collapsed;
            Controls.Add(m_Header);
            Controls.Add(m_CollapseButton);
        }

        public GroupBarItemCollection GroupBarItems { get; }

        public event EventHandler GroupBarItemSelected;

        public event GroupBarItemSelectionChangingEventHandler GroupBarItemSelectionChanging;

        /// <summary>Raised when the bar collapses or expands.</summary>
        public event EventHandler StateChanged;

        public int SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                if (value == m_SelectedItem || value < -1 || value >= GroupBarItems.Count)
                {
                    return;
                }

                var args = new GroupBarItemSelectionChangingEventArgs();
                GroupBarItemSelectionChanging?.Invoke(this, args);
                if (args.Cancel)
                {
                    return;
                }

                m_SelectedItem = value;
                UpdateHeader();
                PerformLayout();
                GroupBarItemSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Collapsed
        {
            get { return m_Collapsed; }
            set
            {
                if (value == m_Collapsed)
                {
                    return;
                }

                // The bar's width is not changed here: collapsing only hides the header, the
                // clients and the button texts. Syncfusion shrinks a collapsed bar to
                // CollapsedWidth.
                m_Collapsed = value;
                m_CollapseButton.Text = value ? ">" : "<";
                m_ToolTip.SetToolTip(m_CollapseButton, value ? m_ExpandButtonToolTip : m_MinimizeButtonToolTip);
                UpdateHeader();
                PerformLayout();
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This value and the next three are fixed in this stub. In Syncfusion, CollapsedWidth,
        /// HeaderHeight and GroupBarItemHeight are properties that can be set.
        /// </summary>
        public int CollapsedWidth => 36;

        public int HeaderHeight => 30;

        public int GroupBarItemHeight => 32;

        public int NavigationPaneHeight => 0;

        public string CollapsedText
        {
            get { return m_CollapsedText; }
            set
            {
                m_CollapsedText = value ?? string.Empty;
                UpdateHeader();
            }
        }

        public string MinimizeButtonToolTip
        {
            get { return m_MinimizeButtonToolTip; }
            set
            {
                m_MinimizeButtonToolTip = value;
                m_ToolTip.SetToolTip(m_CollapseButton, m_Collapsed ? m_ExpandButtonToolTip : m_MinimizeButtonToolTip);
            }
        }

        public string ExpandButtonToolTip
        {
            get { return m_ExpandButtonToolTip; }
            set
            {
                m_ExpandButtonToolTip = value;
                m_ToolTip.SetToolTip(m_CollapseButton, m_Collapsed ? m_ExpandButtonToolTip : m_MinimizeButtonToolTip);
            }
        }

        public string NavigationPaneTooltip { get; set; }

        public TextAlignment TextAlign { get; set; }

        public bool AllowCollapse
        {
            get { return m_CollapseButton.Visible; }
            set { m_CollapseButton.Visible = value; }
        }

        public bool AnimatedSelection { get; set; }

        public BorderStyle BorderStyle
        {
            get { return m_BorderStyle; }
            set
            {
                m_BorderStyle = value;
                Invalidate();
            }
        }

        public Cursor GroupBarItemCursor { get; set; }

        public Office2007Theme Office2007Theme { get; set; }

        public Size PopupClientSize { get; set; }

        public bool ShowPopupGripper { get; set; }

        public bool StackedMode { get; set; }

        public VisualStyle VisualStyle { get; set; }

        /// <summary>Closes the popup of a collapsed bar; the stand-in never opens one.</summary>
        public void HidePopup()
        {
        }

        void ISupportInitialize.BeginInit()
        {
            SuspendLayout();
        }

        void ISupportInitialize.EndInit()
        {
            ResumeLayout(true);
        }

        internal void OnItemAdded(int index, GroupBarItem item)
        {
            item.Owner = this;
            item.Button.Cursor = GroupBarItemCursor ?? Cursors.Default;
            item.Button.Click += OnItemButtonClick;
            Controls.Add(item.Button);
            AttachClient(item);
            if (m_SelectedItem >= index)
            {
                m_SelectedItem++;
            }

            if (m_SelectedItem < 0)
            {
                SelectedItem = 0;
            }

            PerformLayout();
        }

        internal void OnItemRemoved(int index, GroupBarItem item)
        {
            item.Button.Click -= OnItemButtonClick;
            Controls.Remove(item.Button);
            if (item.Client != null)
            {
                Controls.Remove(item.Client);
            }

            item.Owner = null;
            if (m_SelectedItem > index || m_SelectedItem >= GroupBarItems.Count)
            {
                m_SelectedItem--;
            }

            UpdateHeader();
            PerformLayout();
        }

        internal void AttachClient(GroupBarItem item)
        {
            if (item.Client != null && !Controls.Contains(item.Client))
            {
                Controls.Add(item.Client);
            }

            PerformLayout();
        }

        internal void UpdateHeader()
        {
            if (m_Collapsed)
            {
                m_Header.Text = m_CollapsedText;
            }
            else
            {
                m_Header.Text = m_SelectedItem >= 0 && m_SelectedItem < GroupBarItems.Count ? GroupBarItems[m_SelectedItem].Text : string.Empty;
            }
        }

        private void OnItemButtonClick(object sender, EventArgs e)
        {
            for (int i = 0; i < GroupBarItems.Count; i++)
            {
                if (GroupBarItems[i].Button == sender)
                {
                    SelectedItem = i;
                    return;
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle area = ClientRectangle;
            int buttonSize = HeaderHeight;
            m_CollapseButton.SetBounds(area.Right - buttonSize, area.Top, buttonSize, HeaderHeight);
            m_Header.SetBounds(area.Left, area.Top, Math.Max(0, area.Width - (AllowCollapse ? buttonSize : 0)), HeaderHeight);
            m_Header.Visible = !m_Collapsed;

            int bottom = area.Bottom;
            for (int i = GroupBarItems.Count - 1; i >= 0; i--)
            {
                bottom -= GroupBarItemHeight;
                GroupBarItems[i].Button.SetBounds(area.Left, bottom, area.Width, GroupBarItemHeight);
                GroupBarItems[i].Button.Text = m_Collapsed ? string.Empty : GroupBarItems[i].Text;
            }

            for (int i = 0; i < GroupBarItems.Count; i++)
            {
                Control client = GroupBarItems[i].Client;
                if (client != null)
                {
                    client.Visible = !m_Collapsed && i == m_SelectedItem;
                    client.SetBounds(area.Left, area.Top + HeaderHeight, area.Width, Math.Max(0, bottom - area.Top - HeaderHeight));
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }
    }
}
