using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.DDK.V2.FractionCollection.Components;
using Mivotor.DDK.V2.AFC3000.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.AFC3000.EditorPlugIn
{
    /// <summary>
    /// The method-editor plug-in of the AFC3000 fraction collector: its general page, in the wizard and in the
    /// device's view.
    /// </summary>
    [DriverID("Mivotor.AFC3000")]
    public class PlugIn : IInitEditorPlugIn
    {
        public void Initialize(IEditorPlugIn plugIn)
        {
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.Sampler);
            IPage page = deviceModel.CreatePage(new FractionCollectionGeneralPage(plugIn.System.FractionCollectionContext), Resources.PageCaption, plugIn.Symbol);
            deviceModel.WizardPages.Add(page, WizardPageOrder.CreateOtherDevice);
            deviceModel.EditorDeviceViews.Add(EditorViewOrder.InstrumentMethodView).Pages.Add(page);
        }
    }
}
