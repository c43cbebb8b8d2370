using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
namespace Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn
{
    partial class ChannelPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelPage));
            this.lblChannel1 = new System.Windows.Forms.Label();

            this.m_SeparatorDataCollection = new SeparatorLine();

            this.m_ChannelGridControl = new ChannelGridControl();
            this.m_SeparatorLineSettings = new SeparatorLine();

            this.cboDcr1 = new PropertyStepComboBox();
            this.rangeDcr1 = new PropertyRangeLabel();
            this.chkEditAcqTimes = new System.Windows.Forms.CheckBox();

            this.rangeDcr2 = new PropertyRangeLabel();
            this.cboDcr2 = new PropertyStepComboBox();
            this.lblChannel2 = new System.Windows.Forms.Label();
            this.cboVRange2 = new PropertyStepComboBox();
            this.cboVRange1 = new PropertyStepComboBox();
            this.rangeVRange2 = new PropertyRangeLabel();
            this.rangeVRange1 = new PropertyRangeLabel();
            this.SuspendLayout();

            //
            // lblChannel1
            //
            resources.ApplyResources(this.lblChannel1, "lblChannel1");
            this.lblChannel1.Name = "lblChannel1";
            //
            // m_SeparatorDataCollection
            //
            resources.ApplyResources(this.m_SeparatorDataCollection, "m_SeparatorDataCollection");
            this.m_SeparatorDataCollection.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorDataCollection.ForeColor = System.Drawing.SystemColors.Desktop;
            this.m_SeparatorDataCollection.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorDataCollection.Name = "m_SeparatorDataCollection";
            this.m_SeparatorDataCollection.TabStop = false;

            //
            // m_ChannelGridControl
            // 
            resources.ApplyResources(this.m_ChannelGridControl, "m_ChannelGridControl");
            this.m_ChannelGridControl.Name = "m_ChannelGridControl";
            //
            // m_SeparatorLineSettings
            //
            resources.ApplyResources(this.m_SeparatorLineSettings, "m_SeparatorLineSettings");
            this.m_SeparatorLineSettings.BackColor = System.Drawing.Color.Transparent;
            this.m_SeparatorLineSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_SeparatorLineSettings.LineColor = System.Drawing.Color.LightGray;
            this.m_SeparatorLineSettings.Name = "m_SeparatorLineSettings";
            this.m_SeparatorLineSettings.TabStop = false;

            //
            // cboDcr1
            // 
            this.cboDcr1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDcr1.FormattingEnabled = true;
            resources.ApplyResources(this.cboDcr1, "cboDcr1");
            this.cboDcr1.Name = "cboDcr1";
            this.cboDcr1.SymbolPath = "Data_Collection_Rate";

            //
            // rangeDcr1
            // 
            resources.ApplyResources(this.rangeDcr1, "rangeDcr1");
            this.rangeDcr1.Name = "rangeDcr1";
            this.rangeDcr1.SymbolPath = "Data_Collection_Rate";
            //
            // chkEditAcqTimes
            // 
            resources.ApplyResources(this.chkEditAcqTimes, "chkEditAcqTimes");
            this.chkEditAcqTimes.Name = "chkEditAcqTimes";
            this.chkEditAcqTimes.UseVisualStyleBackColor = true;
            this.chkEditAcqTimes.CheckedChanged += new System.EventHandler(this.EditAcqTimesCheckedChanged);
            //
            // rangeDcr2
            // 
            resources.ApplyResources(this.rangeDcr2, "rangeDcr2");
            this.rangeDcr2.Name = "rangeDcr2";
            this.rangeDcr2.SymbolPath = "Data_Collection_Rate";
            //
            // cboDcr2
            // 
            this.cboDcr2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDcr2.FormattingEnabled = true;
            resources.ApplyResources(this.cboDcr2, "cboDcr2");
            this.cboDcr2.Name = "cboDcr2";
            this.cboDcr2.SymbolPath = "Data_Collection_Rate";
            //
            // lblChannel2
            // 
            resources.ApplyResources(this.lblChannel2, "lblChannel2");
            this.lblChannel2.Name = "lblChannel2";
            //
            // cboVRange2
            // 
            this.cboVRange2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVRange2.FormattingEnabled = true;
            resources.ApplyResources(this.cboVRange2, "cboVRange2");
            this.cboVRange2.Name = "cboVRange2";
            this.cboVRange2.SymbolPath = "VoltageRange";
            //
            // cboVRange1
            // 
            this.cboVRange1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVRange1.FormattingEnabled = true;
            resources.ApplyResources(this.cboVRange1, "cboVRange1");
            this.cboVRange1.Name = "cboVRange1";
            this.cboVRange1.SymbolPath = "VoltageRange";
            //
            // rangeVRange2
            // 
            resources.ApplyResources(this.rangeVRange2, "rangeVRange2");
            this.rangeVRange2.Name = "rangeVRange2";
            this.rangeVRange2.SymbolPath = "VoltageRange";
            //
            // rangeVRange1
            // 
            resources.ApplyResources(this.rangeVRange1, "rangeVRange1");
            this.rangeVRange1.Name = "rangeVRange1";
            this.rangeVRange1.SymbolPath = "VoltageRange";
            // 
            // ChannelPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rangeVRange2);
            this.Controls.Add(this.rangeVRange1);
            this.Controls.Add(this.cboVRange2);
            this.Controls.Add(this.cboVRange1);
            this.Controls.Add(this.rangeDcr2);
            this.Controls.Add(this.cboDcr2);
            this.Controls.Add(this.lblChannel2);
            this.Controls.Add(this.chkEditAcqTimes);
            this.Controls.Add(this.rangeDcr1);
            this.Controls.Add(this.cboDcr1);
            this.Controls.Add(this.m_ChannelGridControl);
            this.Controls.Add(this.m_SeparatorLineSettings);
            this.Controls.Add(this.m_SeparatorDataCollection);
            this.Controls.Add(this.lblChannel1);
            this.Name = "ChannelPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblChannel1;
        private SeparatorLine m_SeparatorDataCollection;
        private ChannelGridControl m_ChannelGridControl;
        private SeparatorLine m_SeparatorLineSettings;
        private PropertyStepComboBox cboDcr1;
        private PropertyRangeLabel rangeDcr1;
        private System.Windows.Forms.CheckBox chkEditAcqTimes;
        private PropertyRangeLabel rangeDcr2;
        private PropertyStepComboBox cboDcr2;
        private System.Windows.Forms.Label lblChannel2;
        private PropertyStepComboBox cboVRange2;
        private PropertyStepComboBox cboVRange1;
        private PropertyRangeLabel rangeVRange2;
        private PropertyRangeLabel rangeVRange1;

    }
}
