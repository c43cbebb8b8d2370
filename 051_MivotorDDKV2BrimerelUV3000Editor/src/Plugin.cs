using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn.Properties;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn
{
    // our driver has a symbol definition called "Driver" with id "UV3000"
    [DriverID( "UV3000" )]
    public class PlugIn : IInitEditorPlugIn
    {
        #region Fields

        // Component for the detector
        private BasicDetectorComponent m_DetectorComponent;

        #endregion

        #region Public InitEditorPlugIn Memebers

        /// This function will be called after all drivers are loaded. So every driver can define drivercommands
        /// that point to it. In this function you should register all device models, device controllers, driver commands
        /// and create the device set up pages, channel pages and so on.
        /// <param name="plugIn">Furnishes:
        ///                                - Access to the instrument configuration and instrument method tree (their roots)
        ///                                - Methods to create device models and register driver commands.<br/>
        ///                                Must provide at least one DeviceModel
        /// '<remarks>This function may be called once or twice per application start dependent on whether the instrument method editor is available or not.</remarks></param>
        public void Initialize( IEditorPlugIn plugIn )
        {
            // IDeviceModel provides access to the trees and to the editor; a device model corresponds to the main page in the navigation bar
            IDeviceModel _deviceModel = plugIn.DeviceModels.Add( plugIn.Symbol, DeviceIcon.UvDetector );
            // create our detector component
            m_DetectorComponent = new BasicDetectorComponent( _deviceModel, true );

            // Channels are added to the detector before ChannelPage and TimeTablePage are created
            // from it. The channel grid copies the detector's channel list when it is initialized.
            RegisterSystemComponents(plugIn);

            // every device model need at least one device view which corresponds to the headers of the navigation bar
            IEditorDeviceView _mainView = _deviceModel.EditorDeviceViews.Add( EditorViewOrder.First );
            ChannelPage channelPage = new ChannelPage( m_DetectorComponent.Detector );
            IPage _channelPage =
                _deviceModel.CreatePage( channelPage, Resources.PageCaptionChannels, plugIn.Symbol );
            (_channelPage as Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions.IPageHelpSupport).TopicId = HelpTopicId.WizInstrSetup_BasicMethod;
            _deviceModel.WizardPages.Add( _channelPage, WizardPageOrder.First );
            _mainView.Pages.Add( _channelPage );

            // a page must be owened by one component; the component bind the symbols to the gui componets
            // and handle validation of gui componets and binding updates
            IList<ChannelGridColumnInfo> list = new List<ChannelGridColumnInfo>();
            // The time table page offers only Wavelength. The channel page edits both Wavelength
            // and Response.
            list.Add(new ChannelGridColumnInfo("Wavelength", Resources.PropertyNameWavelength, true));
            TimeTablePage pageTimeTable = new TimeTablePage(m_DetectorComponent.Detector, list);

            IPage _timeTable =
                _deviceModel.CreatePage( pageTimeTable, Resources.PageCaptionTimeTable, plugIn.Symbol );
            (_timeTable as Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions.IPageHelpSupport).TopicId = HelpTopicId.WizInstrSetup_TimeTable;
            _deviceModel.WizardPages.Add( _timeTable, WizardPageOrder.First );
            _mainView.Pages.Add( _timeTable );
        }

        private void RegisterSystemComponents(IEditorPlugIn plugIn)
        {
            // register symbols from first plugin in symboltree as channels
            // the first detection channel will be activated by default
            bool activate = true;
            // Only Block children with an audit level of at least SampleProcessing are treated as
            // channels. Other children are ignored.
            var sampleChannels = from symbol in plugIn.Symbol.ChildrenOfType(Mivotor.Torrerix.DDK.V2.Symbols.Client.SymbolType.Block)
                                 where symbol.AuditLevel >= Mivotor.Torrerix.DDK.V2.Symbols.Client.AuditLevel.SampleProcessing
                                 select symbol;

            foreach (var channel in sampleChannels)
            {
                if (IsDetectionChannel(channel))
                {
                    // Only the first detection channel in enumeration order starts activated.
                    // Every later one starts deactivated.
                    m_DetectorComponent.Detector.Channels.Add(channel).InitiallyActivated = activate;
                    activate = false;
                }
                else {
                    // Blocks without a Wavelength child become data acquisition channels of the
                    // system rather than detector channels.
                    plugIn.System.DataAcquisition.Channels.Add(channel);
                }
            }
        }

        /// <summary>
        /// A symbol is a detection channel exactly when it has a child named Wavelength. This is
        /// the same property the channel page checks and edits.
        /// </summary>
        private static bool IsDetectionChannel(Mivotor.Torrerix.DDK.V2.Symbols.Client.ISymbol symbol)
        {
            // for UV3000 we distinguish detection from non-detection channels by 
            // checking for member symbol "Wavelength".
            return (symbol.Child("Wavelength") != null);
        }
        #endregion
    }
}
