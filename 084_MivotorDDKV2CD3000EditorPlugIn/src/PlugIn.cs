using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.CD3000.EditorPlugIn
{
    /// <summary>
    /// The editor plug-in of the conductivity detector: one device model with the options page, in the wizard and
    /// in the editor view; the device is a detector whose channels the page selects.
    /// </summary>
    [DriverID("CD-3000")]
    public class PlugIn : IInitEditorPlugIn
    {
        public void Initialize(IEditorPlugIn plugIn)
        {
            var deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.GenericDetector);
            IDetector detector = new BasicDetectorComponent(deviceModel).Detector;
            detector.Channels.AddChannelsOfDevice(plugIn.Symbol);
            var page = deviceModel.CreatePage(new CDetOptionsPage(detector), "CD Options", plugIn.Symbol);
            deviceModel.EditorDeviceViews.Add(EditorViewOrder.Options).Pages.Add(page);
            deviceModel.WizardPages.Add(page, WizardPageOrder.Options);
        }
    }
}
