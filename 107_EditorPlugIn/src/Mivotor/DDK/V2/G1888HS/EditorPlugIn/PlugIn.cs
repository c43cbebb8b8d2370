using Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;

namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn
{
    /// <summary>
    /// Hands the headspace sampler's method pages to the instrument-method editor: the main page and the advanced
    /// options page, both in the wizard and in the sampler's device view.
    /// </summary>
    [DriverID("Mivotor.Agilent.G1888.Sampler")]
    public class PlugIn : IInitEditorPlugIn
    {
        public void Initialize(IEditorPlugIn plugIn)
        {
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Sampler);
            IEditorDeviceView view = deviceModel.EditorDeviceViews.Add(EditorViewOrder.Sampler);

            var mainPage = new MainOptionsPage();
            var advancedPage = new AdvancedOptionsPage();
            mainPage.AdvancedOptionsPage = advancedPage;

            IPage main = deviceModel.CreatePage(mainPage, Resources.PageCaptionMain, plugIn.Symbol);
            deviceModel.WizardPages.Add(main, WizardPageOrder.Sampler);
            view.Pages.Add(main);
            view.DefaultPage = main;

            IPage advanced = deviceModel.CreatePage(advancedPage, Resources.PageCaptionAdvanced, plugIn.Symbol);
            deviceModel.WizardPages.Add(advanced, WizardPageOrder.Sampler);
            view.Pages.Add(advanced);
        }
    }
}
