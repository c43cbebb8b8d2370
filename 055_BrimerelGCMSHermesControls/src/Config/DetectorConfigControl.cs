/*
 * Edits the line frequency and four detector positions (front, back and two auxiliary) of a
 * HermesConfig through Windows Forms combo boxes and text boxes. SetConfig loads values into the
 * controls and CommitConfig writes them back. Changing the detector type rebuilds that position's
 * makeup gas list and enables or disables its inputs, and changing the line frequency rebuilds all
 * sample rate lists. Selections are kept across these rebuilds by reading the current value before
 * the list is cleared and choosing it again afterwards, using the nearest value for sample rates.
 */
using System;
using System.Windows.Forms;

using Brimerel.GCMS.GC;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
	/// <summary>
	/// Editor for the detector configuration of the front, back and auxiliary detector positions.
	/// </summary>
	public class DetectorConfigControl : UserControl, IConfigEditor
	{
		/// <summary>
		/// These four values serve both as indexes into config.Detector and, cast to Location, as
		/// the position keys in the switch statements, so each must match in both places.
		/// </summary>
		private const Int32 Front = 0;
		private const Int32 Back = 1;
		private const Int32 AuxRight = 2;
		private const Int32 AuxLeft = 3;

		private HermesConfig m_config;

		private System.ComponentModel.IContainer components;
		private ComboBox cboLineFrequency;
		private TextBox txtChannelNameBack;
		private TextBox txtChannelNameFront;
		private ComboBox cboMakeupGasBack;
		private ComboBox cboMakeupGasFront;
		private ComboBox cboDetTypeBack;
		private ComboBox cboSampleRateBack;
		private ComboBox cboSampleRateFront;
		private ComboBox cboDetTypeFront;
		private TextBox txtChannelNameAuxLeft;
		private TextBox txtChannelNameAuxRight;
		private ComboBox cboMakeupGasAuxLeft;
		private ComboBox cboMakeupGasAuxRight;
		private ComboBox cboSampleRateAuxLeft;
		private ComboBox cboSampleRateAuxRight;
		private ComboBox cboDetTypeAuxLeft;
		private ComboBox cboDetTypeAuxRight;
		private Panel pnlAuxDetectors;

		/// <summary>
		/// Creates an instance of the DetectorConfigControl class.
		/// </summary>
		public DetectorConfigControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// One item per DetectorType value, None included, and the same item is added to all
			// four lists. SetDetectorType relies on these items comparing equal to a newly built
			// DetectorTypeItem.
			foreach(DetectorType detType in Enum.GetValues(typeof(DetectorType)))
			{
				DetectorTypeItem item = new DetectorTypeItem(detType);

				cboDetTypeFront.Items.Add(item);
				cboDetTypeBack.Items.Add(item);
				cboDetTypeAuxRight.Items.Add(item);
				cboDetTypeAuxLeft.Items.Add(item);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Designer Generated Code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectorConfigControl));
            this.cboLineFrequency = new System.Windows.Forms.ComboBox();
            this.pnlAuxDetectors = new System.Windows.Forms.Panel();
            this.cboDetTypeAuxRight = new System.Windows.Forms.ComboBox();
            this.cboDetTypeAuxLeft = new System.Windows.Forms.ComboBox();
            this.txtChannelNameAuxLeft = new System.Windows.Forms.TextBox();
            this.cboSampleRateAuxRight = new System.Windows.Forms.ComboBox();
            this.txtChannelNameAuxRight = new System.Windows.Forms.TextBox();
            this.cboSampleRateAuxLeft = new System.Windows.Forms.ComboBox();
            this.cboMakeupGasAuxRight = new System.Windows.Forms.ComboBox();
            this.cboMakeupGasAuxLeft = new System.Windows.Forms.ComboBox();
            this.txtChannelNameBack = new System.Windows.Forms.TextBox();
            this.txtChannelNameFront = new System.Windows.Forms.TextBox();
            this.cboMakeupGasBack = new System.Windows.Forms.ComboBox();
            this.cboMakeupGasFront = new System.Windows.Forms.ComboBox();
            this.cboDetTypeBack = new System.Windows.Forms.ComboBox();
            this.cboSampleRateBack = new System.Windows.Forms.ComboBox();
            this.cboSampleRateFront = new System.Windows.Forms.ComboBox();
            this.cboDetTypeFront = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpDetectors = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label15 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label16 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            grpDetectors.SuspendLayout();
            this.pnlAuxDetectors.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label19);
            groupBox1.Controls.Add(this.cboLineFrequency);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // cboLineFrequency
            // 
            this.cboLineFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLineFrequency.FormattingEnabled = true;
            this.cboLineFrequency.Items.AddRange(new object[] {
            resources.GetString("cboLineFrequency.Items"),
            resources.GetString("cboLineFrequency.Items1")});
            resources.ApplyResources(this.cboLineFrequency, "cboLineFrequency");
            this.cboLineFrequency.Name = "cboLineFrequency";
            this.cboLineFrequency.SelectedIndexChanged += new System.EventHandler(this.cboLineFrequency_SelectedIndexChanged);
            // 
            // grpDetectors
            // 
            grpDetectors.Controls.Add(this.pnlAuxDetectors);
            grpDetectors.Controls.Add(this.txtChannelNameBack);
            grpDetectors.Controls.Add(this.txtChannelNameFront);
            grpDetectors.Controls.Add(this.cboMakeupGasBack);
            grpDetectors.Controls.Add(this.cboMakeupGasFront);
            grpDetectors.Controls.Add(this.cboDetTypeBack);
            grpDetectors.Controls.Add(this.cboSampleRateBack);
            grpDetectors.Controls.Add(this.cboSampleRateFront);
            grpDetectors.Controls.Add(this.cboDetTypeFront);
            grpDetectors.Controls.Add(label13);
            grpDetectors.Controls.Add(label14);
            grpDetectors.Controls.Add(label18);
            grpDetectors.Controls.Add(label17);
            grpDetectors.Controls.Add(label15);
            grpDetectors.Controls.Add(label16);
            grpDetectors.Controls.Add(label1);
            grpDetectors.Controls.Add(label2);
            resources.ApplyResources(grpDetectors, "grpDetectors");
            grpDetectors.Name = "grpDetectors";
            grpDetectors.TabStop = false;
            // 
            // pnlAuxDetectors
            // 
            this.pnlAuxDetectors.Controls.Add(this.cboDetTypeAuxRight);
            this.pnlAuxDetectors.Controls.Add(this.cboDetTypeAuxLeft);
            this.pnlAuxDetectors.Controls.Add(this.txtChannelNameAuxLeft);
            this.pnlAuxDetectors.Controls.Add(this.cboSampleRateAuxRight);
            this.pnlAuxDetectors.Controls.Add(this.txtChannelNameAuxRight);
            this.pnlAuxDetectors.Controls.Add(this.cboSampleRateAuxLeft);
            this.pnlAuxDetectors.Controls.Add(this.cboMakeupGasAuxRight);
            this.pnlAuxDetectors.Controls.Add(this.cboMakeupGasAuxLeft);
            resources.ApplyResources(this.pnlAuxDetectors, "pnlAuxDetectors");
            this.pnlAuxDetectors.Name = "pnlAuxDetectors";
            // 
            // cboDetTypeAuxRight
            // 
            this.cboDetTypeAuxRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetTypeAuxRight.FormattingEnabled = true;
            resources.ApplyResources(this.cboDetTypeAuxRight, "cboDetTypeAuxRight");
            this.cboDetTypeAuxRight.Name = "cboDetTypeAuxRight";
            this.cboDetTypeAuxRight.SelectedIndexChanged += new System.EventHandler(this.cboDetectorTypeAuxRight_SelectedIndexChanged);
            // 
            // cboDetTypeAuxLeft
            // 
            this.cboDetTypeAuxLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetTypeAuxLeft.FormattingEnabled = true;
            resources.ApplyResources(this.cboDetTypeAuxLeft, "cboDetTypeAuxLeft");
            this.cboDetTypeAuxLeft.Name = "cboDetTypeAuxLeft";
            this.cboDetTypeAuxLeft.SelectedIndexChanged += new System.EventHandler(this.cboDetectorTypeAuxLeft_SelectedIndexChanged);
            // 
            // txtChannelNameAuxLeft
            // 
            resources.ApplyResources(this.txtChannelNameAuxLeft, "txtChannelNameAuxLeft");
            this.txtChannelNameAuxLeft.Name = "txtChannelNameAuxLeft";
            this.txtChannelNameAuxLeft.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChannelName_KeyPress);
            // 
            // cboSampleRateAuxRight
            // 
            this.cboSampleRateAuxRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSampleRateAuxRight.FormattingEnabled = true;
            resources.ApplyResources(this.cboSampleRateAuxRight, "cboSampleRateAuxRight");
            this.cboSampleRateAuxRight.Name = "cboSampleRateAuxRight";
            // 
            // txtChannelNameAuxRight
            // 
            resources.ApplyResources(this.txtChannelNameAuxRight, "txtChannelNameAuxRight");
            this.txtChannelNameAuxRight.Name = "txtChannelNameAuxRight";
            this.txtChannelNameAuxRight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChannelName_KeyPress);
            // 
            // cboSampleRateAuxLeft
            // 
            this.cboSampleRateAuxLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSampleRateAuxLeft.FormattingEnabled = true;
            resources.ApplyResources(this.cboSampleRateAuxLeft, "cboSampleRateAuxLeft");
            this.cboSampleRateAuxLeft.Name = "cboSampleRateAuxLeft";
            // 
            // cboMakeupGasAuxRight
            // 
            this.cboMakeupGasAuxRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMakeupGasAuxRight.FormattingEnabled = true;
            resources.ApplyResources(this.cboMakeupGasAuxRight, "cboMakeupGasAuxRight");
            this.cboMakeupGasAuxRight.Name = "cboMakeupGasAuxRight";
            // 
            // cboMakeupGasAuxLeft
            // 
            this.cboMakeupGasAuxLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMakeupGasAuxLeft.FormattingEnabled = true;
            resources.ApplyResources(this.cboMakeupGasAuxLeft, "cboMakeupGasAuxLeft");
            this.cboMakeupGasAuxLeft.Name = "cboMakeupGasAuxLeft";
            // 
            // txtChannelNameBack
            // 
            resources.ApplyResources(this.txtChannelNameBack, "txtChannelNameBack");
            this.txtChannelNameBack.Name = "txtChannelNameBack";
            this.txtChannelNameBack.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChannelName_KeyPress);
            // 
            // txtChannelNameFront
            // 
            resources.ApplyResources(this.txtChannelNameFront, "txtChannelNameFront");
            this.txtChannelNameFront.Name = "txtChannelNameFront";
            this.txtChannelNameFront.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChannelName_KeyPress);
            // 
            // cboMakeupGasBack
            // 
            this.cboMakeupGasBack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMakeupGasBack.FormattingEnabled = true;
            resources.ApplyResources(this.cboMakeupGasBack, "cboMakeupGasBack");
            this.cboMakeupGasBack.Name = "cboMakeupGasBack";
            // 
            // cboMakeupGasFront
            // 
            this.cboMakeupGasFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMakeupGasFront.FormattingEnabled = true;
            resources.ApplyResources(this.cboMakeupGasFront, "cboMakeupGasFront");
            this.cboMakeupGasFront.Name = "cboMakeupGasFront";
            // 
            // cboDetTypeBack
            // 
            this.cboDetTypeBack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetTypeBack.FormattingEnabled = true;
            resources.ApplyResources(this.cboDetTypeBack, "cboDetTypeBack");
            this.cboDetTypeBack.Name = "cboDetTypeBack";
            this.cboDetTypeBack.SelectedIndexChanged += new System.EventHandler(this.cboDetectorTypeBack_SelectedIndexChanged);
            // 
            // cboSampleRateBack
            // 
            this.cboSampleRateBack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSampleRateBack.FormattingEnabled = true;
            resources.ApplyResources(this.cboSampleRateBack, "cboSampleRateBack");
            this.cboSampleRateBack.Name = "cboSampleRateBack";
            // 
            // cboSampleRateFront
            // 
            this.cboSampleRateFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSampleRateFront.FormattingEnabled = true;
            resources.ApplyResources(this.cboSampleRateFront, "cboSampleRateFront");
            this.cboSampleRateFront.Name = "cboSampleRateFront";
            // 
            // cboDetTypeFront
            // 
            this.cboDetTypeFront.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDetTypeFront.FormattingEnabled = true;
            resources.ApplyResources(this.cboDetTypeFront, "cboDetTypeFront");
            this.cboDetTypeFront.Name = "cboDetTypeFront";
            this.cboDetTypeFront.SelectedIndexChanged += new System.EventHandler(this.cboDetectorTypeFront_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.Name = "label17";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // DetectorConfigControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox1);
            this.Controls.Add(grpDetectors);
            this.Name = "DetectorConfigControl";
            groupBox1.ResumeLayout(false);
            grpDetectors.ResumeLayout(false);
            grpDetectors.PerformLayout();
            this.pnlAuxDetectors.ResumeLayout(false);
            this.pnlAuxDetectors.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		#region Detector Types

		/// <summary>
		/// A position with no detector gets no channel name or sample rate input. Its makeup gas
		/// list is then rebuilt to suit the new detector type.
		/// </summary>
		private void cboDetectorTypeFront_SelectedIndexChanged(object sender, EventArgs e)
		{
			Boolean enabled = DetectorType.None != GetDetectorType((Location) Front);

			txtChannelNameFront.Enabled = enabled;
			cboSampleRateFront.Enabled = enabled;

			AdjustMakeupGasTypes((Location) Front);
		}

		private void cboDetectorTypeBack_SelectedIndexChanged(object sender, EventArgs e)
		{
			Boolean enabled = DetectorType.None != GetDetectorType((Location) Back);

			txtChannelNameBack.Enabled = enabled;
			cboSampleRateBack.Enabled = enabled;

			AdjustMakeupGasTypes((Location) Back);
		}

		private void cboDetectorTypeAuxRight_SelectedIndexChanged(object sender, EventArgs e)
		{
			Boolean enabled = DetectorType.None != GetDetectorType((Location) AuxRight);

			txtChannelNameAuxRight.Enabled = enabled;
			cboSampleRateAuxRight.Enabled = enabled;

			AdjustMakeupGasTypes((Location) AuxRight);
		}

		private void cboDetectorTypeAuxLeft_SelectedIndexChanged(object sender, EventArgs e)
		{
			Boolean enabled = DetectorType.None != GetDetectorType((Location) AuxLeft);

			txtChannelNameAuxLeft.Enabled = enabled;
			cboSampleRateAuxLeft.Enabled = enabled;

			AdjustMakeupGasTypes((Location) AuxLeft);
		}

		#endregion

		/// <summary>
		/// Lets through only letters, digits, space and underscore. Control characters are let
		/// through so that keys such as backspace still work.
		/// </summary>
		private void txtChannelName_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(
				!Char.IsControl(e.KeyChar)
				&& !Char.IsLetter(e.KeyChar)
				&& !Char.IsNumber(e.KeyChar)
				&& (' ' != e.KeyChar)
				&& ('_' != e.KeyChar)
				)
					e.Handled = true;
		}

		/// <summary>
		/// The current rates are read before the lists are cleared, because Clear drops the
		/// selection. They are then written back through SetSampleRate, which picks the nearest
		/// rate in the new list. A rate of 0, meaning nothing was selected, leaves the list
		/// unselected.
		/// </summary>
		private void cboLineFrequency_SelectedIndexChanged(object sender, EventArgs e)
		{
			Int32 frontSampleRate = SampleRate_Front;
			Int32 backSampleRate = SampleRate_Back;
			Int32 auxRightSampleRate = SampleRate_AuxRight;
			Int32 auxLeftSampleRate = SampleRate_AuxLeft;

			cboSampleRateFront.Items.Clear();
			cboSampleRateBack.Items.Clear();
			cboSampleRateAuxRight.Items.Clear();
			cboSampleRateAuxLeft.Items.Clear();

			// Front and back rates depend on the line frequency. The auxiliary list is the same at
			// either frequency but is refilled along with the others.
			foreach(Int32 item in (IsLineFrequency60 ? SampleRates60 : SampleRates50))
			{
				cboSampleRateFront.Items.Add(item);
				cboSampleRateBack.Items.Add(item);
			}

			foreach(Int32 item in SampleRatesAux)
			{
				cboSampleRateAuxRight.Items.Add(item);
				cboSampleRateAuxLeft.Items.Add(item);
			}

			SampleRate_Front = frontSampleRate;
			SampleRate_Back = backSampleRate;
			SampleRate_AuxRight = auxRightSampleRate;
			SampleRate_AuxLeft = auxLeftSampleRate;
		}

		#endregion

		#region Properties

		private MakeupGasType MakeupGasType_Front
		{
			get
			{
				return GetMakeupGasType(cboMakeupGasFront);
			}
			set
			{
				SelectMakeupGas(cboMakeupGasFront, value);
			}
		}

		private MakeupGasType MakeupGasType_Back
		{
			get
			{
				return GetMakeupGasType(cboMakeupGasBack);
			}
			set
			{
				SelectMakeupGas(cboMakeupGasBack, value);
			}
		}

		private MakeupGasType MakeupGasType_AuxRight
		{
			get
			{
				return GetMakeupGasType(cboMakeupGasAuxRight);
			}
			set
			{
				SelectMakeupGas(cboMakeupGasAuxRight, value);
			}
		}

		private MakeupGasType MakeupGasType_AuxLeft
		{
			get
			{
				return GetMakeupGasType(cboMakeupGasAuxLeft);
			}
			set
			{
				SelectMakeupGas(cboMakeupGasAuxLeft, value);
			}
		}
		

		private String ChannelName_Front
		{
			get
			{
				return txtChannelNameFront.Text;
			}
			set
			{
				txtChannelNameFront.Text = value;
			}
		}

		private String ChannelName_Back
		{
			get
			{
				return txtChannelNameBack.Text;
			}
			set
			{
				txtChannelNameBack.Text = value;
			}
		}

		private String ChannelName_AuxRight
		{
			get
			{
				return txtChannelNameAuxRight.Text;
			}
			set
			{
				txtChannelNameAuxRight.Text = value;
			}
		}

		private String ChannelName_AuxLeft
		{
			get
			{
				return txtChannelNameAuxLeft.Text;
			}
			set
			{
				txtChannelNameAuxLeft.Text = value;
			}
		}


		private Int32 SampleRate_Front
		{
			get
			{
				return GetSampleRate(cboSampleRateFront);
			}
			set
			{
				SetSampleRate(cboSampleRateFront, value);
			}
		}

		private Int32 SampleRate_Back
		{
			get
			{
				return GetSampleRate(cboSampleRateBack);
			}
			set
			{
				SetSampleRate(cboSampleRateBack, value);
			}
		}

		private Int32 SampleRate_AuxRight
		{
			get
			{
				return GetSampleRate(cboSampleRateAuxRight);
			}
			set
			{
				SetSampleRate(cboSampleRateAuxRight, value);
			}
		}

		private Int32 SampleRate_AuxLeft
		{
			get
			{
				return GetSampleRate(cboSampleRateAuxLeft);
			}
			set
			{
				SetSampleRate(cboSampleRateAuxLeft, value);
			}
		}


		/// <summary>
		/// Index 1 of cboLineFrequency means 60 and index 0 means 50. Setting this property raises
		/// SelectedIndexChanged, which refills the sample rate lists, but only if the index
		/// actually changes.
		/// </summary>
		private Boolean IsLineFrequency60
		{
			get
			{
				return (1 == cboLineFrequency.SelectedIndex);
			}
			set
			{
				cboLineFrequency.SelectedIndex = value ? 1 : 0;
			}
		}
		#endregion

		#region Type Getter and Setter Helpers

		/// <summary>
		/// Allowed sample rates for the front and back detectors at each line frequency, and for
		/// the auxiliary detectors at either frequency. The lists are searched in order, so on a
		/// tie the earlier (smaller) rate wins.
		/// </summary>
		static readonly Int32[] SampleRates50 = {1, 2, 5, 10, 25, 50, 100, 200, 300};
		static readonly Int32[] SampleRates60 = {1, 2, 5, 10, 15, 30, 60, 120, 240, 300};
		static readonly Int32[] SampleRatesAux = {1, 2, 5, 10};

		/// <summary>
		/// Wraps a DetectorType for display in the combo box. As a struct with one field it
		/// compares by value, so a newly built item matches the one already in the list.
		/// </summary>
		struct DetectorTypeItem
		{
			public readonly DetectorType DetectorType;
			public DetectorTypeItem(DetectorType detType)
			{
				DetectorType = detType;
			}
			public override String ToString()
			{
				return
					(DetectorType == DetectorType.None)
						? Resources.Config_DetectorType_None
						: DetectorType.ToStringMsg();
			}
		}

		/// <summary>
		/// Returns None when the location is not one of the four positions or when nothing is
		/// selected.
		/// </summary>
		private DetectorType GetDetectorType(Location location)
		{
			ComboBox cbo;
			switch(location)
			{
				case (Location) Front:		cbo = cboDetTypeFront;		break;
				case (Location) Back:		cbo = cboDetTypeBack;		break;
				case (Location) AuxRight:	cbo = cboDetTypeAuxRight;	break;
				case (Location) AuxLeft:	cbo = cboDetTypeAuxLeft;	break;
				default:					cbo = null;					break;
			}

			if(cbo == null)
				return DetectorType.None;

			Object item = cbo.SelectedItem;

			if(item == null || !(item is DetectorTypeItem))
				return DetectorType.None;

			return ((DetectorTypeItem) item).DetectorType;
		}

		/// <summary>
		/// Selecting a new item raises the combo's SelectedIndexChanged when the selection changes,
		/// and that handler rebuilds the makeup gas list. Unknown locations are ignored.
		/// </summary>
		private void SetDetectorType(Location location, DetectorType detType)
		{
			ComboBox cbo;
			switch(location)
			{
				case (Location) Front:		cbo = cboDetTypeFront;		break;
				case (Location) Back:		cbo = cboDetTypeBack;		break;
				case (Location) AuxRight:	cbo = cboDetTypeAuxRight;	break;
				case (Location) AuxLeft:	cbo = cboDetTypeAuxLeft;	break;
				default: return;
			}

			cbo.SelectedItem = new DetectorTypeItem(detType);
		}
		#endregion
		#region Makeup Gas Getter and Setter Helpers

		/// <summary>
		/// Wraps a MakeupGasType for display, comparing by value in the same way as
		/// DetectorTypeItem.
		/// </summary>
		struct MakeupGasTypeItem
		{
			public readonly MakeupGasType GasType;
			public MakeupGasTypeItem(MakeupGasType gasType)
			{
				GasType = gasType;
			}
			public override String ToString()
			{
				return
					(GasType == MakeupGasType.None)
						? Resources.Config_MakeupGasType_None
						: GasType.ToStringMsg();
			}
		}

		private MakeupGasType GetMakeupGasType(Location location)
		{
			switch(location)
			{
				case (Location) Front: return MakeupGasType_Front;
				case (Location) Back: return MakeupGasType_Back;
				case (Location) AuxRight: return MakeupGasType_AuxRight;
				case (Location) AuxLeft: return MakeupGasType_AuxLeft;
				default: return MakeupGasType.None;
			}
		}

		/// <summary>
		/// Returns None when nothing is selected, so an empty or unselected list reads as None.
		/// </summary>
		private MakeupGasType GetMakeupGasType(ComboBox cbo)
		{
			Object item = cbo.SelectedItem;

			if(item == null || !(item is MakeupGasTypeItem))
				return MakeupGasType.None;

			return ((MakeupGasTypeItem) item).GasType;
		}

		/// <summary>
		/// Every item is cast to MakeupGasTypeItem, so the list must hold only such items. When the
		/// wanted gas is not present, the first item is selected. AdjustMakeupGasTypes always puts
		/// None first, so that fallback is None.
		/// </summary>
		private void SelectMakeupGas(ComboBox cbo, MakeupGasType gasType)
		{
			// No items available
			if(cbo.Items.Count == 0)
				return;

			foreach(MakeupGasTypeItem item in cbo.Items)
			{
				if(item.GasType == gasType)
				{
					cbo.SelectedItem = item;
					return;
				}
			}

			cbo.SelectedIndex = 0;
		}

		/// <summary>
		/// Rebuilds the makeup gas list of one position so that it holds only gases valid for its
		/// detector type, then selects the previous choice again if it is still valid. For example,
		/// changing ECD with Nitrogen_5Percent to FID falls back to None. This is skipped in
		/// DesignMode.
		/// </summary>
		private void AdjustMakeupGasTypes(Location location)
		{
			if(DesignMode)
				return;
			
			DetectorType detType = GetDetectorType(location);
			// Read before the list is cleared below, because clearing removes the selection.
			MakeupGasType chosenType = GetMakeupGasType(location);
			MakeupGasType[] validTypes = null;
			Boolean enabled = true;

			// None, NPD and FPD allow only None and disable the list. FID and TCD add LTGN and
			// Nitrogen, and ECD adds Nitrogen and Nitrogen_5Percent. Any other type gets None only
			// but leaves the list enabled.
			switch(detType)
			{
				case DetectorType.None:
					validTypes		= new MakeupGasType[] {MakeupGasType.None};
					enabled			= false;
					break;

				case DetectorType.FID:
				case DetectorType.TCD:
					validTypes		= new MakeupGasType[] {
										  MakeupGasType.None,
										  MakeupGasType.LTGN,
										  MakeupGasType.Nitrogen
									  };
					break;

				case DetectorType.ECD:
					validTypes		= new MakeupGasType[] {
										  MakeupGasType.None,
										  MakeupGasType.Nitrogen,
										  MakeupGasType.Nitrogen_5Percent
									  };
					break;

				case DetectorType.NPD:
				case DetectorType.FPD:
					validTypes		= new MakeupGasType[] {MakeupGasType.None};
					enabled			= false;
					break;

				default:
					validTypes		= new MakeupGasType[] {MakeupGasType.None};
					break;
			}


			ComboBox cbo;
			switch(location)
			{
				case (Location) Front:
					cbo				= cboMakeupGasFront;
					break;
				case (Location) Back:
					cbo				= cboMakeupGasBack;
					break;
				case (Location) AuxRight:
					cbo				= cboMakeupGasAuxRight;
					break;
				case (Location) AuxLeft:
					cbo				= cboMakeupGasAuxLeft;
					break;

				default:
					return;
			}

			cbo.Items.Clear();

			foreach(MakeupGasType type in validTypes)
				cbo.Items.Add(new MakeupGasTypeItem(type));

			SelectMakeupGas(cbo, chosenType);


			cbo.Enabled = enabled;
		}
		#endregion
		#region SampleRate Getter and Setter Helpers

		/// <summary>
		/// Returns 0 when nothing is selected, and SetSampleRate treats 0 as "leave unchanged".
		/// </summary>
		private Int32 GetSampleRate(ComboBox cbo)
		{
			if(cbo.SelectedItem == null)
				return 0;

			return (Int32) cbo.SelectedItem;
		}

		/// <summary>
		/// Selects the exact rate, or else the closest one by absolute difference; on a tie the
		/// first one found is kept. For example, 20 in the 50 Hz list gives differences of 19, 18,
		/// 15, 10 and then 5 at 25, so 25 is selected. With an empty list bestIndex stays -1 and
		/// the selection is cleared.
		/// </summary>
		private void SetSampleRate(ComboBox cbo, Int32 value)
		{
			if(value == 0)
				return;

			#region Find exact or closest item match within the setup values for the Line Frequency

			Int32 bestIndex = -1;

			#region Index through all items

			Int32 bestDiff = Int32.MaxValue;
			Int32 itemCount = cbo.Items.Count;
			for(Int32 i = 0; i < itemCount; i++)
			{
				Int32 itemVal = (Int32) cbo.Items[i];

				// Exact match! Done.
				if(itemVal == value)
				{
					bestIndex = i;
					break;
				}

				Int32 diff = Math.Abs(itemVal - value);
				if(diff < bestDiff)
				{
					bestDiff = diff;
					bestIndex = i;
				}
			}
			#endregion

			#endregion

			cbo.SelectedIndex = bestIndex;
		}
		#endregion

		/// <summary>
		/// Populates the control with the values from the given Config object.
		/// </summary>
		/// <param name="config">The Config object to extract values from</param>
		public void SetConfig(HermesConfig config)
		{
			// m_config is not read by any other member of this class.
			m_config = config;

			// Set first so that the sample rate lists are filled before the rates below are
			// matched against them.
			IsLineFrequency60 = config.IsLineFrequency60;

			// Setting the detector type first rebuilds the makeup gas list when the selection
			// changes, so that the gas set next can be found in it.
			SetDetectorType((Location) Front, config.Detector[Front].DetectorType);
			MakeupGasType_Front = config.Detector[Front].MakeupGasType;
			ChannelName_Front = config.Detector[Front].ChannelName;
			SampleRate_Front = config.Detector[Front].SampleRate;

			SetDetectorType((Location) Back, config.Detector[Back].DetectorType);
			MakeupGasType_Back = config.Detector[Back].MakeupGasType;
			ChannelName_Back = config.Detector[Back].ChannelName;
			SampleRate_Back = config.Detector[Back].SampleRate;

			// Without a valve oven module, both auxiliary positions are forced to no detector,
			// whatever the config holds. Their channel names and rates are still loaded, and the
			// panel is disabled.
			if(!config.HasValveOvenModule)
			{
				SetDetectorType((Location) AuxRight, DetectorType.None);
				MakeupGasType_AuxRight = MakeupGasType.None;

				SetDetectorType((Location) AuxLeft, DetectorType.None);
				MakeupGasType_AuxLeft = MakeupGasType.None;
			}
			else
			{
				SetDetectorType((Location) AuxRight, config.Detector[AuxRight].DetectorType);
				MakeupGasType_AuxRight = config.Detector[AuxRight].MakeupGasType;

				SetDetectorType((Location) AuxLeft, config.Detector[AuxLeft].DetectorType);
				MakeupGasType_AuxLeft = config.Detector[AuxLeft].MakeupGasType;
			}

			ChannelName_AuxRight = config.Detector[AuxRight].ChannelName;
			SampleRate_AuxRight = config.Detector[AuxRight].SampleRate;

			ChannelName_AuxLeft = config.Detector[AuxLeft].ChannelName;
			SampleRate_AuxLeft = config.Detector[AuxLeft].SampleRate;

			pnlAuxDetectors.Enabled = config.HasValveOvenModule;

			// Rebuilds each position's makeup gas list and enabled state, so that they match the
			// loaded detector types even at positions where no change event fired.
			AdjustMakeupGasTypes((Location) Front);
			AdjustMakeupGasTypes((Location) Back);
			AdjustMakeupGasTypes((Location) AuxRight);
			AdjustMakeupGasTypes((Location) AuxLeft);
		}

		/// <summary>
		/// Transfers the current control values into the given Config object.
		/// </summary>
		/// <param name="config">The Config object that will be updated. This object will be modified.</param>
		public void CommitConfig(HermesConfig config)
		{
			// All four positions are written back, including the auxiliary ones while their panel
			// is disabled. A position with no rate selected is written as 0.
			config.Detector[Front].DetectorType = GetDetectorType((Location) Front);
			config.Detector[Front].MakeupGasType = MakeupGasType_Front;
			config.Detector[Front].ChannelName = ChannelName_Front;
			config.Detector[Front].SampleRate = SampleRate_Front;

			config.Detector[Back].DetectorType = GetDetectorType((Location) Back);
			config.Detector[Back].MakeupGasType = MakeupGasType_Back;
			config.Detector[Back].ChannelName = ChannelName_Back;
			config.Detector[Back].SampleRate = SampleRate_Back;

			config.Detector[AuxRight].DetectorType = GetDetectorType((Location) AuxRight);
			config.Detector[AuxRight].MakeupGasType = MakeupGasType_AuxRight;
			config.Detector[AuxRight].ChannelName = ChannelName_AuxRight;
			config.Detector[AuxRight].SampleRate = SampleRate_AuxRight;

			config.Detector[AuxLeft].DetectorType = GetDetectorType((Location) AuxLeft);
			config.Detector[AuxLeft].MakeupGasType = MakeupGasType_AuxLeft;
			config.Detector[AuxLeft].ChannelName = ChannelName_AuxLeft;
			config.Detector[AuxLeft].SampleRate = SampleRate_AuxLeft;

			config.IsLineFrequency60 = IsLineFrequency60;
		}
	}
}
