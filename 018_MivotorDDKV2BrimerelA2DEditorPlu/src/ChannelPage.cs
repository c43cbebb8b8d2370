/*
 * Lets the user set the data collection rate and voltage range of up to two analog channels of a
 * detector, next to a channel grid. The constructor binds each combo box and range label pair to a
 * symbol path found under the detector's channel sub-devices, and disables a pair whose channel
 * lacks that symbol. Initialize must run next: it hooks the page enter, leave and validation
 * events, creates injector components where inject symbols exist, and builds the grid. On enter
 * the page records which channels are activated. On leave, channels switched off during the visit
 * lose their method steps, and on Apply validation every activated channel needs a bound value for
 * each grid property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn.Properties;


namespace Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn
{
    public partial class ChannelPage : UserControl, IInitPage
    {
        /// <summary>
        /// Supplies the symbol tree and the channel list; it is set once, in the constructor.
        /// </summary>
        private readonly IDetector m_Detector;
        private IEditMethod m_EditorMethod;
        private IPage m_Page;

        /// <summary>
        /// The same list instance is handed to the grid in InitChannelGrid and later iterated for
        /// step removal and validation.
        /// </summary>
        private IList<ChannelGridColumnInfo> m_PropertiesToEdit;
        /// <summary>
        /// One flag per grid channel editor, with the same index as ChannelsEditors, filled in
        /// OnPageEnter and compared in OnPageLeave.
        /// </summary>
        private bool[] m_ChannelActivatedInitially;

        private BasicInjectorComponent m_BasicInjectorComponent1;
        private BasicInjectorComponent m_BasicInjectorComponent2;

        private const string SymbolName_Dcr = "Data_Collection_Rate";
        private const string SymbolName_VoltageRange = "VoltageRange";
        private const string SymbolName_Inject = "Inject";

        /// <summary>
        /// Index 0 selects the first channel's controls and index 1 the second; matching uses
        /// EndsWith against sub-device and editor names.
        /// </summary>
        private static readonly string[] s_ChannelSuffixes = { "_Analog", "_Analog2" };
        private static readonly string[] s_InjectorSuffixes = { "_Injector1", "_Injector2" };

        /// <summary>
        /// For a deactivated channel, steps for the grid properties are stripped from each of these
        /// stages.
        /// </summary>
        private static readonly SeparationMethodStage[] s_AcqOnAcqOffMethodStages =
        {
            SeparationMethodStage.Gradient,
            SeparationMethodStage.Wash,
            SeparationMethodStage.Custom
        };

        /// <summary>
        /// Called for each symbol step that PerformActionForSymbolStep finds matching.
        /// </summary>
        private delegate void SymbolStepAction(ISymbolStep symbolStep);

        public ChannelPage(IDetector detector)
        {
            // InitializeComponent runs first, so the SymbolPath values set in the designer are
            // overwritten below with paths resolved from this detector.
            InitializeComponent();
            m_Detector = detector;

            // Each channel label is passed to two calls, so its final Enabled state comes from the
            // later VoltageRange call.
            InitialiseChannelControls(s_ChannelSuffixes[0], SymbolName_Dcr, cboDcr1, lblChannel1, rangeDcr1);
            InitialiseChannelControls(s_ChannelSuffixes[1], SymbolName_Dcr, cboDcr2, lblChannel2, rangeDcr2);
            InitialiseChannelControls(s_ChannelSuffixes[0], SymbolName_VoltageRange, cboVRange1, lblChannel1, rangeVRange1);
            InitialiseChannelControls(s_ChannelSuffixes[1], SymbolName_VoltageRange, cboVRange2, lblChannel2, rangeVRange2);
        }

        #region IInitPage implementation

        /// <summary>
        /// Has to run before any page event fires, because the handlers use m_EditorMethod,
        /// m_PropertiesToEdit and m_ChannelActivatedInitially.
        /// </summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;

            // Register event handlers.
            m_Page.Component.PageEnterEvent += OnPageEnter;
            m_Page.Component.PageLeaveEvent += OnPageLeave;
            m_Page.Component.PageValidationEvent += OnPageValidation;

            ((IPageHelpSupport)page).TopicId = HelpTopicId.InstrumentMethodEditorA2DChannelsPage;

            m_EditorMethod = editMethod;

            m_Detector.SelectedChanged += DetectorSelectionChanged;

            // The first injector component is tied to the detector symbol itself, and only when
            // that symbol has an Inject child.
            if (m_Detector.Symbol.Child(SymbolName_Inject) != null)
            {
                // NOTE: This must be cast to the 'higher level' IDeviceModel interface from which the
                // 'lower level' one used by the existing code is itself inherited. The existing code is probably
                // not written at the 'highest level' because we didn't want to alter it.
                m_BasicInjectorComponent1 =
                    new BasicInjectorComponent(m_Page.DeviceModel as IDeviceModel, m_Detector.Symbol)
                    {
                        // Turning on AutoEnable interacts badly with the Channel Page default settings.
                        // For instance, the component injector 1 is enabled by default when when creating a
                        // SRD system and the device comes with it's standard channel, which we don't want.
                        AutoEnableDeviceComponentOnSelectionChange = false
                    };
            }

            // The second injector is the controller sub-device whose name ends in "_Injector2"; a
            // null symbol name returns that sub-device itself rather than a child.
            ISymbol channel2Symbol = InjectorSymbol(s_InjectorSuffixes[1], null);
            if(channel2Symbol != null && channel2Symbol.Child(SymbolName_Inject) != null)
            {
                m_BasicInjectorComponent2 =
                    new BasicInjectorComponent(m_Page.DeviceModel as IDeviceModel, channel2Symbol)
                    {
                        // Turning on AutoEnable interacts badly with the Channel Page default settings.
                        // For instance, the component injector 1 is enabled by default when when creating a
                        // SRD system and the device comes with it's standard channel, which we don't want.
                        AutoEnableDeviceComponentOnSelectionChange = false
                    };
            }

            // Runs last because the grid uses m_Page.Component, which is set above.
            InitChannelGrid();
        }

        private void InitChannelGrid()
        {
            // Init channel properties.
            m_PropertiesToEdit = new List<ChannelGridColumnInfo>();

            m_ChannelGridControl.Init(m_Page.Component, new List<IChannelDescription>(m_Detector.Channels), m_PropertiesToEdit);

            // Sized after the grid's Init so that its indexes match ChannelsEditors.
            m_ChannelActivatedInitially = new bool[m_ChannelGridControl.ChannelsEditors.Count];

            m_ChannelGridControl.CellValueChanged += ChannelGridControl_CellValueChanged;
            // Called directly with null arguments so the acquisition time columns match the
            // checkbox's starting state.
            EditAcqTimesCheckedChanged(null, null);
        }

        #endregion IInitPage implementation

        private void InitialiseChannelControls(string channelSuffix, string symbolName, PropertyStepComboBox cbo, Control lbl, PropertyRangeLabel range)
        {
            // An empty path, meaning the channel or its symbol is absent, disables the controls.
            var symbolPath = ChannelSymbolPath(channelSuffix, symbolName);
            bool isAvailable = !string.IsNullOrEmpty(symbolPath);

            range.SymbolPath = cbo.SymbolPath = symbolPath;
            cbo.Enabled = range.Enabled = lbl.Enabled = isAvailable;
        }

        /// <summary>
        /// The first child of deviceType that is an IDevice and whose name ends with the suffix
        /// wins. It returns that device when symbolName is null or empty, otherwise its named
        /// child, which may be null. It returns null when nothing matches.
        /// </summary>
        private ISymbol SubDeviceSymbol(string deviceNameSuffix, SymbolType deviceType, string symbolName)
        {
            foreach (var symbol in m_Detector.Symbol.ChildrenOfType(deviceType))
            {
                if (symbol is IDevice && symbol.Name.EndsWith(deviceNameSuffix))
                    return string.IsNullOrEmpty(symbolName) ? symbol : symbol.Child(symbolName);
            }

            return null;
        }

        private ISymbol ChannelSymbol(string channelSuffix, string symbolName)
        {
            return SubDeviceSymbol(channelSuffix, SymbolType.DeviceChannel, symbolName);
        }

        private ISymbol InjectorSymbol(string injectorSuffix, string symbolName)
        {
            return SubDeviceSymbol(injectorSuffix, SymbolType.DeviceController, symbolName);
        }

        private string ChannelSymbolPath(string channelSuffix, string symbolName)
        {
            ISymbol symbol = ChannelSymbol(channelSuffix, symbolName);
            if (symbol == null)
                return string.Empty;

            // Drops everything up to the first dot, e.g. "D.X_Analog.VoltageRange" becomes
            // "X_Analog.VoltageRange"; with no dot, IndexOf gives -1 and the whole path is kept.
            var path = symbol.Path;
            var dotIndex = path.IndexOf('.');
            return path.Substring(dotIndex + 1);
        }

        /// <summary>
        /// Does nothing if an argument is null or the stage doesn't exist. GetStage is called with
        /// false, and a null result returns at once.
        /// </summary>
        private void PerformActionForSymbolStep(ISymbol parentSymbol, SeparationMethodStage stage, string symbolName, SymbolStepAction action)
        {
            if (parentSymbol == null)
                return;

            if (symbolName == null)
                return;

            if (action == null)
                return;

            IStage editorMethodStage = m_EditorMethod.Stages.GetStage(stage, false);
            if (editorMethodStage == null)
                return;

            foreach(ITimeStep timeStep in editorMethodStage.TimeSteps)
            {
                if (timeStep == null)
                    continue;

                foreach (ISymbolStep symbolStep in timeStep.SymbolSteps)
                {
                    if (symbolStep == null)
                        continue;

                    var symbol = parentSymbol.Child(symbolName);
                    // Only steps whose Symbol is the very child found under parentSymbol are
                    // passed to the action.
                    if (symbol == null || symbol != symbolStep.Symbol)
                        continue;

                    action(symbolStep);
                }
            }
        }

        private void RemoveStepsForSymbol(ISymbol parentSymbol, SeparationMethodStage stage, string symbolName)
        {
            // Steps are gathered first and removed only after PerformActionForSymbolStep has
            // finished, so no removal happens during its walk over TimeSteps and SymbolSteps.
            List<ISymbolStep> stepsToDelete = new List<ISymbolStep>();

            PerformActionForSymbolStep(parentSymbol, stage, symbolName, delegate(ISymbolStep symbolStep)
            {
                stepsToDelete.Add(symbolStep);
            });

            foreach (ISymbolStep symbolStep in stepsToDelete)
            {
                symbolStep.Remove();
            }
        }

        /// <summary>
        /// True if the stage has at least one step for the named child of parentSymbol.
        /// </summary>
        private bool StepsPresentForSymbol(ISymbol parentSymbol, SeparationMethodStage stage, string symbolName)
        {
            bool stepsFound = false;

            PerformActionForSymbolStep(parentSymbol, stage, symbolName, delegate(ISymbolStep symbolStep)
            {
                stepsFound = true;
            });

            return stepsFound;
        }

        /// <summary>
        /// Covers every grid property in each of the Gradient, Wash and Custom stages.
        /// </summary>
        private void RemoveAcqOnAcqOffStepsForSymbol(ISymbol parentSymbol)
        {
            foreach (var channelGridColumnInfo in m_PropertiesToEdit)
            {
                foreach (var stage in s_AcqOnAcqOffMethodStages)
                {
                    RemoveStepsForSymbol(parentSymbol, stage, channelGridColumnInfo.PropertyName);
                }
            }
        }

        #region Event handlers

        private void DetectorSelectionChanged(object sender, EventArgs e)
        {
            // Deselecting the detector both hides the page and disables its component.
            m_Page.Visible = m_Detector.Selected;
            m_Page.Component.Enabled = m_Detector.Selected;
        }

        void OnPageEnter(object sender, PageEnterArgs e)
        {
            // Cache list of currently selected channels. If this is not invalidated well,
            // the default symbol steps will not be created nor deleted.
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                // Snapshot taken on each entry, so OnPageLeave compares against the state at the
                // start of this visit, not at load.
                m_ChannelActivatedInitially[i] = m_ChannelGridControl.ChannelsEditors[i].Activated;
            }

            // Fake event to trigger GUI change
            ChannelGridControl_CellValueChanged(null, null);
        }

        void OnPageLeave(object sender, PageLeaveArgs e)
        {
            // Compare initial list of active channels with the current one.
            // if there is a change, remove all default symbol steps.
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                IChannelEditor channelEditor = m_ChannelGridControl.ChannelsEditors[i];
                // Only channels that were activated on entry and are now off are touched; channels
                // still on or already off keep their steps.
                if (!channelEditor.Activated && m_ChannelActivatedInitially[i])
                {
                    // Remove default steps under these circumstances
                    RemoveAcqOnAcqOffStepsForSymbol(channelEditor.ChannelDescription.Symbol);
                    RemoveStepsForSymbol(channelEditor.ChannelDescription.Symbol, SeparationMethodStage.Default, SymbolName_Dcr);
                    RemoveStepsForSymbol(channelEditor.ChannelDescription.Symbol, SeparationMethodStage.Default, SymbolName_VoltageRange);
                }

                // Remove default steps of this symbol if they exist.
                if (i == 0)
                {
                    // Only for the first editor: if it has Default-stage rate steps, the
                    // same-named Default steps under the detector symbol are removed. If this
                    // channel was just deactivated, the removal above has already cleared its
                    // steps, so this check finds none.
                    if (StepsPresentForSymbol(channelEditor.ChannelDescription.Symbol, SeparationMethodStage.Default, SymbolName_Dcr))
                    {
                        RemoveStepsForSymbol(m_Detector.Symbol, SeparationMethodStage.Default, SymbolName_Dcr);
                    }

                    if (StepsPresentForSymbol(channelEditor.ChannelDescription.Symbol, SeparationMethodStage.Default, SymbolName_VoltageRange))
                    {
                        RemoveStepsForSymbol(m_Detector.Symbol, SeparationMethodStage.Default, SymbolName_VoltageRange);
                    }
                }
            }
        }

        void OnPageValidation(object sender, PageValidationArgs e)
        {
            // Runs only for Apply. The first activated channel with a missing or empty binding
            // value fails validation with that column's display name and stops the check.
            if (e.Context == PageEventContext.Apply)
            {
                for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
                {
                    if (!m_ChannelGridControl.ChannelsEditors[i].Activated)
                        continue;

                    foreach (var channelGridColumnInfo in m_PropertiesToEdit)
                    {
                        Mivotor.Torrerix.DDK.V2.Symbols.ISymbolValue boundSymbolValue = m_ChannelGridControl.GetSymbolValue(channelGridColumnInfo.PropertyName, i);
                        if (boundSymbolValue == null || string.IsNullOrEmpty(boundSymbolValue.BindingValue))
                        {
                            e.Fail(string.Format(Resources.RecommendedValue, channelGridColumnInfo.DisplayName));
                            return;
                        }
                    }
                }
            }
        }

        void EditAcqTimesCheckedChanged(object sender, EventArgs e)
        {
            // The grid's acquisition time columns are shown only while the checkbox is checked.
            m_ChannelGridControl.AcquisitionTimesVisible = chkEditAcqTimes.Checked;
        }

        /// <summary>
        /// This disables the editing of fields on a channel that has been deactivated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ChannelGridControl_CellValueChanged(object sender, GridCellValueChangedEventArgs e)
        {
            // Each editor drives the controls of the channel whose suffix its name ends with.
            // Editors matching neither suffix are ignored, and if two editors match the same
            // suffix the later one decides.
            for (int i = 0; i < m_ChannelGridControl.ChannelsEditors.Count; i++)
            {
                IChannelEditor channelEditor = m_ChannelGridControl.ChannelsEditors[i];

                if (channelEditor.Name.EndsWith(s_ChannelSuffixes[0]))
                {
                    cboDcr1.Enabled = rangeDcr1.Enabled = cboVRange1.Enabled = rangeVRange1.Enabled = lblChannel1.Enabled = channelEditor.Activated;
                }
                else if (channelEditor.Name.EndsWith(s_ChannelSuffixes[1]))
                {
                    cboDcr2.Enabled = rangeDcr2.Enabled = cboVRange2.Enabled = rangeVRange2.Enabled = lblChannel2.Enabled = channelEditor.Activated;
                }

                }
            }

        #endregion // Event handlers

    }
}
