namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    partial class SamplerWashControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplerWashControl));
            this.laSolvWash = new System.Windows.Forms.Label();
            this.coboSolventNames = new System.Windows.Forms.ComboBox();
            this.m_TableFlowLayPan = new System.Windows.Forms.TableLayoutPanel();
            this.m_PropPanel = new System.Windows.Forms.Panel();
            this.laRange = new System.Windows.Forms.Label();
            this.propertyValue = new System.Windows.Forms.TextBox();
            this.laPropertyName = new System.Windows.Forms.Label();
            this.m_FlowLayPan = new System.Windows.Forms.FlowLayoutPanel();
            this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.sepLine_SampleWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.m_TableFlowLayPan.SuspendLayout();
            this.m_PropPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // laSolvWash
            // 
            resources.ApplyResources(this.laSolvWash, "laSolvWash");
            this.laSolvWash.Name = "laSolvWash";
            // 
            // coboSolventNames
            // 
            this.coboSolventNames.FormattingEnabled = true;
            resources.ApplyResources(this.coboSolventNames, "coboSolventNames");
            this.coboSolventNames.Name = "coboSolventNames";
            this.coboSolventNames.SelectedIndexChanged += new System.EventHandler(this.coboSolventNames_SelectedIndexChanged);
            // 
            // m_TableFlowLayPan
            // 
            resources.ApplyResources(this.m_TableFlowLayPan, "m_TableFlowLayPan");
            this.m_TableFlowLayPan.Controls.Add(this.m_PropPanel, 0, 0);
            this.m_TableFlowLayPan.Controls.Add(this.m_FlowLayPan, 0, 1);
            this.m_TableFlowLayPan.Name = "m_TableFlowLayPan";
            // 
            // m_PropPanel
            // 
            this.m_PropPanel.Controls.Add(this.laRange);
            this.m_PropPanel.Controls.Add(this.propertyValue);
            this.m_PropPanel.Controls.Add(this.laPropertyName);
            resources.ApplyResources(this.m_PropPanel, "m_PropPanel");
            this.m_PropPanel.Name = "m_PropPanel";
            // 
            // laRange
            // 
            resources.ApplyResources(this.laRange, "laRange");
            this.laRange.Name = "laRange";
            // 
            // propertyValue
            // 
            resources.ApplyResources(this.propertyValue, "propertyValue");
            this.propertyValue.Name = "propertyValue";
            this.propertyValue.TextChanged += new System.EventHandler(this.teboPropVal_TextChanged);
            // 
            // laPropertyName
            // 
            resources.ApplyResources(this.laPropertyName, "laPropertyName");
            this.laPropertyName.Name = "laPropertyName";
            // 
            // m_FlowLayPan
            // 
            resources.ApplyResources(this.m_FlowLayPan, "m_FlowLayPan");
            this.m_FlowLayPan.Name = "m_FlowLayPan";
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // sepLine_SampleWash
            // 
            this.sepLine_SampleWash.BackColor = System.Drawing.Color.Transparent;
            this.sepLine_SampleWash.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLine_SampleWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLine_SampleWash, "sepLine_SampleWash");
            this.sepLine_SampleWash.Name = "sepLine_SampleWash";
            this.sepLine_SampleWash.TabStop = false;
            // 
            // SamplerWashControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sepLine_SampleWash);
            this.Controls.Add(this.m_TableFlowLayPan);
            this.Controls.Add(this.coboSolventNames);
            this.Controls.Add(this.laSolvWash);
            this.Name = "SamplerWashControl";
            this.m_TableFlowLayPan.ResumeLayout(false);
            this.m_PropPanel.ResumeLayout(false);
            this.m_PropPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label laSolvWash;
        private System.Windows.Forms.ComboBox coboSolventNames;
        private System.Windows.Forms.TableLayoutPanel m_TableFlowLayPan;
        private System.Windows.Forms.Panel m_PropPanel;
        private System.Windows.Forms.Label laRange;
        private System.Windows.Forms.TextBox propertyValue;
        private System.Windows.Forms.Label laPropertyName;
        private System.Windows.Forms.ErrorProvider m_ErrorProvider;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_SampleWash;
        private System.Windows.Forms.FlowLayoutPanel m_FlowLayPan;
    }
}
