/*
 * A Windows Forms user control that edits flow and pressure limits stored as child elements of one
 * XML node, rewriting that node in place as the user works. The owner assigns LimitsNode and
 * MayChangeFlowUnit before the control loads. The Load event then reads ranges, precisions, units
 * and current limits into fields and text boxes. Unit combo changes, the double-flow checkbox and
 * the public UpdateFlowRange/UpdatePressureRange calls convert or clamp values and write them back
 * to the node. Validating handlers keep typed entries inside the range, and SaveSettings copies
 * the boxes into the node in invariant culture. GenerateReport is independent and reads whatever
 * node it is given.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Threading;

using CmHelpers;
using System.Text;
using ConfigHelpers.Properties;

namespace ConfigHelpers
{
    public partial class FlowPressLimitsCtrl : UserControl
    {
        // limits
        double m_flowRangeMinimum,m_flowRangeMaximum;
        /// <summary>
        /// Decimal digits from Flow/RangePrecision; used to format flow values at load and as the
        /// rounding precision in both flow Validating handlers.
        /// </summary>
        int m_flowPrecision;
        /// <summary>
        /// Unit of Flow/RangeUnit, the unit the node's flow range bounds are kept in;
        /// RewriteFlowSettings writes range bounds back only while m_flowLimitUnit equals this.
        /// </summary>
        string m_flowRangeUnit;
        // unit in which m_flowRangeMinimum/m_flowRangeMaximum are currently held
        string m_flowLimitUnit;
        /// <summary>
        /// Pressure range bounds always stay in m_pressureRangeUnit; every handler converts them to
        /// the combo's unit on demand instead of storing converted values.
        /// </summary>
        double m_pressureRangeMinimum, m_pressureRangeMaximum;
        /// <summary>
        /// Falls back to 4 when Pressure/RangePrecision is not an integer; it is only used to
        /// format the minimum-span number in the pressure error messages.
        /// </summary>
        int m_pressurePrecision;
        string m_pressureRangeUnit;
        /// <summary>
        /// Either 1 or 2; multiplies m_flowRangeMaximum for the range label, clamping and
        /// validation, while the stored range maximum stays unscaled. With a range maximum of 50
        /// and the box checked, entries up to 100 are accepted.
        /// </summary>
        double m_maxFlowFactor;
        /// <summary>
        /// Becomes true only when the Flow element carries supportdoubleflow="1"; it controls
        /// whether the double-flow checkbox is visible and enabled.
        /// </summary>
        bool m_supportDoubleFlow;

        // only handle the limits part in the document
        XmlNode m_LimitsNode = null;
        /// <summary>
        /// Set only at the very end of LoadSettings, so any exception during loading leaves it
        /// false; SaveSettings writes nothing while it is false.
        /// </summary>
        bool m_loadedXML = false;

        /// <summary>
        /// Optional; every handler checks for null, so without a provider invalid input still
        /// cancels the focus change but shows no message.
        /// </summary>
        ErrorProvider m_ErrorProvider = null;
        /// <summary>
        /// Read only inside LoadSettings, so it must be set before the Load event for the flow unit
        /// combo to appear.
        /// </summary>
        bool m_MayChangeFlowUnit;

        public FlowPressLimitsCtrl()
        {
            InitializeComponent();
            // Start unscaled; LoadSettings or the checkbox raises this to 2 when double flow
            // applies.
            m_maxFlowFactor = 1;
        }

        /// <summary>
        /// True once LoadSettings has parsed every required element and filled the controls.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return m_loadedXML;
            }
        }
        public bool MayChangeFlowUnit
        {
            get
            {
                return m_MayChangeFlowUnit;
            }
            set
            {
                m_MayChangeFlowUnit = value;
            }
        }

        /// <summary>
        /// The element whose Flow, Pressure, PressureUnits and FlowUnits children are read and
        /// overwritten. Because the control edits this node directly, unit changes and range
        /// rewrites reach the caller's document even before SaveSettings. It must be assigned
        /// before Load, since LoadSettings does nothing while it is null.
        /// </summary>
        public XmlNode LimitsNode
        {
            get
            {
                return m_LimitsNode;
            }
            set
            {
                m_LimitsNode = value;
            }
        }

        /// <summary>
        /// A pair whose minimum is not strictly below its maximum, equal or reversed, is ignored
        /// and nothing changes. The new values are taken to be in m_pressureRangeUnit.
        /// RewritePressureSettings has no try block, so a missing element or bad number there
        /// surfaces to the caller.
        /// </summary>
        public void UpdatePressureRange(double newMin, double newMax)
        {
            if(newMin < newMax)
            {
                m_pressureRangeMaximum = newMax;
                m_pressureRangeMinimum = newMin;

                RewritePressureSettings();
            }
        }

        /// <summary>
        /// Same guard as the pressure version. The new bounds are in m_flowRangeUnit, so
        /// m_flowLimitUnit is reset to it. That reset also lets RewriteFlowSettings store the new
        /// bounds in Flow/RangeMinimum and Flow/RangeMaximum.
        /// </summary>
        public void UpdateFlowRange(double newMin, double newMax)
        {
            if (newMin < newMax)
            {
                m_flowRangeMaximum = newMax;
                m_flowRangeMinimum = newMin;
                m_flowLimitUnit = m_flowRangeUnit;

                RewriteFlowSettings();
            }
        }
        public void SetErrorProvider(ErrorProvider errProv)
        {
            m_ErrorProvider = errProv;
        }

        /// <summary>
        /// All reads sit inside one try with an empty catch. A missing element or malformed number
        /// stops loading part way, with some controls filled and m_loadedXML still false. The Flow
        /// element and its supportdoubleflow attribute are optional, but the Range*, Minimum,
        /// Maximum and Unit children are required.
        /// </summary>
        void LoadSettings()
        {
            try
            {
                if (m_LimitsNode != null)
                {
                    XmlNode flowNode = m_LimitsNode.SelectSingleNode("Flow");
                    if (flowNode != null)
                    {
                        XmlAttribute att = flowNode.Attributes["supportdoubleflow"];
                        // Only the exact text "1" enables double flow; other values such as "true"
                        // leave it off.
                        if (att != null
                           && string.Compare(att.InnerText, "1") == 0)
                        {
                            m_supportDoubleFlow = true;
                        }
                    }

                    // Numbers in the node are invariant-culture text, so "12.5" parses the same
                    // whatever the user's locale.
                    m_flowRangeMinimum = double.Parse(m_LimitsNode.SelectSingleNode("Flow/RangeMinimum").InnerText, CultureInfo.InvariantCulture);
                    m_flowRangeMaximum = double.Parse(m_LimitsNode.SelectSingleNode("Flow/RangeMaximum").InnerText, CultureInfo.InvariantCulture);
                    m_flowPrecision = int.Parse(m_LimitsNode.SelectSingleNode("Flow/RangePrecision").InnerText, CultureInfo.InvariantCulture);
                    m_flowRangeUnit = m_LimitsNode.SelectSingleNode("Flow/RangeUnit").InnerText;
                    // The bounds just read are in RangeUnit, so the current limit unit starts
                    // equal to it.
                    m_flowLimitUnit = m_flowRangeUnit;

                    m_pressureRangeMinimum = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/RangeMinimum").InnerText, CultureInfo.InvariantCulture);
                    m_pressureRangeMaximum = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/RangeMaximum").InnerText, CultureInfo.InvariantCulture);
                    if (!int.TryParse(m_LimitsNode.SelectSingleNode("Pressure/RangePrecision").InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out m_pressurePrecision))
                        m_pressurePrecision = 4;
                    m_pressureRangeUnit = m_LimitsNode.SelectSingleNode("Pressure/RangeUnit").InnerText;


                    // Current limits are stored in the units named by Flow/Unit and Pressure/Unit,
                    // which the unit-change handlers keep in step.
                    double flowMin = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText, CultureInfo.InvariantCulture);
                    double flowMax = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText, CultureInfo.InvariantCulture);
                    double pressMin = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText, CultureInfo.InvariantCulture);
                    double pressMax = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText, CultureInfo.InvariantCulture);

                    // set the display fields
                    NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
                    info.NumberDecimalDigits = m_flowPrecision;
                    mtbFlowMinimum.Text = flowMin.ToString("N", info);
                    mtbFlowMaximum.Text = flowMax.ToString("N", info);

                    UnitConversion c = new UnitConversion();
                    // When the unit text is not recognised (NoUnit), the raw RangeUnit string is
                    // shown instead of a display name.
                    UnitConversion.PhysUnitEnum e = c.PhysUnitFindLatin(m_flowRangeUnit);
                    string unitName = m_flowRangeUnit;
                    if (e != UnitConversion.PhysUnitEnum.NoUnit)
						unitName = c.PhysUnitName(e);

                    checkBoxDoubleFlow.Visible = m_supportDoubleFlow;
                    checkBoxDoubleFlow.Enabled = m_supportDoubleFlow;
                    // Double flow is inferred from the stored data: if the current maximum exceeds
                    // the single range maximum, the box starts checked. For example, a range
                    // maximum of 50 and a stored maximum of 80 give factor 2 and a range label up
                    // to 100. Changing the state to Checked raises CheckStateChanged, which runs
                    // RewriteFlowSettings with the fields already loaded above.
                    if (m_supportDoubleFlow)
                    {
                        m_maxFlowFactor = (flowMax > m_flowRangeMaximum) ? 2 : 1;
                        checkBoxDoubleFlow.CheckState = (flowMax > m_flowRangeMaximum) ? CheckState.Checked : CheckState.Unchecked;
                    }

                    lblFlowRange.Text = string.Format(Resources.FlowRange, m_flowRangeMinimum.ToString("N", info), (m_maxFlowFactor * m_flowRangeMaximum).ToString("N", info), unitName);
                    lblFlowMax.Text = unitName;
                    lblFlowMin.Text = unitName;

                    // set the display fields
                    int pressDigits = int.Parse(m_LimitsNode.SelectSingleNode("Pressure/RangePrecision").InnerText, CultureInfo.InvariantCulture);
                    info.NumberDecimalDigits = pressDigits;
                    mtbPressureMinimum.Text = pressMin.ToString("N", info);
                    mtbPressureMaximum.Text = pressMax.ToString("N", info);

                    // handle spacial settings
                    bool showPressUnit = m_LimitsNode.SelectSingleNode("PressureUnits") != null;
                    lblPressureUnit.Visible = showPressUnit;
                    cboPressureUnit.Visible = showPressUnit;
                    if(showPressUnit)
                    {
                        foreach(XmlNode n in m_LimitsNode.SelectNodes("PressureUnits/Unit"))
                        {
                            cboPressureUnit.Items.Add(n.InnerText);
                        }
                        cboPressureUnit.Text = m_LimitsNode.SelectSingleNode("Pressure/Unit").InnerText;
                    }

                    // handle flow unit selection
                    XmlNodeList flowUnits = m_LimitsNode.SelectNodes("FlowUnits/Unit");
                    // The flow unit picker needs both the owner's permission and at least one
                    // FlowUnits/Unit entry. Selecting Flow/Unit here raises
                    // cboFlowUnit_SelectedIndexChanged, which reconverts the range from RangeUnit.
                    bool showFlowUnits =  m_MayChangeFlowUnit && flowUnits != null
                        && flowUnits.Count > 0;
                    lblFlowUnit.Visible = showFlowUnits;
                    cboFlowUnit.Visible = showFlowUnits;
                    if (showFlowUnits)
                    {
                        foreach (XmlNode n in flowUnits)
                        {
                            cboFlowUnit.Items.Add(n.InnerText);
                        }
                        cboFlowUnit.Text = m_LimitsNode.SelectSingleNode("Flow/Unit").InnerText;
                    }

                    m_loadedXML = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Box text is parsed in the current culture and written back invariantly, so a German
        /// "1.234,50" is stored as "1234.5". Flow/Unit is not written here because
        /// cboFlowUnit_SelectedIndexChanged already records it. Any failure is swallowed, leaving
        /// the node partly updated.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                if (m_loadedXML)
                {
                    m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText = double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                    m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText = double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);

                    m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText = double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                    m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText = double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);

                    // special settings
                    m_LimitsNode.SelectSingleNode("Pressure/Unit").InnerText = cboPressureUnit.Text;
                }
            }
            catch { }
        }

        /// <summary>
        /// Works on the node passed in, not on m_LimitsNode, so it does not depend on LoadSettings
        /// having run. Every value is read before the first AppendLine, so a missing element throws
        /// into the empty catch and leaves sb untouched. The header line uses ident, and the five
        /// detail lines add one more tab.
        /// </summary>
        public void GenerateReport(StringBuilder sb, string ident, XmlNode limitsNode)
        {
            if (sb == null || limitsNode == null)
                return;

            string ident2 = ident + "\t";
            try
            {
                string sflowMin = limitsNode.SelectSingleNode("Flow/Minimum").InnerText;
                string sflowMax = limitsNode.SelectSingleNode("Flow/Maximum").InnerText;
                string sflowUnit = limitsNode.SelectSingleNode("Flow/Unit").InnerText;
                string spressMin = limitsNode.SelectSingleNode("Pressure/Minimum").InnerText;
                string spressMax = limitsNode.SelectSingleNode("Pressure/Maximum").InnerText;
                string spressUnit = limitsNode.SelectSingleNode("Pressure/Unit").InnerText;

                XmlNode node = limitsNode.SelectSingleNode("Pressure/RangePrecision");
                // Precision defaults to 2 when the element is missing or not an integer; this
                // TryParse uses the current culture, unlike LoadSettings.
                int pressDigits = 2;
                if(node == null || !int.TryParse(node.InnerText, out pressDigits))
                {
                    pressDigits = 2;
                }

                node = limitsNode.SelectSingleNode("Flow/RangePrecision");
                int flowDigits = 2;
                if (node == null || !int.TryParse(node.InnerText, out flowDigits))
                {
                    flowDigits = 2;
                }
                
                sb.AppendLine(ident + Resources.Rep_Limits);
                // Each resource is a format string taking the formatted value and the unit text
                // from the node.
                sb.AppendLine(string.Format(ident2 + Resources.Rep_FlowLimitMin, FormatDoubleValue(sflowMin, flowDigits), sflowUnit));
                sb.AppendLine(string.Format(ident2 + Resources.Rep_FlowLimitMax, FormatDoubleValue(sflowMax,flowDigits), sflowUnit));
                sb.AppendLine(string.Format(ident2 + Resources.Rep_PressLimitMin, FormatDoubleValue(spressMin,pressDigits), spressUnit));
                sb.AppendLine(string.Format(ident2 + Resources.Rep_PressLimitMax, FormatDoubleValue(spressMax, pressDigits), spressUnit));
                sb.AppendLine(string.Format(ident2 + Resources.Rep_PressUnit, spressUnit));
            }
            catch { }
        }

        /// <summary>
        /// Parses invariant-culture text and formats it with a fixed number of decimals in the
        /// current culture. The TryParse result is ignored, so unparsable text such as "abc"
        /// becomes 0 and prints as "0.00" with 2 digits. The catch returns the raw text only if
        /// formatting itself throws, for example when negative digits build the invalid specifier
        /// "f-1".
        /// </summary>
        string FormatDoubleValue(string myVal, int digits)
        {
            try
            {
                double dval = 0;
                double.TryParse(myVal, NumberStyles.Float, CultureInfo.InvariantCulture, out dval);
                return string.Format("{0:f" + digits.ToString() + "}", dval);
            }
            catch
            {
                return myVal;
            }
        }

        /// <summary>
        /// The Load event is the only place LoadSettings is called.
        /// </summary>
        private void PumpConfigLimitsCtrl_Load(object sender, EventArgs e)
        {
            LoadSettings();
        }


        /// <summary>
        /// Converts the range bounds from their stored unit to the newly selected one and rounds
        /// them inward to the pressure precision. With 2 digits, a converted minimum of 1.234
        /// rounds to 1.23, which lies below it, so it becomes 1.24. A maximum of 9.876 rounds to
        /// 9.88, which lies above it, so it becomes 9.87. The stored range fields themselves are
        /// never changed here.
        /// </summary>
        private void cboPressureUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
                int pressDigits = int.Parse(m_LimitsNode.SelectSingleNode("Pressure/RangePrecision").InnerText, CultureInfo.InvariantCulture);
                info.NumberDecimalDigits = pressDigits;

                UnitConversion uc = new UnitConversion();
                double pressMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMinimum);
                double pressMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMaximum);
                double rangeInc = Math.Pow(10, -Convert.ToDouble(pressDigits));
                double nMin = Math.Round(pressMin, pressDigits, MidpointRounding.AwayFromZero);
                double nMax = Math.Round(pressMax, pressDigits, MidpointRounding.AwayFromZero);
                if (nMin < pressMin)
                    nMin = nMin + rangeInc;
                if (nMax > pressMax)
                    nMax = nMax - rangeInc;

                lblPressureRange.Text = string.Format(Resources.PressureRange, nMin.ToString("N", info), nMax.ToString("N", info), cboPressureUnit.Text);
                lblPressureMin.Text = cboPressureUnit.Text;
                lblPressureMax.Text = cboPressureUnit.Text;

                // convert the current values
                m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText = double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText = double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
                string fromUnit = m_LimitsNode.SelectSingleNode("Pressure/Unit").InnerText;
                double pressMinCur = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText, CultureInfo.InvariantCulture);
                double pressMaxCur = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText, CultureInfo.InvariantCulture);
                pressMinCur = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit), uc.PhysUnitFindLatin(cboPressureUnit.Text), pressMinCur);
                pressMaxCur = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit), uc.PhysUnitFindLatin(cboPressureUnit.Text), pressMaxCur);
                
                // Converted current values are not clamped, only nudged by one increment when
                // their rounded value falls outside the converted range. With 2 digits and a range
                // maximum of 9.876, a current 9.879 rounds to 9.88 and becomes 9.869.
                double nMinCur = Math.Round(pressMinCur, pressDigits, MidpointRounding.AwayFromZero);
                if(Math.Round(pressMaxCur, pressDigits, MidpointRounding.AwayFromZero) > pressMax)
                   pressMaxCur = pressMaxCur - rangeInc;
                if (nMinCur < pressMin)
                    pressMinCur = pressMinCur + rangeInc;
                mtbPressureMinimum.Text = pressMinCur.ToString("N", info);
                mtbPressureMaximum.Text = pressMaxCur.ToString("N", info);
                // The unit is recorded last, so a failure earlier in the try leaves the previous
                // unit in place for the next conversion.
                m_LimitsNode.SelectSingleNode("Pressure/Unit").InnerText = cboPressureUnit.Text;
            }
            catch
            { }
        }

        /// <summary>
        /// Computes the inward-rounded range in the combo's unit, the same way as the unit handler.
        /// It then takes current values from the boxes, or from the node when a box is empty.
        /// Values outside the range are pulled to the nearest bound: a range of 0–40 with a current
        /// maximum of 45 stores and shows 40. The node and boxes are rewritten only when something
        /// was clamped.
        /// </summary>
        void RewritePressureSettings()
        {
            int pressDigits = int.Parse(m_LimitsNode.SelectSingleNode("Pressure/RangePrecision").InnerText, CultureInfo.InvariantCulture);
            UnitConversion uc = new UnitConversion();
            double pressMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMinimum);
            double pressMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMaximum);
            double rangeInc = Math.Pow(10, -Convert.ToDouble(pressDigits));
            double nMin = Math.Round(pressMin, pressDigits, MidpointRounding.AwayFromZero);
            double nMax = Math.Round(pressMax, pressDigits, MidpointRounding.AwayFromZero);
            if (nMin < pressMin)
                nMin = nMin + rangeInc;
            if (nMax > pressMax)
                nMax = nMax - rangeInc;


            NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            double pressMaxCur = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText, CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(mtbPressureMaximum.Text))
                pressMaxCur = double.Parse(mtbPressureMaximum.Text, info);
            double pressMinCur = double.Parse(m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText, CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(mtbPressureMinimum.Text))
                pressMinCur = double.Parse(mtbPressureMinimum.Text, info);

            bool bValChange = false;
            if (pressMaxCur > nMax)
            {
                pressMaxCur = nMax;
                bValChange = true;
            }
            if (pressMinCur < nMin)
            {
                pressMinCur = nMin;
                bValChange = true;
            }

            // set the display fields
			NumberFormatInfo nfi = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
			nfi.NumberDecimalDigits = pressDigits;
			// Range bounds go to the node unconverted, in m_pressureRangeUnit, matching how
			// LoadSettings reads them back.
			m_LimitsNode.SelectSingleNode("Pressure/RangeMinimum").InnerText = m_pressureRangeMinimum.ToString(CultureInfo.InvariantCulture);
			m_LimitsNode.SelectSingleNode("Pressure/RangeMaximum").InnerText = m_pressureRangeMaximum.ToString(CultureInfo.InvariantCulture);

			lblPressureRange.Text = string.Format(Resources.PressureRange, nMin.ToString("N", nfi), nMax.ToString("N", nfi), cboPressureUnit.Text);

			if (bValChange)
            {
                info.NumberDecimalDigits = pressDigits;
                m_LimitsNode.SelectSingleNode("Pressure/Minimum").InnerText = pressMinCur.ToString(CultureInfo.InvariantCulture);
                m_LimitsNode.SelectSingleNode("Pressure/Maximum").InnerText = pressMaxCur.ToString(CultureInfo.InvariantCulture);

                mtbPressureMinimum.Text = pressMinCur.ToString("N", info);
                mtbPressureMaximum.Text = pressMaxCur.ToString("N", info);
            }
        }

        /// <summary>
        /// The target unit is the flow combo's text when set, otherwise Flow/Unit. The range is
        /// converted from m_flowLimitUnit with the double-flow factor applied to the maximum, then
        /// rounded inward. The current values are clamped to it exactly as in
        /// RewritePressureSettings.
        /// </summary>
        void RewriteFlowSettings()
        {
            int flowDigits = int.Parse(m_LimitsNode.SelectSingleNode("Flow/RangePrecision").InnerText, CultureInfo.InvariantCulture);

            UnitConversion uc = new UnitConversion();
            UnitConversion.PhysUnitEnum e = uc.PhysUnitFindLatin(m_LimitsNode.SelectSingleNode("Flow/Unit").InnerText);
            if (!string.IsNullOrEmpty(cboFlowUnit.Text))
                e = uc.PhysUnitFindLatin(cboFlowUnit.Text);

            double flowMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_flowLimitUnit),
                e, m_flowRangeMinimum);
            double flowMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_flowLimitUnit),
                e, m_flowRangeMaximum * m_maxFlowFactor);
            double rangeInc = Math.Pow(10, -Convert.ToDouble(flowDigits));
            double nMin = Math.Round(flowMin, flowDigits, MidpointRounding.AwayFromZero);
            double nMax = Math.Round(flowMax, flowDigits, MidpointRounding.AwayFromZero);
            if (nMin < flowMin)
                nMin = nMin + rangeInc;
            if (nMax > flowMax)
                nMax = nMax - rangeInc;


            NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            double flowMaxCur = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText, CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(mtbFlowMaximum.Text))
                flowMaxCur = double.Parse(mtbFlowMaximum.Text, info);
            double flowMinCur = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText, CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(mtbFlowMinimum.Text))
                flowMinCur = double.Parse(mtbFlowMinimum.Text, info);

            bool bValChange = false;
            if (flowMaxCur > nMax)
            {
                flowMaxCur = nMax;
                bValChange = true;
            }
            if (flowMinCur < nMin)
            {
                flowMinCur = nMin;
                bValChange = true;
            }

            // set the display fields
            NumberFormatInfo nfi = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            nfi.NumberDecimalDigits = flowDigits;
            // The node keeps range bounds in RangeUnit, so they are written only while the fields
            // are in that unit. After a flow unit change the fields hold converted bounds, which
            // must not overwrite the stored ones. The factor is never stored, so the node always
            // keeps the single-flow maximum.
            if (m_flowLimitUnit == m_flowRangeUnit)
            {
                m_LimitsNode.SelectSingleNode("Flow/RangeMinimum").InnerText = m_flowRangeMinimum.ToString(CultureInfo.InvariantCulture);
                m_LimitsNode.SelectSingleNode("Flow/RangeMaximum").InnerText = m_flowRangeMaximum.ToString(CultureInfo.InvariantCulture);
            }

            lblFlowRange.Text = string.Format(Resources.FlowRange, nMin.ToString("N", nfi), nMax.ToString("N", nfi), uc.PhysUnitName(e));

            if (bValChange)
            {
                info.NumberDecimalDigits = flowDigits;
                m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText = flowMinCur.ToString(CultureInfo.InvariantCulture);
                m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText = flowMaxCur.ToString(CultureInfo.InvariantCulture);

                mtbFlowMinimum.Text = flowMinCur.ToString("N", info);
                mtbFlowMaximum.Text = flowMaxCur.ToString("N", info);
            }
        }

        /// <summary>
        /// Reloads the range from the node in RangeUnit on every change instead of converting the
        /// fields again, so switching units back and forth does not accumulate conversion error.
        /// Recording the new unit in m_flowLimitUnit makes later RewriteFlowSettings calls convert
        /// from it and leave the stored range alone. There is no try block here, unlike the
        /// pressure handler.
        /// </summary>
        private void cboFlowUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // convert the range
            m_flowRangeMinimum = double.Parse(m_LimitsNode.SelectSingleNode("Flow/RangeMinimum").InnerText, CultureInfo.InvariantCulture);
            m_flowRangeMaximum = double.Parse(m_LimitsNode.SelectSingleNode("Flow/RangeMaximum").InnerText, CultureInfo.InvariantCulture);
            string fromUnit = m_LimitsNode.SelectSingleNode("Flow/RangeUnit").InnerText;
            NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            int flowDigits = int.Parse(m_LimitsNode.SelectSingleNode("Flow/RangePrecision").InnerText, CultureInfo.InvariantCulture);
            info.NumberDecimalDigits = flowDigits;

            UnitConversion uc = new UnitConversion();
            m_flowRangeMinimum = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit),
                uc.PhysUnitFindLatin(cboFlowUnit.Text), m_flowRangeMinimum);
            m_flowRangeMaximum = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit),
                uc.PhysUnitFindLatin(cboFlowUnit.Text), m_flowRangeMaximum);
            m_flowLimitUnit = cboFlowUnit.Text;

            lblFlowRange.Text = string.Format(Resources.FlowRange, m_flowRangeMinimum.ToString("N", info),(m_maxFlowFactor*m_flowRangeMaximum).ToString("N", info), cboFlowUnit.Text);
            lblFlowMin.Text = cboFlowUnit.Text;
            lblFlowMax.Text = cboFlowUnit.Text;

            // convert the current values
            m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText = double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
            m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText = double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture).ToString(CultureInfo.InvariantCulture);
            fromUnit = m_LimitsNode.SelectSingleNode("Flow/Unit").InnerText;
            double flowMin = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Minimum").InnerText, CultureInfo.InvariantCulture);
            double flowMax = double.Parse(m_LimitsNode.SelectSingleNode("Flow/Maximum").InnerText, CultureInfo.InvariantCulture);

            flowMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit), uc.PhysUnitFindLatin(cboFlowUnit.Text), flowMin);
            flowMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(fromUnit), uc.PhysUnitFindLatin(cboFlowUnit.Text), flowMax);

            mtbFlowMinimum.Text = flowMin.ToString("N", info);
            mtbFlowMaximum.Text = flowMax.ToString("N", info);
            m_LimitsNode.SelectSingleNode("Flow/Unit").InnerText = cboFlowUnit.Text;
        }

        /// <summary>
        /// Unchecking shrinks the allowed maximum back to the single range, and RewriteFlowSettings
        /// then clamps any larger entry. With a range maximum of 50 and a current maximum of 80,
        /// unchecking sets it to 50.
        /// </summary>
        private void checkBoxDoubleFlow_CheckStateChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if(checkBox != null)
            {
                if(checkBox.CheckState == CheckState.Checked)
                {
                    m_maxFlowFactor = 2;
                }
                else
                {
                    m_maxFlowFactor = 1;
                }

                RewriteFlowSettings();
            }
        }

        /// <summary>
        /// Both sides are rounded to m_flowPrecision before the range checks, so with one digit a
        /// range minimum of 2.0 accepts a typed 1.96, which rounds to 2.0. The min-above-max check
        /// compares the unrounded text of both boxes. Empty or unparsable text lands in the catch,
        /// and setting Cancel keeps focus in the box.
        /// </summary>
        private void mtbFlowMinimum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            try
            {
                if (Math.Round(double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture), m_flowPrecision, MidpointRounding.AwayFromZero)
                    < Math.Round(m_flowRangeMinimum, m_flowPrecision, MidpointRounding.AwayFromZero))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotBelowMinimum);
                    e.Cancel = true;
                }
                else if (Math.Round(double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture), m_flowPrecision, MidpointRounding.AwayFromZero)
                  > Math.Round(m_flowRangeMaximum*m_maxFlowFactor, m_flowPrecision, MidpointRounding.AwayFromZero))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotAboveMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture) > double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_MinimumNoLessMaximum);
                    e.Cancel = true;
                }
            }
            catch
            {
                if (m_ErrorProvider != null)
                    m_ErrorProvider.SetError(mtb, Properties.Resources.Err_ImproperInput);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs only after Validating did not cancel, so it clears any error left from an earlier
        /// failed attempt.
        /// </summary>
        private void mtbFlowMinimum_Validated(object sender, EventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            if (m_ErrorProvider != null)
                m_ErrorProvider.SetError(mtb,"");
        }

        /// <summary>
        /// Same checks as the minimum box, so a min-above-max conflict is flagged on whichever box
        /// is being left.
        /// </summary>
        private void mtbFlowMaximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            try
            {
                if (Math.Round(double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture), m_flowPrecision, MidpointRounding.AwayFromZero)
                    < Math.Round(m_flowRangeMinimum, m_flowPrecision, MidpointRounding.AwayFromZero))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotBelowMinimum);
                    e.Cancel = true;
                }
                else if (Math.Round(double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture), m_flowPrecision, MidpointRounding.AwayFromZero)
                  > Math.Round(m_flowRangeMaximum*m_maxFlowFactor, m_flowPrecision, MidpointRounding.AwayFromZero))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotAboveMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbFlowMinimum.Text, CultureInfo.CurrentCulture) > double.Parse(mtbFlowMaximum.Text, CultureInfo.CurrentCulture))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_MinimumNoLessMaximum);
                    e.Cancel = true;
                }
            }
            catch
            {
                if (m_ErrorProvider != null)
                    m_ErrorProvider.SetError(mtb, Properties.Resources.Err_ImproperInput);
                e.Cancel = true;
            }
        }

        private void mtbFlowMaximum_Validated(object sender, EventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            if (m_ErrorProvider != null)
                m_ErrorProvider.SetError(mtb,"");
        }

        /// <summary>
        /// When no pressure unit is selected, for example when the picker is hidden, the method
        /// returns before any check and accepts the text. The range bounds are converted to the
        /// selected unit on each call. The entry is rounded to a whole number before it is compared
        /// with the unrounded bounds: with a minimum of 0.4, a typed 0.3 rounds to 0 and is
        /// rejected.
        /// </summary>
        private void mtbPressureMinimum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            try
            {
                // validate range
                if (string.IsNullOrEmpty(cboPressureUnit.Text))
                    return;

                UnitConversion uc = new UnitConversion();
                // The minimum span is 5 BarG converted to the selected unit. If that yields 5, a
                // minimum of 10 and a maximum of 14 differ by 4 and are rejected. The error
                // message prints the span with m_pressurePrecision decimals through an "F" format
                // such as "F4".
                double minPressureRange = uc.PhysUnitConvert(UnitConversion.PhysUnitEnum.BarG,
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), 5);

                double pressMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMinimum);
                double pressMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMaximum);

                if (Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero) < pressMin)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotBelowMinimum);
                    e.Cancel = true;
                }
                else if (Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero) > pressMax)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotAboveMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture) > double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_MinimumNoLessMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture) - double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture) < minPressureRange)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb,
                            string.Format(Properties.Resources.Err_MinimumPressureRange, minPressureRange.ToString(string.Format("F{0:d}",m_pressurePrecision), CultureInfo.CurrentCulture), cboPressureUnit.Text));
                    e.Cancel = true;
                }
            }
            catch
            {
                if (m_ErrorProvider != null)
                    m_ErrorProvider.SetError(mtb, Properties.Resources.Err_ImproperInput);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// After a successful validation, the value is rounded to a whole number and redisplayed
        /// with no decimals, so 12.6 becomes "13". Pressure boxes therefore end up holding integers
        /// whatever RangePrecision says.
        /// </summary>
        private void mtbPressureMinimum_Validated(object sender, EventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            double nVal = Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero);

            NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            info.NumberDecimalDigits = 0;
            mtb.Text = nVal.ToString("N", info);

            if (m_ErrorProvider != null)
                m_ErrorProvider.SetError(mtb, "");
        }

        /// <summary>
        /// Same checks as the minimum pressure box, including the minimum-span rule, so either box
        /// can report a span that is too narrow.
        /// </summary>
        private void mtbPressureMaximum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;
            try
            {
                // validate range
                if (string.IsNullOrEmpty(cboPressureUnit.Text))
                    return;

                UnitConversion uc = new UnitConversion();
                double minPressureRange = uc.PhysUnitConvert(UnitConversion.PhysUnitEnum.BarG,
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), 5);

                double pressMin = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMinimum);
                double pressMax = uc.PhysUnitConvert(uc.PhysUnitFindLatin(m_pressureRangeUnit),
                    uc.PhysUnitFindLatin(cboPressureUnit.Text), m_pressureRangeMaximum);

                if (Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero) < pressMin)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotBelowMinimum);
                    e.Cancel = true;
                }
                else if (Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero) > pressMax)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_NotAboveMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture) > double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture))
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb, Properties.Resources.Err_MinimumNoLessMaximum);
                    e.Cancel = true;
                }
                else if (double.Parse(mtbPressureMaximum.Text, CultureInfo.CurrentCulture) - double.Parse(mtbPressureMinimum.Text, CultureInfo.CurrentCulture) < minPressureRange)
                {
                    if (m_ErrorProvider != null)
                        m_ErrorProvider.SetError(mtb,
                            string.Format(Properties.Resources.Err_MinimumPressureRange, minPressureRange.ToString(string.Format("F{0:d}", m_pressurePrecision), CultureInfo.CurrentCulture), cboPressureUnit.Text));
                    e.Cancel = true;
                }
            }
            catch
            {
                if (m_ErrorProvider != null)
                    m_ErrorProvider.SetError(mtb, Properties.Resources.Err_ImproperInput);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same whole-number rounding and redisplay as the minimum pressure box, followed by
        /// clearing the error.
        /// </summary>
        private void mtbPressureMaximum_Validated(object sender, EventArgs e)
        {
            MaskedTextBox mtb = sender as MaskedTextBox;

            double nVal = Math.Round(double.Parse(mtb.Text, CultureInfo.CurrentCulture), 0, MidpointRounding.AwayFromZero);

            NumberFormatInfo info = new CultureInfo(Thread.CurrentThread.CurrentCulture.LCID).NumberFormat;
            info.NumberDecimalDigits = 0;
            mtb.Text = nVal.ToString("N", info);

            if (m_ErrorProvider != null)
                m_ErrorProvider.SetError(mtb, "");
        }
    }
}
