/*
 * Edits one optional wash-solvent property of a device as a step in an instrument method. The
 * constructor stores the wash sets and device and builds extra property controls into the flow
 * panel. Initialize must be called next: it hooks the page's enter and validation events and binds
 * the combo box to the wash-set list. Page enter loads the method's existing wash step into the
 * combo box and text box, and a selection change resolves the matching numeric device property.
 * Each text change re-parses the value, and validation writes the text back into the method,
 * replacing or removing the step when the selection changed. GetWashSetFromMethod is the shared
 * lookup that ties method steps to wash sets by property name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.DDK.V2.GalnoTro.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    public partial class SamplerWashControl : UserControl
    {
        /// <summary>
        /// Numeric device property of the current selection, used by validation to create a new
        /// step; choosing a NotUsed wash set returns early, so the previous value stays.
        /// </summary>
        private INumericProperty m_Property = null;
        /// <summary>
        /// Value type of m_Property, used for parsing and formatting; while null, text changes are
        /// not checked and start mode shows a culture-formatted zero.
        /// </summary>
        private ITypeNumeric m_TypeNumeric = null;
        private readonly IList<PropDef> m_AdditionalProperties;
        /// <summary>
        /// Holds the caller's list itself, so the None entry that Initialize adds in template edit
        /// mode also appears in the caller's list.
        /// </summary>
        private readonly List<WashSet> m_WashSetList;
        private IEditMethod m_EditMethod;
        private readonly IDevice m_Device;
        private IPage m_Page = null;
        private readonly FormatInfo m_FormatInfo;

        /// <summary>
        /// Leaves the wash-set list and device null, so Initialize returns at once and no extra
        /// controls are built.
        /// </summary>
        public SamplerWashControl()
        {
            InitializeComponent();
        }

        internal SamplerWashControl(List<WashSet> wSet, IList<PropDef> propertiesToDisplay, IDevice dev, string headline)
        {
            InitializeComponent();
            this.m_WashSetList = wSet;
            this.m_AdditionalProperties = propertiesToDisplay;
            this.m_Device = dev;
            this.m_FormatInfo = new FormatInfo(); // Current Thread Culture

            if (!string.IsNullOrEmpty(headline))
                this.sepLine_SampleWash.Text = headline;

            // Runs after the fields are set because it reads m_AdditionalProperties and m_Device.
            CreateControls();            
        }

        /// <summary>
        /// Creates one control per PropDef by its control class, using PropName both as the device
        /// property and as the As2000Labels resource key; an unmatched class gives null and is
        /// skipped, and a null list adds nothing and skips alignment.
        /// </summary>
        private void CreateControls()
        {
            if (m_AdditionalProperties != null)
            {
                foreach (PropDef elem in m_AdditionalProperties)
                {
                    Control externalControl = null;
                    switch (elem.PropClass)
                    {
                        case PropertyControlClass.SimpleEdit:
                            externalControl = AdvancedControlFactory.CreateSimpleNumericPropertyControl(m_Device, elem.PropName, GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, elem.PropName));
                            break;
                        case PropertyControlClass.CheckBox:
                            externalControl = AdvancedControlFactory.CreateControlledPropertyControl(m_Device, elem.PropName, GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, elem.PropName));
                            break;
                        case PropertyControlClass.LegalValues:
                            externalControl = AdvancedControlFactory.CreateLegalValuesPropertyControl(m_Device, elem.PropName, GalnoTroUtils.GetResourceString(As2000Labels.ResourceManager, elem.PropName));
                            break;
                        default:
                            break;
                    }
                    if (externalControl != null)
                        m_FlowLayPan.Controls.Add(externalControl);
                }
                // Alignment runs once after all controls are added, so labels line up across the
                // whole panel.
                var layoutManager = new AdvancedControlsLayoutManager();
                layoutManager.AlignControlsAccordingToLabels(m_FlowLayPan);
            }
        }

        private void coboSolventNames_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.coboSolventNames.SelectedItem != null)
            {
                var selWashSet = this.coboSolventNames.SelectedItem as WashSet;
                // NotUsed only disables the text box; m_Property and m_TypeNumeric keep their
                // previous values.
                if (selWashSet != null && selWashSet.Usage == WashSetUsage.NotUsed)
                {
                    this.propertyValue.Enabled = false;
                    return;
                }
                if (selWashSet != null && !string.IsNullOrEmpty(selWashSet.PropName))
                {
                    this.propertyValue.Enabled = true;
                    // If the child is missing or not numeric, m_Property becomes null: the box
                    // stays enabled, but the label, range and type are not updated.
                    this.m_Property = m_Device.Child(selWashSet.PropName) as INumericProperty;
                    if (m_Property != null)
                    {
                        // Reads m_Page, which Initialize sets before it binds the combo box.
                        new PropertyRangeTextController(m_Page.Component, laRange, m_Property);

                        this.laPropertyName.Text = selWashSet.LableText;
                        this.m_TypeNumeric = m_Property.ValueType as ITypeNumeric;
                    }
                }
            }
        }

        private void PageValidationEvent(object sender, PageValidationArgs e)
        {
            // Validation has three cases: the selection matches the method's wash set, so only the
            // value is updated; the selection differs, so the old step is replaced; or the
            // selected item is not a WashSet, so the old step is removed.
            if (this.coboSolventNames.SelectedItem != null)
            {
                var selWashSet = this.coboSolventNames.SelectedItem as WashSet;
                var methodWashSet = GetWashSetFromMethod(out var stepSymbolValue);
                if (selWashSet != null && methodWashSet != null && methodWashSet.PropName == selWashSet.PropName)  //Edit Mode with WashSet used in method
                {
                    if (stepSymbolValue != null && stepSymbolValue.SymbolValue != null)
                        stepSymbolValue.SymbolValue.BindingValue = this.propertyValue.Text;
                }
                else if (selWashSet != null)  // Edit Mode, property change
                {
                    // The old step is removed before any new one is added, so at most one wash
                    // step from this control stays in the method.
                    if (stepSymbolValue != null)
                        stepSymbolValue.Remove();
                    // The None entry is recognised by an ordinal match of its display name, so a
                    // changed selection to None only removes the old step.
                    if (m_Property != null && string.CompareOrdinal(selWashSet.DisplayNameForComboBox, Resources.HID_None) != 0)
                    {
                        ITimeStep entryStep = this.m_EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.PreTable, true); // create TimeStep (0.0)
                        // A step is added only when CreateStep returns an IPropertyStep; otherwise
                        // the value is written nowhere.
                        if (this.m_EditMethod.CreateStep(this.m_Property, this.m_Page.Component) is IPropertyStep newStep)
                        {
                            newStep.SymbolValue.BindingValue = this.propertyValue.Text;
                            entryStep.SymbolSteps.Add(newStep);
                        }
                    }
                }
                else  //StartMode. So Remove old
                {
                    if (stepSymbolValue != null)
                        stepSymbolValue.Remove();
                }
            }
        }

        private void PageEnterEvent(object sender, PageEnterArgs e)
        {
            // Only template editing reads a stored value back; other modes start from zero.
            if (this.m_EditMethod.Mode == EditMode.EditTemplate)
            {
                var methodWashSetProp = GetWashSetFromMethod(out var stepSymbolValue);
                if (methodWashSetProp != null) // find Add-On property from editMethod
                {
                    // Setting SelectedItem to a different item raises SelectedIndexChanged, which
                    // resolves m_Property and m_TypeNumeric before the text is set, so TextChanged
                    // parses against the right type.
                    coboSolventNames.SelectedItem = methodWashSetProp;
                    if (stepSymbolValue != null && stepSymbolValue.SymbolValue != null)
                        this.propertyValue.Text = stepSymbolValue.SymbolValue.BindingValue;
                }
                else //No Add-On Property in method, show None
                    this.coboSolventNames.SelectedItem = m_WashSetList.Find(elem => elem.Usage == WashSetUsage.NotUsed);
            }
            else //Mode == StartMode need no readin
            {                
                // Formats 0.0 with the property's own numeric type when one is known, else with
                // the current culture, e.g. "0" or "0.0" depending on the type.
                if (this.m_TypeNumeric != null)
                    this.propertyValue.Text = this.m_TypeNumeric.ToString(0.0, m_FormatInfo);
                else
                {
                    double f = 0.0;
                    this.propertyValue.Text = f.ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
            }
        }

        private void teboPropVal_TextChanged(object sender, System.EventArgs e)
        {
            // Clearing first means a now-valid value removes an earlier error; only failure
            // matters, and the parsed value is discarded.
            m_ErrorProvider.Clear();
            if (m_TypeNumeric != null)
            {
                var Parseresult = m_TypeNumeric.TryParse(this.propertyValue.Text, out double? value, this.m_FormatInfo, false);
                if (Parseresult.Failed)
                    m_ErrorProvider.SetError(this.propertyValue, Parseresult.ErrorMessage);
            }
        }

        internal void Initialize(IPage page, IEditMethod editMethod)
        {
            // Without a wash-set list, no events are hooked and m_Page and m_EditMethod stay null.
            if (m_WashSetList == null)
            {
                return;
            }

            page.Component.PageEnterEvent += this.PageEnterEvent;
            page.Component.PageValidationEvent += this.PageValidationEvent;
            // Must be set before DataSource, because binding can raise SelectedIndexChanged, which
            // reads m_Page.
            this.m_Page = page;
            this.m_EditMethod = editMethod;
            if (editMethod.Mode == EditMode.EditTemplate) //Add item None to EditMode because in edit mode additional property need not to be used
                m_WashSetList.Add(new WashSet(Resources.HID_None, string.Empty, PropertyControlClass.SimpleEdit, string.Empty));
            this.coboSolventNames.DataSource = m_WashSetList;
            this.coboSolventNames.DisplayMember = "DisplayNameForComboBox";
        }

        //Only one WashSet can added at present
        private WashSet GetWashSetFromMethod(out IPropertyStep stepSymbolValue)
        {
            // Walks all time steps in order and stops at the first symbol step whose name matches
            // a wash set's PropName; stepSymbolValue is set only when that step is an
            // IPropertyStep, and null time steps or step lists are skipped.
            stepSymbolValue = null;
            WashSet selectedWashSet = null;
            foreach (var timeStep in m_EditMethod.Stages.GetAllTimeSteps())
            {
                if (timeStep != null && timeStep.SymbolSteps != null)
                {
                    foreach (var symbolStep in timeStep.SymbolSteps)
                    {
                        // FindLast means that when two wash sets share a PropName, the later one
                        // in the list is returned.
                        selectedWashSet = m_WashSetList.FindLast(elem => string.CompareOrdinal(elem.PropName, symbolStep.Symbol.Name) == 0);
                        if (selectedWashSet != null)
                        {
                            if (symbolStep is IPropertyStep)
                                stepSymbolValue = symbolStep as IPropertyStep;
                            break;
                        }
                    }
                    if (selectedWashSet != null)
                        break;
                }
            }
            return selectedWashSet;
        }

        /// <summary>
        /// Deactivating with a modified method removes the first wash step found, so only one step
        /// goes per call.
        /// </summary>
        public void ActivatePage(bool active)
        {
            this.Enabled = active;
            if (!active && m_EditMethod != null && this.m_EditMethod.Modified)
            {
                GetWashSetFromMethod(out var stepSymbolValue);
                if (stepSymbolValue != null)
                    stepSymbolValue.Remove();
            }
        }
    }
}
