namespace Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Driver;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
    using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls.IMEPageFactory;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;
    using Mivotor.Torrerix.Help;

    /// <summary>
    /// This file contains the source code for the TRACE1110 IME support.
    /// </summary>
    [DriverIDAttribute("Brimerel.TRACE1110")]
    public class TRACE1110EditorPlugIn : IInitEditorPlugIn, IIMEPageFactoryHelper
    {
        private delegate bool SymbolBool(ISymbol symbol);

        private IDevice m_GcSystem = null;
        private int m_OvensInstalled = 0;
        private int m_InletsInstalled = 0;
        private int m_InletsWithEPCinstalled = 0;
        private int m_DetectorsInstalled = 0;
        private int m_DetectorsWithEPCinstalled = 0;
        private int m_DetectorsWithFlameInstalled = 0;
        private int m_AuxHeatersInstalled = 0;
        private int m_TimedEventsInstalled = 0;
        private UncontrolledEditControl m_SplitRatioControl = null;
        private SimpleNumericPropertyControl m_SplitFlow = null;
        private SimpleNumericPropertyControl m_Flow = null;
        /// <summary>
        /// Each GotFocus/Changed pair tracks one box. GotFocus is true between Enter and Leave.
        /// Changed is set only by a typed edit and is cleared once the dependent value has been
        /// written.
        /// </summary>
        private bool m_SplitFlowGotFocus = false;
        private bool m_SplitFlowChanged = false;
        private bool m_FlowGotFocus = false;
        private bool m_FlowChanged = false;
        private bool m_SplitRatioGotFocus = false;
        private bool m_SplitRatioChanged = false;

        /// <summary>
        /// Shared test for the HasEpc child, used to count inlets and detectors with EPC.
        /// </summary>
        [Localizable(false)]
        readonly SymbolBool m_HasEpc = delegate(ISymbol symbol)
        {
            // A missing HasEpc child, a null value, or any value other than 1 counts as no EPC.
            INumericProperty hasEpc = symbol.Child("HasEpc") as INumericProperty;
            if (hasEpc != null)
            {
                if (hasEpc.Value != null)
                {
                    return (int)hasEpc.Value == 1;
                }
            }

            return false;
        };

        /// <summary>
        /// Constructor.
        /// </summary>
        public TRACE1110EditorPlugIn()
        {
            // The plug-in passes itself as the helper, so the factory calls back into the
            // IIMEPageFactoryHelper members below.
            PageFactory = new IMEPageFactory(this as IIMEPageFactoryHelper);

            m_OvensInstalled = 0;
            m_InletsInstalled = 0;
            m_InletsWithEPCinstalled = 0;
            m_DetectorsInstalled = 0;
            m_DetectorsWithEPCinstalled = 0;
            m_DetectorsWithFlameInstalled = 0;
            m_AuxHeatersInstalled = 0;
            m_TimedEventsInstalled = 0;
        }

        private IMEPageFactory PageFactory { get; set; }

        /// <summary>
        /// Gets the number of ovens installed.
        /// </summary>
        public int OvensInstalled
        {
            get { return m_OvensInstalled; }
        }

        /// <summary>
        /// Gets the number of inlets installed.
        /// </summary>
        public int InletsInstalled
        {
            get { return m_InletsInstalled; }
        }

        /// <summary>
        /// Gets the number of inlets with EPC installed.
        /// </summary>
        public int InletsWithEPCinstalled
        {
            get { return m_InletsWithEPCinstalled; }
        }

        /// <summary>
        /// Gets the number of detectors installed.
        /// </summary>
        public int DetectorsInstalled
        {
            get { return m_DetectorsInstalled; }
        }

        /// <summary>
        /// Gets the number of detector compartments with EPC installed.
        /// </summary>
        public int DetectorsWithEPCinstalled
        {
            get { return m_DetectorsWithEPCinstalled; }
        }

        /// <summary>
        /// Gets the number of detector compartments with a flame installed.
        /// </summary>
        public int DetectorsWithFlameInstalled
        {
            get { return m_DetectorsWithFlameInstalled; }
        }

        /// <summary>
        /// Gets the number of aux heaters installed.
        /// </summary>
        public int AuxHeatersInstalled
        {
            get { return m_AuxHeatersInstalled; }
        }

        /// <summary>
        /// Gets the number of timed events installed.
        /// </summary>
        public int TimedEventsInstalled
        {
            get { return m_TimedEventsInstalled; }
        }

        /// <summary>
        /// Initialize the plug-in.
        /// </summary>
        /// <param name="plugIn">The IME plug-in.</param>
        [Localizable(false)]
        public void Initialize(IEditorPlugIn plugIn)
        {
            // If the symbol is not an IDevice, nothing is registered, counted or built, and every
            // count stays 0.
            m_GcSystem = plugIn.Symbol as IDevice;
            if (m_GcSystem == null)
                return;

            // Make the device ready for injection.
            plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(m_GcSystem);

            // Counting has to run before CreatePages, because the page factory calls the
            // NumberOf...Installed methods to decide how many pages to build.
            CountModules(plugIn, ref m_OvensInstalled, ref m_InletsInstalled, ref m_InletsWithEPCinstalled,
                                 ref m_DetectorsInstalled, ref m_DetectorsWithEPCinstalled,  ref m_DetectorsWithFlameInstalled,
                                 ref m_AuxHeatersInstalled, ref m_TimedEventsInstalled);

            PageFactory.CreatePages(plugIn);

            // The split controls and focus flags are cleared after pages are created.
            // FindSplitFlowControls fills them again on the next OnPageEnter.
            m_SplitRatioControl = null;
            m_SplitFlow = null;
            m_Flow = null;
            m_SplitFlowGotFocus = false;
            m_SplitFlowChanged = false;
            m_FlowGotFocus = false;
            m_FlowChanged = false;
            m_SplitRatioGotFocus = false;
            m_SplitRatioChanged = false;
        }

        /// <summary>
        /// Counts, how many modules are installed to have that information for the injection list editor.
        /// </summary>
        /// <param name="plugIn">IEditorPlugIn.</param>
        /// <param name="ovensInstalled">Ovens number.</param>
        /// <param name="inletsInstalled">Inlets installed.</param>
        /// <param name="inletsWithEPCinstalled">Inlets with EPC installed.</param>
        /// <param name="detectorsInstalled">Detectors installed.</param>
        /// <param name="detectorsWithEPCinstalled">Detectors with EPC installed.</param>
        /// <param name="detectorsWithFlameInstalled">Detectors with Flame installed.</param>
        /// <param name="auxHeatersInstalled">Aux heaters installed.</param>
        /// <param name="timedEventsInstalled">Timed events installed.</param>
        [Localizable(false)]
        public void CountModules( IEditorPlugIn plugIn,
                                  ref int ovensInstalled, ref int inletsInstalled, ref int inletsWithEPCinstalled,
                                  ref int detectorsInstalled, ref int detectorsWithEPCinstalled, ref int detectorsWithFlameInstalled,
                                  ref int auxHeatersInstalled, ref int timedEventsInstalled)
        {
            IDevice gcSystem = plugIn.Symbol as IDevice;
            if (gcSystem == null)
                return;

            // Get all children from type Module and Other form the GC System.
            List<ISymbol> symbols = gcSystem.ChildrenOfType(SymbolType.Module)
                                            .Concat(gcSystem.ChildrenOfType(SymbolType.Other)).ToList();

            // Append the GC System to the list.
            symbols.Add(gcSystem);
            
            // Get all children with the symbol 'OvenFan'. These are the ovens.
            ovensInstalled = symbols.Count(symbol => symbol.Child("OvenFan") != null);

            // Get all children with the symbol 'HeaterType'. These are the aux heaters.
            auxHeatersInstalled = symbols.Count(symbol => symbol.Child("HeaterType") != null);

            // Get all children with the symbol 'State'. These are the timed events.
            timedEventsInstalled = symbols.Count(symbol => symbol.Child("State") != null);

            // Get all children with the symbol 'InletType'. These are the inlets.
            List<ISymbol> inlets = symbols.FindAll(symbol => symbol.Child("InletType") != null);
            inletsInstalled = inlets.Count;

            // Find the inlets with EPC installed by the symbol 'HasEpc'.
            inletsWithEPCinstalled = inlets.Count(symbol => m_HasEpc(symbol));

            // Get all children with the symbol 'DetectorType'. These are the detectors.
            List<ISymbol> detectors = symbols.FindAll(symbol => symbol.Child("DetectorType") != null);
            detectorsInstalled = detectors.Count;

            // Find the detectors with flame installed by the symbol 'FlameIgnite'.
            detectorsWithFlameInstalled = detectors.Count(symbol => symbol.Child("FlameIgnite") != null);

            // Find the detectors with EPC installed by the symbol 'HasEpc'.
            detectorsWithEPCinstalled = detectors.Count(symbol => m_HasEpc(symbol));
        }

        /// <summary>
        /// Moves the detectors to the end of the device list, ordered by the value of their
        /// 'Location' symbol ("Position1" ... "Position4"), so that the PageFactory shows their
        /// pages in that order.
        /// </summary>
        [Localizable(false)]
        private void SortTRACE1110DetectorDevices( ref List<ISymbol> deviceList)
        {
            // Just get the detector devices from the device list
            List<ISymbol> detectorDevices = deviceList.FindAll(device => device.Child("DetectorType") != null);

            // Remove the found detectors from the original device list
            deviceList.RemoveAll(detectorDevices.Contains);

            // Get the TRACE1110 detectors at the corresponding locations and if found,
            // add them to the device list.
            ISymbol sdACDet = GetDetectorAtPosition(detectorDevices, "Position1");
            // Only detectors whose Location is Position1 to Position4 are added back, in that
            // order. Detectors without one of these locations are left out of the list entirely.
            if (sdACDet != null)
                deviceList.Add(sdACDet);
            ISymbol stdBDDet = GetDetectorAtPosition(detectorDevices, "Position2");
            if (stdBDDet != null)
                deviceList.Add(stdBDDet);
            ISymbol scdACDet = GetDetectorAtPosition(detectorDevices, "Position3");
            if (scdACDet != null)
                deviceList.Add(scdACDet);
            ISymbol samplerDetector = GetDetectorAtPosition(detectorDevices, "Position4");
            if (samplerDetector != null)
                deviceList.Add(samplerDetector);
        }

        [Localizable(false)]
        private ISymbol GetDetectorAtPosition(IEnumerable<ISymbol> detectorList, string position)
        {
            ISymbol symbol = null;
            // There is no break, so when several detectors share a position, the last one wins. If
            // none matches, the result is null.
            foreach (ISymbol detector in detectorList)
            {
                if (IMEPageFactory.GetDiscreteValueString(detector.Child("Location") as INumericProperty) == position)
                {
                    symbol = detector;
                }
            }

            return symbol;
        }

        /// <summary>
        /// Wwrite the necessary steps for the oven
        /// and the wait for parameter.
        /// </summary>
        /// <param name="editMethod">Active Method session</param>
        /// <param name="device">Actual device.</param>
        /// <param name="page">Actual page.</param>
        [Localizable(false)]
        void CreateWaitForAndOvenFanSymbolsAfterWizardFinished(IEditMethod editMethod, IDevice device, IPage page)
        {            
            INumericProperty ovenFan = device.Child("OvenFan") as INumericProperty;
            INumericProperty waitForInjTempReady = device.Child("WaitForInjTempReady") as INumericProperty;
            INumericProperty waitForDetTempReady = device.Child("WaitForDetTempReady") as INumericProperty;
            INumericProperty waitForInjGasFlowReady = device.Child("WaitForInjGasFlowReady") as INumericProperty;
            INumericProperty waitForDetGasFlowReady = device.Child("WaitForDetGasFlowReady") as INumericProperty;
            INumericProperty waitForAuxTempReady = device.Child("WaitForAuxTempReady") as INumericProperty;
            INumericProperty waitForFlameReady = device.Child("WaitForFlameReady") as INumericProperty;

            ITimeStep startTimeStep = editMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.System, true);
            IPropertyStep symbolStep;

            // insert ovenFan step at start time of method
            symbolStep = editMethod.CreateStep(ovenFan, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = "On";
            // Every step is inserted at index 0, so the steps end up in reverse order of
            // insertion. The finished start time step begins with WaitForInjTempReady, then
            // DetTempReady, InjGasFlowReady, DetGasFlowReady, AuxTempReady and FlameReady, and
            // ends with OvenFan. All of them come before any steps that were already there.
            // Changing the order of these blocks changes that sequence.
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert WaitForFlameReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForFlameReady, page.Component) as IPropertyStep;
            // The Enabled/Disabled choices read the counts that Initialize stored through
            // CountModules. Each wait is switched on only if at least one matching module was
            // counted.
            symbolStep.SymbolValue.BindingValue = (DetectorsWithFlameInstalled >  0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert WaitForAuxHeaterTempReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForAuxTempReady, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = (AuxHeatersInstalled > 0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert WaitForDetGasFlowReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForDetGasFlowReady, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = (DetectorsWithEPCinstalled > 0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert WaitForInjGasFlowReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForInjGasFlowReady, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = (InletsWithEPCinstalled > 0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert Wait for DetTempReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForDetTempReady, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = (DetectorsInstalled > 0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);

            // insert Wait for InjTempReady step at start time of method
            symbolStep = editMethod.CreateStep(waitForInjTempReady, page.Component) as IPropertyStep;
            symbolStep.SymbolValue.BindingValue = (InletsInstalled > 0) ? "Enabled" : "Disabled";
            startTimeStep.SymbolSteps.Insert(0, symbolStep);      
        }

        /// <summary>
        /// Calculate split ratio
        /// </summary>
        /// <param name="splitFlow">Split Flow</param>
        /// <param name="flow">Flow</param>
        /// <returns>Split Ratio</returns>
        private int CalculateSplitRatio(int splitFlow, double flow)
        {
            // Flows below 0.01 give a ratio of 0, which avoids dividing by zero or by a tiny
            // number. The result is truncated, not rounded. For example, split flow 50 and flow
            // 1.2 give 41.67, which becomes 41.
            if (flow >= 0.01)
                return ((int)(splitFlow / flow));
            else
                return (0);
        }

        /// <summary>
        /// Calculate split flow
        /// </summary>
        /// <param name="flow">Flow</param>
        /// <param name="splitRatio">Split Ratio</param>
        /// <returns>Split Flow</returns>
        private int CalculateSplitFlow(double flow, int splitRatio)
        {
            // The result is truncated. For example, flow 1.2 and ratio 41 give 49.2, which becomes
            // 49. Because of truncation, converting a split flow to a ratio and back need not
            // return the starting value (50 becomes 41, which becomes 49).
            return ((int)(flow * splitRatio));
        }


        /// <summary>
        /// Find Split-Flow controls and register callbacks.
        /// </summary>
        /// <param name="panel">Actual page panel.</param>
        [Localizable(false)]
        void FindSplitFlowControls(FlowLayoutPanel panel)
        {
            // Only FlowLayoutPanels directly inside the page panel are searched, one level deep.
            foreach (object tableObject in panel.Controls)
            {
                FlowLayoutPanel table = tableObject as FlowLayoutPanel;
                if (table != null)
                {
                    foreach (Control control in table.Controls)
                    {
                        UncontrolledEditControl uecontrol = control as UncontrolledEditControl;
                        if (uecontrol != null)
                        {
                            // Controls are matched by the label text they display. If a PageLabels
                            // resource for SplitRatio, SplitFlow_Nominal or Flow_Nominal changes,
                            // matching changes with it.
                            if (uecontrol.PropertyNameLabel.Text == GetPageLabel("SplitRatio"))
                            {
                                m_SplitRatioControl = uecontrol;
                                m_SplitRatioControl.Enter += new EventHandler(SplitRatioControlEnter);
                                m_SplitRatioControl.Leave += new EventHandler(SplitRatioControlLeave);
                                m_SplitRatioControl.PropertyValueTextBox.TextChanged += new EventHandler(SplitRatioControlTextChanged);
                            }
                        }

                        SimpleNumericPropertyControl sncontrol = control as SimpleNumericPropertyControl;
                        if (sncontrol != null)
                        {
                            if (sncontrol.PropertyNameLabel.Text == GetPageLabel("SplitFlow_Nominal"))
                            {
                                m_SplitFlow = sncontrol;
                                m_SplitFlow.Enter += new EventHandler(SplitFlowEnter);
                                m_SplitFlow.Leave += new EventHandler(SplitFlowLeave);
                                m_SplitFlow.PropertyValueTextBox.TextChanged += new EventHandler(SplitFlowTextChanged);
                            }

                            if (sncontrol.PropertyNameLabel.Text == GetPageLabel("Flow_Nominal"))
                            {
                                m_Flow = sncontrol;
                                m_Flow.Enter += new EventHandler(FlowEnter);
                                m_Flow.Leave += new EventHandler(FlowLeave);
                                m_Flow.PropertyValueTextBox.TextChanged += new EventHandler(FlowTextChanged);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert string to int
        /// </summary>
        /// <param name="value">string as argument</param>
        /// <returns>int as result</returns>
        private int ConvertStringToInt(string value)
        {
            int result = 0;

            // Failed parsing leaves 0. NumberStyles.Number accepts group separators and a decimal
            // point, but only a zero fraction is accepted. "12.0" parses to 12, while "12.5" fails
            // and gives 0.
            int.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out result);

            return result;
        }

        /// <summary>
        /// Convert string to double
        /// </summary>
        /// <param name="value">string as argument</param>
        /// <returns>double as result</returns>
        private double ConvertStringToDouble(string value)
        {
            double result = 0;

            // Empty or unparsable text gives 0. A flow of 0 then makes CalculateSplitRatio return
            // 0.
            double.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out result);

            return result;
        }

        #region Event Handler

        void SplitFlowEnter(object sender, EventArgs e)
        {
            m_SplitFlowGotFocus = true;
        }

        void SplitFlowLeave(object sender, EventArgs e)
        {
            m_SplitFlowGotFocus = false;

            if (m_SplitFlowChanged)
            {
                // This handler writes to the split ratio box while that box does not have focus.
                // Because of that, SplitRatioControlTextChanged does not mark it as changed, and
                // no recalculation runs back the other way.
                m_SplitRatioControl.PropertyValueTextBox.Text = CalculateSplitRatio(ConvertStringToInt(m_SplitFlow.PropertyValueTextBox.Text), ConvertStringToDouble(m_Flow.PropertyValueTextBox.Text)).ToString(System.Globalization.CultureInfo.CurrentCulture);

                m_SplitFlowChanged = false;
            }
        }

        void SplitFlowTextChanged(object sender, EventArgs e)
        {
            // A change counts only while the control has focus. Text written by the other Leave
            // handlers or by OnPageEnter is ignored, so the split flow, flow and split ratio boxes
            // never start updating each other in a loop.
            if (m_SplitFlowGotFocus)
            {
                m_SplitFlowChanged = true;
            }
        }

        void FlowEnter(object sender, EventArgs e)
        {
            m_FlowGotFocus = true;
        }

        void FlowLeave(object sender, EventArgs e)
        {
            m_FlowGotFocus = false;

            if (m_FlowChanged)
            {
                // Entering flow can happen before the split controls are found, so both are
                // checked before writing.
                if ((m_SplitRatioControl != null) && (m_SplitFlow != null))
                {
                    m_SplitRatioControl.PropertyValueTextBox.Text = CalculateSplitRatio(ConvertStringToInt(m_SplitFlow.PropertyValueTextBox.Text), ConvertStringToDouble(m_Flow.PropertyValueTextBox.Text)).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }

                m_FlowChanged = false;
            }
        }

        void FlowTextChanged(object sender, EventArgs e)
        {
            if (m_FlowGotFocus)
            {
                m_FlowChanged = true;
            }
        }

        void SplitRatioControlEnter(object sender, EventArgs e)
        {
            m_SplitRatioGotFocus = true;
        }

        void SplitRatioControlLeave(object sender, EventArgs e)
        {
            m_SplitRatioGotFocus = false;

            if (m_SplitRatioChanged)
            {
                m_SplitFlow.PropertyValueTextBox.Text = CalculateSplitFlow(ConvertStringToDouble(m_Flow.PropertyValueTextBox.Text), ConvertStringToInt(m_SplitRatioControl.PropertyValueTextBox.Text)).ToString(System.Globalization.CultureInfo.CurrentCulture);

                m_SplitRatioChanged = false;
            }
        }

        void SplitRatioControlTextChanged(object sender, EventArgs e)
        {
            if (m_SplitRatioGotFocus)
            {
                m_SplitRatioChanged = true;
            }
        }
        #endregion

        #region IIMEPageFactoryHelper Members

        /// <summary>
        /// Gets the Help topic Id based on the modules symbols.
        /// </summary>
        /// <param name="device">A Device.</param>
        /// <param name="pageType">Name of the actual page.</param>
        /// <returns>The Id of the Help topic.</returns>
        [Localizable(false)]
        public int GetHelpTopicIdForDevice(IDevice device, string pageType)
        {
            // The checks run in sequence and each can overwrite the last. A symbol with State gets
            // TimedEvents, ahead of HeaterType, then DetectorType, then InletType. ColumnOven is
            // the fallback.
            HelpTopicId hti = HelpTopicId.ColumnOven;

            if (device.Child("OvenFan") != null)
            {
                hti = HelpTopicId.ColumnOven;
            }
            if (device.Child("InletType") != null)
            {
                hti = HelpTopicId.Inlets;

                if (pageType == "PropertyPage")
                {
                    switch (IMEPageFactory.GetDiscreteValueString(device.Child("InletType") as INumericProperty))
                    {
                        // An unrecognised inlet type, and any page type other than the three
                        // handled here, keeps the general Inlets topic.
                        case "Packed": hti = HelpTopicId.Inlets; break;
                        case "Capillary": hti = HelpTopicId.InletCapillary; break;
                        case "PTV": hti = HelpTopicId.InletPTV; break;
                        case "ValveOven": hti = HelpTopicId.InletValveOven; break;
                        default: break;
                    }
                }
                else if (pageType == "TemperatureRampPage")
                {
                    // Ramp pages map to the PTV topics no matter which inlet type is installed.
                    hti = HelpTopicId.InletPTVTemperatureRamp;
                }
                else if (pageType == "PressureRampPage")
                {
                    hti = HelpTopicId.InletPTVPressureRamp;
                }
            }
            if (device.Child("DetectorType") != null)
            {
                hti = HelpTopicId.DetectorGeneral;
            }
            if (device.Child("HeaterType") != null)
            {
                hti = HelpTopicId.AuxHeaters;
            }
            if (device.Child("State") != null)
            {
                hti = HelpTopicId.TimedEvents;
            }

            return ((int)hti);
        }

        /// <summary>
        /// Gets the symbols sorted for the Editor IDs as on the instrument.
        /// </summary>
        /// <param name="deviceList">Available Device symbols.</param>
        public void SortDeviceList(ref List<ISymbol> deviceList)
        {
            SortTRACE1110DetectorDevices(ref deviceList);
        }

        /// <summary>
        /// Gets the editor description xml.
        /// </summary>
        /// <returns>The editor description as Stream.</returns>
        public Stream GetEditorDescriptionXml()
        {
            Type type = GetType();
            // The resource name must be the type's namespace followed by the file name.
            // GetManifestResourceStream returns null if no such resource is embedded.
            return type.Assembly.GetManifestResourceStream(type.Namespace + ".TRACE1110EditorPlugin.xml");
        }

        /// <summary>
        /// Calls from WizardFinished in IMEPageFactory. Does module specific stuff.
        /// </summary>
        /// <param name="editMethod">The open/new Method.</param>
        /// <param name="device">The actual device.</param>
        /// <param name="page">The actual page.</param>
        /// <param name="masterPage">A master page.</param>
        [Localizable(false)]
        public void OnWizardFinished(IEditMethod editMethod, IDevice device, IPage page, bool masterPage)
        {
            // Start steps are written only once per wizard run. This happens only for the oven
            // device, on the master page, and while a device view session is open.
            if (device.Child("OvenFan") != null && editMethod.IsDeviceViewSessionOpen && masterPage)
            {
                CreateWaitForAndOvenFanSymbolsAfterWizardFinished(editMethod, device, page);
            }
        }

        /// <summary>
        /// Calls as OnPageEnter as seen from the UI.
        /// SplitRatio in group Split gets calculated from SplitFlow and Flow.
        /// </summary>
        /// <param name="panel">The available page panel.</param>
        /// <param name="moduleType">The actual ModuleType.</param>
        /// <param name="masterPage">A master page.</param>
        public void OnPageEnter(FlowLayoutPanel panel, IMEPageFactory.ModuleTypes moduleType, bool masterPage)
        {
            if ((moduleType == IMEPageFactory.ModuleTypes.GasChromatograph) && masterPage)
            {
                FindSplitFlowControls(panel);

                if (m_SplitRatioControl != null)
                {
                    // The ratio is recomputed on entry so that the shown value matches the stored
                    // split flow and flow before the user edits anything.
                    m_SplitRatioControl.PropertyValueTextBox.Text = CalculateSplitRatio(ConvertStringToInt(m_SplitFlow.PropertyValueTextBox.Text), ConvertStringToDouble(m_Flow.PropertyValueTextBox.Text)).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Number of inlets installed as seen from the PageFactory. This function gets called for creating the needed pages.
        /// </summary>
        /// <returns>The actual inlets installed.</returns>
        public int NumberOfInletsInstalled()
        {
            return InletsInstalled;
        }

        /// <summary>
        /// Number of detectors installed as seen from the PageFactory. This function gets called for creating the needed pages.
        /// </summary>
        /// <returns>The actual detectors installed.</returns>
        public int NumberOfDetectorsInstalled()
        {
            return DetectorsInstalled;
        }

        /// <summary>
        /// Number of aux heaters installed as seen from the PageFactory. This function gets called for creating the needed pages.
        /// </summary>
        /// <returns>The actual aux heaters installed.</returns>
        public int NumberOfAuxHeatersInstalled()
        {
            return AuxHeatersInstalled;
        }

        /// <summary>
        /// Number of timed events installed as seen from the PageFactory. This function gets called for creating the needed pages.
        /// </summary>
        /// <returns>The actual timed events installed.</returns>
        public int NumberOfTimedEventsInstalled()
        {
            return TimedEventsInstalled;
        }

        /// <summary>
        /// Gets the page label as seen from the PageFactory. This function gets called for many page relevant labels and groups.
        /// </summary>
        /// <param name="itemName">Name of the page item.</param>
        /// <returns>The page label.</returns>
        public string GetPageLabel(string itemName)
        {
            // ResourceManager.GetString returns null for an unknown name. That null would then
            // match no control label in FindSplitFlowControls.
            return Properties.PageLabels.ResourceManager.GetString(itemName);
        }

        /// <summary>
        /// Gets the resource strings as seen from the PageFactory. This function gets called for many page relevant labels and groups.
        /// </summary>
        /// <param name="itemName">Name of the page item.</param>
        /// <returns>The string to use.</returns>
        public string GetResourceString(string itemName)
        {
            return Properties.Resources.ResourceManager.GetString(itemName);
        }

        /// <summary>
        /// Gets the resource icon as seen from the PageFactory. This function gets called for many page relevant labels and groups.
        /// </summary>
        /// <param name="itemName">Name of the page item.</param>
        /// <returns>The icon to use.</returns>
        public Icon GetIcon(string itemName)
        {
            // A missing resource gives null. A resource that is not an Icon throws
            // InvalidCastException.
            return (Icon)Properties.Resources.ResourceManager.GetObject(itemName);
        }
        #endregion
    }
}
