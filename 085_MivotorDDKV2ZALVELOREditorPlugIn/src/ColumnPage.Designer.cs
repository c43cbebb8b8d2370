using System.ComponentModel;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
	partial class ColumnPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.CheckBox m_capCtrlCheckbox;
		private System.Windows.Forms.CheckBox m_vacCorrectionCheckbox;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnPage));
			this.checkBoUseColumn = new System.Windows.Forms.CheckBox();
			this.m_TableFlowLayout = new System.Windows.Forms.TableLayoutPanel();
			this.SuspendLayout();
			// 
			// checkBoUseColumn
			// 
			resources.ApplyResources(this.checkBoUseColumn, "checkBoUseColumn");
			this.checkBoUseColumn.Name = "checkBoUseColumn";
			this.checkBoUseColumn.UseVisualStyleBackColor = true;
			this.checkBoUseColumn.CheckedChanged += new System.EventHandler(this.checkBoUseColumn_CheckedChanged);
			// 
			// m_TableFlowLayout
			// 
			resources.ApplyResources(this.m_TableFlowLayout, "m_TableFlowLayout");
			this.m_TableFlowLayout.Name = "m_TableFlowLayout";
			// 
			// ColumnPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_TableFlowLayout);
			this.Controls.Add(this.checkBoUseColumn);
			this.Name = "ColumnPage";
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		#endregion

		private CheckBox checkBoUseColumn;
		private TableLayoutPanel m_TableFlowLayout;
	}
}
