/*
 * Editor plug-in for driver ID G1321. It builds a detector device model from the instrument
 * symbol's system children and adds one options page to both the wizard and the editor view.
 * Initialize creates the model and detector component, then sorts the channels into detector and
 * data-acquisition channels. Only then does it build ChannelsPage. This order matters, because
 * RegisterSystemComponents fills both m_FlFieldChannel and the channel list that
 * GetPropertiesToEdit reads.
 */
using System;
using System.Collections.Generic;

using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.FLDetectorG1321.EditorPlugIn
{
	[DriverID("G1321")]
	public class PlugIn : IInitEditorPlugIn
	{
		/// <summary>
		/// These are candidate grid columns. GetPropertiesToEdit keeps only those the first
		/// detector channel actually has.
		/// </summary>
		private readonly static String[] s_PropertiesToShow = new[] 
		{
			PropertyName.ExWavelength, 
			PropertyName.EmWavelength
		};

		private BasicDetectorComponent m_DetectorComponent;
		/// <summary>
		/// Stays null when no system child has both FL field wavelength children. If several do,
		/// the last one wins.
		/// </summary>
		private IChannelDescription m_FlFieldChannel;

		public void Initialize(IEditorPlugIn plugIn)
		{
			IDeviceModel deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.FluorescenceDetector);
			m_DetectorComponent = new BasicDetectorComponent(deviceModel, true);

			RegisterSystemComponents(plugIn);

			ChannelsPage channelsPage = new ChannelsPage(m_DetectorComponent.Detector, m_FlFieldChannel, GetPropertiesToEdit());
			IPage page = deviceModel.CreatePage(channelsPage, Resources.PageCaptionOptions, plugIn.Symbol);
			// The same page object is added to both the wizard and the editor view.
			deviceModel.WizardPages.Add(page, WizardPageOrder.Options);
			deviceModel.EditorDeviceViews.Add(EditorViewOrder.Options).Pages.Add(page);
		}

		/// <summary>
		/// Checks only Channels[0]. If it has ExWavelength but no EmWavelength, the result is just
		/// ExWavelength; with no channels, the result is empty.
		/// </summary>
		private IList<String> GetPropertiesToEdit()
		{
			List<String> result = new List<String>();
			if (m_DetectorComponent.Detector.Channels.Count == 0)
				return result;

			ISymbol detectionChan = m_DetectorComponent.Detector.Channels[0].Symbol;
			foreach (String propName in s_PropertiesToShow)
			{
				if (detectionChan.Child(propName) != null)
					result.Add(propName);
			}

			return result;
		}

		private void RegisterSystemComponents(IEditorPlugIn plugIn)
		{
			// Detection and FL field channels go to the detector (the FL field channel is also kept
			// for the options page), and all other channels to data acquisition. Symbols at or
			// below audit level -32 are skipped.
			IEnumerable<ISymbol> systemChildren = plugIn.Symbol.ChildrenOfType(SymbolType.System);
			foreach (ISymbol symbol in systemChildren)
			{
				if (symbol.AuditLevel <= (AuditLevel)(-32))
					continue;

				// Detection is tested first, so a channel that also has both FL field children is
				// counted as a detection channel.
				if (IsDetectionChannel(symbol))
				{
					m_DetectorComponent.Detector.Channels.Add(symbol);
				}
				else if (IsFlFieldChannel(symbol))
				{
					m_FlFieldChannel = m_DetectorComponent.Detector.Channels.Add(symbol);
				}
				else
				{
					plugIn.System.DataAcquisition.Channels.Add(symbol);
				}
			}
		}

		private static Boolean IsDetectionChannel(ISymbol symbol)
		{
			return symbol is IChannel 
				&& symbol.Child(PropertyName.ExWavelength) != null
				&& symbol.Child(PropertyName.EmWavelength) != null;
		}

		private static Boolean IsFlFieldChannel(ISymbol symbol)
		{
			return symbol is IChannel
				&& symbol.Child(PropertyName.FlFieldMinWavelength) != null
				&& symbol.Child(PropertyName.FlFieldMaxWavelength) != null;
		}
	}
}
