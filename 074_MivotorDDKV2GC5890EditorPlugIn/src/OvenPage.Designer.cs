namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    partial class OvenPage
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OvenPage));
            this.m_PropStepTeboEquiliTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
            this.propertyRangeLabel1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
            this.laEquiliTime = new System.Windows.Forms.Label();
            this.m_GradientPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_PropStepTeboEquiliTime
            // 
            resources.ApplyResources(this.m_PropStepTeboEquiliTime, "m_PropStepTeboEquiliTime");
            this.m_PropStepTeboEquiliTime.Name = "m_PropStepTeboEquiliTime";
            this.m_PropStepTeboEquiliTime.SymbolPath = "EquilibrationTime";
            // 
            // propertyRangeLabel1
            // 
            resources.ApplyResources(this.propertyRangeLabel1, "propertyRangeLabel1");
            this.propertyRangeLabel1.Name = "propertyRangeLabel1";
            this.propertyRangeLabel1.SymbolPath = "EquilibrationTime";
            // 
            // laEquiliTime
            // 
            resources.ApplyResources(this.laEquiliTime, "laEquiliTime");
            this.laEquiliTime.Name = "laEquiliTime";
            // 
            // m_GradientPanel
            // 
            resources.ApplyResources(this.m_GradientPanel, "m_GradientPanel");
            this.m_GradientPanel.MinimumSize = new System.Drawing.Size(50, 50);
            this.m_GradientPanel.Name = "m_GradientPanel";
            // 
            // OvenPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GradientPanel);
            this.Controls.Add(this.laEquiliTime);
            this.Controls.Add(this.propertyRangeLabel1);
            this.Controls.Add(this.m_PropStepTeboEquiliTime);
            this.Name = "OvenPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region class members
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox m_PropStepTeboEquiliTime;
        private Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel propertyRangeLabel1;
        #endregion
        private System.Windows.Forms.Label laEquiliTime;
        private System.Windows.Forms.Panel m_GradientPanel;
    }
}
