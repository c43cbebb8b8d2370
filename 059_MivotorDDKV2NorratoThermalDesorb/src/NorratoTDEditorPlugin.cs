/*
 * Adds thermal desorber behaviour to an instrument method editor on top of a shared page factory.
 * The constructor sets up process-wide settings and subscribes to page enter, page leave and
 * button events, and Initialize then builds the pages for the device. While a page is shown, each
 * trap-in-line checkbox is paired with its split checkbox so that at least one of the two stays
 * selected. A button opens a split ratio calculator seeded from the page, and any flows it changes
 * are written back into the page's controls. The remaining members give the page factory help
 * topics, labels, resources and device order.
 */
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls.IMEPageFactory;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.Help;
using Norrato.TOFDS;
using GlobalObject = Norrato.TOFDS.GlobalObject;
using Norrato.TOFDS.Instrument.BonanzaTD;
using Norrato.TOFDS.TracerUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Mivotor.DDK.V2.Norrato.ThermalDesorber.EditorPlugIn
{
    [DriverID(driverID)]
    public class NorratoTDEditorPlugin : IInitEditorPlugIn, IIMEPageFactoryHelper
    {
        /// <summary>
        /// Also used by the DriverID attribute above, which ties this plug-in to that driver
        /// identifier.
        /// </summary>
        const string driverID = "Norrato.ThermalDesorber";

        private IDevice m_GcSystem;
        /// <summary>
        /// Stays null if Initialize returned early because the symbol was not an IDevice; the
        /// checkbox handler reads its Mode.
        /// </summary>
        private IEditMethod m_EditMethod;
        /// <summary>
        /// Created once in the constructor with this object as its helper, so its events and
        /// callbacks all come back to this instance.
        /// </summary>
        private IMEPageFactory PageFactory { get; set; }

        #region -- AttachChildren --
        /// <summary>
        /// Groups the trap-in-line and split checkbox controls of one phase (prepurge, desorb 1,
        /// desorb 2 or flush) with the page panel that holds them.
        /// </summary>
        private class TrapAndSplitPair
        {
            public ControlledPropertyControl TrapControl { get; set; }
            public ControlledPropertyControl SplitControl { get; set; }
            public FlowLayoutPanel Panel { get; set; }
            /// <summary>
            /// True only while the pair's page is shown; page leave clears it so check changes on a
            /// hidden page are ignored.
            /// </summary>
            public bool HandleEvent { get; set;  }
        }

        /// <summary>
        /// Keeps pairs across page visits, so a panel's controls are hooked only on its first
        /// visit.
        /// </summary>
        private readonly List<TrapAndSplitPair> m_AttachedTrapAndSplits = new List<TrapAndSplitPair>();
        #endregion

        /// <summary>
        /// Names of the button, property controls and method mode values that the page factory and
        /// symbols use; they must match those names exactly or the lookups find nothing.
        /// </summary>
        const string SpliRatioCalculatorButton = "SpliRatioCalculatorButton";
        const string TrapDesorbFlow1 = "TrapDesorbFlow1";
        const string DesorbSplitFlow1 = "DesorbSplitFlow1";
        const string TubeDesorb2 = "TubeDesorb2";
        const string TrapDesorbFlow2 = "TrapDesorbFlow2";
        const string DesorbSplitFlow2 = "DesorbSplitFlow2";
        const string TrapDesorbFlow = "TrapDesorbFlow";
        const string MethMode = "MethMode";
        const string TwoThreeStageDesorb = "23StageDesorb";
        const string PrepurgeTrapInLine = "PrepurgeTrapInLine";
        const string PrepurgeSplit = "PrepurgeSplit";
        const string TrapInLineDesorb1 = "TrapInLineDesorb1";
        const string DesorbSplit1 = "DesorbSplit1";
        const string TrapInLineDesorb2 = "TrapInLineDesorb2";
        const string DesorbSplit2 = "DesorbSplit2";
        const string FlushTrapInLine = "FlushTrapInLine";
        const string FlushSplit = "FlushSplit";

        public NorratoTDEditorPlugin()
        {
            // Setting the variable here applies to the whole process and to anything it loads
            // after this point.
            System.Environment.SetEnvironmentVariable("KMP_DUPLICATE_LIB_OK", "TRUE");

            Tracer.Initialize(Preferences.AppSubKeyName, Preferences.AppDataPath(""), false, true, GlobalObject.Localization.LocalizeMsgBox);

            // Handlers are attached before Initialize creates any pages, so enter, leave and
            // button events are seen from the first page on.
            PageFactory = new IMEPageFactory(this);
            PageFactory.PageEnter += OnPageEnter;
            PageFactory.PageLeave += OnPageLeave;
            PageFactory.ButtonClick += OnButtonClick;
        }

        private void OnButtonClick(IMEPageFactoryButtonEventArgs args)
        {
            switch (args.ButtonName)
            {
                case SpliRatioCalculatorButton:
                    ShowSplitRatioCalculator(args.Panel);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Reads the current mode and flows from the page, builds one phase of three flows per
        /// desorb stage, and shows the calculator modally.
        /// </summary>
        private void ShowSplitRatioCalculator(Control owner)
        {
            // Only the first value of the mode control is used; if the mode cannot be read, no
            // dialog appears.
            string[] selmodes = PageFactory.FindValue(owner, MethMode);
            if (selmodes != null && selmodes.Length > 0)
            {
                string selmode = selmodes[0];
                var allphases = new List<KeyValuePair<string, SplitRatioCalculator.RatioVariable[]>>();
                // In 2/3 stage mode, flows start from the page values, falling back to 50.0 for
                // tube flows and 20.0 for the trap flow when a value is missing or unreadable.
                if (selmode == TwoThreeStageDesorb)    // 2/3 stage desorb
                {
                    double dTrapDesorbFlow1 = GetControlValueAsDouble(owner, TrapDesorbFlow1, 50.0);
                    double dDesorbSplitFlow1 = GetControlValueAsDouble(owner, DesorbSplitFlow1, 50.0);
                    // The second tube phase is offered only when this control reports the value
                    // "True"; the same trap split flow is shared by both phases.
                    string[] secondtube = PageFactory.FindValue(owner, TubeDesorb2);
                    double dTrapDesorbFlow2 = GetControlValueAsDouble(owner, TrapDesorbFlow2, 50.0);
                    double dDesorbSplitFlow2 = GetControlValueAsDouble(owner, DesorbSplitFlow2, 50.0);
                    double dTrapDesorbFlow = GetControlValueAsDouble(owner, TrapDesorbFlow, 20.0);
                    var flows1 = new SplitRatioCalculator.RatioVariable[] {
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeTrap1, TrapDesorbFlow1, dTrapDesorbFlow1, true, SplitRatioCalculator.FieldTypes.DesorbFlow),
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeSplit1, DesorbSplitFlow1, dDesorbSplitFlow1, true, SplitRatioCalculator.FieldTypes.InletSplit),
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TrapSplit, TrapDesorbFlow, dTrapDesorbFlow, true, SplitRatioCalculator.FieldTypes.OutletSplit)
                    };
                    allphases.Add(new KeyValuePair<string, SplitRatioCalculator.RatioVariable[]>(Properties.Resources.TDFlow1, flows1));
                    if (secondtube != null && secondtube.Length > 0 && secondtube.Contains("True"))
                    {
                        var flows2 = new SplitRatioCalculator.RatioVariable[] {
                            new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeTrap2, TrapDesorbFlow2, dTrapDesorbFlow2, true, SplitRatioCalculator.FieldTypes.DesorbFlow),
                            new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeSplit2, DesorbSplitFlow2, dDesorbSplitFlow2, true, SplitRatioCalculator.FieldTypes.InletSplit),
                            new SplitRatioCalculator.RatioVariable(Properties.Resources.TrapSplit, TrapDesorbFlow, dTrapDesorbFlow, true, SplitRatioCalculator.FieldTypes.OutletSplit)
                        };
                        allphases.Add(new KeyValuePair<string, SplitRatioCalculator.RatioVariable[]>(Properties.Resources.TDFlow2, flows2));
                    }
                }
                else
                {
                    // Any other mode seeds the three flows with 1.0 instead of page values, but
                    // the property names are the same as in phase 1, so edits still go to those
                    // controls.
                    var flows = new SplitRatioCalculator.RatioVariable[] {
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeTrap, TrapDesorbFlow1, 1.0, true, SplitRatioCalculator.FieldTypes.DesorbFlow),
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TubeSplit, DesorbSplitFlow1, 1.0, true, SplitRatioCalculator.FieldTypes.InletSplit),
                        new SplitRatioCalculator.RatioVariable(Properties.Resources.TrapSplit, TrapDesorbFlow, 1.0, true, SplitRatioCalculator.FieldTypes.OutletSplit)
                    };
                    allphases.Add(new KeyValuePair<string, SplitRatioCalculator.RatioVariable[]>(Properties.Resources.TDFlows, flows));
                }
                SplitRatioCalculator src = new SplitRatioCalculator(allphases, false, 5, null, false);
                // the flows changed in the calculator go into the page's controls, and so into the method
                var seeded = allphases.SelectMany(phase => phase.Value).ToDictionary(flow => flow, flow => flow.Value);
                // On OK, only flows whose value differs from the seeded one are written. For
                // example, if the trap flow went from 20 to 25, every AdvancedPropertyControl
                // named TrapDesorbFlow gets the text "25" in invariant format.
                if (src.ShowDialog(owner) == DialogResult.OK)
                {
                    foreach (var flow in src.Phases.SelectMany(phase => phase.Value).Where(flow => flow.Value != seeded[flow]))
                        foreach (var control in FindAllControls(owner, c => c.Name == flow.PropertyName).OfType<AdvancedPropertyControl>())
                            control.ValueControl.Text = flow.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Returns the parsed value only when the page reports exactly one string and it parses as
        /// a double in the current culture, e.g. "35.5" gives 35.5; null, two entries or "abc" give
        /// defaultValue.
        /// </summary>
        private double GetControlValueAsDouble(Control owner, string name, double defaultValue)
        {
            double dvalue = defaultValue;
            string[] svalue = PageFactory.FindValue(owner, name);
            if (svalue != null && svalue.Length == 1 && Double.TryParse(svalue[0], out double value))
                dvalue = value;
            return dvalue;
        }
        private void OnPageLeave(IMEPageFactoryEventArgs args)
        {
            this.DetatchFromControls(args.Panel);
        }
        private void OnPageEnter(IMEPageFactoryEventArgs args)
        {
            this.AttachToControls(args.Panel);
        }

        #region -- IEditorPlugIn Members --

        /// <summary>
        /// If the symbol is not an IDevice, no pages are created and m_EditMethod stays null.
        /// </summary>
        public void Initialize(IEditorPlugIn plugIn)
        {
            m_GcSystem = plugIn.Symbol as IDevice;
            if (m_GcSystem == null)
                return;

            PageFactory.CreatePages(plugIn);
            // Takes the edit method of the first device model, so at least one model must exist.
            m_EditMethod = plugIn.DeviceModels.ElementAt(0).Component.EditMethod;
        }

        #endregion

        #region -- Finders --

        /// <summary>
        /// Searches depth first. The parent itself is never tested, and children of a matching
        /// control are still searched, so nested matches are all returned.
        /// </summary>
        public static List<Control> FindAllControls(Control parent, Func<Control, bool> predicate)
        {
            List<Control> found = new List<Control>();
            foreach (Control c in parent.Controls)
            {
                if (predicate(c))
                {
                    found.Add(c);
                }
                found.AddRange(FindAllControls(c, predicate));
            }
            return found;
        }
        #endregion

        #region -- Event handling --
        /// <summary>
        /// Only disables the pairs; their handlers stay attached and are turned back on by
        /// AttachToControls.
        /// </summary>
        private void DetatchFromControls(FlowLayoutPanel panel)
        {
            foreach (var pair in m_AttachedTrapAndSplits.Where(p => p.Panel == panel))
            {
                pair.HandleEvent = false;
            }
        }

        /// <summary>
        /// On the first visit to a panel it finds the eight checkbox controls by symbol name and
        /// builds four pairs. On every visit it turns event handling on for that panel's pairs.
        /// </summary>
        private void AttachToControls(FlowLayoutPanel panel)
        {
            // A panel already recorded is not scanned again, so handlers are not added twice on
            // later visits.
            if (m_AttachedTrapAndSplits.All(pair => pair.Panel != panel))
            {
                var prepurge = new TrapAndSplitPair { Panel = panel };
                var desorb1 = new TrapAndSplitPair { Panel = panel };
                var desorb2 = new TrapAndSplitPair { Panel = panel };
                var flush = new TrapAndSplitPair { Panel = panel };

                foreach (var control in FindAllControls(panel, c => c is ControlledPropertyControl))
                {
                    ControlledPropertyControl cpc = control as ControlledPropertyControl;
                    if (cpc == null)
                        continue;

                    switch (cpc.EditorComponent.Symbol.Name)
                    {
                        case PrepurgeTrapInLine:
                            prepurge.TrapControl = cpc;
                            break;
                        case PrepurgeSplit:
                            prepurge.SplitControl = cpc;
                            break;
                        case TrapInLineDesorb1:
                            desorb1.TrapControl = cpc;
                            break;
                        case DesorbSplit1:
                            desorb1.SplitControl = cpc;
                            break;
                        case TrapInLineDesorb2:
                            desorb2.TrapControl = cpc;
                            break;
                        case DesorbSplit2:
                            desorb2.SplitControl = cpc;
                            break;
                        case FlushTrapInLine:
                            flush.TrapControl = cpc;
                            break;
                        case FlushSplit:
                            flush.SplitControl = cpc;
                            break;
                        default:
                            break;
                    }
                }

                // Attach to the events
                foreach (var pair in new[] { prepurge, desorb1, desorb2, flush })
                {
                    // A pair is skipped if the page lacks either control, or if either control
                    // already belongs to an attached pair, e.g. a mode page showing only the
                    // prepurge checkboxes yields one pair.
                    if (pair.TrapControl == null || pair.SplitControl == null ||
                        m_AttachedTrapAndSplits.Any(ts => ts.TrapControl == pair.TrapControl ||
                                                          ts.SplitControl == pair.SplitControl))
                    {
                        continue;
                    }

                    pair.TrapControl.AttachToCheckChanged(OnTrapOrSplitCheckChanged);
                    pair.SplitControl.AttachToCheckChanged(OnTrapOrSplitCheckChanged);

                    m_AttachedTrapAndSplits.Add(pair);
                }
            }

            // Runs on every visit, including the first, so pairs added above start enabled.
            foreach (var pair in m_AttachedTrapAndSplits.Where(p => p.Panel == panel))
            {
                pair.HandleEvent = true;
            }
        }

        /// <summary>
        /// When both checkboxes of a pair become unchecked, it re-selects the one just cleared and
        /// tells the user that one of the two must be selected.
        /// </summary>
        private void OnTrapOrSplitCheckChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;
            // The sender can be an inner control, so the code climbs parents until it reaches the
            // owning ControlledPropertyControl.
            while (control != null && !(control is ControlledPropertyControl))
                control = control.Parent;

            ControlledPropertyControl changedControl = control as ControlledPropertyControl;
            if (changedControl != null)
            {
                // Find the pair
                TrapAndSplitPair changedPair = m_AttachedTrapAndSplits.SingleOrDefault(ts => ts.TrapControl == changedControl || ts.SplitControl == changedControl);
                if (changedPair != null && changedPair.HandleEvent)
                {
                    // Only clearing a box matters; checking one or setting it indeterminate can
                    // never leave both unchecked.
                    if (changedControl.CheckState == CheckState.Unchecked)
                    {
                        if ((changedControl == changedPair.TrapControl &&
                             changedPair.SplitControl.CheckState == CheckState.Unchecked) ||
                            (changedControl == changedPair.SplitControl &&
                             changedPair.TrapControl.CheckState == CheckState.Unchecked))
                        {
                            // Setting the state again raises this handler, but the new state is
                            // not Unchecked, so nothing runs a second time. In Edit mode the box
                            // becomes Indeterminate, otherwise Checked.
                            Control[] check = changedControl.Controls.Find("checkBoPropCtrl", true);
                            if (check.Length == 1 && check[0] is CheckBox)
                            {
                                ((CheckBox)check[0]).CheckState = m_EditMethod.Mode == EditMode.Edit ? CheckState.Indeterminate : CheckState.Checked;
                            }

                            // The page labels have "&" removed so that access-key markers do not
                            // appear in the message text.
                            MessageBox.Show(string.Format(Properties.Resources.OneMustBeSelected,
                                                          GetPageLabel(changedPair.TrapControl.EditorComponent.Symbol.Name).Replace("&", string.Empty),
                                                          GetPageLabel(changedPair.SplitControl.EditorComponent.Symbol.Name).Replace("&", string.Empty)),
                                            Properties.Resources.Chromeleon,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand);
                        }
                    }
                }
            }
        }
        #endregion

        [Localizable(false)]
        public int GetHelpTopicIdForDevice(IDevice device, string pageType)
        {
            HelpTopicId helpTopicId = HelpTopicId.TDHelpID;
            // Pages of this type get the "with additional purge" topic where the mode has one;
            // modes such as AddISOnly or LeakTest use one topic for all page types.
            bool MethModeAdditional = pageType == "PropertyPageMethodModeAdditional";
            // With no _MethodMode child, or with a value not listed below, the general TD help
            // topic is returned.
            IStringProperty methodMode = device.Child("_MethodMode") as IStringProperty;

            if (methodMode != null)
            {
                switch (methodMode.Value)
                {
                    case TwoThreeStageDesorb:      // 2/3 stage desorb
                    case "Unity23StageDesorb":
                    case "Ultra23StageDesorption":
                        helpTopicId = MethModeAdditional ? HelpTopicId.TD23StagewithAdditionalPurgeHelpID : HelpTopicId.TD23StageDesorbHelpID;
                        break;
                    case "UnityTrapHeat":          // Trap heat
                    case "TrapHeat":
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDTrapHeatwithAdditionalPurgeHelpID : HelpTopicId.TDTrapHeatHelpID;
                        break;
                    case "UnityTubeConditioning":  // Tube condition
                    case "TubeCondition":
                    case "TubeConditioning":
                    case "UltraTubeConditioning":
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDTubeConditioningwithAdditionalPurgeHelpID : HelpTopicId.TDTubeConditioningHelpID;
                        break;
                    case "AddISOnly":              // AddIS only
                    case "UltraAddISOnly":
                        helpTopicId = HelpTopicId.TDAddISonlyHelpID;
                        break;
                    case "UnityDirectMode":        // Direct mode
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDDirectModewithAdditionalPurgeHelpID : HelpTopicId.TDDirectModeHelpID;
                        break;
                    case "OnlineSampling":         // Online sampling
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDOnlineSamplingwithAdditionalPurgeHelpID : HelpTopicId.TDOnlineSamplingHelpID;
                        break;
                    case "LoopSampling":           // Loop sampling
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDLoopSamplingwithAdditionalPurgeHelpID : HelpTopicId.TDLoopSamplingHelpID;
                        break;
                    case "MFCSampling":            // MFC sampling
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDMFCSamplingwithAdditionalPurgeHelpID : HelpTopicId.TDMFCSamplingHelpID;
                        break;
                    case "LeakTest":               // Leak test
                        helpTopicId = HelpTopicId.TDLeakTestHelpID;
                        break;
                    case "LineFlush":              // Line flush
                        helpTopicId = HelpTopicId.TDLineFlushHelpID;
                        break;
                    case "SystemDiagnostics":      // System diagnostics
                        helpTopicId = HelpTopicId.TDSystemDiagnosticsHelpID;
                        break;
                    case "TAGUpdate":              // TAG update
                        helpTopicId = HelpTopicId.TDTAGUpdateHelpID;
                        break;
                    case "DirectTubeDesorption":   // Direct tube desorption
                        helpTopicId = MethModeAdditional ? HelpTopicId.TDDirectTubeDesorptionwithAdditionalPurgeHelpID : HelpTopicId.TDDirectTubeDesorptionHelpID;
                        break;
                    default:
                        break;
                }
            }

            return (int)helpTopicId;
        }

        /// <summary>
        /// Moves the first device that has an "Inject" child to the front and keeps the others in
        /// order, e.g. [A, B(Inject), C] becomes [B, A, C]; with no such device the list is
        /// unchanged.
        /// </summary>
        public void SortDeviceList(ref List<ISymbol> deviceList)
        {
            ISymbol injectValve = deviceList.Find(dev => dev.Child("Inject") != null);
            if (injectValve == null)
                return;
            deviceList.Remove(injectValve);
            deviceList.Insert(0, injectValve);
        }

        public System.IO.Stream GetEditorDescriptionXml()
        {
            var type = this.GetType();
            // The resource name is built from the runtime type's namespace;
            // GetManifestResourceStream returns null if no resource has that name.
            return type.Assembly.GetManifestResourceStream(type.Namespace + ".EditorPlugin.xml");
        }

        /// <summary>
        /// No work is needed after the wizard or on page entry here; page handling goes through the
        /// factory's PageEnter event instead.
        /// </summary>
        public void OnWizardFinished(IEditMethod editMethod, IDevice device, IPage page, bool masterPage)
        {
        }

        public void OnPageEnter(FlowLayoutPanel panel, IMEPageFactory.ModuleTypes moduleType, bool masterPage)
        {
        }

        /// <summary>
        /// These counts are all zero for this device, so the factory adds no inlet, detector, aux
        /// heater or timed event pages.
        /// </summary>
        public int NumberOfInletsInstalled()
        {
            return 0;
        }

        public int NumberOfDetectorsInstalled()
        {
            return 0;
        }

        public int NumberOfAuxHeatersInstalled()
        {
            return 0;
        }

        public int NumberOfTimedEventsInstalled()
        {
            return 0;
        }

        /// <summary>
        /// ResourceManager returns null for a name that has no label, and the checkbox message
        /// calls Replace on this result.
        /// </summary>
        public string GetPageLabel(string itemName)
        {
            return Properties.PageLabels.ResourceManager.GetString(itemName);
        }

        public string GetResourceString(string itemName)
        {
            return Properties.Resources.ResourceManager.GetString(itemName);
        }

        /// <summary>
        /// The resource object is cast to Icon, so a resource of another type with this name throws
        /// an InvalidCastException.
        /// </summary>
        public Icon GetIcon(string itemName)
        {
            return (System.Drawing.Icon)Properties.Resources.ResourceManager.GetObject(itemName);
        }
    }
}
