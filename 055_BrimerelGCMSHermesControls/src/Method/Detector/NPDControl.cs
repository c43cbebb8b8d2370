/*
 * A WinForms editor for one NPD detector's settings inside a HermesMethod, chosen by
 * InletDetectorLocation. ShowMethod copies an NPDMethod into check boxes, radio buttons and
 * DoubleTextBox fields through private properties, which convert between raw doubles and Current,
 * Temperature, Voltage and VolumeFlow values. CommitMethod copies them back, but only after
 * Commit() succeeds. In between, CheckedChanged handlers link the controls: temperature gates
 * source current, which drives the gas flow check boxes. Validating handlers reject out-of-range
 * numbers, and every edit sets IsModified.
 */
namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using Brimerel.GCMS.Controls;
	using Brimerel.GCMS.Data.PhysicalQuantity;
	using Brimerel.GCMS.GC;
	using Brimerel.GCMS.Hermes.Controls.Properties;
	using Brimerel.GCMS.Hermes.DeviceInfo;
	using Brimerel.GCMS.Tasks.Method;

	/// <summary>
	/// コントロールを定義します。
	/// </summary>
	public class NPDControl : MethodEditorControl, IDetectorEditor
	{
		/// <summary>
		/// コンポーネント デザイナー変数です。
		/// </summary>
		private IContainer components;
		/// <summary>
		/// Turning this on or off also sets the Air and H2 check boxes, and turning it on also
		/// checks Make-up Gas; see chkSourceCurrentEnable_CheckedChanged.
		/// </summary>
		private CheckBox chkSourceCurrentEnable;
		private DoubleTextBox txtSourceCurrent;
		private CheckBox chkTemperatureEnable;
		private DoubleTextBox txtTemperature;
		private DoubleTextBox txtPolarizationVoltage;
		private CheckBox chkAirEnable;
		private DoubleTextBox txtAirFlow;
		private CheckBox chkHydrogenEnable;
		private DoubleTextBox txtHydrogenFlow;
		private CheckBox chkMakeupGasEnable;
		private DoubleTextBox txtMakeupGasFlow;
		/// <summary>
		/// When checked, txtPolarizationVoltage is disabled and holds
		/// NPD.PolarizationVoltage_Default.
		/// </summary>
		private CheckBox chkUseDefaultPolarizationVoltage;
		private ToolTip toolTip;
		private GroupBox grpSignal;
		/// <summary>
		/// Holds the digital filter radio buttons; ShowAcquireData moves it up or down depending on
		/// whether chkAcquireData is shown.
		/// </summary>
		private Panel pnlDigitalFilter;
		/// <summary>
		/// rbDigitalFilterOn and rbDigitalFilterOff are both set explicitly by UseDigitalFilter so
		/// that exactly one of them is checked.
		/// </summary>
		private RadioButton rbDigitalFilterOn;
		private RadioButton rbDigitalFilterOff;
		private CheckBox chkAcquireData;
		private CheckBox chkSourceSaverOn;

		/// <summary>
		/// 検出器の取り付け位置を指定して <see cref="NPDControl"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="location"> 
		/// 検出器の取り付け位置です。
		/// </param>
		public NPDControl(Location location)
			: this()
		{
			// this() runs InitializeComponent first, so the location is stored after all child
			// controls exist.
			this.InletDetectorLocation = location;
		}

		/// <summary>
		/// <see cref="NPDControl"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public NPDControl()
		{
			this.InitializeComponent();
		}

		#region Property

		/// <summary>
		/// ソース電流が有効かどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// 有効なら true、無効なら false
		/// </value>
		private bool SourceCurrentEnable
		{
			get
			{
				return this.chkSourceCurrentEnable.Checked;
			}
			set
			{
				this.chkSourceCurrentEnable.Checked = value;
			}
		}

		/// <summary>
		/// ソース電流を、取得または設定します。
		/// </summary>
		/// <value>
		/// ソース電流です。
		/// </value>
		private Current SourceCurrent
		{
			get
			{
				// The text box holds amps, so the raw double is wrapped with FromAmps; the setter
				// below converts back with .Amps.
				return Current.FromAmps(this.txtSourceCurrent.Value);
			}
			set
			{
				// The incoming value is passed through MinMaxValue with the NPD source current
				// bounds before the text box gets it.
				this.txtSourceCurrent.Value = MinMaxValue(
					value, NPD.SourceCurrent_Min, NPD.SourceCurrent_Max).Amps;
			}
		}

		/// <summary>
		/// ソースセーバーがONであるかどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// ONなら true、OFFなら false
		/// </value>
		private bool SourceSaverEnable
		{
			get
			{
				return this.chkSourceSaverOn.Checked;
			}
			set
			{
				this.chkSourceSaverOn.Checked = value;
			}
		}

		/// <summary>
		/// 温度が有効かどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// 有効なら true、無効なら false
		/// </value>
		private bool TemperatureEnable
		{
			get
			{
				return this.chkTemperatureEnable.Checked;
			}
			set
			{
				this.chkTemperatureEnable.Checked = value;
			}
		}

		/// <summary>
		/// 温度を、取得または設定します。
		/// </summary>
		/// <value>
		/// 温度です。
		/// </value>
		private Temperature Temperature
		{
			get
			{
				// The text box holds degrees Celsius.
				return Temperature.FromCelsius(this.txtTemperature.Value);
			}
			set
			{
				this.txtTemperature.Value = MinMaxValue(
					value, NPD.Temperature_Min, NPD.Temperature_Max).Celsius;
			}
		}

		/// <summary>
		/// ALC電圧のデフォルト値を利用するかどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// デフォルト値を利用するなら true、任意にセットするなら false
		/// </value>
		private bool UseDefaultPolarizationVoltage
		{
			get
			{
				return this.chkUseDefaultPolarizationVoltage.Checked;
			}
			set
			{
				this.chkUseDefaultPolarizationVoltage.Checked = value;
			}
		}

		/// <summary>
		/// ALC電圧を、取得または設定します。
		/// </summary>
		/// <value>
		/// ALC電圧です。
		/// </value>
		private Voltage PolarizationVoltage
		{
			get
			{
				// The text box holds volts.
				return Voltage.FromVolts(this.txtPolarizationVoltage.Value);
			}
			set
			{
				this.txtPolarizationVoltage.Value = MinMaxValue(
					value, NPD.PolarizationVoltage_Min, NPD.PolarizationVoltage_Max).Volts;
			}
		}

		/// <summary>
		/// ガス流量制御のAir流量が有効かどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// 有効なら true、無効なら false
		/// </value>
		private bool AirEnable
		{
			get
			{
				return this.chkAirEnable.Checked;
			}
			set
			{
				this.chkAirEnable.Checked = value;
			}
		}

		/// <summary>
		/// ガス流量制御のAir流量を、取得または設定します。
		/// </summary>
		/// <value>
		/// ガス流量制御のAir流量です。
		/// </value>
		private VolumeFlow AirFlow
		{
			get
			{
				// All three flow properties keep their text box in mL/min through FromMilPerMinute
				// and MilPerMinute.
				return VolumeFlow.FromMilPerMinute(this.txtAirFlow.Value);
			}
			set
			{
				this.txtAirFlow.Value = MinMaxValue(
					value, NPD.AirFlow_Min, NPD.AirFlow_Max).MilPerMinute;
			}
		}

		/// <summary>
		/// ガス流量制御のH2流量が有効かどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// 有効なら true、無効なら false
		/// </value>
		private bool HydrogenEnable
		{
			get
			{
				return this.chkHydrogenEnable.Checked;
			}
			set
			{
				this.chkHydrogenEnable.Checked = value;
			}
		}

		/// <summary>
		/// ガス流量制御のH2流量を、取得または設定します。
		/// </summary>
		/// <value>
		/// ガス流量制御のH2流量です。
		/// </value>
		private VolumeFlow HydrogenFlow
		{
			get
			{
				return VolumeFlow.FromMilPerMinute(this.txtHydrogenFlow.Value);
			}
			set
			{
				this.txtHydrogenFlow.Value = MinMaxValue(
					value, NPD.HydrogenFlow_Min, NPD.HydrogenFlow_Max).MilPerMinute;
			}
		}

		/// <summary>
		/// ガス流量制御のMake-up Gas流量が有効かどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>
		/// 有効なら true、無効なら false
		/// </value>
		private bool MakeupGasEnable
		{
			get
			{
				return this.chkMakeupGasEnable.Checked;
			}
			set
			{
				this.chkMakeupGasEnable.Checked = value;
			}
		}

		/// <summary>
		/// ガス流量制御のMake-up Gas流量を、取得または設定します。
		/// </summary>
		/// <value>
		/// ガス流量制御のMake-up Gas流量です。
		/// </value>
		private VolumeFlow MakeupGasFlow
		{
			get
			{
				return VolumeFlow.FromMilPerMinute(this.txtMakeupGasFlow.Value);
			}
			set
			{
				this.txtMakeupGasFlow.Value = MinMaxValue(
					value, NPD.MakeupGasFlow_Min, NPD.MakeupGasFlow_Max).MilPerMinute;
			}
		}

		/// <summary>
		/// データ取り込みを行うかどうかを示す値を、取得または設定します。
		/// </summary>
		/// <value>行うなら true、行わないなら false。</value>
		private bool AcquireData
		{
			get
			{
				return this.chkAcquireData.Checked;
			}
			set
			{
				this.chkAcquireData.Checked = value;
			}
		}

		/// <summary>
		/// デジタルフィルタのオンオフ設定を取得または設定します。
		/// </summary>
		/// <value>オンならtrue、オフならfalse。</value>
		private bool UseDigitalFilter
		{
			get
			{
				return this.rbDigitalFilterOn.Checked;
			}
			set
			{
				// Both buttons are set so that the off button does not stay checked when the on
				// button is set from code.
				this.rbDigitalFilterOn.Checked = value;
				this.rbDigitalFilterOff.Checked = !value;
			}
		}
		#endregion

		#region Method

		#region Event

		/// <summary>
		/// A shared handler wired to TextChanged on every DoubleTextBox and to CheckedChanged on
		/// the source saver, digital filter and acquire data controls.
		/// </summary>
		private void ctrl_IsModified(object sender, EventArgs e)
		{
			this.IsModified = true;
		}

		private void chkSourceCurrentEnable_CheckedChanged(object sender, EventArgs e)
		{
			var value = this.chkSourceCurrentEnable.Checked;

			// Setting Checked raises each box's own CheckedChanged handler, which enables or
			// disables its flow text box. Unchecking source current clears Air and H2 but leaves
			// Make-up Gas as it was; checking it turns all three on.
			this.chkAirEnable.Checked = value;
			this.chkHydrogenEnable.Checked = value;
			if (value)
			{
				this.chkMakeupGasEnable.Checked = true;
			}
			SetTextBoxEnable(value, this.txtSourceCurrent);

			this.IsModified = true;
		}

		private void txtSourceCurrent_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtSourceCurrent.Value;

			// Returning false cancels the event, which keeps focus in the text box until the value
			// is in range.
			if (!ValidateValue(
				value, NPD.SourceCurrent_Min.Amps, NPD.SourceCurrent_Max.Amps,
				Resources.Error_SourceCurrent))
			{
				e.Cancel = true;
			}
		}

		private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
		{
			SetTextBoxEnable(this.chkTemperatureEnable.Checked, this.txtTemperature);
			// Source current is usable only when temperature is enabled. Example: unchecking
			// temperature disables and unchecks chkSourceCurrentEnable, and that cascade then
			// unchecks Air and H2.
			this.chkSourceCurrentEnable.Enabled = this.chkTemperatureEnable.Checked;
			if (!this.chkSourceCurrentEnable.Enabled)
			{
				this.chkSourceCurrentEnable.Checked = false;
			}

			this.IsModified = true;
		}

		private void txtTemperature_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtTemperature.Value;

			// Unlike the source current and voltage checks, the bounds are passed as quantity
			// objects rather than as doubles.
			if (!ValidateValue(
				value, NPD.Temperature_Min, NPD.Temperature_Max,
				Resources.Error_Temperature))
			{
				e.Cancel = true;
			}
		}

		private void chkUseDefaultPolarizationVoltage_CheckedChanged(object sender, EventArgs e)
		{
			// SetPolarizationVoltageControl disables the text box, and writes the default voltage
			// into it, whenever the box is checked.
			this.SetPolarizationVoltageControl();
			this.IsModified = true;
		}

		private void txtPolarizationVoltage_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtPolarizationVoltage.Value;

			if (!ValidateValue(
				value, NPD.PolarizationVoltage_Min.Volts, NPD.PolarizationVoltage_Max.Volts,
				Resources.Error_PolarizationVoltage))
			{
				e.Cancel = true;
			}
		}

		private void chkAirEnable_CheckedChanged(object sender, EventArgs e)
		{
			SetTextBoxEnable(this.chkAirEnable.Checked, this.txtAirFlow);
			this.IsModified = true;
		}

		private void txtAirFlow_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtAirFlow.Value;

			if (!ValidateValue(
				value, NPD.AirFlow_Min, NPD.AirFlow_Max,
				Resources.Error_AirFlow))
			{
				e.Cancel = true;
			}
		}

		private void chkHydrogenEnable_CheckedChanged(object sender, EventArgs e)
		{
			SetTextBoxEnable(this.chkHydrogenEnable.Checked, this.txtHydrogenFlow);
			this.IsModified = true;
		}

		private void txtHydrogenFlow_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtHydrogenFlow.Value;

			if (!ValidateValue(
				value, NPD.HydrogenFlow_Min, NPD.HydrogenFlow_Max,
				Resources.Error_HydrogenFlow))
			{
				e.Cancel = true;
			}
		}

		private void chkMakeupGasEnable_CheckedChanged(object sender, EventArgs e)
		{
			SetTextBoxEnable(this.chkMakeupGasEnable.Checked, this.txtMakeupGasFlow);
			this.IsModified = true;
		}

		private void txtMakeupGasFlow_Validating(object sender, CancelEventArgs e)
		{
			var value = this.txtMakeupGasFlow.Value;

			if (!ValidateValue(
				value, NPD.MakeupGasFlow_Min, NPD.MakeupGasFlow_Max,
				Resources.Error_MakeupGasFlow))
			{
				e.Cancel = true;
			}
		}
		#endregion

		/// <summary>
		/// Reads the check box state and applies it to the voltage text box. It is called both from
		/// the CheckedChanged handler and directly from ShowMethod.
		/// </summary>
		private void SetPolarizationVoltageControl()
		{
			var saveFlag = this.UseDefaultPolarizationVoltage;

			this.txtPolarizationVoltage.Enabled = !saveFlag;
			if (saveFlag)
			{
				// This goes through the PolarizationVoltage setter, so the default is also passed
				// through MinMaxValue.
				this.PolarizationVoltage = NPD.PolarizationVoltage_Default;
			}
		}
		#endregion

		#region IDetectorEditor メンバ

		/// <summary>
		/// Only a setter exists, so callers use it to configure the layout and cannot read it back.
		/// </summary>
		bool IDetectorEditor.ShowAcquireData
		{
			set
			{
				this.chkAcquireData.Visible = value;

				// Example: if chkAcquireData.Top is 20, the panel sits at 44 when the box is shown
				// and at 20 when it is hidden. The group then ends 8 pixels below the panel.
				this.pnlDigitalFilter.Top = value ?
					this.chkAcquireData.Top + 24 : this.chkAcquireData.Top;

				this.grpSignal.Height = this.pnlDigitalFilter.Bottom + 8;
				if (!value)
				{
					// While the box is hidden the user cannot change it, so acquisition is forced
					// on.
					this.AcquireData = true;
				}
			}
		}

		public override void ShowMethod(HermesMethod method)
		{
			// BeginInit and EndInit bracket the load in try/finally, so EndInit still runs if the
			// cast or a property throws.
			this.BeginInit();
			try
			{
				// The as cast means the slot must hold an NPDMethod; otherwise detectorMethod is
				// null and the next line throws.
				var detectorMethod = method.Detector[(int)this.InletDetectorLocation]
					as NPDMethod;

				// SourceCurrentEnable is set before the gas flags, because its handler overwrites
				// the Air, H2 and Make-up Gas boxes; the later lines restore the stored values.
				// TemperatureEnable comes after it, so a stored false temperature flag also clears
				// source current.
				this.SourceCurrentEnable = detectorMethod.SourceCurrentEnable;
				this.SourceCurrent = detectorMethod.SourceCurrent;
				this.SourceSaverEnable = detectorMethod.SourceSaverEnable;
				this.TemperatureEnable = detectorMethod.TemperatureEnable;
				this.Temperature = detectorMethod.Temperature;
				// The voltage is written before UseDefaultPolarizationVoltage is decided, so the
				// text box holds the stored value unless the default is applied below.
				this.PolarizationVoltage = detectorMethod.PolarizationVoltage;
				this.AirEnable = detectorMethod.AirEnable;
				this.AirFlow = detectorMethod.AirFlow;
				this.HydrogenEnable = detectorMethod.HydrogenEnable;
				this.HydrogenFlow = detectorMethod.HydrogenFlow;
				this.MakeupGasEnable = detectorMethod.MakeupGasEnable;
				this.MakeupGasFlow = detectorMethod.MakeupGasFlow;

				this.AcquireData = detectorMethod.AcquireData;
				this.UseDigitalFilter = detectorMethod.UseDigitalFilter;

				var polarizationVoltage = detectorMethod.PolarizationVoltage.Volts;
				// The default check box is derived by comparing the stored voltage with the
				// default, rather than being read from the method.
				this.UseDefaultPolarizationVoltage = AreEqual(
					polarizationVoltage, NPD.PolarizationVoltage_Default.Volts);
				// CheckedChanged fires only when the value actually changes, so this direct call
				// makes sure the text box state matches even when the check box was already in the
				// right state.
				this.SetPolarizationVoltageControl();
			}
			finally
			{
				this.EndInit();
			}
		}

		public override bool CommitMethod(HermesMethod method)
		{
			// If Commit() returns false, the method is left untouched and false is returned.
			if (this.Commit())
			{
				var detectorMethod = method.Detector[(int)this.InletDetectorLocation]
					as NPDMethod;

				// Values are read back through the same properties, so the text box numbers become
				// quantities in amps, Celsius, volts and mL/min.
				detectorMethod.SourceCurrentEnable = this.SourceCurrentEnable;
				detectorMethod.SourceCurrent = this.SourceCurrent;
				detectorMethod.SourceSaverEnable = this.SourceSaverEnable;
				detectorMethod.TemperatureEnable = this.TemperatureEnable;
				detectorMethod.Temperature = this.Temperature;
				detectorMethod.PolarizationVoltage = this.PolarizationVoltage;
				detectorMethod.AirEnable = this.AirEnable;
				detectorMethod.AirFlow = this.AirFlow;
				detectorMethod.HydrogenEnable = this.HydrogenEnable;
				detectorMethod.HydrogenFlow = this.HydrogenFlow;
				detectorMethod.MakeupGasEnable = this.MakeupGasEnable;
				detectorMethod.MakeupGasFlow = this.MakeupGasFlow;

				detectorMethod.AcquireData = this.AcquireData;
				detectorMethod.UseDigitalFilter = this.UseDigitalFilter;

				return true;
			}

			return false;
		}
		#endregion

		#region Visual Studio Generated Code

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">
		/// マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The components container owns the tool tip created in InitializeComponent, so
			// disposing it releases the tool tip as well.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コード エディタでこのメソッドの内容を
		/// 変更しないでください。
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
			Justification = "This method view class was auto-generated.")]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.GroupBox grpDetector;
			System.Windows.Forms.Label label3;
			System.Windows.Forms.Label label7;
			System.Windows.Forms.Label label4;
			System.Windows.Forms.Label label1;
			System.Windows.Forms.GroupBox grpGasFlow;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label5;
			System.Windows.Forms.Label label6;
			System.Windows.Forms.Label label9;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NPDControl));
			this.txtPolarizationVoltage = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkSourceCurrentEnable = new System.Windows.Forms.CheckBox();
			this.txtSourceCurrent = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkTemperatureEnable = new System.Windows.Forms.CheckBox();
			this.txtTemperature = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkSourceSaverOn = new System.Windows.Forms.CheckBox();
			this.chkUseDefaultPolarizationVoltage = new System.Windows.Forms.CheckBox();
			this.chkAirEnable = new System.Windows.Forms.CheckBox();
			this.txtAirFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkHydrogenEnable = new System.Windows.Forms.CheckBox();
			this.txtHydrogenFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.chkMakeupGasEnable = new System.Windows.Forms.CheckBox();
			this.txtMakeupGasFlow = new Brimerel.GCMS.Controls.DoubleTextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.rbDigitalFilterOn = new System.Windows.Forms.RadioButton();
			this.rbDigitalFilterOff = new System.Windows.Forms.RadioButton();
			this.chkAcquireData = new System.Windows.Forms.CheckBox();
			this.grpSignal = new System.Windows.Forms.GroupBox();
			this.pnlDigitalFilter = new System.Windows.Forms.Panel();
			grpDetector = new System.Windows.Forms.GroupBox();
			label3 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			grpGasFlow = new System.Windows.Forms.GroupBox();
			label2 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label9 = new System.Windows.Forms.Label();
			grpDetector.SuspendLayout();
			grpGasFlow.SuspendLayout();
			this.grpSignal.SuspendLayout();
			this.pnlDigitalFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			// 
			// grpDetector
			// 
			resources.ApplyResources(grpDetector, "grpDetector");
			grpDetector.Controls.Add(this.txtPolarizationVoltage);
			grpDetector.Controls.Add(this.chkSourceCurrentEnable);
			grpDetector.Controls.Add(this.txtSourceCurrent);
			grpDetector.Controls.Add(label3);
			grpDetector.Controls.Add(this.chkTemperatureEnable);
			grpDetector.Controls.Add(this.txtTemperature);
			grpDetector.Controls.Add(label7);
			grpDetector.Controls.Add(this.chkSourceSaverOn);
			grpDetector.Controls.Add(this.chkUseDefaultPolarizationVoltage);
			grpDetector.Controls.Add(label4);
			grpDetector.Controls.Add(label1);
			grpDetector.Name = "grpDetector";
			grpDetector.TabStop = false;
			// 
			// txtPolarizationVoltage
			// 
			this.txtPolarizationVoltage.Format = "F1";
			resources.ApplyResources(this.txtPolarizationVoltage, "txtPolarizationVoltage");
			this.txtPolarizationVoltage.Name = "txtPolarizationVoltage";
			this.toolTip.SetToolTip(this.txtPolarizationVoltage, resources.GetString("txtPolarizationVoltage.ToolTip"));
			this.txtPolarizationVoltage.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtPolarizationVoltage.Validating += new System.ComponentModel.CancelEventHandler(this.txtPolarizationVoltage_Validating);
			// 
			// chkSourceCurrentEnable
			// 
			resources.ApplyResources(this.chkSourceCurrentEnable, "chkSourceCurrentEnable");
			this.chkSourceCurrentEnable.Name = "chkSourceCurrentEnable";
			this.toolTip.SetToolTip(this.chkSourceCurrentEnable, resources.GetString("chkSourceCurrentEnable.ToolTip"));
			this.chkSourceCurrentEnable.CheckedChanged += new System.EventHandler(this.chkSourceCurrentEnable_CheckedChanged);
			// 
			// txtSourceCurrent
			// 
			this.txtSourceCurrent.Format = "F3";
			resources.ApplyResources(this.txtSourceCurrent, "txtSourceCurrent");
			this.txtSourceCurrent.Name = "txtSourceCurrent";
			this.toolTip.SetToolTip(this.txtSourceCurrent, resources.GetString("txtSourceCurrent.ToolTip"));
			this.txtSourceCurrent.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtSourceCurrent.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceCurrent_Validating);
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// chkTemperatureEnable
			// 
			resources.ApplyResources(this.chkTemperatureEnable, "chkTemperatureEnable");
			this.chkTemperatureEnable.Name = "chkTemperatureEnable";
			this.toolTip.SetToolTip(this.chkTemperatureEnable, resources.GetString("chkTemperatureEnable.ToolTip"));
			this.chkTemperatureEnable.CheckedChanged += new System.EventHandler(this.chkTemperatureEnable_CheckedChanged);
			// 
			// txtTemperature
			// 
			this.txtTemperature.Format = "F0";
			resources.ApplyResources(this.txtTemperature, "txtTemperature");
			this.txtTemperature.Name = "txtTemperature";
			this.toolTip.SetToolTip(this.txtTemperature, resources.GetString("txtTemperature.ToolTip"));
			this.txtTemperature.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.txtTemperature_Validating);
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// chkSourceSaverOn
			// 
			resources.ApplyResources(this.chkSourceSaverOn, "chkSourceSaverOn");
			this.chkSourceSaverOn.Name = "chkSourceSaverOn";
			this.chkSourceSaverOn.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
			// 
			// chkUseDefaultPolarizationVoltage
			// 
			resources.ApplyResources(this.chkUseDefaultPolarizationVoltage, "chkUseDefaultPolarizationVoltage");
			this.chkUseDefaultPolarizationVoltage.Name = "chkUseDefaultPolarizationVoltage";
			this.toolTip.SetToolTip(this.chkUseDefaultPolarizationVoltage, resources.GetString("chkUseDefaultPolarizationVoltage.ToolTip"));
			this.chkUseDefaultPolarizationVoltage.CheckedChanged += new System.EventHandler(this.chkUseDefaultPolarizationVoltage_CheckedChanged);
			// 
			// label4
			// 
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// grpGasFlow
			// 
			resources.ApplyResources(grpGasFlow, "grpGasFlow");
			grpGasFlow.Controls.Add(this.chkAirEnable);
			grpGasFlow.Controls.Add(this.txtAirFlow);
			grpGasFlow.Controls.Add(label2);
			grpGasFlow.Controls.Add(this.chkHydrogenEnable);
			grpGasFlow.Controls.Add(this.txtHydrogenFlow);
			grpGasFlow.Controls.Add(label5);
			grpGasFlow.Controls.Add(this.chkMakeupGasEnable);
			grpGasFlow.Controls.Add(this.txtMakeupGasFlow);
			grpGasFlow.Controls.Add(label6);
			grpGasFlow.Name = "grpGasFlow";
			grpGasFlow.TabStop = false;
			// 
			// chkAirEnable
			// 
			resources.ApplyResources(this.chkAirEnable, "chkAirEnable");
			this.chkAirEnable.Name = "chkAirEnable";
			this.toolTip.SetToolTip(this.chkAirEnable, resources.GetString("chkAirEnable.ToolTip"));
			this.chkAirEnable.CheckedChanged += new System.EventHandler(this.chkAirEnable_CheckedChanged);
			// 
			// txtAirFlow
			// 
			this.txtAirFlow.Format = "F1";
			resources.ApplyResources(this.txtAirFlow, "txtAirFlow");
			this.txtAirFlow.Name = "txtAirFlow";
			this.toolTip.SetToolTip(this.txtAirFlow, resources.GetString("txtAirFlow.ToolTip"));
			this.txtAirFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtAirFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtAirFlow_Validating);
			// 
			// label2
			// 
			label2.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// chkHydrogenEnable
			// 
			resources.ApplyResources(this.chkHydrogenEnable, "chkHydrogenEnable");
			this.chkHydrogenEnable.Name = "chkHydrogenEnable";
			this.toolTip.SetToolTip(this.chkHydrogenEnable, resources.GetString("chkHydrogenEnable.ToolTip"));
			this.chkHydrogenEnable.CheckedChanged += new System.EventHandler(this.chkHydrogenEnable_CheckedChanged);
			// 
			// txtHydrogenFlow
			// 
			this.txtHydrogenFlow.Format = "F1";
			resources.ApplyResources(this.txtHydrogenFlow, "txtHydrogenFlow");
			this.txtHydrogenFlow.Name = "txtHydrogenFlow";
			this.toolTip.SetToolTip(this.txtHydrogenFlow, resources.GetString("txtHydrogenFlow.ToolTip"));
			this.txtHydrogenFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtHydrogenFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtHydrogenFlow_Validating);
			// 
			// label5
			// 
			label5.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// chkMakeupGasEnable
			// 
			resources.ApplyResources(this.chkMakeupGasEnable, "chkMakeupGasEnable");
			this.chkMakeupGasEnable.Name = "chkMakeupGasEnable";
			this.toolTip.SetToolTip(this.chkMakeupGasEnable, resources.GetString("chkMakeupGasEnable.ToolTip"));
			this.chkMakeupGasEnable.CheckedChanged += new System.EventHandler(this.chkMakeupGasEnable_CheckedChanged);
			// 
			// txtMakeupGasFlow
			// 
			this.txtMakeupGasFlow.Format = "F1";
			resources.ApplyResources(this.txtMakeupGasFlow, "txtMakeupGasFlow");
			this.txtMakeupGasFlow.Name = "txtMakeupGasFlow";
			this.toolTip.SetToolTip(this.txtMakeupGasFlow, resources.GetString("txtMakeupGasFlow.ToolTip"));
			this.txtMakeupGasFlow.TextChanged += new System.EventHandler(this.ctrl_IsModified);
			this.txtMakeupGasFlow.Validating += new System.ComponentModel.CancelEventHandler(this.txtMakeupGasFlow_Validating);
			// 
			// label6
			// 
			label6.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// rbDigitalFilterOn
			// 
			resources.ApplyResources(this.rbDigitalFilterOn, "rbDigitalFilterOn");
			this.rbDigitalFilterOn.Name = "rbDigitalFilterOn";
			this.toolTip.SetToolTip(this.rbDigitalFilterOn, resources.GetString("rbDigitalFilterOn.ToolTip"));
			this.rbDigitalFilterOn.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
			// 
			// rbDigitalFilterOff
			// 
			resources.ApplyResources(this.rbDigitalFilterOff, "rbDigitalFilterOff");
			this.rbDigitalFilterOff.Name = "rbDigitalFilterOff";
			this.toolTip.SetToolTip(this.rbDigitalFilterOff, resources.GetString("rbDigitalFilterOff.ToolTip"));
			this.rbDigitalFilterOff.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
			// 
			// chkAcquireData
			// 
			resources.ApplyResources(this.chkAcquireData, "chkAcquireData");
			this.chkAcquireData.Name = "chkAcquireData";
			this.toolTip.SetToolTip(this.chkAcquireData, resources.GetString("chkAcquireData.ToolTip"));
			this.chkAcquireData.CheckedChanged += new System.EventHandler(this.ctrl_IsModified);
			// 
			// grpSignal
			// 
			resources.ApplyResources(this.grpSignal, "grpSignal");
			this.grpSignal.Controls.Add(this.pnlDigitalFilter);
			this.grpSignal.Controls.Add(this.chkAcquireData);
			this.grpSignal.Name = "grpSignal";
			this.grpSignal.TabStop = false;
			// 
			// pnlDigitalFilter
			// 
			this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOn);
			this.pnlDigitalFilter.Controls.Add(this.rbDigitalFilterOff);
			this.pnlDigitalFilter.Controls.Add(label9);
			resources.ApplyResources(this.pnlDigitalFilter, "pnlDigitalFilter");
			this.pnlDigitalFilter.Name = "pnlDigitalFilter";
			// 
			// label9
			// 
			resources.ApplyResources(label9, "label9");
			label9.Name = "label9";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grpSignal);
			this.Controls.Add(grpDetector);
			this.Controls.Add(grpGasFlow);
			this.Name = "NPDControl";
			grpDetector.ResumeLayout(false);
			grpDetector.PerformLayout();
			grpGasFlow.ResumeLayout(false);
			grpGasFlow.PerformLayout();
			this.grpSignal.ResumeLayout(false);
			this.pnlDigitalFilter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
