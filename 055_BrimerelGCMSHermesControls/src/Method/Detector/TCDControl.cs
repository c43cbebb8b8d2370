/*
 * Edits one detector slot's TCD settings in a method, binding each WinForms control to a typed
 * property that reads or writes the value shown on screen. SetConfig must run first: it stores the
 * carrier gas of each inlet and auxiliary pneumatic and rebuilds the carrier-source list, which
 * the CarrierSource property casts and searches. ShowMethod copies a TCDMethod into the controls,
 * and CommitMethod copies them back once the base Commit succeeds. The event handlers mark the
 * editor modified and keep the filament power and reference gas checkboxes consistent. They also
 * recompute the automatic filament temperature whenever the detector temperature, the carrier
 * source or the auto flag changes.
 */
namespace Brimerel.GCMS.Hermes.Controls.Method.Detector
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Brimerel.GCMS;
    using Brimerel.GCMS.Data.PhysicalQuantity;
    using Brimerel.GCMS.ExtensionMethods;
    using Brimerel.GCMS.GC;
    using Brimerel.GCMS.Hermes.Controls.Properties;

    /// <summary>
    /// TCD設定画面
    /// </summary>
    public partial class TCDControl : MethodEditorControl, IDetectorEditor
    {
        /// <summary>
        /// フロント注入口のインデックス。
        /// </summary>
        private const int Front = 0;
        /// <summary>
        /// バック注入口のインデックス。
        /// </summary>
        private const int Back = 1;

        /// <summary>
        /// The location is the index into method.Detector used by ShowMethod and CommitMethod. The
        /// parameterless constructor runs first, so the controls already exist when the location is
        /// stored.
        /// </summary>
        public TCDControl(Brimerel.GCMS.GC.Location location)
            : this()
        {
            this.InletDetectorLocation = location;
        }
        /// <summary>
        /// TCD設定画面
        /// </summary>
        public TCDControl()
        {
            // After this call the carrier-source list still holds the designer's resource strings.
            // SetConfig replaces them with TCDCarrierSourceItem entries, which the CarrierSource
            // property requires because it casts every item.
            this.InitializeComponent();
        }

        /// <summary>
        /// キャリアガスタイプの選択肢を作る際の、表示内容。
        /// </summary>
        private struct TCDCarrierSourceItem
        {
            /// <summary>
            /// The list shows each item through ToString, while code compares and returns this
            /// field, so the display text and the stored enum stay separate.
            /// </summary>
            public readonly TCDCarrierSource CarrierSource;

            public TCDCarrierSourceItem(TCDCarrierSource carrierSource)
            {
                this.CarrierSource = carrierSource;
            }

            public override string ToString()
            {
                return this.CarrierSource.ToStringMsg();
            }
        }

        /// <summary>
        /// 現在のフロント注入口に設定されているキャリアガスタイプ。
        /// </summary>
        private CarrierGasType CarrierGasFront { get; set; }
        /// <summary>
        /// 現在のバック注入口に設定されているキャリアガスタイプ。
        /// </summary>
        private CarrierGasType CarrierGasBack { get; set; }
        /// <summary>
        /// 現在の補助キャリアモジュールの各ニューマティクスに設定されているキャリアガスタイプ。
        /// </summary>
        private readonly CarrierGasType[] m_carrierGasAux = new CarrierGasType[6];

        /// <summary>
        /// 温度コントロールのデフォルトフィラメント温度を示します。
        /// </summary>
        private Temperature FilamentTemperature_Default
        {
            // Uses the H2/He offset when the current carrier gas is H2 or He, and the other offset
            // for anything else, including the (CarrierGasType)(-1) returned for Combo. The result
            // is the detector temperature plus that offset, capped at the filament maximum. For
            // example, a detector at 200 °C with a 50 °C offset gives 250 °C, unless the maximum
            // is lower, in which case the maximum is returned. No lower bound is applied here.
            get
            {
                // キャリアガスによって補正する
                CarrierGasType carrierGas = this.CarrierGasType;
                TemperatureSpan offset
                    = (carrierGas == CarrierGasType.H2
                    || carrierGas == CarrierGasType.He)
                    ? DeviceInfo.TCD.FilamentTemperatureOffset_Default_H2He
                    : DeviceInfo.TCD.FilamentTemperatureOffset_Default_Other;

                // 本体温度にオフセットを足して、フィラメント温度のデフォルト値を求める
                Temperature defaultTemperature = this.Temperature + offset;
                // 最大温度を超えたら、最大温度に調整
                if (defaultTemperature.Celsius > DeviceInfo.TCD.FilamentTemperature_Max.Celsius)
                {
                    defaultTemperature = DeviceInfo.TCD.FilamentTemperature_Max;
                }

                return defaultTemperature;
            }
        }

        /// <summary>
        /// 温度コントロールの（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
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
        /// 温度コントロールの温度（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private Temperature Temperature
        {
            get
            {
                return Temperature.FromCelsius(this.txtTemperature.Value);
            }
            set
            {
                // Passes the value through MinMaxValue with the TCD temperature limits before
                // writing its Celsius number into the box.
                this.txtTemperature.Value =
                    MinMaxValue(value,
                    DeviceInfo.TCD.Temperature_Min,
                    DeviceInfo.TCD.Temperature_Max)
                    .Celsius;
            }
        }
        /// <summary>
        /// フィラメント電源コントロールのON/OFF（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private bool FilamentPowerOn
        {
            get
            {
                return this.chkFilamentPowerOn.Checked;
            }
            set
            {
                this.chkFilamentPowerOn.Checked = value;
            }
        }
        /// <summary>
        /// フィラメント温度を自動にするかどうかを、取得又は設定します。
        /// </summary>
        private bool UseDefaultFilamentTemperature
        {
            get
            {
                return this.chkUseDefaultFilamentTemperature.Checked;
            }
            set
            {
                this.chkUseDefaultFilamentTemperature.Checked = value;
            }
        }
        /// <summary>
        /// フィラメント温度コントロールの温度（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private Temperature FilamentTemperature
        {
            get
            {
                return Temperature.FromCelsius(this.txtFilamentTemperature.Value);
            }
            set
            {
                this.txtFilamentTemperature.Value =
                    MinMaxValue(value,
                    DeviceInfo.TCD.FilamentTemperature_Min,
                    DeviceInfo.TCD.FilamentTemperature_Max)
                    .Celsius;
            }
        }
        /// <summary>
        /// リファレンスガスコントロールの有効/無効（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private bool ReferenceGasEnable
        {
            get
            {
                return this.chkReferenceGasEnable.Checked;
            }
            set
            {
                this.chkReferenceGasEnable.Checked = value;
            }
        }
        /// <summary>
        /// リファレンスガスコントロールのガス流量（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private VolumeFlow ReferenceGasFlow
        {
            get
            {
                return VolumeFlow.FromMilPerMinute(this.txtReferenceGasFlow.Value);
            }
            set
            {
                this.txtReferenceGasFlow.Value = 
                    MinMaxValue(value,
                    DeviceInfo.TCD.ReferenceGasFlow_Min,
                    DeviceInfo.TCD.ReferenceGasFlow_Max)
                    .MilPerMinute;
            }
        }
        /// <summary>
        /// キャリアガスコントロールソースの番号（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private TCDCarrierSource CarrierSource
        {
            get
            {
                // With no selection, which can follow an empty list or a failed lookup in the
                // setter, Combo is reported, matching the setter's fallback.
                if (this.cboCarrierSource.SelectedIndex < 0)
                {
                    return TCDCarrierSource.Combo;
                }

                return ((TCDCarrierSourceItem)this.cboCarrierSource.SelectedItem).CarrierSource;
            }
            set
            {
                int index = -1;
                int comboIndex = -1;
                // Scans for the item that carries value and remembers where Combo sits along the
                // way. The loop stops at the first match, so duplicate entries resolve to the
                // first one. Every item is cast, so the list must contain only
                // TCDCarrierSourceItem entries, as SetConfig leaves it.
                for (int i = 0; i < this.cboCarrierSource.Items.Count; i++)
                {
                    TCDCarrierSource type = ((TCDCarrierSourceItem)this.cboCarrierSource.Items[i]).CarrierSource;
                    if (type == value)
                    {
                        index = i;
                        break;
                    }
                    else if (type == TCDCarrierSource.Combo)
                    {
                        comboIndex = i;
                    }
                }

                //  メソッドの設定が見つからない場合、Comboを選択する。
                if (index < 0)
                {
                    // A method naming a source that is missing from this configuration, such as
                    // BackInlet when the back inlet type is None, selects Combo instead. SetConfig
                    // always adds Combo, so index stays -1, and the selection is cleared, only if
                    // the list was filled some other way.
                    index = comboIndex;
                }

                this.cboCarrierSource.SelectedIndex = index;

                // Setting SelectedIndex raises SelectedIndexChanged only when the index actually
                // changes. This call therefore refreshes the filament temperature even when the
                // same source is selected again.
                this.SetFilamentTemperatureControl();
            }
        }

        /// <summary>
        /// 装置の信号取得ONOFF（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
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
        /// デジタルフィルタの使用ON/OFF（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private bool UseDigitalFilter
        {
            get { return this.rbDigitalFilterOn.Checked; }
            set 
            {
                // Both buttons are set because assigning false to the On button alone would leave
                // neither checked. Each assignment also fires ctrl_IsModified.
                this.rbDigitalFilterOn.Checked = value;
                this.rbDigitalFilterOff.Checked = !value;
            }
        }
        /// <summary>
        /// チャンネル１のポラリティ（メソッドパラメータを取得・設定するためのプロパティ）を取得又は設定します。
        /// </summary>
        private bool SignalNegativePolarity
        {
            get
            {
                return this.chkSignalNegativePolarity.Checked;
            }
            set
            {
                this.chkSignalNegativePolarity.Checked = value;
            }
        }

        /// <summary>
        /// 現在の、キャリアガスタイプを取得する。
        /// </summary>
        private CarrierGasType CarrierGasType
        {
            get
            {
                CarrierGasType type;
                switch (this.CarrierSource)
                {
                    case TCDCarrierSource.FrontInlet:
                        type = this.CarrierGasFront;
                        break;
                    case TCDCarrierSource.BackInlet:
                        type = this.CarrierGasBack;
                        break;
                    case TCDCarrierSource.AuxCarrierModule1_Pneumatic1:
                    case TCDCarrierSource.AuxCarrierModule1_Pneumatic2:
                    case TCDCarrierSource.AuxCarrierModule1_Pneumatic3:
                    case TCDCarrierSource.AuxCarrierModule2_Pneumatic1:
                    case TCDCarrierSource.AuxCarrierModule2_Pneumatic2:
                    case TCDCarrierSource.AuxCarrierModule2_Pneumatic3:
                        // Subtracting 3 maps the six auxiliary sources onto slots 0 to 5 of
                        // m_carrierGasAux. This holds only if their enum values run consecutively
                        // from 3, with AuxCarrierModule1_Pneumatic1 landing in slot 0 and
                        // AuxCarrierModule2_Pneumatic3 in slot 5. SetConfig fills the slots in
                        // that same order.
                        type = this.m_carrierGasAux[(int)this.CarrierSource - 3];
                        break;
                    default:
                        // Combo and any other source have no single gas. Because -1 matches no
                        // named gas, the filament default takes the non-H2/He offset and the
                        // carrier gas label is blanked.
                        type = (CarrierGasType)(-1);
                        break;
                }
                return type;
            }
        }

        /// <summary>
        /// すべてのコンポーネントのイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ctrl_IsModified(object sender, EventArgs e)
        {
            // Shared by the text boxes, radio buttons and signal checkboxes that need no other
            // reaction. Programmatic checkbox and radio changes, such as those made in ShowMethod,
            // also raise it.
            this.IsModified = true;
        }
        /// <summary>
        /// 温度コントロールの有効/無効にチェックマークが入ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void chkTemperatureEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the temperature box only while temperature control is checked. The value is
            // kept while the box is disabled, and CommitMethod still writes it.
            this.SetTextBoxEnable(this.chkTemperatureEnable.Checked, new TextBox[] { this.txtTemperature });

            this.IsModified = true;
        }

        /// <summary>
        /// 本体温度コントロールがValidateを行ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void txtTemperature_Validating(object sender, CancelEventArgs e)
        {
            // Rejecting the value cancels validation, so focus stays in the box and Validated,
            // which recomputes the filament default, does not run.
            if (!this.ValidateValue(
                this.txtTemperature.Value,
                DeviceInfo.TCD.Temperature_Min,
                DeviceInfo.TCD.Temperature_Max, 
                Resources.Error_Temperature))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 本体温度コントロールがValidateに成功したとき。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void txtTemperature_Validated(object sender, EventArgs e)
        {
            // The automatic filament temperature depends on the detector temperature, so it is
            // recomputed once a new value has passed validation.
            this.SetFilamentTemperatureControl();
        }

        /// <summary>
        /// フィラメント電源コントロールのON/OFFにチェックマークが入ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void chkFilamentPowerOn_CheckedChanged(object sender, EventArgs e)
        {
            // Turning filament power on forces the reference gas on. Together with the reverse
            // rule in chkReferenceGasEnable_CheckedChanged, this keeps power from being on while
            // the reference gas is off. The nested CheckedChanged does not loop back, because the
            // reference handler only touches power when it is unchecked.
            if (this.chkFilamentPowerOn.Checked)
            {
                this.chkReferenceGasEnable.Checked = true;
            }

            this.IsModified = true;
        }

        /// <summary>
        /// フィラメント温度自動フラグの値が変更されたとき。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void chkUseDefaultFilamentTemperature_CheckedChanged(object sender, EventArgs e)
        {
            // Turning auto on overwrites the filament value with the default and disables the box.
            // Turning it off re-enables the box and keeps the last value.
            this.SetFilamentTemperatureControl();

            this.IsModified = true;
        }

        /// <summary>
        /// フィラメント温度コントロールがValidateを行ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void txtFilamentTemperature_Validating(object sender, CancelEventArgs e)
        {
            if (!this.ValidateValue(
                this.txtFilamentTemperature.Value,
                DeviceInfo.TCD.FilamentTemperature_Min,
                DeviceInfo.TCD.FilamentTemperature_Max,
                Resources.Error_FilamentTemperature))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// リファレンスガスコントロールの有効/無効にチェックマークが入ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void chkReferenceGasEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Disables the flow box along with the checkbox but keeps its value, which
            // CommitMethod still writes.
            this.SetTextBoxEnable(this.chkReferenceGasEnable.Checked, new TextBox[] { this.txtReferenceGasFlow });

            if (!this.chkReferenceGasEnable.Checked)
            {
                // Turning off the reference gas also turns off filament power. For example,
                // ShowMethod given power on and reference gas off first checks power, which checks
                // reference gas. Then ReferenceGasEnable = false unchecks both, so the editor
                // shows both off.
                this.chkFilamentPowerOn.Checked = false;
            }

            this.IsModified = true;
        }

        /// <summary>
        /// リファレンスガスコントロールがValidateを行ったとき
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void txtReferenceGasFlow_Validating(object sender, CancelEventArgs e)
        {
            if (!this.ValidateValue(
                this.txtReferenceGasFlow.Value,
                DeviceInfo.TCD.ReferenceGasFlow_Min,
                DeviceInfo.TCD.ReferenceGasFlow_Max,
                Resources.Error_ReferenceGasFlow))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// キャリアガスコントロールソースが変更されたとき。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void cboCarrierSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The label is refreshed first. The filament default then reads the same
            // CarrierGasType for the newly selected source.
            this.ShowCarrierGasType();

            this.SetFilamentTemperatureControl();

            this.IsModified = true;
        }

        /// <summary>
        /// フィラメント温度コントロールの表示を更新する。
        /// </summary>
        private void SetFilamentTemperatureControl()
        {
            //  フィラメント温度を自動的にするかどうか。
            bool useDefault = this.UseDefaultFilamentTemperature;

            // フィラメント温度の編集可否は、自動フラグによって決まる。
            this.txtFilamentTemperature.Enabled = !useDefault;

            // 自動の場合、フィラメント温度はデフォルト値にする。
            if (useDefault)
            {
                // Assigning through the property sends the default through the setter's
                // MinMaxValue call with the filament limits.
                this.FilamentTemperature = this.FilamentTemperature_Default;
            }
        }

        /// <summary>
        /// 現在のキャリアガスタイプをラベルに表示する。
        /// </summary>
        private void ShowCarrierGasType()
        {
            string text;
            // Only the five named gases get text; Combo's -1 and any other value clear the label.
            switch (this.CarrierGasType)
            {
                case CarrierGasType.He:
                    text = "He";
                    break;
                case CarrierGasType.H2:
                    text = "H2";
                    break;
                case CarrierGasType.N2:
                    text = "N2";
                    break;
                case CarrierGasType.Ar:
                    text = "Ar";
                    break;
                case CarrierGasType.ArCH:
                    text = "Ar/CH4";
                    break;
                default:
                    text = string.Empty;
                    break;
            }
            this.lblCarrierGas.Text = text;
        }

        #region IDetectorEditor メンバ

        bool IDetectorEditor.ShowAcquireData
        {
            set
            {
                this.chkAcquireData.Visible = value;
                // When the acquire checkbox is hidden, the digital filter panel moves up into its
                // place; when it is shown, the panel sits 24 pixels below it. The polarity
                // checkbox and the group height then follow with 8-pixel margins. For example, a
                // checkbox Top of 20 gives a panel Top of 44 when shown and 20 when hidden.
                this.pnlDigitalFilter.Top = value
                    ? this.chkAcquireData.Top + 24
                    : this.chkAcquireData.Top;
                this.chkSignalNegativePolarity.Top = this.pnlDigitalFilter.Bottom + 8;
                this.grpSignal.Height = this.chkSignalNegativePolarity.Bottom + 8;
                if (!value)
                {
                    // The user cannot clear a hidden option, so acquisition is forced on and
                    // CommitMethod writes true.
                    this.AcquireData = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// HERMES一般設定を設定します。
        /// </summary>
        /// <param name="config">HERMES一般設定</param>
        public override void SetConfig(HermesConfig config)
        {
            // キャリアガスタイプを、あらかじめ設定からロードして置いて、フィラメント温度などを自動設定できるようにしておく。
            this.CarrierGasFront = config.Inlet[Front].CarrierGasType;
            this.CarrierGasBack = config.Inlet[Back].CarrierGasType;
            // The stored gases are read only through CarrierGasType. This method must therefore
            // run before ShowMethod for the filament default and the label to use the right gas.
            this.m_carrierGasAux[0] = config.AuxCarrierGasType1;
            this.m_carrierGasAux[1] = config.AuxCarrierGasType2;
            this.m_carrierGasAux[2] = config.AuxCarrierGasType3;
            this.m_carrierGasAux[3] = config.AuxCarrierGasType4;
            this.m_carrierGasAux[4] = config.AuxCarrierGasType5;
            this.m_carrierGasAux[5] = config.AuxCarrierGasType6;

            // Clearing drops the current selection and the entries from any earlier call.
            // ShowMethod selects again through CarrierSource afterwards.
            this.cboCarrierSource.Items.Clear();
            // Inlets of type None are not offered as a source; a method naming one falls back to
            // Combo when shown.
            if (config.Inlet[Front].InletType != InletType.None)
            {
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.FrontInlet));
            }
            if (config.Inlet[Back].InletType != InletType.None)
            {
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.BackInlet));
            }
            // Combo is added unconditionally, so the CarrierSource setter's fallback always finds
            // an item once this method has run. The order is front, back, Combo, then up to six
            // auxiliary pneumatics, which makes nine items at most.
            this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.Combo));
            if (config.HasAuxCarrierModule1)
            {
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule1_Pneumatic1));
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule1_Pneumatic2));
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule1_Pneumatic3));
            }
            if (config.HasAuxCarrierModule2)
            {
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule2_Pneumatic1));
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule2_Pneumatic2));
                this.cboCarrierSource.Items.Add(new TCDCarrierSourceItem(TCDCarrierSource.AuxCarrierModule2_Pneumatic3));
            }

            base.SetConfig(config);
        }

        /// <summary>
        /// 引数で指定したメソッドの新スペック情報をGUIに表示します。
        /// </summary>
        /// <param name="method">メソッド</param>
        public override void ShowMethod(HermesMethod method)
        {
            this.BeginInit();
            // EndInit sits in the finally block, so it runs even when a property assignment
            // throws.
            try
            {
                // The slot at InletDetectorLocation must hold a TCDMethod; otherwise the as-cast
                // yields null and the next line throws.
                TCDMethod detector = method.Detector[(int)this.InletDetectorLocation] as TCDMethod;
                this.TemperatureEnable = detector.TemperatureEnable;
                // The detector temperature is set before CarrierSource and the auto flag, so the
                // FilamentTemperature_Default computed later sees the method's temperature.
                this.Temperature = detector.Temperature;
                this.FilamentPowerOn = detector.FilamentPowerOn;
                this.FilamentTemperature = detector.FilamentTemperature;
                this.ReferenceGasEnable = detector.ReferenceGasEnable;
                this.ReferenceGasFlow = detector.ReferenceGasFlow;
                // This setter runs SetFilamentTemperatureControl with whatever auto flag the
                // control already had. That call can overwrite the filament value assigned just
                // above, which is why the value is assigned again below.
                this.CarrierSource = detector.CarrierSource;
                this.AcquireData = detector.AcquireData;
                this.UseDigitalFilter = detector.UseDigitalFilter;
                this.SignalNegativePolarity = detector.SignalNegativePolarity;

                // フィラメント温度がデフォルトの温度に等しければ、デフォルト設定にみなす。
                this.UseDefaultFilamentTemperature = AreEqual(detector.FilamentTemperature.Celsius, this.FilamentTemperature_Default.Celsius);
                // The auto flag is not stored in TCDMethod; it is inferred by comparing the
                // method's value with the default. Setting the flag can fire its handler and
                // overwrite the box with the default, so the method value is restored here. The
                // final SetFilamentTemperatureControl then sets the enabled state and, when auto
                // is on, writes the default that AreEqual judged equal.
                this.FilamentTemperature = detector.FilamentTemperature;

                // フィラメントの温度欄の表示を制御する。
                this.SetFilamentTemperatureControl();
            }
            finally
            {
                this.EndInit();
            }
        }

        /// <summary>
        /// 引数で指定したメソッドの新スペック情報にGUIの状態を反映します。
        /// </summary>
        /// <param name="method">メソッド</param>
        /// <returns>メソッド設定した場合はtrue、設定しなかった場合はfalse</returns>
        public override bool CommitMethod(HermesMethod method)
        {
            // The base Commit decides whether the editor state can be saved; on false the method
            // is left untouched.
            if (!this.Commit())
            {
                return false;
            }

            TCDMethod detector = method.Detector[(int)this.InletDetectorLocation] as TCDMethod;
            detector.TemperatureEnable = this.TemperatureEnable;
            detector.Temperature = this.Temperature;
            detector.FilamentPowerOn = this.FilamentPowerOn;
            // Saves the displayed filament temperature, which is the default while auto is
            // checked. The auto flag itself is not written, so ShowMethod recovers it by
            // comparison.
            detector.FilamentTemperature = this.FilamentTemperature;
            detector.ReferenceGasEnable = this.ReferenceGasEnable;
            detector.ReferenceGasFlow = this.ReferenceGasFlow;
            detector.CarrierSource = this.CarrierSource;
            detector.AcquireData = this.AcquireData;
            detector.UseDigitalFilter = this.UseDigitalFilter;
            detector.SignalNegativePolarity = this.SignalNegativePolarity;

            return true;
        }
    }
}
