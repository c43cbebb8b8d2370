/*
 * Registers the editor plug-in for the UV1000 driver. It creates a detector device model with one
 * channel that starts active, then builds a channel page and a time table page. Both pages are
 * added to the wizard and to a single device view at the channel position.
 */
namespace Mivotor.DDK.V2.Brimerel.UV1000.EditorPlugIn
{
    using System.Collections.Generic;
    using Mivotor.Torrerix.DDK.V2.Driver;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
    using Mivotor.Torrerix.Help;

    /// <summary>
    /// Creates the pages to be added to the edit window when running the UV1000 plug-in.
    /// </summary>
    [DriverID("UV1000")]
    public class PlugIn : IInitEditorPlugIn
    {
        /// <summary>
        /// Created in Initialize before RegisterSystemComponents runs, because that method adds its
        /// channel through this component's detector.
        /// </summary>
        BasicDetectorComponent m_DetectorComponent;

        public void Initialize(IEditorPlugIn plugIn)
        {
            IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.UvDetector);
            m_DetectorComponent = new BasicDetectorComponent(deviceModel, true);

            // The channel is registered before either page is created, so both pages are built on
            // a detector that already has its channel.
            RegisterSystemComponents(plugIn);

            IEditorDeviceView generalDevView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.Channel);

            ChannelPage channelPage = new ChannelPage(m_DetectorComponent.Detector);
            IPage page = deviceModel.CreatePage(channelPage, Properties.Resources.PageCaptionChannels, plugIn.Symbol);
            (page as IPageHelpSupport).TopicId = HelpTopicId.UV1000_Channel_Setup_Page;
            deviceModel.WizardPages.Add(page, WizardPageOrder.Channel);
            generalDevView.Pages.Add(page);

            // Unlike the channel page, the time table page shows only the Wavelength column.
            IList<ChannelGridColumnInfo> propertiesToView = new List<ChannelGridColumnInfo>();
            propertiesToView.Add(new ChannelGridColumnInfo("Wavelength", Properties.Resources.PropertyNameWavelength, true));

            TimeTablePage timetablePage = new TimeTablePage(m_DetectorComponent.Detector, propertiesToView);
            IPage ttPage = deviceModel.CreatePage(timetablePage, Properties.Resources.PageCaptionTimeTable, plugIn.Symbol);
            (ttPage as IPageHelpSupport).TopicId = HelpTopicId.UV1000_Timetable_Page;
            deviceModel.WizardPages.Add(ttPage, WizardPageOrder.Channel);
            generalDevView.Pages.Add(ttPage);
        }

        void RegisterSystemComponents(IEditorPlugIn plugIn)
        {
            // Adds one channel under the plug-in symbol and marks it as active when the method
            // starts.
            var channel1 = m_DetectorComponent.Detector.Channels.Add(plugIn.Symbol);
            channel1.InitiallyActivated = true;
        }
    }
}
