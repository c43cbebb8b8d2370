/*
 * Registers the TriPlus sampler with the instrument method editor. Initialize creates a device
 * model and view, a basic injector component and a set of pages chosen by the sampler type read
 * from the device symbol, plus wash and temperature pages when the matching symbols exist. Every
 * page it creates is kept in one list, so the injector selection handler can enable, and in view
 * mode show or hide, all of them together. The general page reads the type and wash helpers from
 * this object and reports inject mode changes through InjectModeHasChanged, which raises
 * InjectModeChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.ValtaNo.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.Driver;

namespace Mivotor.DDK.V2.ValtaNo.EditorPlugIn
{   //  Make sure that we have the correct device ID attribute assigned
    //  "Mivotor.Brimerel.TriPlus" is the referenced device ID
    //  The DDK references on this ID when assigning a plug-in
    [DriverID("Mivotor.Brimerel.TriPlus")]
    /// <summary>
    ///  Brimerel TriPlus plug-in.
    /// </summary>
    public class TriPlusPlugIn : IInitEditorPlugIn
    {   
        /// <summary>
        ///  Plug-in reference.
        /// </summary>
        private IEditorPlugIn m_plugin;

        /// <summary>
        ///  List of pages assigned to this editor plug-in.
        /// </summary>
        private List<IPage> m_samplerPages;

        /// <summary>
        ///  Basic injector component of this sampler.
        /// </summary>
        private BasicInjectorComponent m_BasicInjectorComponent;

        /// <summary>
        /// Initializes the plugin.
        /// </summary>
        public void Initialize(IEditorPlugIn plugIn)
        {
            // Store plug-in reference
            m_plugin = plugIn;

            // Create device model
            IDeviceModel model = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Sampler);
            // Each page created below is added both to this view and to the model's wizard pages.
            IEditorDeviceView view = model.EditorDeviceViews.Add(EditorViewOrder._2d_Normal);

            // Create basic injector components
            m_BasicInjectorComponent = new BasicInjectorComponent(model, plugIn.Symbol);

            // Lets the sampler's pages follow the injector chosen in the injector subsystem; see
            // InjectorDevices_OnApplyInjectorSelection.
            m_plugin.System.InjectorSubsystem.InjectorDevices.OnApplyInjectorSelection += new EventHandler<InjectorSelectionChangeArgs>(InjectorDevices_OnApplyInjectorSelection);

            // Collects every page made in this method, in creation order, for the injector
            // selection handler.
            m_samplerPages = new List<IPage>();

            // The general page is created for every sampler type. It gets this plug-in so it can
            // read the sampler type and wash station.
            TriPlusGeneralPage genPage = new TriPlusGeneralPage(this, new SelectedInjectModeChanged(InjectModeHasChanged));
            IPage page = model.CreatePage(genPage, Resources.CaptionGeneralPage, plugIn.Symbol);
            model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
            view.Pages.Add(page);
            m_samplerPages.Add(page);

            // The type tests read the device symbol through m_plugin, which is why it is stored
            // first. A liquid sampler gets sampling, injection delay and extended pages, and
            // headspace gets time program, sampling and injection parameter pages. Any other type,
            // such as SPME, HPLC or Unknown, gets only the general page and possibly the
            // temperature page.
            if (IsGCLiquid)
            {
                TriPlusGCSamplingPage samplingPage = new TriPlusGCSamplingPage(this);
                page = model.CreatePage(samplingPage, Resources.CaptionSamplingPage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);

                TriPlusGCInjPreInjDelayTime gcinjPage = new TriPlusGCInjPreInjDelayTime(this);
                page = model.CreatePage(gcinjPage, Resources.CaptionInjectionPage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);
                
                TriPlusGCLiquidExtended gcextPage = new TriPlusGCLiquidExtended(this);
                page = model.CreatePage(gcextPage, Resources.CaptionGCLiquidExtended, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);
                
                // The wash page is added only if the device symbol has a Wash child, the same test
                // HasWashStation makes.
                if (plugIn.Symbol.Child("Wash") != null)
                {
                    TriPlusWashGCLiquidPage washPage = new TriPlusWashGCLiquidPage(this);
                    page = model.CreatePage(washPage, Resources.CaptionWashPage, plugIn.Symbol);
                    model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                    view.Pages.Add(page);
                    m_samplerPages.Add(page);
                }
            }
            else if (IsHeadsapce)
            {
                TriPlusHSTimeProgramPage page2Pg = new TriPlusHSTimeProgramPage(this);
                page = model.CreatePage(page2Pg, Resources.CaptionHSTimePage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);

                TriPlusHSSamplingPage samplingPage = new TriPlusHSSamplingPage(this);
                page = model.CreatePage(samplingPage, Resources.CaptionSamplingPage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);

                TriPlusHSInjParamPage injPage = new TriPlusHSInjParamPage(this);
                page = model.CreatePage(injPage, Resources.CaptionInjectionPage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);

                if (plugIn.Symbol.Child("Wash") != null)
                {
                    TriPlusWashHSPage washPage = new TriPlusWashHSPage(this);
                    page = model.CreatePage(washPage, Resources.CaptionWashPage, plugIn.Symbol);
                    model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                    view.Pages.Add(page);
                    m_samplerPages.Add(page);
                }
            }

            // The temperature page is added only when at least one candidate temperature structure
            // exists on the device.
            if (TemperatureSymbols != null && TemperatureSymbols.Count > 0)
            {

                // The page receives the device symbol cast with 'as', so it gets null if the
                // symbol is not an IDevice.
                TriPlusTemperaturesPage tempPage = new TriPlusTemperaturesPage((plugIn.Symbol as IDevice), this);
                page = model.CreatePage(tempPage, Resources.CaptionTemperaturePage, plugIn.Symbol);
                model.WizardPages.Add(page, WizardPageOrder._2a_Normal);
                view.Pages.Add(page);
                m_samplerPages.Add(page);
            }
        }

        /// <summary>
        /// SamplerType casts the property's integer to this enum, so these numbers must match the
        /// device values. NoMoreTypes takes the next value, 5.
        /// </summary>
        internal enum TriPlusSamplerTypes { Unknown = 0, GCLiquids = 1, Headspace = 2, HPLC = 3,SPME=4, NoMoreTypes
        };

        /// <summary>
        /// Reads the numeric SamplerType child of the device symbol on every access and casts its
        /// integer value to the enum, e.g. 2 gives Headspace. A missing property or null value
        /// gives Unknown. Enum.ToObject does not validate, so a number with no named member yields
        /// a value that none of the Is… checks match.
        /// </summary>
        internal TriPlusSamplerTypes SamplerType
        {
            get
            {
                INumericProperty typeProp = MyDeviceSymbol.Child("SamplerType") as INumericProperty;
                if (typeProp != null)
                {
                    if (typeProp.Value != null)
                    {
                        int entry = System.Convert.ToInt32(typeProp.Value.Value);

                        return (TriPlusSamplerTypes)Enum.ToObject(typeof(TriPlusSamplerTypes), entry);
                    }
                }
                return TriPlusSamplerTypes.Unknown;
            }
        }

        internal bool IsHeadsapce
        {
            get { return (SamplerType == TriPlusSamplerTypes.Headspace); }
        }

        internal bool IsGCLiquid
        {
            get { return (SamplerType == TriPlusSamplerTypes.GCLiquids); }
        }
        internal bool IsSPME
        {
            get { return (SamplerType == TriPlusSamplerTypes.SPME); }
        }

        /// <summary>
        /// True only when both the control property and the mode property exist on the device
        /// symbol.
        /// </summary>
        internal bool HasRapidMode
        {
            get { return (this.ExistsProperty("RapidModeCtrl") && this.ExistsProperty("RapidMode")); }
        }

        /// <summary>
        /// Base names checked by TemperatureSymbols, each suffixed with "Temperature" before
        /// lookup.
        /// </summary>
        private string[] cTriPlusTemperatureSymbols = new string[] { "PrimaryTray", "SecondaryTray", "Needle", "Oven", "SPMEPort" };
        /// <summary>
        /// Returns a new list on each read, holding the full names, in array order, of the
        /// candidates whose child is an IStruct. Example: a device with NeedleTemperature and
        /// OvenTemperature structures yields those two. The loop condition also stops at once when
        /// the plug-in or its symbol is null, giving an empty list.
        /// </summary>
        internal List<string> TemperatureSymbols
        {
            get
            {
                List<string> validSymb = new List<string>();
                for (int i=0; i<cTriPlusTemperatureSymbols.Length &&  m_plugin!=null && m_plugin.Symbol!=null;i++)
                {
                    if (MyDeviceSymbol.Child(cTriPlusTemperatureSymbols[i]+"Temperature") as IStruct != null)
                    {
                        validSymb.Add(cTriPlusTemperatureSymbols[i] + "Temperature");
                    }
                }
                return validSymb;
            }
        }

        /// <summary>
        /// Returns false before Initialize or when there is no device symbol, as well as when no
        /// Wash child exists.
        /// </summary>
        internal bool HasWashStation
        {
            get { return (m_plugin != null && m_plugin.Symbol != null && m_plugin.Symbol.Child("Wash") != null); }
        }

        /// <summary>
        /// Compares this sampler's injector device name with the selected injector's name. Any
        /// exception while reading them, such as when nothing is selected, leaves the sampler
        /// unselected, so all its pages are disabled.
        /// </summary>
        private void InjectorDevices_OnApplyInjectorSelection(object sender, InjectorSelectionChangeArgs e)
        {
            bool isSamplerSelected = false;
            try
            {
                isSamplerSelected = (m_BasicInjectorComponent.InjectorDevice.Symbol.Name.CompareTo(m_plugin.System.InjectorSubsystem.InjectorDevices.SelectedInjector.Symbol.Name) == 0);
            }
            catch {}
 
            // Enable or disable all required pages
            foreach (IPage p in m_samplerPages)
            {
                p.Enabled = isSamplerSelected;
 
                // In view mode unselected pages are also hidden. In edit mode they stay visible
                // but disabled.
                if (p.Component.EditMethod.Mode == EditMode.ViewMode)
                {
                    p.Visible = isSamplerSelected;
                }
            }
        }

        internal event SelectedInjectModeChanged InjectModeChanged;
        /// <summary>
        /// Raises InjectModeChanged with this plug-in as sender rather than the caller. With no
        /// subscribers it does nothing.
        /// </summary>
        internal void InjectModeHasChanged(object sender,string newMode)
        {
            if (InjectModeChanged!=null)
                InjectModeChanged(this,newMode);
        }
        
        #region private helper functions

        /// <summary>
        /// Null until Initialize has stored the editor plug-in.
        /// </summary>
        private ISymbol MyDeviceSymbol
        {
            get
            {
                if (m_plugin != null)
                    return m_plugin.Symbol;
                return null;
            }
        }

        /// <summary>
        /// False for a null or empty name or a missing device symbol. Otherwise true only if the
        /// named child is an IProperty.
        /// </summary>
        private bool ExistsProperty(string propName)
        {
            if (MyDeviceSymbol == null || String.IsNullOrEmpty(propName))
                return false;

            return (MyDeviceSymbol.Child(propName) as IProperty != null);
        }
        #endregion 
    }
}
