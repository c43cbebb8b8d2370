using System;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;
using Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	partial class ChannelsPage
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsPage));
			System.Windows.Forms.Label m_LabelDatenspeicher;
			System.Windows.Forms.Label m_LabelStartsettings;
			this.m_RangePeakWidth = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_TextBoxPeakwidth = new System.Windows.Forms.TextBox();
			this.m_Label3DMaxWaveLength = new System.Windows.Forms.Label();
			this.m_LabelRiseTime = new System.Windows.Forms.Label();
			this.m_CheckBoxEditAcquisitionTimes = new System.Windows.Forms.CheckBox();
			this.m_Label3DMinWaveLength = new System.Windows.Forms.Label();
			this.m_Label3DBunchwidth = new System.Windows.Forms.Label();
			this.m_TextBox3DMinWaveLength = new System.Windows.Forms.TextBox();
			this.m_TextBox3DMaxWaveLength = new System.Windows.Forms.TextBox();
			this.m_Range3DBunchwidth = new System.Windows.Forms.Label();
			this.m_Range3DMinWaveLength = new System.Windows.Forms.Label();
			this.m_Range3DMaxWaveLength = new System.Windows.Forms.Label();
			this.m_ChannelsGrid = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.ChannelGridControl();
			this.m_RangeLabelResponseTime = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_RangeLabelDCR = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_ComboBoxResponseTime = new System.Windows.Forms.ComboBox();
			this.m_LabelSlitWidth = new System.Windows.Forms.Label();
			this.m_ComboBoxDcr = new System.Windows.Forms.ComboBox();
			this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_CheckBoxUseRecommendedValues = new System.Windows.Forms.CheckBox();
			this.separatorLine1 = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.m_LabelRecommendedDCR = new System.Windows.Forms.Label();
			this.m_LabelRecommendedResponseTime = new System.Windows.Forms.Label();
			this.m_Separator3D = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.m_SeparatorSlitControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.m_TextBoxTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepTextBox();
			this.m_RangeTempNominal = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_LabelTempNominal = new System.Windows.Forms.Label();
			this.m_CheckBoxTempCtrl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyStepCheckBox();
			this.m_SeparatorTempControl = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.SeparatorLine();
			this.m_ComboBoxSlitWidth = new System.Windows.Forms.ComboBox();
			this.m_RangeSlitWidth = new Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components.PropertyRangeLabel();
			this.m_ComboBox3DBunchwidth = new System.Windows.Forms.ComboBox();
			m_LabelDatenspeicher = new System.Windows.Forms.Label();
			m_LabelStartsettings = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// m_LabelDatenspeicher
			// 
			resources.ApplyResources(m_LabelDatenspeicher, "m_LabelDCR");
			m_LabelDatenspeicher.Name = "m_LabelDCR";
			// 
			// m_LabelStartsettings
			// 
			resources.ApplyResources(m_LabelStartsettings, "m_LabelStartSettings");
			m_LabelStartsettings.ForeColor = System.Drawing.Color.DarkBlue;
			m_LabelStartsettings.Name = "m_LabelStartSettings";
			// 
			// m_RangePeakWidth
			// 
			resources.ApplyResources(this.m_RangePeakWidth, "m_RangePeakWidth");
			this.m_RangePeakWidth.Name = "m_RangePeakWidth";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_TextBoxPeakwidth
			// 
			resources.ApplyResources(this.m_TextBoxPeakwidth, "m_TextBoxPeakwidth");
			this.m_TextBoxPeakwidth.Name = "m_TextBoxPeakwidth";
			this.m_TextBoxPeakwidth.TextChanged += new System.EventHandler(this.TextBoxPeakwidth_TextChanged);
			// 
			// m_Label3DMaxWaveLength
			// 
			resources.ApplyResources(this.m_Label3DMaxWaveLength, "m_Label3DMaxWaveLength");
			this.m_Label3DMaxWaveLength.Name = "m_Label3DMaxWaveLength";
			// 
			// m_LabelRiseTime
			// 
			resources.ApplyResources(this.m_LabelRiseTime, "m_LabelRiseTime");
			this.m_LabelRiseTime.Name = "m_LabelRiseTime";
			// 
			// m_CheckBoxEditAcquisitionTimes
			// 
			resources.ApplyResources(this.m_CheckBoxEditAcquisitionTimes, "m_CheckBoxEditAcquisitionTimes");
			this.m_CheckBoxEditAcquisitionTimes.Name = "m_CheckBoxEditAcquisitionTimes";
			this.m_CheckBoxEditAcquisitionTimes.UseVisualStyleBackColor = true;
			this.m_CheckBoxEditAcquisitionTimes.CheckedChanged += new System.EventHandler(this.CheckBoxEditAcquisitionTimes_CheckedChanged);
			// 
			// m_Label3DMinWaveLength
			// 
			resources.ApplyResources(this.m_Label3DMinWaveLength, "m_Label3DMinWaveLength");
			this.m_Label3DMinWaveLength.Name = "m_Label3DMinWaveLength";
			// 
			// m_Label3DBunchwidth
			// 
			resources.ApplyResources(this.m_Label3DBunchwidth, "m_Label3DBunchwidth");
			this.m_Label3DBunchwidth.Name = "m_Label3DBunchwidth";
			// 
			// m_TextBox3DMinWaveLength
			// 
			resources.ApplyResources(this.m_TextBox3DMinWaveLength, "m_TextBox3DMinWaveLength");
			this.m_TextBox3DMinWaveLength.Name = "m_TextBox3DMinWaveLength";
			// 
			// m_TextBox3DMaxWaveLength
			// 
			resources.ApplyResources(this.m_TextBox3DMaxWaveLength, "m_TextBox3DMaxWaveLength");
			this.m_TextBox3DMaxWaveLength.Name = "m_TextBox3DMaxWaveLength";
			// 
			// m_Range3DBunchwidth
			// 
			resources.ApplyResources(this.m_Range3DBunchwidth, "m_Range3DBunchwidth");
			this.m_Range3DBunchwidth.Name = "m_Range3DBunchwidth";
			// 
			// m_Range3DMinWaveLength
			// 
			resources.ApplyResources(this.m_Range3DMinWaveLength, "m_Range3DMinWaveLength");
			this.m_Range3DMinWaveLength.Name = "m_Range3DMinWaveLength";
			// 
			// m_Range3DMaxWaveLength
			// 
			resources.ApplyResources(this.m_Range3DMaxWaveLength, "m_Range3DMaxWaveLength");
			this.m_Range3DMaxWaveLength.Name = "m_Range3DMaxWaveLength";
			// 
			// m_ChannelsGrid
			// 
			resources.ApplyResources(this.m_ChannelsGrid, "m_ChannelsGrid");
			this.m_ChannelsGrid.ForeColor = System.Drawing.SystemColors.ControlText;
			this.m_ChannelsGrid.Name = "m_ChannelsGrid";
			// 
			// m_RangeLabelResponseTime
			// 
			resources.ApplyResources(this.m_RangeLabelResponseTime, "m_RangeLabelResponseTime");
			this.m_RangeLabelResponseTime.Name = "m_RangeLabelResponseTime";
			this.m_RangeLabelResponseTime.SymbolPath = "Response";
			// 
			// m_RangeLabelDCR
			// 
			resources.ApplyResources(this.m_RangeLabelDCR, "m_RangeLabelDCR");
			this.m_RangeLabelDCR.Name = "m_RangeLabelDCR";
			this.m_RangeLabelDCR.SymbolPath = "Data_Collection_Rate";
			// 
			// m_ComboBoxResponseTime
			// 
			resources.ApplyResources(this.m_ComboBoxResponseTime, "m_ComboBoxResponseTime");
			this.m_ComboBoxResponseTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboBoxResponseTime.FormattingEnabled = true;
			this.m_ComboBoxResponseTime.Name = "m_ComboBoxResponseTime";
			// 
			// m_LabelSlitWidth
			// 
			resources.ApplyResources(this.m_LabelSlitWidth, "m_LabelSlitWidth");
			this.m_LabelSlitWidth.Name = "m_LabelSlitWidth";
			// 
			// m_ComboBoxDcr
			// 
			resources.ApplyResources(this.m_ComboBoxDcr, "m_ComboBoxDcr");
			this.m_ComboBoxDcr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboBoxDcr.FormattingEnabled = true;
			this.m_ComboBoxDcr.Name = "m_ComboBoxDcr";
			// 
			// m_ErrorProvider
			// 
			this.m_ErrorProvider.ContainerControl = this;
			// 
			// m_CheckBoxUseRecommendedValues
			// 
			resources.ApplyResources(this.m_CheckBoxUseRecommendedValues, "m_CheckBoxUseRecommendedValues");
			this.m_CheckBoxUseRecommendedValues.Name = "m_CheckBoxUseRecommendedValues";
			this.m_CheckBoxUseRecommendedValues.UseVisualStyleBackColor = true;
			this.m_CheckBoxUseRecommendedValues.CheckedChanged += new System.EventHandler(this.CheckBoxUseRecommendedValues_CheckedChanged);
			// 
			// separatorLine1
			// 
			resources.ApplyResources(this.separatorLine1, "separatorLine1");
			this.separatorLine1.BackColor = System.Drawing.Color.Transparent;
			this.separatorLine1.ForeColor = System.Drawing.Color.DarkBlue;
			this.separatorLine1.LineColor = System.Drawing.Color.Silver;
			this.separatorLine1.Name = "separatorLine1";
			this.separatorLine1.TabStop = false;
			// 
			// textBox1
			// 
			resources.ApplyResources(this.textBox1, "textBox1");
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.TabStop = false;
			// 
			// m_LabelRecommendedDCR
			// 
			resources.ApplyResources(this.m_LabelRecommendedDCR, "m_LabelRecommendedDCR");
			this.m_LabelRecommendedDCR.Name = "m_LabelRecommendedDCR";
			// 
			// m_LabelRecommendedResponseTime
			// 
			resources.ApplyResources(this.m_LabelRecommendedResponseTime, "m_LabelRecommendedResponseTime");
			this.m_LabelRecommendedResponseTime.Name = "m_LabelRecommendedResponseTime";
			// 
			// m_Separator3D
			// 
			resources.ApplyResources(this.m_Separator3D, "m_Separator3D");
			this.m_Separator3D.BackColor = System.Drawing.Color.Transparent;
			this.m_Separator3D.ForeColor = System.Drawing.Color.DarkBlue;
			this.m_Separator3D.LineColor = System.Drawing.Color.Silver;
			this.m_Separator3D.Name = "m_Separator3D";
			this.m_Separator3D.TabStop = false;
			// 
			// m_SeparatorSlitControl
			// 
			resources.ApplyResources(this.m_SeparatorSlitControl, "m_SeparatorSlitControl");
			this.m_SeparatorSlitControl.BackColor = System.Drawing.Color.Transparent;
			this.m_SeparatorSlitControl.ForeColor = System.Drawing.Color.DarkBlue;
			this.m_SeparatorSlitControl.LineColor = System.Drawing.Color.Silver;
			this.m_SeparatorSlitControl.Name = "m_SeparatorSlitControl";
			this.m_SeparatorSlitControl.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = global::Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties.Resources.HelpIcon;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.HelpPicture_Click);
			// 
			// m_TextBoxTempNominal
			// 
			resources.ApplyResources(this.m_TextBoxTempNominal, "m_TextBoxTempNominal");
			this.m_TextBoxTempNominal.HasInfoProvider = true;
			this.m_TextBoxTempNominal.Name = "m_TextBoxTempNominal";
			this.m_TextBoxTempNominal.SymbolInfoToolTip = null;
			this.m_TextBoxTempNominal.SymbolPath = "Temperature.Nominal";
			// 
			// m_RangeTempNominal
			// 
			resources.ApplyResources(this.m_RangeTempNominal, "m_RangeTempNominal");
			this.m_RangeTempNominal.Name = "m_RangeTempNominal";
			this.m_RangeTempNominal.SymbolPath = "Temperature.Nominal";
			// 
			// m_LabelTempNominal
			// 
			resources.ApplyResources(this.m_LabelTempNominal, "m_LabelTempNominal");
			this.m_LabelTempNominal.Name = "m_LabelTempNominal";
			// 
			// m_CheckBoxTempCtrl
			// 
			resources.ApplyResources(this.m_CheckBoxTempCtrl, "m_CheckBoxTempCtrl");
			this.m_CheckBoxTempCtrl.Name = "m_CheckBoxTempCtrl";
			this.m_CheckBoxTempCtrl.SymbolPath = "TempCtrl";
			this.m_CheckBoxTempCtrl.UseVisualStyleBackColor = true;
			this.m_CheckBoxTempCtrl.CheckStateChanged += new System.EventHandler(this.OnTempControlStateChanged);
			// 
			// m_SeparatorTempControl
			// 
			resources.ApplyResources(this.m_SeparatorTempControl, "m_SeparatorTempControl");
			this.m_SeparatorTempControl.BackColor = System.Drawing.Color.Transparent;
			this.m_SeparatorTempControl.ForeColor = System.Drawing.Color.DarkBlue;
			this.m_SeparatorTempControl.LineColor = System.Drawing.Color.Silver;
			this.m_SeparatorTempControl.Name = "m_SeparatorTempControl";
			this.m_SeparatorTempControl.TabStop = false;
			// 
			// m_ComboBoxSlitWidth
			// 
			resources.ApplyResources(this.m_ComboBoxSlitWidth, "m_ComboBoxSlitWidth");
			this.m_ComboBoxSlitWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboBoxSlitWidth.FormattingEnabled = true;
			this.m_ComboBoxSlitWidth.Name = "m_ComboBoxSlitWidth";
			// 
			// m_RangeSlitWidth
			// 
			resources.ApplyResources(this.m_RangeSlitWidth, "m_RangeSlitWidth");
			this.m_RangeSlitWidth.Name = "m_RangeSlitWidth";
			this.m_RangeSlitWidth.SymbolPath = "SlitWidth";
			// 
			// m_ComboBox3DBunchwidth
			// 
			resources.ApplyResources(this.m_ComboBox3DBunchwidth, "m_ComboBox3DBunchwidth");
			this.m_ComboBox3DBunchwidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ComboBox3DBunchwidth.FormattingEnabled = true;
			this.m_ComboBox3DBunchwidth.Name = "m_ComboBox3DBunchwidth";
			// 
			// ChannelsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ComboBox3DBunchwidth);
			this.Controls.Add(this.m_RangeSlitWidth);
			this.Controls.Add(this.m_ComboBoxSlitWidth);
			this.Controls.Add(this.m_TextBoxTempNominal);
			this.Controls.Add(this.m_RangeTempNominal);
			this.Controls.Add(this.m_LabelTempNominal);
			this.Controls.Add(this.m_CheckBoxTempCtrl);
			this.Controls.Add(this.m_SeparatorTempControl);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_LabelRecommendedResponseTime);
			this.Controls.Add(this.m_LabelRecommendedDCR);
			this.Controls.Add(this.m_SeparatorSlitControl);
			this.Controls.Add(this.m_Separator3D);
			this.Controls.Add(this.separatorLine1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_RangePeakWidth);
			this.Controls.Add(this.m_TextBoxPeakwidth);
			this.Controls.Add(this.m_CheckBoxUseRecommendedValues);
			this.Controls.Add(this.m_ComboBoxDcr);
			this.Controls.Add(this.m_ComboBoxResponseTime);
			this.Controls.Add(this.m_Range3DMaxWaveLength);
			this.Controls.Add(this.m_Range3DMinWaveLength);
			this.Controls.Add(this.m_Range3DBunchwidth);
			this.Controls.Add(this.m_TextBox3DMaxWaveLength);
			this.Controls.Add(this.m_TextBox3DMinWaveLength);
			this.Controls.Add(this.m_LabelSlitWidth);
			this.Controls.Add(this.m_Label3DBunchwidth);
			this.Controls.Add(this.m_Label3DMaxWaveLength);
			this.Controls.Add(this.m_Label3DMinWaveLength);
			this.Controls.Add(m_LabelStartsettings);
			this.Controls.Add(this.m_CheckBoxEditAcquisitionTimes);
			this.Controls.Add(this.m_ChannelsGrid);
			this.Controls.Add(this.m_LabelRiseTime);
			this.Controls.Add(m_LabelDatenspeicher);
			this.Controls.Add(this.m_RangeLabelResponseTime);
			this.Controls.Add(this.m_RangeLabelDCR);
			this.MinimumSize = new System.Drawing.Size(600, 450);
			this.Name = "ChannelsPage";
			((System.ComponentModel.ISupportInitialize)(this.m_ErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private PropertyRangeLabel m_RangeLabelDCR;
		private PropertyRangeLabel m_RangeLabelResponseTime;
		private ChannelGridControl m_ChannelsGrid;
		private CheckBox m_CheckBoxEditAcquisitionTimes;
		private Label m_Label3DMinWaveLength;
		private Label m_Label3DBunchwidth;
		private TextBox m_TextBox3DMinWaveLength;
		private TextBox m_TextBox3DMaxWaveLength;
		private Label m_Range3DBunchwidth;
		private Label m_Range3DMinWaveLength;
		private Label m_Range3DMaxWaveLength;
		private ComboBox m_ComboBoxResponseTime;
		private Label m_LabelRiseTime;
		private Label m_LabelSlitWidth;
		private Label m_RangePeakWidth;
		private Label label1;
		private TextBox m_TextBoxPeakwidth;
		private ComboBox m_ComboBoxDcr;
		private ErrorProvider m_ErrorProvider;
		private CheckBox m_CheckBoxUseRecommendedValues;
		private Label m_Label3DMaxWaveLength;
		private SeparatorLine separatorLine1;
		private TextBox textBox1;
		private Label m_LabelRecommendedResponseTime;
		private SeparatorLine m_Separator3D;
		private Label m_LabelRecommendedDCR;
		private SeparatorLine m_SeparatorSlitControl;
		private PictureBox pictureBox1;
		private PropertyStepTextBox m_TextBoxTempNominal;
		private PropertyRangeLabel m_RangeTempNominal;
		private Label m_LabelTempNominal;
		private PropertyStepCheckBox m_CheckBoxTempCtrl;
		private SeparatorLine m_SeparatorTempControl;
		private PropertyRangeLabel m_RangeSlitWidth;
		private ComboBox m_ComboBoxSlitWidth;
		private ComboBox m_ComboBox3DBunchwidth;
    }
}
