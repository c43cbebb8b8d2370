// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// TabControlAdv is a TabControl and TabPageAdv a TabPage. A page whose TabVisible is false is
// taken out of the tab strip (and put back in its place when shown again); a page whose
// TabEnabled is false cannot be selected. Tab looks (renderers, colours, fonts) are only kept.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum RelativeImageAlignment
    {
        Center
    }

    /// <summary>Tab look named by TabControlAdv.TabStyle; the stand-in draws plain tabs.</summary>
    public class OneNoteStyleRenderer
    {
    }

    /// <summary>Tab look named by TabControlAdv.TabStyle; the stand-in draws plain tabs.</summary>
    public class OneNoteStyleFlatTabsRenderer
    {
    }

    public class TabPageAdv : TabPage
    {
        private bool m_TabVisible = true;

        public bool TabEnabled { get; set; } = true;

        public bool TabVisible
        {
            get { return m_TabVisible; }
            set
            {
                if (m_TabVisible != value)
                {
                    m_TabVisible = value;
                    Owner?.SyncVisiblePages();
                }
            }
        }

        public Image Image { get; set; }

        public Size ImageSize { get; set; }

        public Font TabFont { get; set; }

        public bool ThemesEnabled { get; set; }

        internal TabControlAdv Owner { get; set; }
    }

    public class TabControlAdv : TabControl, System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }

        // Every page in the order it was added, shown or not.
        private readonly List<TabPageAdv> m_Pages = new List<TabPageAdv>();
        private bool m_Syncing;

        public Color ActiveTabColor { get; set; }

        public Font ActiveTabFont { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public bool ShowScroll { get; set; }

        public Color TabPanelBackColor { get; set; }

        public Type TabStyle { get; set; }

        public StringAlignment TextAlignment { get; set; }

        public RelativeImageAlignment ImageAlignmentR { get; set; }

        public bool RotateTextWhenVertical { get; set; }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var page = e.Control as TabPageAdv;
            if (!m_Syncing && page != null && !m_Pages.Contains(page))
            {
                m_Pages.Add(page);
                page.Owner = this;
                if (!page.TabVisible)
                {
                    SyncVisiblePages();
                }
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            var page = e.Control as TabPageAdv;
            if (!m_Syncing && page != null)
            {
                m_Pages.Remove(page);
                page.Owner = null;
            }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            var page = e.TabPage as TabPageAdv;
            if (page != null && !page.TabEnabled && e.Action == TabControlAction.Selecting)
            {
                e.Cancel = true;
            }

            base.OnSelecting(e);
        }

        internal void SyncVisiblePages()
        {
            m_Syncing = true;
            try
            {
                int index = 0;
                foreach (TabPageAdv page in m_Pages)
                {
                    bool shown = TabPages.Contains(page);
                    if (page.TabVisible)
                    {
                        if (!shown)
                        {
                            TabPages.Insert(index, page);
                        }

                        index++;
                    }
                    else if (shown)
                    {
                        TabPages.Remove(page);
                    }
                }
            }
            finally
            {
                m_Syncing = false;
            }
        }
    }
}
