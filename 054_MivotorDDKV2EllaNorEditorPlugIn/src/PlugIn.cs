/*
 * Sets up the editor for the driver symbol. It registers a UV detector device model and builds a
 * channel settings page, which it adds to both the editor view and the wizard. It then sorts the
 * symbol's channel children: those that have a Wavelength or MinWavelength child become detector
 * channels on that page, and the rest are added to the system's data acquisition channels.
 */
namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using Mivotor.Torrerix.DDK.V2.Driver;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
	using Mivotor.Torrerix.DDK.V2.Symbols.Client;
	using Mivotor.DDK.V2.EllaNor.EditorPlugIn.Properties;

	[DriverID("Mivotor.Calvetix.M10Avp")]
	public class PlugIn : IInitEditorPlugIn
	{
		public void Initialize(IEditorPlugIn plugIn)
		{
			IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, DeviceIcon.UvDetector);
			BasicDetectorComponent basicDetectorComponent = new BasicDetectorComponent(deviceModel, true);

			ChannelsPage channelsPage = new ChannelsPage(basicDetectorComponent.Detector);

			IPage page = deviceModel.CreatePage(channelsPage, Resources.PageCaptionChannelSettings, plugIn.Symbol);
			deviceModel.EditorDeviceViews.Add(EditorViewOrder.BeginInstrumentAuxiliary).Pages.Add(page);
			deviceModel.WizardPages.Add(page, WizardPageOrder.InstrumentSetting);

			// Add channels symbols.
			bool activateFirstChannelOnly = true;
			foreach (ISymbol channel in plugIn.Symbol.ChildrenOfType(SymbolType.Channel))
			{
				// Channels whose audit level, cast to int, is below -16 are skipped entirely.
				if ((int)channel.AuditLevel >= -16)
				{
					ISymbol channelWavelength = channel.Child("Wavelength");
					ISymbol channelMinWavelength = channel.Child("MinWavelength");
					if (channelWavelength != null || channelMinWavelength != null)
					{
						IChannelDescription channelEditor = basicDetectorComponent.Detector.Channels.Add(channel);

						// The first detector channel starts activated, and later ones start
						// activated only if they have MinWavelength. For example, channels
						// A(Wavelength), B(Wavelength) and C(MinWavelength) give true, false,
						// true.
						channelEditor.InitiallyActivated = activateFirstChannelOnly || channelMinWavelength != null;
						activateFirstChannelOnly = false;
					}
					else
					{
						plugIn.System.DataAcquisition.Channels.Add(channel);
					}
				}
			}
		}
	}
}
