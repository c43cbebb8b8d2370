using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
	partial class GCGeneralPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GCGeneralPage));
			this.generalPageLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// generalPageLayoutPanel
			// 
			resources.ApplyResources(this.generalPageLayoutPanel, "generalPageLayoutPanel");
			this.generalPageLayoutPanel.Name = "generalPageLayoutPanel";
			// 
			// GCGeneralPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.generalPageLayoutPanel);
			this.Name = "GCGeneralPage";
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		#endregion

		private FlowLayoutPanel generalPageLayoutPanel;

	}
}
