/*
 * Builds the method-editor side of a driver: it adds one device model and editor view under the
 * plug-in symbol and sorts that symbol's child devices into pump, oven, sample-heater and sampler
 * roles. Pump and sampler devices get their pages as they are found, and one temperature page is
 * built afterwards from whatever oven and heater turned up. The component and every page are then
 * enabled or disabled together from the selection state of the injector this class registers. That
 * check runs once at the end of Initialize and again on each injector selection change.
 */
#region --- Using directives ---
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.Driver;
#endregion

namespace Mivotor.DDK.V2.Bravino.EditorPlugIn
{
	[DriverID("Mivotor.Waters.269x")]
	public class PlugIn : IInitEditorPlugIn
	{
		#region --- Fields ---
		private SamplerPage m_SamplerPage;
		private SampleHeaterOvenPage m_TemperaturePage;
		private PumpGradientPage m_PumpGradientPage;
		private PumpGeneralPage m_PumpGeneralPage;
		private IInjectorDevice m_Injector = null;
		private IDeviceModel m_DevModel;
		private IDevice m_SampleHeater = null;
		private IDevice m_Oven = null;
        private IEditorPlugIn m_PlugIn;

		#endregion
		#region --- IInitEditorPlugIn ---
		public void Initialize(IEditorPlugIn plugIn)
		{
			// Both start null, so the temperature page receives null for any device the loop does
			// not find.
			m_SampleHeater = null;
			m_Oven = null;

			// store PlugIn 
			m_PlugIn = plugIn;

			// Add a device model.
			IEnumerable<ISymbol> pumpDevices = 
				plugIn.Symbol.ChildrenOfType(SymbolType.Device);

			m_DevModel = plugIn.DeviceModels.Add(plugIn.Symbol, 
				DeviceIcon.LcSystem);

			IEditorDeviceView editorView = m_DevModel.EditorDeviceViews.Add(
				EditorViewOrder.Device);

			// Pass device symbols to the devices pages.
			foreach (ISymbol device in pumpDevices)
			{
				// Order matters: a device with both Flow and Pressure children is treated as a
				// pump even if its name matches ColumnOven or SampleHeater. Inject is checked
				// last. If several devices match one role, a page is built for each, but the field
				// keeps only the last.
				if (device.Child("Flow") != null && device.Child("Pressure") != null)
				{
					m_PumpGeneralPage = new PumpGeneralPage(plugIn, m_DevModel, 
						device as IDevice, editorView);

					m_PumpGradientPage = new PumpGradientPage(plugIn, m_DevModel,
						device as IDevice, editorView);
				}
				else if (device.Name.Equals("ColumnOven", StringComparison.InvariantCultureIgnoreCase))
				{
					m_Oven = device as IDevice;
				}
				else if (device.Name.Equals("SampleHeater", StringComparison.InvariantCultureIgnoreCase))
				{
					m_SampleHeater = device as IDevice;
				}
				else if (device.Child("Inject") != null)
				{
					m_SamplerPage = new SamplerPage(plugIn,
						m_DevModel, device as IDevice, editorView);
					// The injector is registered under the plug-in symbol, not the device symbol;
					// its Selected flag drives enablement below.
					m_Injector = plugIn.System.InjectorSubsystem.InjectorDevices.Add(
						plugIn.Symbol);
				}
			}

			// Built even when neither oven nor heater was found; the page handles that case
			// itself.
			m_TemperaturePage = new SampleHeaterOvenPage(plugIn, m_DevModel, m_Oven,
				m_SampleHeater, editorView);

			// Track changes of the injector selection.
			plugIn.System.InjectorSubsystem.InjectorDevices.InjectorSelectionChanged += new EventHandler<EventArgs>(InjectorSelectionChanged);

			// Sets the initial enabled state before any selection event arrives.
			UpdateEnablePlugIn();
		}
		#endregion

		#region --- Event handler ---
		private void InjectorSelectionChanged(object sender, EventArgs e)
		{
            UpdateEnablePlugIn();
		}
		#endregion

        private void UpdateEnablePlugIn()
        {
            IEditorComponent component = m_DevModel.Component;

            // In view mode the component and pages keep their current enabled state.
            if (component.EditMethod.Mode == EditMode.View)
            {
                return;
            }

            // With no sampler device, m_Injector stays null, so the component and all pages end up
            // disabled.
            Boolean isEnabled = m_Injector != null && m_Injector.Selected;
            component.Enabled = isEnabled;

            if (m_SamplerPage != null) { m_SamplerPage.PageEnabled = isEnabled; }
            if (m_PumpGeneralPage != null) { m_PumpGeneralPage.PageEnabled = isEnabled; }
            if (m_PumpGradientPage != null) { m_PumpGradientPage.PageEnabled = isEnabled; }
            if (m_TemperaturePage != null) { m_TemperaturePage.PageEnabled = isEnabled; }

            if (isEnabled)
            {
                // The scan stops the plug-in symbol from being added twice when selection toggles
                // on repeatedly. When disabled, nothing is removed from the collection.
                foreach (IReadyForInjectDevice readyDevice in m_PlugIn.System.InjectorSubsystem.ReadyForInjectDevices)
                {
                    if (readyDevice.Symbol == m_PlugIn.Symbol)
                    {
                        // The device is already in the Ready For Inject collection,
                        // e.g. after the method has been reloaded and saved.
                        return;
                    }
                }

                m_PlugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(m_PlugIn.Symbol);
            }
        }
       }
}
