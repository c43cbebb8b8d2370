using System.Windows.Forms;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn.Properties;
using System.Linq;

namespace Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn
{
    [DriverID("Brimerel.A2D")]
    public class PlugIn : IInitEditorPlugIn
    {
        private BasicDetectorComponent m_DetectorComponent;

        /// <summary>
        /// Initializes the plug-in.
        /// </summary>
        public void Initialize(IEditorPlugIn plugIn)
        {
            // The device model is registered under the plug-in's own symbol with a generic
            // detector icon, and the pages below attach to it.
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.GenericDetector);
            IEditorDeviceView deviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.InstrumentMethodView);

            m_DetectorComponent = new BasicDetectorComponent(deviceModel);
            // Channels must be added to the detector before the pages are built, because
            // ChannelPage copies the channel list when it initializes.
            m_DetectorComponent.Detector.Channels.AddChannelsOfDevice(m_DetectorComponent.Detector.Symbol);

            // Channel page doesn't work for non-existent channels.
            if (m_DetectorComponent.Detector.Symbol.ChildrenOfType(Mivotor.Torrerix.DDK.V2.Symbols.Client.SymbolType.DeviceChannel).Any())
                AddPageToEditorAndWizard(new ChannelPage(m_DetectorComponent.Detector), Resources.PageCaptionChannels, deviceModel, deviceView, plugIn);

            AddPageToEditorAndWizard(new TimeTablePage(m_DetectorComponent.Detector), Resources.PageCaptionTimeTable, deviceModel, deviceView, plugIn);
        }
        /// <summary>
        /// Adds a page to an editor view and a wizard.
        /// </summary>
        /// <param name="control">The page control.</param>
        /// <param name="caption">The caption of the page.</param>
        /// <param name="deviceModel">The device model to attach the page to.</param>
        /// <param name="deviceView">The device view to attach the page to.</param>
        /// <param name="plugIn">The plugin object.</param>
        private static void AddPageToEditorAndWizard(UserControl control, string caption, IDeviceModel deviceModel, IEditorDeviceView deviceView, IEditorPlugIn plugIn)
        {
            // One page object is added both to the wizard and to the instrument method view, so
            // the two show the same control.
            IPage page = deviceModel.CreatePage(control, caption, plugIn.Symbol);
            deviceModel.WizardPages.Add(page, WizardPageOrder.CreateOtherDevice);
            deviceView.Pages.Add(page);
        }
    }
}
