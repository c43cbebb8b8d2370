/*
 * Registers the thermostat with the method editor as one device model with a single device view.
 * It then builds a general page and a column page, both named with the plug-in symbol. Each page
 * object is created once and added to both the wizard, at the oven position, and the device view,
 * so the two show the same page instances.
 */
namespace Mivotor.DDK.V2.TCC3x00.EditorPlugIn
{
    using Mivotor.Torrerix.DDK.V2.Driver;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.DDK.V2.TCC3x00.EditorPlugIn.Properties;

    /// <summary>
    /// Creates the pages of the column thermostat: its temperature control (and post-column cooler) and its columns.
    /// </summary>
    [DriverID("TCC3x00")]
    public class PlugIn : IInitEditorPlugIn
    {
        public void Initialize(IEditorPlugIn plugIn)
        {
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.GenericDetector);
            IEditorDeviceView view = deviceModel.EditorDeviceViews.Add(EditorViewOrder.Device);

            IPage generalPage = deviceModel.CreatePage(new GeneralPage(), Resources.PageCaptionGeneral, plugIn.Symbol);
            deviceModel.WizardPages.Add(generalPage, WizardPageOrder.OvenPage);
            view.Pages.Add(generalPage);

            IPage columnPage = deviceModel.CreatePage(new ColumnPage(), Resources.PageCaptionColumns, plugIn.Symbol);
            deviceModel.WizardPages.Add(columnPage, WizardPageOrder.OvenPage);
            view.Pages.Add(columnPage);
        }
    }
}
