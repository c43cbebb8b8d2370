/*
 * Builds an inlet settings page for a GC device by checking which symbols exist in the device's
 * symbol tree and creating only the matching group boxes, property controls and program tabs. The
 * constructor builds the layout. Initialize must then be called with the host page before any page
 * event arrives, because the handlers and ActivateDeactivatePage all go through m_Page. On page
 * enter, the page reads the injection mode and the use-this-inlet state, then activates or
 * deactivates every collected control. Later changes to the injection mode, pulse, gas saver or
 * control mode all run EnableDisableControls, which narrows what is enabled according to the
 * injection mode. Validation re-activates the ramp components and removes split ratio steps when
 * that program is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid;
using GcRampGrid = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.Calvetix.GC2010.EditorPlugin
{
    public partial class InletPage : UserControl, IGcPage, IInitPage
    {
        #region Private classes
        /// <summary>
        /// Split, Splitless and Direct are matched by casting the numeric value of the device's
        /// Mode symbol. Unknown takes the next implicit value, 3, and stands for a mode that has
        /// not been read or had no value.
        /// </summary>
        private enum InjectionMode
        {
            Split = 0,
            Splitless = 1,
            Direct = 2,
            Unknown,
        }
        #endregion

        #region Private instance variables
        /// <summary>
        /// Every Create method probes this device with Child paths, casting it to ISymbol for each
        /// lookup.
        /// </summary>
        private readonly IDevice m_Device;
        /// <summary>
        /// Set only in Initialize. The page event handlers, ActivateDeactivatePage and
        /// EnableDisableControl all dereference it, so none of them may run before Initialize.
        /// </summary>
        private IPage m_Page;
        /// <summary>
        /// Each control field stays null when its symbol is missing from the device.
        /// EnableDisableControl skips null controls, so EnableDisableControls can name all of them
        /// without checks.
        /// </summary>
        private PropertyStepCheckBox m_GasSaver;
        private SimpleNumericPropertyControl m_GasSaverSplitRatio;
        private SimpleNumericPropertyControl m_GasSaverTime;
        private SimpleNumericPropertyControl m_PurgeTime;
        private RadioButtonPropertyWith3Buttons m_PulseEnable;
        private SimpleNumericPropertyControl m_PulsePressure;
        private SimpleNumericPropertyControl m_PulseTime;
        private SimpleNumericPropertyControl m_LeftFlow;
        private SimpleNumericPropertyControl m_RightFlow;
        private LegalValuesPropertyControl m_InjectionModeCtrl;
        private LegalValuesPropertyControl m_ControlMode;
        /// <summary>
        /// Starts as Unknown, so nothing that depends on the mode is enabled until OnPageEnterEvent
        /// or OnInjectionModeChanged reads the Mode value.
        /// </summary>
        private InjectionMode m_InjectionMode = InjectionMode.Unknown;
        /// <summary>
        /// Created only when SplitRatio.Nominal exists. It is listed in m_ListOfControls, and
        /// OnPageValidationEvent removes all split ratio steps when it is disabled.
        /// </summary>
        private GcTimedEventsPage m_SplitRatioProgram;
        private GcRampComponent m_PurgeFlowComponent;
        private GcRampComponent m_FlowComponent;
        /// <summary>
        /// Maps each ramp component to the ramp descriptions it receives in Initialize.
        /// ActivateDeactivatePage toggles these keys, and OnPageValidationEvent re-activates them.
        /// </summary>
        private readonly Dictionary<GcRampComponent, IList<GcRampGrid.GcRampDescription>> m_RampComponents = new Dictionary<GcRampComponent, IList<GcRampGrid.GcRampDescription>>();
        private FlowLayoutPanel m_MainFlowPanel;
        /// <summary>
        /// Total flow nominal symbol, set as a side effect of CreateRampInfoCollectionForFlow.
        /// Comparing it with m_SelectedFlowMode is how the rule that total flow needs direct
        /// injection is checked from both sides.
        /// </summary>
        private INumericProperty m_FlowNominalProperty;
        /// <summary>
        /// Gradient property last chosen in the carrier flow ramp component; null until its first
        /// SelectedModeChanged event.
        /// </summary>
        private IProperty m_SelectedFlowMode;
        /// <summary>
        /// Controls that ActivateDeactivatePage toggles as a whole: the group boxes added through
        /// MainPanelAdd, the controls inside them, and the split ratio program.
        /// </summary>
        private readonly List<Control> m_ListOfControls = new List<Control>();
        /// <summary>
        /// True when a pulse radio button other than the upper one is checked; false until
        /// OnPulseEnableChanged first runs.
        /// </summary>
        private bool m_PulseIsEnabled;
        private GroupBox m_GeneralOptionsGroupBox;
        private GroupBox m_ColumnSettingsGroupBox;
        private GroupBox m_GasSaveGroupBox;
        private GroupBox m_HighPressureInjectionGroupBox;
        private GroupBox m_CoolingOptionsGroupBox;
        private GroupBox m_GasFlowOptionsGroupBox;
        private GroupBox m_InletSelectionGroupBox;
        private GroupBox m_PurgeOptionsGroupBox;
        /// <summary>
        /// Not placed in m_ListOfControls, so it stays usable while the page is deactivated and can
        /// switch the page back on.
        /// </summary>
        private CheckBox m_UseThisInlet;
        #endregion

        #region Public and external methods

        /// <summary>
        /// Builds the layout immediately from the device's symbols; the host page is not known
        /// until Initialize.
        /// </summary>
        public InletPage(IDevice device)
        {
            InitializeComponent();
            m_Device = device;
            CreateControls();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Stacks the optional group boxes top-down in the left panel in a fixed order and puts any
        /// program tabs in the right panel. The inlet selection box is added directly instead of
        /// through MainPanelAdd, which keeps it out of m_ListOfControls.
        /// </summary>
        private void CreateControls()
        {
            m_MainFlowPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
            };
            splitContainer1.Panel1.Controls.Add(m_MainFlowPanel);

            if ((m_InletSelectionGroupBox = CreateInletSelectionGroupBox()) != null)
            {
                m_MainFlowPanel.Controls.Add(m_InletSelectionGroupBox);
            }
            if ((m_GeneralOptionsGroupBox = CreateGeneralOptionsGroupBox()) != null)
            {
                MainPanelAdd(m_GeneralOptionsGroupBox);
            }
            if ((m_ColumnSettingsGroupBox = CreateColumnSettingsGroupBox()) != null)
            {
                MainPanelAdd(m_ColumnSettingsGroupBox);
            }
            if ((m_PurgeOptionsGroupBox = CreatePurgeOptionsGroupBox()) != null)
            {
                MainPanelAdd(m_PurgeOptionsGroupBox);
            }
            if ((m_GasSaveGroupBox = CreateGasSaverGroupBox()) != null)
            {
                MainPanelAdd(m_GasSaveGroupBox);
            }
            if ((m_HighPressureInjectionGroupBox = CreateHighPressureGroupBox()) != null)
            {
                MainPanelAdd(m_HighPressureInjectionGroupBox);
            }
            if ((m_CoolingOptionsGroupBox = CreateCoolingOptionsGroupBox()) != null)
            {
                MainPanelAdd(m_CoolingOptionsGroupBox);
            }
            if ((m_GasFlowOptionsGroupBox = CreateGasFlowOptionsGroupBox()) != null)
            {
                MainPanelAdd(m_GasFlowOptionsGroupBox);
            }
            var programTabControl = CreateProgramComponents();
            // When the device offers no program tab, the split container is dropped and the flow
            // panel moves from Panel1 onto the page itself. Adding a control to another collection
            // reparents it in WinForms.
            if (programTabControl != null)
            {
                splitContainer1.Panel2.Controls.Add(programTabControl);
            }
            else
            {
                Controls.Remove(splitContainer1);
                Controls.Add(m_MainFlowPanel);
            }

            // Alignment runs after every control exists, so the labels of all groups line up.
            MyAdvancedControlsLayoutManager.AlignControlsAccordingToLabels(this);
        }

        /// <summary>
        /// Always returns a box, so the null check in CreateControls always adds it.
        /// </summary>
        private GroupBox CreateInletSelectionGroupBox()
        {
            var inletGroupBox = new GroupBox
            {
                AutoSize = true,
                Text = Resources.InletSelection,
            };
            var panel = new FlowLayoutPanel
            {
                Name = "Panel",
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            inletGroupBox.Controls.Add(panel);
            m_UseThisInlet = new CheckBox
            {
                AutoSize = true,
                Text = Resources.UseThisInlet
            };
            // Toggling this checkbox activates or deactivates the whole page through
            // OnUseInletChanged.
            m_UseThisInlet.CheckedChanged += OnUseInletChanged;
            panel.Controls.Add(m_UseThisInlet);
            return inletGroupBox;
        }

        private GroupBox CreateGeneralOptionsGroupBox()
        {
            GroupBox panel = null;
            // Because && binds tighter than ||, the box is built when a non-ramp
            // Temperature.Nominal exists, or Mode exists, or PurgeTime exists. A ramp-syntax
            // temperature is handled by the temperature program tab in CreateProgramComponents
            // instead.
            if (((ISymbol)m_Device).Child("Temperature.Nominal") != null && !((ISymbol)m_Device).Child("Temperature.Nominal").IsRampSyntax
                || ((ISymbol)m_Device).Child("Mode") != null
                || ((ISymbol)m_Device).Child("PurgeTime") != null)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.General
                };
                var generalOptionsGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(generalOptionsGroupBox);
                

                if (((ISymbol)m_Device).Child("Temperature.Nominal") != null && !((ISymbol)m_Device).Child("Temperature.Nominal").IsRampSyntax)
                {
                    generalOptionsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Temperature.Nominal", Resources.Inlet_Temperature));
                }
                if (((ISymbol)m_Device).Child("Mode") != null)
                {
                    // Kept in a field because its symbol value drives m_InjectionMode and the
                    // error shown in OnInjectionModeChanged.
                    m_InjectionModeCtrl = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, "Mode", Resources.InjectionMode);
                    generalOptionsGroupBox.Controls.Add(m_InjectionModeCtrl);
                }
                if (((ISymbol)m_Device).Child("PurgeTime") != null)
                {
                    // Kept in a field so EnableDisableControls can enable it only in Splitless
                    // mode.
                    m_PurgeTime = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "PurgeTime", Resources.PurgeTime);
                    generalOptionsGroupBox.Controls.Add(m_PurgeTime);
                }

            }

            return panel;
        }

        private GroupBox CreateColumnSettingsGroupBox()
        {
            GroupBox panel = null;
            // Any one of the nine column symbols is enough to build the box. A control is then
            // added only for each symbol that exists: single-column fields first, then left, then
            // right.
            if ((((ISymbol)m_Device).Child("Diameter") != null
                || ((ISymbol)m_Device).Child("Length") != null
                || ((ISymbol)m_Device).Child("FilmThickness") != null
                || ((ISymbol)m_Device).Child("LeftInnerDia") != null
                || ((ISymbol)m_Device).Child("LeftColLength") != null
                || ((ISymbol)m_Device).Child("LeftFilmThickness") != null
                || ((ISymbol)m_Device).Child("RightInnerDia") != null
                || ((ISymbol)m_Device).Child("RightColLength") != null
                || ((ISymbol)m_Device).Child("RightFilmThickness") != null))
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.ColumnSettings
                };
                var columnSettingsGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(columnSettingsGroupBox);
                if (((ISymbol)m_Device).Child("Diameter") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Diameter", Resources.ColumnDiameter));
                }
                if (((ISymbol)m_Device).Child("Length") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "Length", Resources.ColumnLength));
                }
                if (((ISymbol)m_Device).Child("FilmThickness") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "FilmThickness", Resources.ColumnFilmThickness));
                }
                if (((ISymbol)m_Device).Child("LeftInnerDia") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "LeftInnerDia", Resources.LeftColumnDiameter));
                }
                if (((ISymbol)m_Device).Child("LeftColLength") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "LeftColLength", Resources.LeftColumnLength));
                }
                if (((ISymbol)m_Device).Child("LeftFilmThickness") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "LeftFilmThickness", Resources.LeftColumnFilmThickness));
                }
                if (((ISymbol)m_Device).Child("RightInnerDia") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "RightInnerDia", Resources.RightColumnDiameter));
                }
                if (((ISymbol)m_Device).Child("RightColLength") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "RightColLength", Resources.RightColumnLength));
                }
                if (((ISymbol)m_Device).Child("RightFilmThickness") != null)
                {
                    columnSettingsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "RightFilmThickness", Resources.RightColumnFilmThickness));
                }

            }
            return panel;
        }

        private GroupBox CreateGasSaverGroupBox()
        {
            GroupBox panel = null;
            if (((ISymbol)m_Device).Child("GasSaver") != null
                || ((ISymbol)m_Device).Child("GasSaverSplitRatio") != null
                || ((ISymbol)m_Device).Child("GasSaverTime") != null)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.GasSaverOptions
                };
                var gasSaverOptionsGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(gasSaverOptionsGroupBox);
                if (((ISymbol)m_Device).Child("GasSaver") != null)
                {
                    // Bound through SymbolPath rather than created by the factory. Its check state
                    // gates the gas saver split ratio and time in EnableDisableControls.
                    m_GasSaver = new PropertyStepCheckBox
                    {
                        AutoSize = true,
                        SymbolPath = "GasSaver",
                        Text = Resources.GasSaver
                    };
                    gasSaverOptionsGroupBox.Controls.Add(m_GasSaver);
                    m_GasSaver.CheckStateChanged += GasSaverCheckStateChanged;
                }
                if (((ISymbol)m_Device).Child("GasSaverSplitRatio") != null)
                {
                    m_GasSaverSplitRatio = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "GasSaverSplitRatio", Resources.GasSaverSplitRatio);
                    gasSaverOptionsGroupBox.Controls.Add(m_GasSaverSplitRatio);
                }
                if (((ISymbol)m_Device).Child("GasSaverTime") != null)
                {
                    m_GasSaverTime = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "GasSaverTime", Resources.GasSaverTime);
                    gasSaverOptionsGroupBox.Controls.Add(m_GasSaverTime);
                }

            }
            return panel;
        }

        private GroupBox CreateHighPressureGroupBox()
        {
            GroupBox panel = null;
            if (((ISymbol)m_Device).Child("PulseEnable") != null
                || ((ISymbol)m_Device).Child("PulsePressure") != null
                || ((ISymbol)m_Device).Child("PulseTime") != null)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.HighPressureInjection
                };
                var highPressureGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(highPressureGroupBox);
                if (((ISymbol)m_Device).Child("PulseEnable") != null)
                {
                    // Three radio buttons labelled Off, On and Auto. All three CheckedChanged
                    // events go to OnPulseEnableChanged, which reacts only to the button that
                    // becomes checked.
                    m_PulseEnable = new RadioButtonPropertyWith3Buttons(m_Device, "PulseEnable", Resources.PulseEnable, Resources.Off, Resources.On, Resources.Auto, false);
                    m_PulseEnable.AttachToUpperRadioButtonCheckedChanged(OnPulseEnableChanged);
                    m_PulseEnable.AttachToLowerRadioButtonCheckedChanged(OnPulseEnableChanged);
                    m_PulseEnable.AttachToThirdRadioButtonCheckedChanged(OnPulseEnableChanged);
                    highPressureGroupBox.Controls.Add(m_PulseEnable);
                }
                if (((ISymbol)m_Device).Child("PulsePressure") != null)
                {
                    m_PulsePressure = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "PulsePressure", Resources.PulsePressure);
                    highPressureGroupBox.Controls.Add(m_PulsePressure);
                }
                if (((ISymbol)m_Device).Child("PulseTime") != null)
                {
                    m_PulseTime = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "PulseTime", Resources.PulseTime);
                    highPressureGroupBox.Controls.Add(m_PulseTime);
                }

            }

            return panel;
        }

        private GroupBox CreateCoolingOptionsGroupBox()
        {
            GroupBox panel = null;
            if (((ISymbol)m_Device).Child("FanTemperature") != null
                || ((ISymbol)m_Device).Child("CRG") != null)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.CoolingOptions
                };
                var coolingOptionsGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(coolingOptionsGroupBox);
                if (((ISymbol)m_Device).Child("FanTemperature") != null)
                {
                    coolingOptionsGroupBox.Controls.Add(AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "FanTemperature", Resources.FanTemperature));
                }
                if (((ISymbol)m_Device).Child("CRG") != null)
                {
                    // A local rather than a field, so no enable rule touches it apart from the
                    // group-wide toggling through MainPanelAdd.
                    var crg = new PropertyStepCheckBox
                    {
                        AutoSize = true,
                        SymbolPath = "CRG",
                        Text = Resources.CRG,
                    };
                    coolingOptionsGroupBox.Controls.Add(crg);
                }

            }
            return panel;
        }

        private GroupBox CreateGasFlowOptionsGroupBox()
        {
            GroupBox panel = null;
            if (((ISymbol)m_Device).Child("ControlMode") != null
                || ((ISymbol)m_Device).Child("LeftFlow.Nominal") != null
                || ((ISymbol)m_Device).Child("RightFlow.Nominal") != null)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.GasFlowOptions
                };
                var gasFlowGroupBox = new FlowLayoutPanel
                {
                    Name = "Panel",
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(gasFlowGroupBox);
                if (((ISymbol)m_Device).Child("ControlMode") != null)
                {
                    // Its value decides which of the left and right flow controls
                    // EnableDisableControls enables.
                    m_ControlMode = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, "ControlMode", Resources.Inlet_ControlMode);
                    m_ControlMode.AttachToSelectedValueChanged(ControlModeChanged);
                    gasFlowGroupBox.Controls.Add(m_ControlMode);
                }
                if (((ISymbol)m_Device).Child("LeftFlow.Nominal") != null)
                {
                    m_LeftFlow = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "LeftFlow.Nominal", Resources.LeftFlow);
                    gasFlowGroupBox.Controls.Add(m_LeftFlow);
                }
                if (((ISymbol)m_Device).Child("RightFlow.Nominal") != null)
                {
                    m_RightFlow = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, "RightFlow.Nominal", Resources.RightFlow);
                    gasFlowGroupBox.Controls.Add(m_RightFlow);
                }

            }
            return panel;
        }

        private GroupBox CreatePurgeOptionsGroupBox()
        {
            GroupBox panel = null;
            // Here PurgeFlow.Nominal is used only when it is not ramp syntax. The ramp case, which
            // also needs the PurgeFlow struct, gets the purge program tab in
            // CreateProgramComponents. Both paths require PurgeCtrl to be numeric.
            var purgeCtrl = ((ISymbol)m_Device).Child("PurgeFlow.Nominal") as INumericProperty;
            if (((ISymbol)m_Device).Child("PurgeCtrl") is INumericProperty
                && purgeCtrl != null 
                && !((ISymbol)purgeCtrl).IsRampSyntax)
            {
                panel = new GroupBox
                {
                    AutoSize = true,
                    Text = Resources.PurgeOptions
                };
                // Unlike the other inner panels this one has no Name, so MainPanelAdd finds no
                // "Panel" child and lists only the group box itself in m_ListOfControls.
                var purgeOptionsGroupBox = new FlowLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    FlowDirection = FlowDirection.TopDown,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                panel.Controls.Add(purgeOptionsGroupBox);
                // A single combined control pairs the PurgeCtrl enable with the PurgeFlow.Nominal
                // value.
                var purgeEnablePurgeFlow = AdvancedControlFactory.CreateControlledPropertyControl(m_Device, "PurgeCtrl", "PurgeFlow.Nominal", Resources.PurgeEnable, Resources.PurgeFlow);
                purgeOptionsGroupBox.Controls.Add(purgeEnablePurgeFlow);
            }
            return panel;
        }

        /// <summary>
        /// Builds up to four tabs (temperature, carrier flow, purge and split ratio programs), each
        /// only when its symbols allow. Ramp components are registered in m_RampComponents for
        /// Initialize to fill later.
        /// </summary>
        private TabControl CreateProgramComponents()
        {
            var splitSplitLessProgramsTabControl = new TabControl
            {
                Dock = DockStyle.Fill
            };

            var temperatureProperty = ((ISymbol)m_Device).Child("Temperature") as IStruct;
            if (temperatureProperty != null)
            {
                var nominalProperty = ((ISymbol)temperatureProperty).Child("Nominal") as INumericProperty;
                // Only a ramp-syntax nominal gets a program tab; a plain one appears as a numeric
                // field in the general options box.
                if (nominalProperty != null && ((ISymbol)nominalProperty).IsRampSyntax)
                {
                    var tempProgTab = new TabPage(Resources.TemperatureProgram);
                    splitSplitLessProgramsTabControl.TabPages.Add(tempProgTab);

                    var temperatureComponent = new GcRampComponent
                    {
                        Dock = DockStyle.Fill
                    };
                    var tempProperty = GcRampGrid.GcRampDescription.CreateDefaultTemperatureRampDescription(m_Device);
                    tempProgTab.Controls.Add(temperatureComponent);
                    m_RampComponents.Add(temperatureComponent, new List<GcRampGrid.GcRampDescription> { tempProperty });
                }
            }

            // Null means no flow description could be built, and then no carrier flow tab appears.
            var flowTab = CreateRampInfoCollectionForFlow();
            if (flowTab != null)
            {
                var flowProgTab = new TabPage(Resources.CarrierFlowProgram);
                splitSplitLessProgramsTabControl.TabPages.Add(flowProgTab);

                m_FlowComponent = new GcRampComponent
                {
                    Dock = DockStyle.Fill
                };
                flowProgTab.Controls.Add(m_FlowComponent);
                m_RampComponents.Add(m_FlowComponent, flowTab);
                // Choosing a gradient in this component updates m_SelectedFlowMode and may report
                // the total flow error.
                m_FlowComponent.SelectedModeChanged += FlowComponentSelectedModeChanged;
            }

            var purgeFlowStruct = ((ISymbol)m_Device).Child("PurgeFlow") as IStruct;
            var purgeFlowNomProperty = ((ISymbol)m_Device).Child("PurgeFlow.Nominal") as INumericProperty;
            var controlPurgeFlow = ((ISymbol)m_Device).Child("PurgeCtrl") as INumericProperty;
            if (purgeFlowStruct != null && purgeFlowNomProperty != null && controlPurgeFlow != null && purgeFlowNomProperty.IsRampSyntax)
            {
                var purgeFlowTab = new TabPage(Resources.PurgeProgram);
                splitSplitLessProgramsTabControl.TabPages.Add(purgeFlowTab);

                m_PurgeFlowComponent = new GcRampComponent()
                {
                    Dock = DockStyle.Fill
                };
                purgeFlowTab.Controls.Add(m_PurgeFlowComponent);

                // Built from the struct, the PurgeCtrl enable property and the nominal value. It
                // offers constant, gradient, disabled and use-current-settings modes.
                var rampInfo =
                       new GcRampGrid.GcRampDescription(
                           purgeFlowStruct,
                           controlPurgeFlow,
                           purgeFlowNomProperty)
                       {
                       };
                rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Constant, Resources.ConstantPurgeFlow);
                rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Gradient, Resources.RampedPurgeFlow);
                rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Disable, Resources.Disabled);
                rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.UseCurrentSettings, Resources.UseCurrentSettings);
                m_RampComponents.Add(m_PurgeFlowComponent, new List<GcRampGrid.GcRampDescription> { rampInfo });
                m_PurgeFlowComponent.SelectedModeChanged += PurgeFlowComponentSelectedModeChanged;
            }

            if (((ISymbol)m_Device).Child("SplitRatio.Nominal") != null)
            {
                var splitRatioTab = new TabPage(Resources.SplitRatioProgram);
                // Added through Controls, which for a TabControl also puts the page among
                // TabPages, so it counts in the final check.
                splitSplitLessProgramsTabControl.Controls.Add(splitRatioTab);

                // A timed events page for SplitRatio.Nominal rather than a ramp component. It is
                // not in m_RampComponents and joins m_ListOfControls instead.
                m_SplitRatioProgram = new GcTimedEventsPage(m_Device, new List<string> { "SplitRatio.Nominal" })
                {
                    Dock = DockStyle.Fill
                };
                m_ListOfControls.Add(m_SplitRatioProgram);
                splitRatioTab.Controls.Add(m_SplitRatioProgram);
            }
            // An empty tab control is returned as null, which makes CreateControls collapse the
            // split container.
            return splitSplitLessProgramsTabControl.TabPages.Count > 0 ? splitSplitLessProgramsTabControl : null;
        }

        /// <summary>
        /// Requires both FlowMode and FlowCtrl. Pressure, velocity and total flow then each add one
        /// description if their symbols exist. Example: a device with Pressure and Velocity.Nominal
        /// but no TotalFlow yields two descriptions; a device with none of the three yields null.
        /// </summary>
        private List<GcRampGrid.GcRampDescription> CreateRampInfoCollectionForFlow()
        {
            List<GcRampGrid.GcRampDescription> rampCollection = null;
            var controlFlow = ((ISymbol)m_Device).Child("FlowMode") as INumericProperty;
            var selectedFlowMode = ((ISymbol)m_Device).Child("FlowCtrl") as INumericProperty;

            if (selectedFlowMode != null && controlFlow != null)
            {
                bool foundRampItem = false;
                var tempCollection = new List<GcRampGrid.GcRampDescription>();
                var constPressureProperty = ((ISymbol)m_Device).Child("Pressure.Nominal") as INumericProperty;
                var pressureProperty = ((ISymbol)m_Device).Child("Pressure");
                if (constPressureProperty != null && pressureProperty != null)
                {
                    // Arguments are the Pressure symbol, FlowCtrl, Pressure.Nominal and FlowMode,
                    // in that order, the same order used by the other two descriptions.
                    var rampInfo =
                        new GcRampGrid.GcRampDescription(
                            pressureProperty,
                            selectedFlowMode,
                            constPressureProperty,
                            controlFlow
                            )
                        {
                        };
                    // The third argument is 0 for the pressure modes here, 1 for velocity and 2
                    // for total flow below.
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Constant, Resources.ConstantPressure, 0, null);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Gradient, Resources.RampedPressure, 0, null);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Disable, Resources.Disabled);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.UseCurrentSettings, Resources.UseCurrentSettings);
                    tempCollection.Add(rampInfo);
                    foundRampItem = true;
                }
                var constVelocityProperty = ((ISymbol)m_Device).Child("Velocity.Nominal") as INumericProperty;
                if (constVelocityProperty != null)
                {
                    // Velocity passes a null struct and offers no gradient mode, so linear
                    // velocity can only be held constant, disabled or left at current settings.
                    var rampInfo =
                        new GcRampGrid.GcRampDescription(
                            (ISymbol)null,
                            selectedFlowMode,
                            constVelocityProperty,
                            controlFlow
                            )
                        {
                        };
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Constant, Resources.ConstantLinearVelocity, 1, null);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Disable, Resources.Disabled);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.UseCurrentSettings, Resources.UseCurrentSettings);
                    tempCollection.Add(rampInfo);
                    foundRampItem = true;
                }
                // Stored in a field even when TotalFlow itself is missing, because the injection
                // mode checks compare the selected flow property against it.
                m_FlowNominalProperty = ((ISymbol)m_Device).Child("TotalFlow.Nominal") as INumericProperty;
                var totalFlowProperty = ((ISymbol)m_Device).Child("TotalFlow");
                if (m_FlowNominalProperty != null && totalFlowProperty != null)
                {
                    var rampInfo =
                        new GcRampGrid.GcRampDescription(
                            totalFlowProperty,
                            selectedFlowMode,
                            m_FlowNominalProperty,
                            controlFlow
                            )
                        {
                        };
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Constant, Resources.ConstantTotalFlow, 2, null);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Gradient, Resources.RampedTotalFlow, 2, null);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.Disable, Resources.Disabled);
                    rampInfo.AddSupportedRampMode(GcRampGrid.RampTypes.UseCurrentSettings, Resources.UseCurrentSettings);
                    tempCollection.Add(rampInfo);
                    foundRampItem = true;
                }
                if (foundRampItem)
                {
                    rampCollection = tempCollection;
                }
            }
            return rampCollection;
        }

        private void OnUseInletChanged(object sender, EventArgs e)
        {
            ActivateDeactivatePage(m_UseThisInlet.Checked);
        }

        private void ControlModeChanged(object sender, EventArgs e)
        {
            EnableDisableControls();
        }

        /// <summary>
        /// A change of purge ramp mode re-runs the enable rules for the whole page.
        /// </summary>
        private void PurgeFlowComponentSelectedModeChanged(object sender, GcRampTypeChangedArgs e)
        {
            EnableDisableControls();
        }

        /// <summary>
        /// Rejects total flow as the selected gradient unless the injection mode is Direct. The
        /// message goes back through the event args, and the method returns before clearing the
        /// error provider. Example: with mode Split and total flow chosen, the result is
        /// ErrTotalFlowDirectInjectionOnly; with mode Direct, errors are cleared.
        /// </summary>
        private void FlowComponentSelectedModeChanged(object sender, GcRampTypeChangedArgs e)
        {
            m_SelectedFlowMode = e.SelectedGradientProperty;
            if (m_SelectedFlowMode == m_FlowNominalProperty)
            {
                if (m_InjectionMode != InjectionMode.Direct)
                {
                    e.ErrorMessage = Resources.ErrTotalFlowDirectInjectionOnly;
                    return;
                }
            }
            errorProvider1.Clear();
        }

        /// <summary>
        /// Subscribed on page enter to the Mode symbol value, so only changes to its Value property
        /// count. A null value keeps the previous m_InjectionMode.
        /// </summary>
        private void OnInjectionModeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                if (m_InjectionModeCtrl != null)
                {
                    var injectionModeValue = m_InjectionModeCtrl.GetSymbolValue().Value;
                    if (injectionModeValue != null)
                    {
                        m_InjectionMode = (InjectionMode)injectionModeValue;
                    }
                }
                EnableDisableControls();
                // The same total-flow rule as FlowComponentSelectedModeChanged, checked from the
                // injection mode side. The error is placed on the mode control while total flow is
                // selected and the mode is not Direct; otherwise the flow component's message and
                // the provider are both cleared.
                if (m_FlowNominalProperty != null && m_SelectedFlowMode == m_FlowNominalProperty && m_InjectionMode != InjectionMode.Direct && m_InjectionModeCtrl != null)
                {       
                    errorProvider1.SetError(m_InjectionModeCtrl, Resources.ErrDirectInjectionOnlyWithTotalFlow);
                }
                else
                {
                    if (m_FlowComponent != null)
                    {
                        m_FlowComponent.ClearSelectedModeErrorMessage();
                    }
                    errorProvider1.Clear();
                }
            }
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged only when the value actually changes, so
        /// ActivateDeactivatePage is called again at the end to apply the state on every entry.
        /// </summary>
        private void OnPageEnterEvent(object sender, PageEnterArgs e)
        {
            m_UseThisInlet.Checked = AdvancedControlsHelper.CheckMethodForSymbolStepsOfDevice(m_Device, m_Page.Component.EditMethod);
            if (m_InjectionModeCtrl != null)
            {
                var injectionModeSymbol = m_InjectionModeCtrl.GetSymbolValue();
                if (injectionModeSymbol != null)
                {
                    var injectionModeValue = injectionModeSymbol.Value;
                    m_InjectionMode = injectionModeValue != null ? (InjectionMode)injectionModeValue : InjectionMode.Unknown;
                    // Removed again in OnPageLeaveEvent, so each visit adds one subscription and
                    // takes it back.
                    injectionModeSymbol.PropertyChanged += OnInjectionModeChanged;
                }
            }
            ActivateDeactivatePage(m_UseThisInlet.Checked);
        }

        private void OnPageLeaveEvent(object sender, PageLeaveArgs e)
        {
            if (m_InjectionModeCtrl != null)
            {
                var injectionModeSymbol = m_InjectionModeCtrl.GetSymbolValue();
                if (injectionModeSymbol != null)
                {
                    injectionModeSymbol.PropertyChanged -= OnInjectionModeChanged;
                }
            }
        }

        private void OnPulseEnableChanged(object sender, EventArgs e)
        {
            // Every button's CheckedChanged lands here, including the one being unchecked, so only
            // the newly checked button counts. Example: checking the upper button sets
            // m_PulseIsEnabled false; checking either of the others sets it true.
            var radioButton = sender as RadioButton;
            if (radioButton != null && radioButton.Checked)
            {
                m_PulseIsEnabled = radioButton.Name != "UpperRadioButton";
                EnableDisableControls();
            }
        }

        /// <summary>
        /// Acts when the method is modified in single injection mode, or always in sequence entry
        /// mode. Each ramp component is re-activated with its own Enabled state, and a disabled
        /// split ratio program leaves no split ratio steps in the method.
        /// </summary>
        private void OnPageValidationEvent(object sender, PageValidationArgs e)
        {
            var editMethod = m_Page.Component.EditMethod;
            if ((editMethod.Modified && editMethod.Mode == EditMode.SingleInjection) || editMethod.Mode == EditMode.SequenceEntry)
            {
                foreach (var rampComponent in m_RampComponents.Keys)
                {
                    rampComponent.Activate(rampComponent.Enabled);
                }
                if (m_SplitRatioProgram != null && !m_SplitRatioProgram.Enabled)
                {
                    RemoveAllSplitRatioPropertySteps();
                }
            }
        }

        /// <summary>
        /// Collects property steps from every time step whose symbol is, by reference, the
        /// SplitRatio.Nominal symbol. ToList finishes the enumeration before any step's Remove
        /// runs.
        /// </summary>
        private void RemoveAllSplitRatioPropertySteps()
        {
            var device = m_Device;
            var property = ((ISymbol)device).Child("SplitRatio.Nominal");
            var allTimeSteps = m_Page.Component.EditMethod.Stages.GetAllTimeSteps();
            var stepLists = allTimeSteps.SelectMany(timeStep => timeStep.SymbolSteps);
            stepLists.OfType<IPropertyStep>().Where(propertyStep => propertyStep.Symbol == property).ToList().ForEach((step) => step.Remove());
        }

        private void GasSaverCheckStateChanged(object sender, EventArgs e)
        {
            EnableDisableControls();
        }

        /// <summary>
        /// Registers the box and, if it holds a child named "Panel", every control inside that
        /// panel, so page activation toggles each of them directly.
        /// </summary>
        private void MainPanelAdd(GroupBox grp)
        {
            m_MainFlowPanel.Controls.Add(grp);
            m_ListOfControls.Add(grp);
            var groupBox = grp.Controls["Panel"];
            if (groupBox != null)
            {
                m_ListOfControls.AddRange(groupBox.Controls.Cast<Control>());
            }
        }

        /// <summary>
        /// Blanket switch for the component, the listed controls and every ramp component; in
        /// sequence entry mode the host page follows too. After enabling, EnableDisableControls
        /// turns off again whatever the injection mode and other settings rule out, which a blanket
        /// enable would otherwise leave on.
        /// </summary>
        private void ActivateDeactivatePage(bool active)
        {
            using (new RedrawSuspend(this))
            {
                m_Page.Component.Enabled = active;
                if (m_Page.Component.EditMethod.Mode == EditMode.SequenceEntry)
                {
                    m_Page.Enabled = active;
                }

                m_ListOfControls.ForEach(ctrl => ctrl.Enabled = active);

                foreach (var rampComponent in m_RampComponents.Keys)
                {
                    rampComponent.Enabled = active;
                    if (active)
                    {
                        rampComponent.Activate(true);
                    }
                }
                if (active)
                {
                    EnableDisableControls();
                }
            }
        }

        /// <summary>
        /// Null controls are skipped, which lets callers pass fields for symbols the device lacks.
        /// </summary>
        private void EnableDisableControl(Control ctrl, bool enabled)
        {
            if (ctrl != null)
            {
                ctrl.Enabled = enabled;
                var myComp = ctrl as ISupportEditorComponent;
                if (myComp != null)
                {
                    var editMethod = m_Page.Component.EditMethod;
                    // Since && binds tighter than ||, the second argument is (Modified and
                    // SingleInjection) or SequenceEntry, the same test used in
                    // OnPageValidationEvent.
                    myComp.EditorComponent.SetEnabled(enabled, editMethod.Modified && editMethod.Mode == EditMode.SingleInjection || editMethod.Mode == EditMode.SequenceEntry);
                }
                
                //Ramp Components are being disabled when one of their property is changed
                //This is because the Initialize has to be called for RampComponents to fill the combobox with the correct  values
                //Since the Axes are recreated for that page, there's a problem in the mouse event handling which requires a regeneration of the page controls.
                //This enables that regeneration because of getting control from the parent
                var myRampComp = ctrl as GcRampComponent;
                if (enabled && myRampComp != null)
                {
                    myRampComp.Activate(true);
                }
            }
        }

        /// <summary>
        /// Does nothing while the inlet is unused. Split and Splitless enable the split ratio
        /// program, high pressure and gas saver controls; only Splitless enables the purge time;
        /// Direct and Unknown disable all of these.
        /// </summary>
        private void EnableDisableControls()
        {
            if (m_UseThisInlet.Checked)
            {
                if (m_ControlMode != null)
                {
                    // A value of 2 disables the left flow and 1 disables the right flow; any other
                    // value, such as 0, leaves both enabled.
                    EnableDisableControl(m_LeftFlow, m_ControlMode.GetSymbolValue().Value != 2);
                    EnableDisableControl(m_RightFlow, m_ControlMode.GetSymbolValue().Value != 1);
                }
                EnableDisableControl(m_SplitRatioProgram, m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless);
                EnableDisableControl(m_PurgeTime, m_InjectionMode == InjectionMode.Splitless);
                EnableDisableControl(m_HighPressureInjectionGroupBox, m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless);
                EnableDisableControl(m_PulseEnable, m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless);
                // Pulse pressure and time also need m_PulseIsEnabled. Example: Split with the
                // upper radio button checked enables PulseEnable but disables both.
                EnableDisableControl(m_PulsePressure, (m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless) && m_PulseIsEnabled);
                EnableDisableControl(m_PulseTime, (m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless) && m_PulseIsEnabled);
                EnableDisableControl(m_GasSaveGroupBox, m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless);
                EnableDisableControl(m_GasSaver, m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless);
                // A missing gas saver checkbox counts as on, and Indeterminate counts as checked,
                // so only an explicit Unchecked disables the split ratio and time.
                EnableDisableControl(m_GasSaverSplitRatio, (m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless) && (m_GasSaver == null || m_GasSaver.CheckState != CheckState.Unchecked));
                EnableDisableControl(m_GasSaverTime, (m_InjectionMode == InjectionMode.Split || m_InjectionMode == InjectionMode.Splitless) && (m_GasSaver == null || m_GasSaver.CheckState != CheckState.Unchecked));
            }
        }

        #endregion

        #region Implementation of IGcPage

        public IDevice Device
        {
            get { return m_Device; }
        }

        /// <summary>
        /// Returns an empty string when no device was given.
        /// </summary>
        public string DeviceName
        {
            get
            {
                if (m_Device == null)
                {
                    return string.Empty;
                }
                return m_Device.Name;
            }
        }

        /// <summary>
        /// Reads AnalyticalLine and returns it only when it lies in 1 to 4. Example: 3 gives 3; 0,
        /// 5, or a missing or null value gives null.
        /// </summary>
        public int? GcSide
        {
            get
            {
                int? result = null;
                var analyticalLine = ((ISymbol)m_Device).Child("AnalyticalLine") as INumericProperty;
                if (analyticalLine != null)
                {
                    var value = analyticalLine.Value;
                    if (value != null)
                    {
                        var lineNumber = (int)value;
                        if (lineNumber >= 1 && lineNumber <= 4)
                        {
                            result = lineNumber;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Ignored until Initialize has supplied the page.
        /// </summary>
        public bool PageEnabled
        {
            set
            {
                if (m_Page != null)
                {
                    m_Page.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Calls ActivateDeactivatePage, which uses m_Page, so it belongs after Initialize. The
        /// page itself is then either enabled and shown, or disabled and hidden.
        /// </summary>
        public bool ShowPageInWizard
        {
            set
            {
                ActivateDeactivatePage(value);
                if (m_Page != null)
                {
                    m_Page.Enabled = value;
                    m_Page.Visible = value;
                }
            }
        }

        #endregion

        #region Implementation of IInitPage

        /// <summary>
        /// Must run before any page event. It stores the page, hooks the enter, leave and
        /// validation events, and only now fills the ramp components with their descriptions,
        /// because that step takes the page component.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            var p = page as IPageHelpSupport;
            if (p != null)
            {
                // Pages that support help get a fixed topic id.
                p.TopicId = (HelpTopicId)31701100;
            }
            m_Page = page;
            m_Page.Component.PageEnterEvent += OnPageEnterEvent;
            m_Page.Component.PageLeaveEvent += OnPageLeaveEvent;
            m_Page.Component.PageValidationEvent += OnPageValidationEvent;
            // In sequence entry mode the use-this-inlet box is taken off the layout, and
            // ActivateDeactivatePage then also toggles the host page's Enabled.
            if (page.Component.EditMethod.Mode == EditMode.SequenceEntry &&
                m_MainFlowPanel.Controls.Contains(m_InletSelectionGroupBox))
            {
                m_MainFlowPanel.Controls.Remove(m_InletSelectionGroupBox);
            }

            foreach (var rampComponentAndProperty in m_RampComponents)
            {
                rampComponentAndProperty.Key.Initialize(page.Component, rampComponentAndProperty.Value);
            }
            // Group boxes are aligned after the possible removal above.
            MyAdvancedControlsLayoutManager.AlignGroupBoxes(this);
        }

        #endregion
    }
}
