/*
 * Edits a detector's channel settings on one instrument-method editor page, and can derive DCR and
 * response time from a peak width. Initialize needs the detector from the constructor. It
 * subscribes to page and detector events, then builds the DCR and response controllers, the
 * channel grid with one constraint checker pair per grid editor, the optional 3D field controls,
 * and the optional slit width and temperature controls, in that order. On each page enter,
 * constraints are registered on the checkers. The static constraint callbacks read the device
 * wavelength limits and 3D controllers through the page passed as hint. On leave, autozero steps
 * are synchronised with activated channels and every checker is cleared.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using System.Windows.Forms;
using System.Linq;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	public partial class ChannelsPage : UserControl, IInitPage
	{
		/// <summary>
		/// Set only by Initialize; every event handler dereferences it, so Initialize must run
		/// before the page raises any event.
		/// </summary>
		private IPage m_Page;
		private IEditMethod m_EditMethod;
		private IDetector m_Detector;
		/// <summary>
		/// Grid columns in display order; FirstEmptyGridCell walks the same list, so this order
		/// decides which empty cell is reported first.
		/// </summary>
		private List<ChannelGridColumnInfo> m_PropertiesToEdit;
		/// <summary>
		/// Null when the page symbol lacks either numeric child;
		/// UpdateProposedAcquisitionParameters and PageEnter skip all recommended-value work in
		/// that case.
		/// </summary>
		private DcrCalculator m_DcrCalculator;
		private PropertyStepTextController m_ResponseController;
		private PropertyStepTextController m_DcrController;
		/// <summary>
		/// First detector channel whose symbol has a MinWavelength child; null when there is none,
		/// which hides all 3D controls.
		/// </summary>
		private IChannelDescription m_3DFieldChannel;
		/// <summary>
		/// Grid editor whose ChannelDescription is m_3DFieldChannel; it gets
		/// reference-versus-3D-window checks instead of the plain wavelength checks.
		/// </summary>
		private IChannelEditor m_3DFieldEditor;
		private PropertyStepTextController m_3DFieldMinWavelengthController;
		private PropertyStepTextController m_3DFieldMaxWavelengthController;
		private PropertyStepTextController m_3DFieldBunchWidthController;
		/// <summary>
		/// Defaults stay in force only if Init3DFields finds no symbol range to copy. Internal so
		/// the static constraint callbacks can read them through the hint page.
		/// </summary>
		internal double m_DeviceMinWavelength = 190.0;
		internal double m_DeviceMaxWavelength = 800.0;
		/// <summary>
		/// Indexed like m_ChannelsGrid.ChannelsEditors. Filled with constraints on each page enter
		/// and cleared on page leave, so constraints do not pile up across visits.
		/// </summary>
		private ChannelGridConstraintChecker[] m_WavelengthChecker;
		private SymbolValueConstraintChecker m_Wavelength3DChecker;
		/// <summary>
		/// Same indexing as m_WavelengthChecker, but it holds the RefWavelength/RefBandwidth
		/// constraints, and for the 3D editor also ReferenceOutside3DField.
		/// </summary>
		private ChannelGridConstraintChecker[] m_ReferenceChecker;
		/// <summary>
		/// True only during the Wizard branch of PageEnter. Checkbox and text changes made there
		/// still refresh the recommended labels, but UpdateProposedAcquisitionParameters does not
		/// write DCR or response symbol values.
		/// </summary>
		private bool m_bSuppressSymbolChanges;

		public ChannelsPage(IDetector detector)
		{
			// Fails fast here, because Initialize and every handler depend on the detector.
			if (detector == null)
				throw new ArgumentNullException("detector");

			m_Detector = detector;

			InitializeComponent();
		}


		/// <summary>
		/// Leaves m_Detector null, so a later Initialize call throws InvalidOperationException.
		/// </summary>
		public ChannelsPage()
		{
			InitializeComponent();
		}
	
		#region IInitPage implementation

		public void Initialize(IPage page, IEditMethod editMethod)
		{
			if (m_Detector == null)
				throw new InvalidOperationException("page has no detector specified. Please use the constructor that takes a detector object");

			m_Page = page;
			// Enter registers constraints, validation checks peak width and empty cells, and leave
			// syncs autozero steps and clears checkers.
			m_Page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(Component_PageEnterEvent);
			m_Page.Component.PageValidationEvent += new EventHandler<PageValidationArgs>(Component_PageValidationEvent);
			m_Page.Component.PageLeaveEvent += new EventHandler<PageLeaveArgs>(Component_PageLeaveEvent);
			m_EditMethod = editMethod;

			// initialize the page visibility and update them when this property is changed
			m_Detector.SelectedChanged += new EventHandler(m_Detector_SelectedChanged);
			// Page visibility and enabling follow the detector's Selected flag, here and in
			// m_Detector_SelectedChanged.
			m_Page.Visible = m_Detector.Selected;
			m_Page.Component.Enabled = m_Detector.Selected;

			((IPageHelpSupport)page).TopicId = HelpTopicId.IDH_DIAGRAPH;

			// The order matters. Init3DFields searches the grid's editors, so the grid must exist
			// first. InitM20AddProperties reads m_3DFieldChannel to decide whether to move the
			// temperature controls up.
			InitDcrAndResponseTime();
			InitChannelsGrid();
			Init3DFields();
			InitM20AddProperties();
		}

    #endregion

    #region Init

    private void InitDcrAndResponseTime()
		{
			// check if the device supports viewing the recommended DCR and peak width
			INumericProperty responseSymbol = m_Page.Component.Symbol.Child("Data_Collection_Rate") as INumericProperty;
			// responseSymbol holds the Data_Collection_Rate child and peakWidthSymbol the Response
			// child; the controllers below bind them to the DCR and response-time combos
			// respectively.
			INumericProperty peakWidthSymbol = m_Page.Component.Symbol.Child("Response") as INumericProperty;
			// Without both numeric symbols the recommended-value controls are disabled and the
			// calculator stays null.
			if (responseSymbol == null || peakWidthSymbol == null)
			{
				m_CheckBoxUseRecommendedValues.Enabled = false;
				m_TextBoxPeakwidth.Enabled = false;
				m_RangePeakWidth.Enabled = false;
				m_DcrCalculator = null;

				return;
			}

			// we know that the properties support ITypeNumeric
			ITypeNumeric typePeakWidth = peakWidthSymbol.DataType;
			ITypeNumeric typeResponse = responseSymbol.DataType;

			m_DcrCalculator = new DcrCalculator(typePeakWidth, typeResponse);

			// create combo box controllers and fill with symbol values
			m_ResponseController = new PropertyStepTextController(m_Page.Component, m_ComboBoxResponseTime, peakWidthSymbol);
			m_DcrController = new PropertyStepTextController(m_Page.Component, m_ComboBoxDcr, responseSymbol);

			m_DcrCalculator.FillComboWithPreferredDcrValues(this.m_ComboBoxDcr);
			m_DcrCalculator.FillComboWithPreferredResponseValues(this.m_ComboBoxResponseTime);

			// Shows the calculator's allowed peak-width range next to the text box.
			m_RangePeakWidth.Text = m_DcrCalculator.PeakWidthRangeBindingValue;

			// enable the checkbox in method mode
			m_CheckBoxUseRecommendedValues.Checked = false;
			// Setting the text fires TextBoxPeakwidth_TextChanged. The checkbox is false at this
			// point, so only the recommended labels are filled and no symbol is written.
			m_TextBoxPeakwidth.Text = m_DcrCalculator.PeakWidthBindingValue;

			// In Method mode, checking the box fires CheckBoxUseRecommendedValues_CheckedChanged.
			// If a device view session is open, that handler disables the combos and writes the
			// recommended values.
			if (m_Page.Component.EditMethod.Mode == EditMode.Method)
				m_CheckBoxUseRecommendedValues.Checked = true;
		}


		private void InitChannelsGrid()
		{
			m_ChannelsGrid.AcquisitionOnEnabled = true;
			// hide AcquisitionTimes
			m_ChannelsGrid.AcquisitionTimesVisible = m_CheckBoxEditAcquisitionTimes.Checked;
			IList<IChannelDescription> channelDescriptions = new List<IChannelDescription>(m_Detector.Channels);

			m_PropertiesToEdit = new List<ChannelGridColumnInfo>();
			// define the properties and its labels to display
			m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Wavelength", Resources.SymbolName_Wavelength, true));
			m_PropertiesToEdit.Add(new ChannelGridColumnInfo("Bandwidth", Resources.SymbolName_Bandwidth, true));
			m_PropertiesToEdit.Add(new ChannelGridColumnInfo("RefWavelength", Resources.SymbolName_RefWavelength, true));
			m_PropertiesToEdit.Add(new ChannelGridColumnInfo("RefBandwidth", Resources.SymbolName_RefBandwidth, true));

			// will initialize grid columns and rows
			m_ChannelsGrid.Init(m_Page.Component, channelDescriptions, m_PropertiesToEdit);

			// m_WavelengthChecker and m_ReferenceChecker have one entry per grid editor.
			int count = m_Detector.Channels.Count(delegate(IChannelDescription channel)
			{
				return channel.Symbol.Child("Wavelength") != null;
			});

			// One checker per grid editor, bound to the editor's index so it reads that row's
			// symbol values.
			m_WavelengthChecker = new ChannelGridConstraintChecker[m_ChannelsGrid.ChannelsEditors.Count];
			for (int i = 0; i < m_ChannelsGrid.ChannelsEditors.Count; i++)
			{
				m_WavelengthChecker[i] = new ChannelGridConstraintChecker(m_ChannelsGrid, i);
			}

			m_ReferenceChecker = new ChannelGridConstraintChecker[m_ChannelsGrid.ChannelsEditors.Count];
			for (int i = 0; i < m_ChannelsGrid.ChannelsEditors.Count; i++)
			{
				m_ReferenceChecker[i] = new ChannelGridConstraintChecker(m_ChannelsGrid, i);
			}
		}


		/// <summary>
		/// Locates the 3D field channel, binds its min, max and bunch-width symbols to controls,
		/// and sets the device wavelength limits used by the constraint callbacks.
		/// </summary>
		private void Init3DFields()
		{
			m_ComboBox3DBunchwidth.Items.Clear();
			// The leading empty entry lets the bunch-width combo show an unset value before the
			// discrete values are appended.
			m_ComboBox3DBunchwidth.Items.Add(string.Empty);
			m_3DFieldChannel = m_Detector.Channels.FirstOrDefault(delegate(IChannelDescription channel)
			{
				return channel.Symbol.Child("MinWavelength") != null;
			});

			if (m_3DFieldChannel == null)
			{
				m_3DFieldEditor = null;

				// there is no 3D field -> hide related controls
				m_TextBox3DMinWaveLength.Visible = false;
				m_TextBox3DMaxWaveLength.Visible = false;
				m_ComboBox3DBunchwidth.Visible = false;
				m_Range3DMinWaveLength.Visible = false;
				m_Range3DMaxWaveLength.Visible = false;
				m_Range3DBunchwidth.Visible = false;
				m_Label3DMinWaveLength.Visible = false;
				m_Label3DMaxWaveLength.Visible = false;
				m_Label3DBunchwidth.Visible = false;
				m_Separator3D.Visible = false;

				// With no 3D field, the device limits come from the range of the first channel
				// that has a numeric Wavelength symbol. If no channel has one, 190 and 800 remain.
				foreach (IChannelDescription channelDesc in m_Detector.Channels)
				{
					INumericProperty symbol = channelDesc.Symbol.Child("Wavelength") as INumericProperty;
					if (symbol != null)
					{
						ITypeNumeric range = symbol.DataType;
						m_DeviceMinWavelength = range.Range.Minimum;
						m_DeviceMaxWavelength = range.Range.Maximum;
						break;
					}
				}

				return;
			}

			m_3DFieldEditor = m_ChannelsGrid.ChannelsEditors.FirstOrDefault(delegate(IChannelEditor editor)
				{
					return editor.ChannelDescription == m_3DFieldChannel;
				});


			if (m_3DFieldEditor != null)
			{
				// Toggling the 3D channel's activation enables or disables the 3D controls, even
				// outside Method mode (userChanged true).
				m_3DFieldEditor.ActivatedChanged += new EventHandler(the3dChannelEditor_ActivatedChanged);
			}

			INumericProperty minWavelengthSymbol = m_3DFieldChannel.Symbol.Child("MinWavelength") as INumericProperty;
			ITypeNumeric minType = minWavelengthSymbol.DataType;
			if (minType != null)
			{
				// The lower device limit comes from the MinWavelength range and the upper limit
				// from the MaxWavelength range, not from one symbol.
				m_DeviceMinWavelength = minType.Range.Minimum;
			}

			INumericProperty maxWavelengthSymbol = m_3DFieldChannel.Symbol.Child("MaxWavelength") as INumericProperty;
			ITypeNumeric maxType = maxWavelengthSymbol.DataType;
			if (maxType != null)
			{
				m_DeviceMaxWavelength = maxType.Range.Maximum;
			}

			INumericProperty bunchwidth = m_3DFieldChannel.Symbol.Child("BunchWidth") as INumericProperty;

			m_3DFieldMinWavelengthController = new PropertyStepTextController(m_Page.Component, m_TextBox3DMinWaveLength, minWavelengthSymbol);
			m_3DFieldMaxWavelengthController = new PropertyStepTextController(m_Page.Component, m_TextBox3DMaxWaveLength, maxWavelengthSymbol);
			m_3DFieldBunchWidthController = new PropertyStepTextController(m_Page.Component, m_ComboBox3DBunchwidth, bunchwidth);

			PropertyRangeTextController mincontroller = new PropertyRangeTextController(m_Page.Component, m_Range3DMinWaveLength, minWavelengthSymbol);
			PropertyRangeTextController maxcontroller = new PropertyRangeTextController(m_Page.Component, m_Range3DMaxWaveLength, maxWavelengthSymbol);
			PropertyRangeTextController bwcontroller = new PropertyRangeTextController(m_Page.Component, m_Range3DBunchwidth, bunchwidth);

			ITypeNumeric typeBw = bunchwidth.DataType;
			// Appends each discrete bunch width formatted with the default format, after the empty
			// entry.
			foreach (IDiscreteValue<double> discreteValue in typeBw.DiscreteValues)
			{
				m_ComboBox3DBunchwidth.Items.Add(typeBw.ToString(discreteValue.Value, NumericFormatInfo.DefaultFormat));
			}

			// register a constraint checker
			m_Wavelength3DChecker = new SymbolValueConstraintChecker();
		}


		private void InitM20AddProperties()
		{
            // Slit width and temperature controls are shown only if the detector symbol has a
            // numeric SlitWidth child; otherwise all of them are hidden.
            INumericProperty slitWidthSymbol = m_Detector.Symbol.Child("SlitWidth") as INumericProperty;
			if (slitWidthSymbol == null)
			{
				m_SeparatorSlitControl.Visible = false;
				m_LabelSlitWidth.Visible = false;
				m_ComboBoxSlitWidth.Visible = false;
				m_RangeSlitWidth.Visible = false;
				m_SeparatorTempControl.Visible = false;
				m_CheckBoxTempCtrl.Visible = false;
				m_LabelTempNominal.Visible = false;
				m_TextBoxTempNominal.Visible = false;
				m_RangeTempNominal.Visible = false;
				return;
			}

			PropertyStepTextController myController = new PropertyStepTextController(m_Page.Component, m_ComboBoxSlitWidth, "SlitWidth");
			// If the controller left at most one item, the combo is rebuilt as an empty entry plus
			// the formatted range minimum and maximum, giving three items.
			if (m_ComboBoxSlitWidth.Items.Count <= 1)
			{
				m_ComboBoxSlitWidth.Items.Clear();
				m_ComboBoxSlitWidth.Items.Add(string.Empty);
				ITypeNumeric typeInfo = slitWidthSymbol.DataType;
				m_ComboBoxSlitWidth.Items.Add(typeInfo.ToString(typeInfo.Range.Minimum, NumericFormatInfo.DefaultFormat));
				m_ComboBoxSlitWidth.Items.Add(typeInfo.ToString(typeInfo.Range.Maximum, NumericFormatInfo.DefaultFormat));
			}

			// The 3D controls are hidden in this case, so the temperature controls take over their
			// vertical positions (Top only) to close the gap.
			if (m_3DFieldChannel == null)
			{
				m_SeparatorTempControl.Top = m_Separator3D.Top;
				m_CheckBoxTempCtrl.Top = m_Label3DMinWaveLength.Top;
				m_LabelTempNominal.Top = m_Label3DMaxWaveLength.Top;
				m_TextBoxTempNominal.Top = m_TextBox3DMaxWaveLength.Top;
				m_RangeTempNominal.Top = m_Range3DMaxWaveLength.Top;
			}

			// Ties the enabled state of the nominal temperature label, text box and range label to
			// the temperature-control checkbox's step controller.
			EnableController temperatureControlEnabler = new EnableController(m_Page.Component, (PropertyStepController)m_CheckBoxTempCtrl.Controller);
			temperatureControlEnabler.ControlledItems.AddRange(new Control[] { m_LabelTempNominal, m_TextBoxTempNominal, m_RangeTempNominal });
		}

		#endregion Init

    #region SymbolValueConstraint

    /// <summary>
    /// Returns true when the constraint holds. values[0] is a centre and values[1] a width, and
    /// only widths above 1 count, as half. Example: centre 200, width 10, minimum 190: 195 &gt;=
    /// 190 gives true. With centre 192 the low edge is 187, which gives false. A centre of 0 counts
    /// as empty and passes. The hint must be this page.
    /// </summary>
    public static bool ExceedsMinWavelengthRange(IList<double> values, object hint)
		{
			if (values[0] == 0.0)
				return true; // empty value

			ChannelsPage page = hint as ChannelsPage;
			double df = values[1];
			double dBandwidth = df > 1.0 ? df / 2.0 : 0.0;

			if ((values[0] - dBandwidth) < page.m_DeviceMinWavelength)
				return false;

			return true;
		}


		/// <summary>
		/// Mirror of the minimum check using the upper edge. Example: centre 795, width 20, maximum
		/// 800: 805 &gt; 800 gives false. Width 1 or less adds nothing.
		/// </summary>
		public static bool ExceedsMaxWavelengthRange(IList<double> values, object hint)
		{
			if (values[0] == 0.0)
				return true; // empty value

			ChannelsPage page = hint as ChannelsPage;

			double df = values[1];
			double dBandwidth = df > 1.0 ? df / 2.0 : 0.0;
			if ((values[0] + dBandwidth) > page.m_DeviceMaxWavelength)
				return false;

			return true;
		}


		/// <summary>
		/// True when the reference band lies inside the 3D window widened by half the bunch width.
		/// Example: min 200, max 400, bunch 4 gives a window of 198–402. Reference 390 ±10
		/// (380–400) passes; 395 ±10 (385–405) fails. An empty bunch width passes; an empty min or
		/// max falls back to the device limit.
		/// </summary>
		public static bool ReferenceOutside3DField(IList<double> values, object hint)
		{
			if (values[0] == 0.0)
				return true; // empty value

			ChannelsPage page = hint as ChannelsPage;

			if (page.m_3DFieldBunchWidthController.SymbolValue == null || !(page.m_3DFieldBunchWidthController.SymbolValue as INumericSymbolValue).Value.HasValue)
				return true;

			double nBunch = (page.m_3DFieldBunchWidthController.SymbolValue as INumericSymbolValue).Value.Value;
			double nBunchOffset = nBunch > 1.0 ? nBunch / 2.0 : 0.0;

			double dMin = page.m_DeviceMinWavelength;
			double dMax = page.m_DeviceMaxWavelength;

			if (page.m_3DFieldMinWavelengthController.SymbolValue != null)
			{
				if ((page.m_3DFieldMinWavelengthController.SymbolValue as INumericSymbolValue).Value.HasValue)
				{
					dMin = (page.m_3DFieldMinWavelengthController.SymbolValue as INumericSymbolValue).Value.Value - nBunchOffset;
				}
			}

			if (page.m_3DFieldMaxWavelengthController.SymbolValue != null)
			{
				if ((page.m_3DFieldMaxWavelengthController.SymbolValue as INumericSymbolValue).Value.HasValue)
				{
					dMax = (page.m_3DFieldMaxWavelengthController.SymbolValue as INumericSymbolValue).Value.Value + nBunchOffset;
				}
			}

			double df = values[1];
			double dBandwidth = df > 1.0 ? df / 2.0 : 0.0;
			double from = values[0] - dBandwidth;
			double to = values[0] + dBandwidth;

			return from >= dMin && to <= dMax;
		}

    #endregion

    #region Events

    /// <summary>
    /// Clears old errors, refreshes recommended values, sets control enabling, then attaches the
    /// constraints for every grid editor. PageLeave clears those constraints again.
    /// </summary>
    private void Component_PageEnterEvent(object sender, PageEnterArgs e)
		{
			  m_ErrorProvider.Clear();

			if (m_DcrCalculator != null)
			{
				if (m_Page.Component.EditMethod.Mode == EditMode.Wizard)
				{
					// Set before the checkbox and text changes below, because both fire handlers
					// that reach UpdateProposedAcquisitionParameters.
					m_bSuppressSymbolChanges = true;
					//Compute recommended values once on PageEnter only to populate m_LabelRecommendedDCR and m_LabelRecommendedResponseTime
					//having both latest peak width and hence recommended DCR&ResponseTime values. But not touch controller values so that
					//current method's values being shown remains unchanged.
					string peakWidthOut = m_DcrCalculator.GetPeakWidthFromDcrAndResponseTime(m_DcrController.ValueAsDouble, m_ResponseController.ValueAsDouble);
					// A null result means the current DCR and response time do not map back to a
					// peak width, so recommended mode is switched off.
					if (peakWidthOut == null)
					{
						m_CheckBoxUseRecommendedValues.Checked = false;
					}
					else
					{
						// fill edit field with peak width
						m_CheckBoxUseRecommendedValues.Checked = true;
						m_TextBoxPeakwidth.Text = peakWidthOut;
					}
					m_bSuppressSymbolChanges = false;
				}
				else
				{
					// fill proposed DCR and ResponseTime (without changing symbol values at this time)
					UpdateProposedAcquisitionParameters();
				}
			}

			EnableDisableAcquisitionParameterFields();

			// Passing false means the editor components are toggled only in Method mode.
			EnableDisable3DFieldParameters(false);

			int index = 0;
			foreach (IChannelEditor channelEditor in m_ChannelsGrid.ChannelsEditors)
			{
				ChannelGridConstraintChecker checker = m_ReferenceChecker[index];
				checker.AddSymbolValues("RefWavelength", "RefBandwidth");
				// Set before AddConstraint so each constraint is evaluated as it is added.
				checker.CheckOnAddConstraint = true;
				checker.AddConstraint(new SymbolValueNumericConstraint(
					ExceedsMinWavelengthRange, Resources.InvalidReferenceRange),
					null,
					this);

				checker.AddConstraint(new SymbolValueNumericConstraint(
					ExceedsMaxWavelengthRange, Resources.InvalidReferenceRange),
					null,
					this);

				if (channelEditor == m_3DFieldEditor)
				{
					// Added in the order min, max, bunch width. The index arrays below refer to
					// these positions: {0,1} requires min below max, {0,2} and {1,2} pair each
					// limit with the bunch width.
					m_Wavelength3DChecker.AddSymbolValue(m_3DFieldMinWavelengthController.SymbolValue);
					m_Wavelength3DChecker.AddSymbolValue(m_3DFieldMaxWavelengthController.SymbolValue);
					m_Wavelength3DChecker.AddSymbolValue(m_3DFieldBunchWidthController.SymbolValue);
					m_Wavelength3DChecker.CheckOnAddConstraint = true;

					m_Wavelength3DChecker.AddConstraint(new SymbolValueNumericConstraint(
						SymbolValueNumericConstraint.BinaryFirstLower, Resources.InvalidWavelengthLimits),
						new int[] { 0, 1 });

					m_Wavelength3DChecker.AddConstraint(new SymbolValueNumericConstraint(
						ExceedsMinWavelengthRange, Resources.Invalid3DWavelengthRange),
						new int[] { 0, 2 },
						this);

					m_Wavelength3DChecker.AddConstraint(new SymbolValueNumericConstraint(
						ExceedsMaxWavelengthRange, Resources.Invalid3DWavelengthRange),
						new int[] { 1, 2 },
						this);

					checker.AddConstraint(new SymbolValueNumericConstraint(
						ReferenceOutside3DField, Resources.Invalid3DReferenceRange),
						null,
						this);

					// Re-validates the 3D editor's reference band whenever a window limit is
					// validated; see MinMaxWavelength_OnValidation.
					m_3DFieldMinWavelengthController.SymbolValue.OnValidation += new EventHandler<ValidationEventArgs>(MinMaxWavelength_OnValidation);
					m_3DFieldMaxWavelengthController.SymbolValue.OnValidation += new EventHandler<ValidationEventArgs>(MinMaxWavelength_OnValidation);

				}
				else
				{
					// Non-3D editors get plain device-range checks on their Wavelength and
					// Bandwidth symbols.
					ChannelGridConstraintChecker wlChecker = m_WavelengthChecker[index];
					wlChecker.AddSymbolValues("Wavelength", "Bandwidth");
					wlChecker.CheckOnAddConstraint = true;

					wlChecker.AddConstraint(new SymbolValueNumericConstraint(
						ExceedsMinWavelengthRange, Resources.InvalidWavelengthRange),
						null,
						this);

					wlChecker.AddConstraint(new SymbolValueNumericConstraint(
						ExceedsMaxWavelengthRange, Resources.InvalidWavelengthRange),
						null,
						this);
				}

				index++;
			}

			// update bunch checks
			m_ChannelsGrid.Refresh();
		}


		/// <summary>
		/// Re-runs the 3D editor's reference checker so ReferenceOutside3DField sees the current
		/// min and max.
		/// </summary>
		private void MinMaxWavelength_OnValidation(object sender, ValidationEventArgs e)
		{
			int index = 0;
			foreach (IChannelEditor channelEditor in m_ChannelsGrid.ChannelsEditors)
			{
				if (channelEditor == m_3DFieldEditor)
				{
					m_ReferenceChecker[index].Check();
				}
				index++;
			}
		}


		private void Component_PageValidationEvent(object sender, PageValidationArgs e)
		{
			// In recommended mode, the peak width must parse; the failure is attached to the peak
			// width text box.
			if (m_CheckBoxUseRecommendedValues.Checked)
			{
				double df;
				Exception parseError = DcrCalculator.TryParsePeakWidth(m_TextBoxPeakwidth.Text, out df);
				if (parseError != null)
				{
					e.Fail(parseError.Message, m_TextBoxPeakwidth);
				}
			}

			// Only on whole-method validation: activated non-3D editors must have all four grid
			// values. Validation stops at the first row with an empty cell.
			if (e.Context == PageEventContext.EntireMethodValidation)
			{
				for (int i = 0; i < m_ChannelsGrid.ChannelsEditors.Count; i++)
				{
					IChannelEditor channelEditor = m_ChannelsGrid.ChannelsEditors[i];
					if (channelEditor != m_3DFieldEditor)
					{
						if (channelEditor.Activated)
						{
							string str = FirstEmptyGridCell(i);
							if (str != null)
							{
								string s = string.Format(Resources.RecommendedGridValue, str);
								e.Fail(s);
								break;
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Skipped for the MethodCreatedMerged context. Otherwise, for every channel with an
		/// Autozero symbol, an activated channel on a selected detector gets an autozero step,
		/// found by path or inserted at index 0. Any other channel has its matching step removed.
		/// All checkers are cleared afterwards.
		/// </summary>
		private void Component_PageLeaveEvent(object sender, PageLeaveArgs e)
		{
			if (e.Context == PageEventContext.MethodCreatedMerged)
				return;

			foreach (IChannelEditor channelEditor in m_ChannelsGrid.ChannelsEditors)
			{
				ISymbol symbol = channelEditor.ChannelDescription.Symbol.Child("Autozero");
				if (symbol != null)
				{
					if (m_Detector.Selected && channelEditor.Activated)
					{
						ITimeStep timeStep = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Autozero, true);
						if (timeStep != null)
						{
							ISymbolStep symbolStep = null;
							foreach (ISymbolStep step in timeStep.SymbolSteps)
							{
								if (step.Symbol.Path == symbol.Path)
								{
									symbolStep = step;
									break;
								}
							}

							if (symbolStep == null)
							{
								symbolStep = m_EditMethod.CreateStep(symbol, m_Page.Component);
								timeStep.SymbolSteps.Insert(0, symbolStep);
							}
						}
					}
					else
					{
						ITimeStep timeStepOfStage = m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Autozero, false);
						if (timeStepOfStage != null)
						{
							foreach (ISymbolStep autozeroStep in timeStepOfStage.SymbolSteps)
							{
								if (autozeroStep.Symbol.Path == symbol.Path)
								{
									autozeroStep.Remove();
									break;
								}
							}
						}
					}
				}
			}

			// The 3D checker stays null when there is no 3D field.
			if (m_Wavelength3DChecker != null)
				m_Wavelength3DChecker.Clear();
			foreach (ChannelGridConstraintChecker currentWavelengthChecker in m_WavelengthChecker)
			{
				currentWavelengthChecker.Clear();
			}


			foreach (ChannelGridConstraintChecker currentReferenceChecker in m_ReferenceChecker)
			{
				currentReferenceChecker.Clear();
			}
		}
		private void m_Detector_SelectedChanged(object sender, EventArgs e)
		{
			m_Page.Visible = m_Detector.Selected;
			m_Page.Component.Enabled = m_Detector.Selected;
		}



		/// <summary>
		/// userChanged true toggles the editor components in any edit mode, not just Method mode.
		/// </summary>
		private void the3dChannelEditor_ActivatedChanged(object sender, EventArgs e)
		{
			EnableDisable3DFieldParameters(true);
		}

		private void CheckBoxEditAcquisitionTimes_CheckedChanged(object sender, EventArgs e)
		{
			m_ChannelsGrid.AcquisitionTimesVisible = m_CheckBoxEditAcquisitionTimes.Checked;
		}

		private void HelpPicture_Click(object sender, EventArgs e)
		{
			SignalParameterHelpForm newForm = new SignalParameterHelpForm();
			newForm.ShowDialog(this);
		}

		/// <summary>
		/// Every edit recomputes the recommended values; they reach symbols only while the checkbox
		/// is checked and not suppressed.
		/// </summary>
		private void TextBoxPeakwidth_TextChanged(object sender, EventArgs e)
		{
			UpdateProposedAcquisitionParameters();
		}

		private void CheckBoxUseRecommendedValues_CheckedChanged(object sender, EventArgs e)
		{
			// Without an open device view session the handler returns before touching enabling or
			// values.
			if (!m_Page.Component.EditMethod.IsDeviceViewSessionOpen)
				return; // no device view session is open. we are actually editing the used method -> do not change acquisition parameter

			EnableDisableAcquisitionParameterFields();

			if (m_CheckBoxUseRecommendedValues.Checked)
			{
				UpdateProposedAcquisitionParameters();
			}
			else
			{
				m_ErrorProvider.Clear();
			}
		}

		/// <summary>
		/// Runs only when the state becomes Checked and the nominal value is set. An empty value is
		/// left alone. Example: range 5 to 60 with value 80 becomes "20" through BindingValue.
		/// </summary>
		private void OnTempControlStateChanged(object sender, EventArgs e)
		{
			// When the temperature control is activated we make sure that the temperature is inside the
			// nominal range. This shall prevent errors because "The entered value is not valid (out of range)
			// if the control is activated.
			if (m_CheckBoxTempCtrl.CheckState == CheckState.Checked)
			{
				INumericSymbolValue nominalSymbolValue = null;
				if (m_TextBoxTempNominal.Controller != null)
				{
					nominalSymbolValue = ((PropertyStepController)m_TextBoxTempNominal.Controller).SymbolValue as INumericSymbolValue;
				}

				if (nominalSymbolValue != null)
				{
					if (nominalSymbolValue.Value.HasValue == true)
					{
						double nominalTemperature = nominalSymbolValue.Value.Value;
						ITypeNumeric temperatureType = ((nominalSymbolValue as ISymbolValue).Symbol as INumericProperty).DataType;
                        if (nominalTemperature < temperatureType.Range.Minimum || nominalTemperature > temperatureType.Range.Maximum)
						{
							(nominalSymbolValue as ISymbolValue).BindingValue = "20";
						}
					}
				}
			}
		}

		#endregion

		#region private methods

		// compute and update all recommended values
		private void UpdateProposedAcquisitionParameters()
		{
			// Pushes the peak-width text into the calculator. On a format or range error, the
			// error is shown and both labels are cleared. On success, the labels show values with
			// units, and in recommended mode the DCR and response values are written.
			if (m_DcrCalculator == null)
				return; // device doesn't provide recommended values

			try
			{
				m_DcrCalculator.PeakWidthBindingValue = m_TextBoxPeakwidth.Text;
			}
			catch (FormatException e)
			{
				m_ErrorProvider.SetError(m_TextBoxPeakwidth, e.Message);
				m_LabelRecommendedDCR.Text = string.Empty;
				m_LabelRecommendedResponseTime.Text = string.Empty;
				return;
			}
			catch (ArgumentOutOfRangeException)
			{
				m_ErrorProvider.SetError(m_TextBoxPeakwidth, Resources.ValueOutOfRange);
				m_LabelRecommendedDCR.Text = string.Empty;
				m_LabelRecommendedResponseTime.Text = string.Empty;
				return;
			}

			m_ErrorProvider.Clear();

			// format to display to the format of the user defined unit
			var recommendedFormat = new NumericFormatInfo();
			recommendedFormat.UseUnits = true;

			m_LabelRecommendedDCR.Text = string.Format(Resources.RecommendedValue,
				m_DcrCalculator.GetDcrBindingValue(recommendedFormat));

			m_LabelRecommendedResponseTime.Text = string.Format(Resources.RecommendedValue,
				m_DcrCalculator.GetResponseTimeBindingValue(recommendedFormat));

			// set properties if user wants to use recommended values
			if (m_CheckBoxUseRecommendedValues.Checked && !m_bSuppressSymbolChanges)
			{
				// use the format of the user defined unit - symbol values are already converted
				if (m_DcrController != null && m_DcrController.SymbolValue != null)
					m_DcrController.SymbolValue.BindingValue = m_DcrCalculator.GetDcrBindingValue(FormatInfo.DefaultFormat);
				else
					m_ComboBoxDcr.Text = m_DcrCalculator.GetDcrBindingValue(FormatInfo.DefaultFormat);

				// use the format of the user defined unit - symbol values are already converted
				if (m_ResponseController != null && m_ResponseController.SymbolValue != null)
					m_ResponseController.SymbolValue.BindingValue = m_DcrCalculator.GetResponseTimeBindingValue(FormatInfo.DefaultFormat);
				else
					m_ComboBoxResponseTime.Text = m_DcrCalculator.GetResponseTimeBindingValue(FormatInfo.DefaultFormat);
			}
		}


		/// <summary>
		/// Recommended mode locks the DCR and response combos. In Method mode, unchecking makes
		/// both values required, because AllowNullValue follows the checkbox.
		/// </summary>
		private void EnableDisableAcquisitionParameterFields()
		{
			bool enableRecommended = m_CheckBoxUseRecommendedValues.Checked;

			m_ComboBoxDcr.Enabled = !enableRecommended;
			m_ComboBoxResponseTime.Enabled = !enableRecommended;

			// in method mode, the method is modified directly and has to be valid -> add a validator so input cannot be empty
			if (m_Page.Component.EditMethod.Mode == EditMode.Method && m_ResponseController != null && m_DcrController != null)
			{
				m_ResponseController.SymbolValue.AllowNullValue = enableRecommended;
				m_DcrController.SymbolValue.AllowNullValue = enableRecommended;
			}
		}


		private void EnableDisable3DFieldParameters(bool userChanged)
		{
			if (m_3DFieldEditor == null)
				return;

			// Every 3D control follows the 3D editor's Activated flag.
			bool enable = m_3DFieldEditor.Activated;

			m_ComboBox3DBunchwidth.Enabled = enable;
			m_TextBox3DMinWaveLength.Enabled = enable;
			m_TextBox3DMaxWaveLength.Enabled = enable;
			m_Label3DBunchwidth.Enabled = enable;
			m_Label3DMinWaveLength.Enabled = enable;
			m_Label3DMaxWaveLength.Enabled = enable;
			m_Range3DBunchwidth.Enabled = enable;
			m_Range3DMinWaveLength.Enabled = enable;
			m_Range3DMaxWaveLength.Enabled = enable;

			if (m_Page.Component.EditMethod.Mode == EditMode.Method || userChanged)
			{
				m_3DFieldMinWavelengthController.EditorComponent.Enabled = enable;
				m_3DFieldMaxWavelengthController.EditorComponent.Enabled = enable;
				m_3DFieldBunchWidthController.EditorComponent.Enabled = enable;
			}
		}


		/// <summary>
		/// Returns the display name of the first column, in m_PropertiesToEdit order, whose value
		/// is missing or has an empty binding. Example: Wavelength set and Bandwidth empty returns
		/// the Bandwidth display name. Returns null when all four are filled.
		/// </summary>
		private string FirstEmptyGridCell(int channelIndex)
		{
			foreach (ChannelGridColumnInfo info in m_PropertiesToEdit)
			{
				ISymbolValue value = m_ChannelsGrid.GetSymbolValue(info.PropertyName, channelIndex);
				if (value == null)
					return info.DisplayName;

				if (string.IsNullOrEmpty(value.BindingValue))
					return info.DisplayName;
			}

			return null;
		}

		#endregion

	}
}
