/*
 * Small tool window that shows the peak width picture beside a borderless, read-only text box;
 * sizes and text come from the form's resources.
 */
namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SignalParameterHelpForm : Form
	{
		private IContainer components;
		private PictureBox pictureBox1;
		private TextBox textBox1;

		public SignalParameterHelpForm()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SignalParameterHelpForm));
			this.pictureBox1 = new PictureBox();
			this.textBox1 = new TextBox();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties.Resources.PeakWidth;
			this.pictureBox1.InitialImage = global::Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties.Resources.PeakWidth;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.BorderStyle = BorderStyle.None;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.TabStop = false;
			// 
			// SignalParameterHelpForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "SignalParameterHelpForm";
			this.ShowInTaskbar = false;
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
