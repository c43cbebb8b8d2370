using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    /// <summary>
    /// This class is a PlugIn for the EditorManager.
    /// </summary>
    /// <remarks>
    /// The EditorManager calls the method Initialize() and passes this class an EditorPlugIn.
    /// The EditorPlugIn can be used to add device editors to an EditorManager.</remarks>
    /// 
    /// We want this plug in to load only for symbols with certain drivers.

    [DriverID("Brimerel.Brimerel.AS2000")]
    [DriverID("Brimerel.Brimerel.AS3000")]
    [DriverID("Brimerel.Brimerel.AIAS1310")]
    public class GalnoTroPlugIn : IInitEditorPlugIn
    {
        /// <summary>
        /// Called by the EditorManager after it has been loaded.
        /// </summary>
        /// <remarks>This method is part of the IInitEditorPlugIn interface.</remarks>
        /// <param name="plugIn">An IEditorPlugIn used to register device configuration editors.</param>

        public void Initialize(IEditorPlugIn plugIn)
        {
            // Register device configuration editors here.
            IDeviceModel devModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Sampler);

            // One editor view serves both sampler families; each branch below adds its pages to it
            // in the same order.
            IEditorDeviceView editorDeviceView = devModel.EditorDeviceViews.Add(EditorViewOrder.Sampler);

            // Ordinal comparison, so the driver ID must match exactly, including case. AS3000 and
            // AIAS1310 share the same page classes.
            if (string.CompareOrdinal(plugIn.DriverID, "Brimerel.Brimerel.AS3000") == 0 ||
                string.CompareOrdinal(plugIn.DriverID, "Brimerel.Brimerel.AIAS1310") == 0)
            {
                SamplerMainPage As3000Page = new SamplerMainPage(plugIn, devModel);

                IPage mainPage = devModel.CreatePage(As3000Page, Properties.Resources.MainPageCaption, plugIn.Symbol);

                // The page goes into the wizard and into the editor view, so both show the same
                // page object.
                devModel.WizardPages.Add(mainPage, WizardPageOrder.FlowPath);

                // Add pages to the editor as well
                editorDeviceView.Pages.Add(mainPage);

                Mivotor.Torrerix.DDK.V2.Symbols.Client.IDevice device;

                // The "as" cast yields null when the symbol is not a client IDevice, and that null
                // is passed into the wash page.
                device = (plugIn.Symbol as Mivotor.Torrerix.DDK.V2.Symbols.Client.IDevice);

                SamplerWashProgramPage As3000WashPage = new SamplerWashProgramPage(device);

                IPage depPage = devModel.CreatePage(As3000WashPage, Properties.Resources.WashPageCaption, plugIn.Symbol);

                devModel.WizardPages.Add(depPage, WizardPageOrder.FlowPath);

                // Add pages to the editor as well
                editorDeviceView.Pages.Add(depPage);

                // The main page gets a reference to the wash page only after both pages are
                // registered, so it can work with the wash settings.
                As3000Page.SetWashProgramPage(As3000WashPage);
            }
            else if (string.CompareOrdinal(plugIn.DriverID, "Brimerel.Brimerel.AS2000") == 0)
            {
                // AS2000 uses its own page classes but follows the same sequence: main page, wash
                // page, then linking.
                As2000MainPage As2000Page = new As2000MainPage(plugIn, devModel);

                IPage mainPage = devModel.CreatePage(As2000Page, Properties.Resources.MainPageCaption, plugIn.Symbol);
                devModel.WizardPages.Add(mainPage, WizardPageOrder.FlowPath);

                // Add pages to the editor as well
                editorDeviceView.Pages.Add(mainPage);

                As2000WashProgramPage As2000WashPage = new As2000WashProgramPage(plugIn.Symbol as Mivotor.Torrerix.DDK.V2.Symbols.Client.IDevice);

                IPage depPage = devModel.CreatePage(As2000WashPage, Properties.Resources.WashPageCaption, plugIn.Symbol);

                devModel.WizardPages.Add(depPage, WizardPageOrder.FlowPath);

                // Add pages to the editor as well
                editorDeviceView.Pages.Add(depPage);

                // As in the other branch, the pages are linked last, after both have been added.
                As2000Page.SetWashProgramPage(As2000WashPage);
            }
        }

    }
}
