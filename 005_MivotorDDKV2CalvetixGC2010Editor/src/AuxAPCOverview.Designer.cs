using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    partial class AuxAPCOverview
    {
        private IContainer components;
        private Label laInlets;
        private SeparatorLine separatorLine1;
        private ErrorProvider m_ErrorProvider;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel inletPanel;
        private CheckedListBox m_CheckAuxAPC;
        private ErrorProvider m_WarningProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AuxAPCOverview));
            laInlets = new Label();
            separatorLine1 = new SeparatorLine();
            m_ErrorProvider = new ErrorProvider(components);
            inletPanel = new Panel();
            m_CheckAuxAPC = new CheckedListBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            m_WarningProvider = new ErrorProvider(components);
            ((ISupportInitialize)m_ErrorProvider).BeginInit();
            inletPanel.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)m_WarningProvider).BeginInit();
            SuspendLayout();
            // 
            // laInlets
            // 
            resources.ApplyResources(laInlets, "laInlets");
            laInlets.Name = "laInlets";
            // 
            // separatorLine1
            // 
            separatorLine1.BackColor = Color.Transparent;
            separatorLine1.ForeColor = SystemColors.Desktop;
            separatorLine1.LineColor = Color.LightGray;
            resources.ApplyResources(separatorLine1, "separatorLine1");
            separatorLine1.Name = "separatorLine1";
            separatorLine1.TabStop = false;
            // 
            // m_ErrorProvider
            // 
            m_ErrorProvider.ContainerControl = this;
            // 
            // inletPanel
            // 
            inletPanel.Controls.Add(laInlets);
            inletPanel.Controls.Add(m_CheckAuxAPC);
            resources.ApplyResources(inletPanel, "inletPanel");
            inletPanel.Name = "inletPanel";
            // 
            // m_CheckAuxAPC
            // 
            m_CheckAuxAPC.CheckOnClick = true;
            m_CheckAuxAPC.FormattingEnabled = true;
            resources.ApplyResources(m_CheckAuxAPC, "m_CheckAuxAPC");
            m_CheckAuxAPC.Name = "m_CheckAuxAPC";
            m_CheckAuxAPC.ItemCheck += new ItemCheckEventHandler(CheckRelays_ItemCheck);
            m_CheckAuxAPC.Validated += new System.EventHandler(CheckLiboInlets_Validated);
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(inletPanel);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // m_WarningProvider
            // 
            m_WarningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_WarningProvider.ContainerControl = this;
            // 
            // AuxAPCOverview
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(separatorLine1);
            Name = "AuxAPCOverview";
            ((ISupportInitialize)m_ErrorProvider).EndInit();
            inletPanel.ResumeLayout(false);
            inletPanel.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)m_WarningProvider).EndInit();
            ResumeLayout(false);
        }
    }
}
