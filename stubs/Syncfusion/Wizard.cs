// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// WizardControl shows one WizardControlPage at a time inside its WizardContainer, with a banner on
// top and a row of Back / Next / Finish / Cancel / Help buttons at the bottom. Next and Finish
// first raise the page's ValidatePage (a cancel keeps the page); Next and Back go to the page's
// NextPage / PreviousPage, or else to the neighbour in WizardPages. The button row is placed by a
// GridBagLayout: the visible buttons in one right-aligned row, ordered by their GridPosX.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>A page that a WizardControl shows.</summary>
    public class WizardPage : Panel
    {
    }

    public class WizardControlPage : WizardPage, ISupportInitialize
    {
        private bool m_BackEnabled = true;
        private bool m_BackVisible = true;
        private bool m_NextEnabled = true;
        private bool m_NextVisible = true;
        private bool m_FinishEnabled = true;
        private bool m_FinishVisible = true;
        private bool m_HelpVisible = true;
        private string m_Description = string.Empty;

        public WizardControlPage()
        {
        }

        public WizardControlPage(IContainer container)
        {
            container?.Add(this);
        }

        public event CancelEventHandler ValidatePage;

        public event EventHandler PageLoad;

        public event EventHandler BackClick;

        public event EventHandler FinishClick;

        public WizardControlPage NextPage { get; set; }

        public WizardControlPage PreviousPage { get; set; }

        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value ?? string.Empty;
                Owner?.UpdateFromSelectedPage();
            }
        }

        public bool BackEnabled { get { return m_BackEnabled; } set { m_BackEnabled = value; Owner?.UpdateFromSelectedPage(); } }

        public bool BackVisible { get { return m_BackVisible; } set { m_BackVisible = value; Owner?.UpdateFromSelectedPage(); } }

        public bool NextEnabled { get { return m_NextEnabled; } set { m_NextEnabled = value; Owner?.UpdateFromSelectedPage(); } }

        public bool NextVisible { get { return m_NextVisible; } set { m_NextVisible = value; Owner?.UpdateFromSelectedPage(); } }

        public bool FinishEnabled { get { return m_FinishEnabled; } set { m_FinishEnabled = value; Owner?.UpdateFromSelectedPage(); } }

        public bool FinishVisible { get { return m_FinishVisible; } set { m_FinishVisible = value; Owner?.UpdateFromSelectedPage(); } }

        public bool HelpVisible { get { return m_HelpVisible; } set { m_HelpVisible = value; Owner?.UpdateFromSelectedPage(); } }

        /// <summary>Layout hint for the Cancel button; the stand-in places the buttons by GridPosX.</summary>
        public bool CancelOverFinish { get; set; }

        /// <summary>
        /// FullPage is only stored in this stub; in Syncfusion a full page is shown without the
        /// banner.
        /// </summary>
        public bool FullPage { get; set; }

        public string LayoutName { get; set; }

        internal WizardControl Owner { get; set; }

        internal bool RaiseValidatePage()
        {
            var args = new CancelEventArgs();
            ValidatePage?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void RaisePageLoad() => PageLoad?.Invoke(this, EventArgs.Empty);

        internal void RaiseBackClick() => BackClick?.Invoke(this, EventArgs.Empty);

        internal void RaiseFinishClick() => FinishClick?.Invoke(this, EventArgs.Empty);

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Owner?.UpdateFromSelectedPage();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>Holds the wizard's pages; the selected one fills it.</summary>
    public class WizardContainer : Panel
    {
    }

    /// <summary>
    /// This stub's constraints carry only a column; Syncfusion's GridBagConstraints also holds a
    /// row, spans, weights and insets.
    /// </summary>
    public class GridBagConstraints
    {
        public int GridPosX { get; set; }
    }

    /// <summary>
    /// Places the controls it holds constraints for in one row at the bottom right of its
    /// container, ordered by GridPosX; hidden controls take no place.
    /// </summary>
    public class GridBagLayout : Component, ISupportInitialize
    {
        private const int Spacing = 6;
        private const int Margin = 8;
        private readonly Dictionary<Control, GridBagConstraints> m_Constraints = new Dictionary<Control, GridBagConstraints>();
        private Control m_ContainerControl;

        public Control ContainerControl
        {
            get { return m_ContainerControl; }
            set
            {
                if (m_ContainerControl != null)
                {
                    m_ContainerControl.Layout -= OnContainerLayout;
                }

                m_ContainerControl = value;
                if (m_ContainerControl != null)
                {
                    m_ContainerControl.Layout += OnContainerLayout;
                }
            }
        }

        /// <summary>The constraints of a control; changes to them take effect at the next layout.</summary>
        public GridBagConstraints GetConstraintsRef(Control control)
        {
            GridBagConstraints constraints;
            if (!m_Constraints.TryGetValue(control, out constraints))
            {
                constraints = new GridBagConstraints { GridPosX = m_Constraints.Count };
                m_Constraints.Add(control, constraints);
            }

            m_ContainerControl?.PerformLayout();
            return constraints;
        }

        internal int RowHeight => m_Constraints.Keys.Select(control => control.Height).DefaultIfEmpty(0).Max() + 2 * Margin;

        private void OnContainerLayout(object sender, LayoutEventArgs e)
        {
            if (m_ContainerControl == null)
            {
                return;
            }

            Rectangle area = m_ContainerControl.ClientRectangle;
            int right = area.Right - Margin;
            foreach (var entry in m_Constraints.Where(entry => entry.Key.Visible).OrderByDescending(entry => entry.Value.GridPosX))
            {
                Control control = entry.Key;
                right -= control.Width;
                control.Location = new Point(right, area.Bottom - Margin - control.Height);
                right -= Spacing;
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            m_ContainerControl?.PerformLayout();
        }
    }

    public class WizardControl : UserControl, ISupportInitialize
    {
        private WizardControlPage[] m_WizardPages = new WizardControlPage[0];
        private WizardControlPage m_SelectedWizardPage;
        private WizardContainer m_WizardPageContainer;
        private Control m_Title;
        private Control m_Description;

        public WizardControl()
        {
            BackButton = CreateButton("Back", OnBackButtonClick);
            NextButton = CreateButton("Next", OnNextButtonClick);
            FinishButton = CreateButton("Finish", OnFinishButtonClick);
            CancelButton = CreateButton("Cancel", null);
            HelpButton = CreateButton("Help", OnHelpButtonClick);
            GridBagLayout = new GridBagLayout { ContainerControl = this };
            foreach (ButtonAdv button in new[] { BackButton, NextButton, FinishButton, CancelButton, HelpButton })
            {
                GridBagLayout.GetConstraintsRef(button);
            }
        }

        /// <summary>Raised after Next has moved to another page.</summary>
        public event EventHandler Next;

        /// <summary>Raised after Back has moved to another page.</summary>
        public event EventHandler Back;

        public ButtonAdv BackButton { get; }

        public ButtonAdv NextButton { get; }

        public ButtonAdv FinishButton { get; }

        public ButtonAdv CancelButton { get; }

        public ButtonAdv HelpButton { get; }

        public GridBagLayout GridBagLayout { get; }

        public bool BackButtonCausesValidation
        {
            get { return BackButton.CausesValidation; }
            set { BackButton.CausesValidation = value; }
        }

        /// <summary>
        /// AutoLayoutBanner, AutoLayoutDescription, AutoLayoutTitle and Banner are only stored in
        /// this stub and place nothing; in Syncfusion they lay out the banner, title and
        /// description.
        /// </summary>
        public bool AutoLayoutBanner { get; set; }

        public bool AutoLayoutDescription { get; set; }

        public bool AutoLayoutTitle { get; set; }

        public Control Banner { get; set; }

        public Control BannerPanel { get; set; }

        /// <summary>Shows the selected page's Text.</summary>
        public Control Title
        {
            get { return m_Title; }
            set
            {
                m_Title = value;
                UpdateFromSelectedPage();
            }
        }

        /// <summary>Shows the selected page's Description.</summary>
        public Control Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                UpdateFromSelectedPage();
            }
        }

        public WizardContainer WizardPageContainer
        {
            get { return m_WizardPageContainer; }
            set
            {
                m_WizardPageContainer = value;
                PerformLayout();
            }
        }

        public WizardControlPage[] WizardPages
        {
            get { return m_WizardPages; }
            set
            {
                m_WizardPages = value ?? new WizardControlPage[0];
                foreach (WizardControlPage page in m_WizardPages)
                {
                    page.Owner = this;
                    page.Dock = DockStyle.Fill;
                    page.Visible = page == m_SelectedWizardPage;
                }

                UpdateFromSelectedPage();
            }
        }

        public WizardControlPage SelectedWizardPage
        {
            get { return m_SelectedWizardPage; }
            set
            {
                m_SelectedWizardPage = value;
                foreach (WizardControlPage page in m_WizardPages)
                {
                    page.Visible = page == value;
                }

                if (value != null)
                {
                    value.Owner = this;
                    value.Dock = DockStyle.Fill;
                    value.Visible = true;
                    value.BringToFront();
                }

                UpdateFromSelectedPage();
                value?.RaisePageLoad();
            }
        }

        public WizardPage SelectedPage => m_SelectedWizardPage;

        internal void UpdateFromSelectedPage()
        {
            WizardControlPage page = m_SelectedWizardPage;
            if (page == null)
            {
                return;
            }

            BackButton.Enabled = page.BackEnabled;
            BackButton.Visible = page.BackVisible;
            NextButton.Enabled = page.NextEnabled;
            NextButton.Visible = page.NextVisible;
            FinishButton.Enabled = page.FinishEnabled;
            FinishButton.Visible = page.FinishVisible;
            HelpButton.Visible = page.HelpVisible;
            if (m_Title != null)
            {
                m_Title.Text = page.Text;
            }

            if (m_Description != null)
            {
                m_Description.Text = page.Description;
            }

            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle area = ClientRectangle;
            int top = area.Top;
            if (BannerPanel != null && BannerPanel.Visible && BannerPanel.Parent == this)
            {
                if (BannerPanel.Dock == DockStyle.None)
                {
                    BannerPanel.SetBounds(area.Left, area.Top, area.Width, BannerPanel.Height);
                }

                top = BannerPanel.Bottom;
            }

            if (m_WizardPageContainer != null && m_WizardPageContainer.Parent == this && m_WizardPageContainer.Dock == DockStyle.None)
            {
                int bottom = area.Bottom - GridBagLayout.RowHeight;
                m_WizardPageContainer.SetBounds(area.Left, top, area.Width, Math.Max(0, bottom - top));
            }
        }

        void ISupportInitialize.BeginInit()
        {
            SuspendLayout();
        }

        void ISupportInitialize.EndInit()
        {
            ResumeLayout(true);
        }

        private ButtonAdv CreateButton(string text, EventHandler click)
        {
            var button = new ButtonAdv { Text = text, Size = new Size(75, 23) };
            if (click != null)
            {
                button.Click += click;
            }

            Controls.Add(button);
            return button;
        }

        private WizardControlPage Neighbour(WizardControlPage page, int step)
        {
            int index = Array.IndexOf(m_WizardPages, page) + step;
            return index >= 0 && index < m_WizardPages.Length ? m_WizardPages[index] : null;
        }

        private void OnNextButtonClick(object sender, EventArgs e)
        {
            WizardControlPage page = m_SelectedWizardPage;
            if (page == null || !page.RaiseValidatePage())
            {
                return;
            }

            WizardControlPage target = page.NextPage ?? Neighbour(page, 1);
            if (target != null)
            {
                SelectedWizardPage = target;
                Next?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnBackButtonClick(object sender, EventArgs e)
        {
            WizardControlPage page = m_SelectedWizardPage;
            if (page == null)
            {
                return;
            }

            page.RaiseBackClick();
            WizardControlPage target = page.PreviousPage ?? Neighbour(page, -1);
            if (target != null)
            {
                SelectedWizardPage = target;
                Back?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnFinishButtonClick(object sender, EventArgs e)
        {
            WizardControlPage page = m_SelectedWizardPage;
            if (page != null && page.RaiseValidatePage())
            {
                page.RaiseFinishClick();
            }
        }

        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }
    }
}
