using System.ComponentModel;
using System.Windows.Forms;
using Mivotor.Common.Controls;

namespace Mivotor.Torrerix.Shell
{
    partial class PreferencesForm
    {
        //  <summary>
        //  Required designer variable.
        //  </summary>
        private IContainer components;

        //  <summary>
        //  Clean up any resources being used.
        //  </summary>
        //  <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        //  <summary>
        //  Required method for Designer support - do not modify
        //  the contents of this method with the code editor.
        //  </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PreferencesForm));
            this.m_ButtonOK = new Button();
            this.m_ButtonCancel = new Button();
            this.m_SimpleHelpManagerProvider = new Mivotor.Torrerix.Help.SimpleHelpManagerProvider(this.components);
            this.m_TabSettings = new TabControl();
            this.m_PageGeneral = new TabPage();
            this.m_SeparatorLineTooltips = new SeparatorLine();
            this.m_CheckBoxTooltip = new CheckBox();
            this.m_SeparatorLineDragDrop = new SeparatorLine();
            this.m_DragOptions = new ComboBox();
            this.label1 = new Label();
            this.m_PanelButtons = new Panel();
            this.m_TabSettings.SuspendLayout();
            this.m_PageGeneral.SuspendLayout();
            this.m_PanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ButtonOK
            // 
            resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_ButtonOK, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_ButtonOK.DialogResult = DialogResult.OK;
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.UseVisualStyleBackColor = true;
            // 
            // m_ButtonCancel
            // 
            resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_ButtonCancel, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_ButtonCancel.DialogResult = DialogResult.Cancel;
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_TabSettings
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_TabSettings, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_TabSettings.Controls.Add(this.m_PageGeneral);
            resources.ApplyResources(this.m_TabSettings, "m_TabSettings");
            this.m_TabSettings.Name = "m_TabSettings";
            this.m_TabSettings.SelectedIndex = 0;
            // 
            // m_PageGeneral
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_PageGeneral, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_PageGeneral.Controls.Add(this.m_SeparatorLineTooltips);
            this.m_PageGeneral.Controls.Add(this.m_CheckBoxTooltip);
            this.m_PageGeneral.Controls.Add(this.m_SeparatorLineDragDrop);
            this.m_PageGeneral.Controls.Add(this.m_DragOptions);
            this.m_PageGeneral.Controls.Add(this.label1);
            resources.ApplyResources(this.m_PageGeneral, "m_PageGeneral");
            this.m_PageGeneral.Name = "m_PageGeneral";
            this.m_PageGeneral.UseVisualStyleBackColor = true;
            // 
            // m_SeparatorLineTooltips
            // 
            resources.ApplyResources(this.m_SeparatorLineTooltips, "m_SeparatorLineTooltips");
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_SeparatorLineTooltips, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_SeparatorLineTooltips.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineTooltips.Image = null;
            this.m_SeparatorLineTooltips.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorLineTooltips.Name = "m_SeparatorLineTooltips";
            this.m_SeparatorLineTooltips.TabStop = false;
            // 
            // m_CheckBoxTooltip
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_CheckBoxTooltip, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            resources.ApplyResources(this.m_CheckBoxTooltip, "m_CheckBoxTooltip");
            this.m_CheckBoxTooltip.Name = "m_CheckBoxTooltip";
            this.m_CheckBoxTooltip.CheckedChanged += new System.EventHandler(this.OnTooltipCheckedChanged);
            // 
            // m_SeparatorLineDragDrop
            // 
            resources.ApplyResources(this.m_SeparatorLineDragDrop, "m_SeparatorLineDragDrop");
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_SeparatorLineDragDrop, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_SeparatorLineDragDrop.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineDragDrop.Image = null;
            this.m_SeparatorLineDragDrop.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorLineDragDrop.Name = "m_SeparatorLineDragDrop";
            this.m_SeparatorLineDragDrop.TabStop = false;
            // 
            // m_DragOptions
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_DragOptions, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_DragOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_DragOptions.FormattingEnabled = true;
            resources.ApplyResources(this.m_DragOptions, "m_DragOptions");
            this.m_DragOptions.Name = "m_DragOptions";
            this.m_DragOptions.SelectedIndexChanged += new System.EventHandler(this.OnDragOptionChanged);
            // 
            // label1
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.label1, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_PanelButtons
            // 
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this.m_PanelButtons, Mivotor.Torrerix.Help.HelpTopicId.Invalid);
            this.m_PanelButtons.Controls.Add(this.m_ButtonOK);
            this.m_PanelButtons.Controls.Add(this.m_ButtonCancel);
            resources.ApplyResources(this.m_PanelButtons, "m_PanelButtons");
            this.m_PanelButtons.Name = "m_PanelButtons";
            // 
            // PreferencesForm
            // 
            this.AcceptButton = this.m_ButtonOK;
            this.m_SimpleHelpManagerProvider.SetAssociatedHelpTopic(this, Mivotor.Torrerix.Help.HelpTopicId.PreferencesForm);
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.Controls.Add(this.m_TabSettings);
            this.Controls.Add(this.m_PanelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_TabSettings.ResumeLayout(false);
            this.m_PageGeneral.ResumeLayout(false);
            this.m_PageGeneral.PerformLayout();
            this.m_PanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Button m_ButtonOK;
        private Button m_ButtonCancel;
        private Mivotor.Torrerix.Help.SimpleHelpManagerProvider m_SimpleHelpManagerProvider;
        private TabControl m_TabSettings;
        private TabPage m_PageGeneral;
        private SeparatorLine m_SeparatorLineDragDrop;
        private ComboBox m_DragOptions;
        private Label label1;
        private Panel m_PanelButtons;
        private SeparatorLine m_SeparatorLineTooltips;
        private CheckBox m_CheckBoxTooltip;
    }
}
