namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    partial class SamplerWashProgramPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamplerWashProgramPage));
            this.flPreWashParams = new System.Windows.Forms.FlowLayoutPanel();
            this.sepLine_PreWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.flSampleWashParams = new System.Windows.Forms.FlowLayoutPanel();
            this.sepLine_SampleWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.flPostWashParams = new System.Windows.Forms.FlowLayoutPanel();
            this.sepLine_PostWash = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
            this.flPreWashParams.SuspendLayout();
            this.flSampleWashParams.SuspendLayout();
            this.flPostWashParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // flPreWashParams
            // 
            this.flPreWashParams.Controls.Add(this.sepLine_PreWash);
            resources.ApplyResources(this.flPreWashParams, "flPreWashParams");
            this.flPreWashParams.Name = "flPreWashParams";
            // 
            // sepLine_PreWash
            // 
            this.sepLine_PreWash.BackColor = System.Drawing.Color.Transparent;
            this.sepLine_PreWash.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLine_PreWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLine_PreWash, "sepLine_PreWash");
            this.sepLine_PreWash.Name = "sepLine_PreWash";
            this.sepLine_PreWash.TabStop = false;
            // 
            // flSampleWashParams
            // 
            this.flSampleWashParams.Controls.Add(this.sepLine_SampleWash);
            resources.ApplyResources(this.flSampleWashParams, "flSampleWashParams");
            this.flSampleWashParams.Name = "flSampleWashParams";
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
            // flPostWashParams
            // 
            this.flPostWashParams.Controls.Add(this.sepLine_PostWash);
            resources.ApplyResources(this.flPostWashParams, "flPostWashParams");
            this.flPostWashParams.Name = "flPostWashParams";
            // 
            // sepLine_PostWash
            // 
            this.sepLine_PostWash.BackColor = System.Drawing.Color.Transparent;
            this.sepLine_PostWash.ForeColor = System.Drawing.SystemColors.Desktop;
            this.sepLine_PostWash.LineColor = System.Drawing.Color.LightGray;
            resources.ApplyResources(this.sepLine_PostWash, "sepLine_PostWash");
            this.sepLine_PostWash.Name = "sepLine_PostWash";
            this.sepLine_PostWash.TabStop = false;
            // 
            // SamplerWashProgramPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flPostWashParams);
            this.Controls.Add(this.flSampleWashParams);
            this.Controls.Add(this.flPreWashParams);
            this.Name = "SamplerWashProgramPage";
            this.flPreWashParams.ResumeLayout(false);
            this.flSampleWashParams.ResumeLayout(false);
            this.flPostWashParams.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flPreWashParams;
        private System.Windows.Forms.FlowLayoutPanel flSampleWashParams;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_PreWash;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_SampleWash;
        private System.Windows.Forms.FlowLayoutPanel flPostWashParams;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine sepLine_PostWash;

    }
}
