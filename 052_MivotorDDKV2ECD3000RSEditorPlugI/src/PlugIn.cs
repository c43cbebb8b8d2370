/*
 * Entry point the editor framework calls to build the ECD3000RS instrument method editor for one
 * detector symbol. Initialize derives a DetectorConfiguration, registers a device model and a
 * detector component, and sorts the symbol's channels into detector and system channels. It then
 * creates the channels and timetable pages and hooks them into the wizard and the device view.
 * Both fields are filled during Initialize and handed to the pages, so all pages share one
 * configuration object.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.Driver;

namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
  /// <summary>
  /// Binds this plug-in to the driver with this ID.
  /// </summary>
  [Mivotor.Torrerix.DDK.V2.Driver.DriverID("Mivotor.ECD3000RS")]
  public class PlugIn : IInitEditorPlugIn
  {
    private BasicDetectorComponent m_DetectorComponent;
    private DetectorConfiguration m_DetectorConfiguration;

    public void Initialize(IEditorPlugIn plugIn)
    {
      m_DetectorConfiguration = new DetectorConfiguration(plugIn.Symbol);

      IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Properties.Resources.Ecd3000rs);
      // add components
      m_DetectorComponent = new BasicDetectorComponent(deviceModel, true);

      // Channels are added to the detector before the pages are built, so the pages receive a
      // detector that already holds its channel descriptions.
      RegisterSystemComponents(plugIn);

      // create view
      System.Windows.Forms.UserControl uiChannelsPage;
      // Pulse and DC modes get different channel page classes, and both share the same detector
      // and configuration.
      if (m_DetectorConfiguration.PulseMode)
        uiChannelsPage = new PulseModePage(m_DetectorComponent.Detector, m_DetectorConfiguration);
      else
        uiChannelsPage = new ChannelsPage(m_DetectorComponent.Detector, m_DetectorConfiguration);

      // Times/Steps/Gradient Page
      IList<ChannelGridColumnInfo> propertyColumns = new List<ChannelGridColumnInfo>(); // display these columns

      // Repeats the mode test from DetectorConfiguration with the same threshold. The pulse list
      // matches PropertiesInGrid, but the DC list keeps only Potential and FilterConstant and
      // leaves out the cell-clean columns.
      if ((plugIn.Symbol.Child("Mode") as INumericProperty).Value >= 1.0)
      {
        propertyColumns.Add(new ChannelGridColumnInfo("E1_Potential", Properties.Resources.ColumnName_E1_Potential));
        propertyColumns.Add(new ChannelGridColumnInfo("E1_PulseWidth", Properties.Resources.ColumnName_E1_PulseWidth));
        propertyColumns.Add(new ChannelGridColumnInfo("AcquisitionDelay", Properties.Resources.ColumnName_AcquisitionDelay));

        propertyColumns.Add(new ChannelGridColumnInfo("E2_Potential", Properties.Resources.ColumnName_E2_Potential));
        propertyColumns.Add(new ChannelGridColumnInfo("E2_PulseWidth", Properties.Resources.ColumnName_E2_PulseWidth));

        propertyColumns.Add(new ChannelGridColumnInfo("E3_Potential", Properties.Resources.ColumnName_E3_Potential));
        propertyColumns.Add(new ChannelGridColumnInfo("E3_PulseWidth", Properties.Resources.ColumnName_E3_PulseWidth));

        propertyColumns.Add(new ChannelGridColumnInfo("E4_Potential", Properties.Resources.ColumnName_E4_Potential));
        propertyColumns.Add(new ChannelGridColumnInfo("E4_PulseWidth", Properties.Resources.ColumnName_E4_PulseWidth));

        propertyColumns.Add(new ChannelGridColumnInfo("FilterConstantPulse", Properties.Resources.ColumnName_FilterConstantPulse));
      }
      else
      {
        propertyColumns.Add(new ChannelGridColumnInfo("Potential", Properties.Resources.ColumnName_Potential));
        propertyColumns.Add(new ChannelGridColumnInfo("FilterConstant", Properties.Resources.ColumnName_FilterConstant));
      }

      TimetablePage uiTimeTablePage = new TimetablePage(m_DetectorComponent.Detector, propertyColumns, m_DetectorConfiguration);

      IPage channelPage = deviceModel.CreatePage(uiChannelsPage, Properties.Resources.PageCaptionChannels, plugIn.Symbol);
      IPage timetablePage = deviceModel.CreatePage(uiTimeTablePage, Properties.Resources.PageCaptionTimeTable, plugIn.Symbol);

      // Wizard pages and individual device view
      deviceModel.WizardPages.Add(channelPage, (WizardPageOrder)1568);

      IEditorDeviceView DeviceView = deviceModel.EditorDeviceViews.Add((EditorViewOrder)1568);
      DeviceView.Pages.Add(channelPage);
      DeviceView.Pages.Add(timetablePage);
    }

    private void RegisterSystemComponents(IEditorPlugIn plugIn)
    {
      // Tracks whether an ECD channel has been seen yet, so only the first one registered starts
      // activated.
      bool first = true;
      foreach (ISymbol channel in plugIn.Symbol.ChildrenOfType(SymbolType.SysController))
      {
        // Symbols below Records audit level are skipped entirely and end up in neither list.
        if (channel.AuditLevel >= AuditLevel.Records)
        {
          if (DetectorConfiguration.IsECDChannel(channel))
          {
            IChannelDescription desc = m_DetectorComponent.Detector.Channels.Add(channel);
            desc.InitiallyActivated = first;
            first = false;
          }
          else  // record everything else as system channel
          {
            plugIn.System.DataAcquisition.Channels.Add(channel);
          }
        }
      }
    }
  }
}
