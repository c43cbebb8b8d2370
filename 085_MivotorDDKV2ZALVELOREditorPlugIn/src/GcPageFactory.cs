/*
 * Builds the instrument-method editor pages for a GC plug-in's columns, inlets, detectors,
 * injector and valves. Each Create method registers one device model on the editor plug-in,
 * appends a suffix to its name and adds an editor view. It then creates a page control for each
 * device, wraps it with CreatePage, and adds the wrapped page to both the model's wizard pages and
 * the editor view. The methods return the page controls, or null for null or empty input, in which
 * case no device model is added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
	internal class GcPageFactory
	{
		private readonly IEditorPlugIn m_PlugIn;
		/// <summary>
		/// Read only by CreateInjectorPages; unlike the editor plug-in, the constructor does not
		/// null-check it.
		/// </summary>
		private readonly ZALVELORPlugIn m_zalvelorPlugIn = null;

		public GcPageFactory(ZALVELORPlugIn gcPlugin, IEditorPlugIn plugIn)
		{
            m_zalvelorPlugIn = gcPlugin;
            // The GC plug-in is stored before this check, so a null plugIn throws even after that
            // field is set.
            if (plugIn == null)
				throw new ArgumentNullException("plugIn");
			m_PlugIn = plugIn;
		}

		public IList<IGcPage> CreateColumnPages(IList<IDevice> columns, ZALVELORPlugIn zalvelorPlugIn)
		{
			if (null == columns || 0 == columns.Count)
				return null;

			IList<IGcPage> pages = new List<IGcPage>(columns.Count);

			// One device model and one editor view are created before the loop and shared by every
			// column page.
			IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(((IPlugInBase)m_PlugIn).Symbol, Properties.Resources.gc_column);
			deviceModel.DeviceName = string.Concat(deviceModel.DeviceName, @" ", Properties.Resources.ColumnPostFix);
			IEditorDeviceView editorDeviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.ZALVELORColumn_Simple);
			foreach (IDevice column in columns)
			{
				ISymbol setPointUnitSymbol = column.Child(@"SetPointUnit");
				// Read-only unless the column exposes a SetPointUnit child that is an
				// INumericProperty; a missing child also gives read-only.
				bool isReadOnly = setPointUnitSymbol == null || !(setPointUnitSymbol is INumericProperty);

				ISymbol capCtrlModeDevice = column.Child(@"CapCtrlMode");
				// True only when a CapCtrlMode child exists and is numeric.
				bool isAPcc = capCtrlModeDevice != null && capCtrlModeDevice is INumericProperty;

				ColumnPage columnPage = new ColumnPage(column, isAPcc, isReadOnly);
				pages.Add(columnPage);

				IPage page = deviceModel.CreatePage(columnPage, string.Format(Properties.Resources.PageCaption, column.Name), ((IPlugInBase)m_PlugIn).Symbol);
				// Each wrapped page is registered twice: in wizard order and in the editor view's
				// page list.
				deviceModel.WizardPages.Add(page, WizardPageOrder.ZALVELORColumn_Simple);
				editorDeviceView.Pages.Add(page);
			}
			return pages;
		}

		public IList<IGcPage> CreateInletPages(IList<IDevice> inletDevices, ZALVELORPlugIn zalvelorPlugIn)
		{
			if (null == inletDevices || 0 == inletDevices.Count)
				return null;

			IList<IGcPage> pages = new List<IGcPage>(inletDevices.Count);

			IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(((IPlugInBase)m_PlugIn).Symbol, Properties.Resources.gc_inlet);
			deviceModel.DeviceName = string.Concat(deviceModel.DeviceName, @" ", Properties.Resources.InletsPostFix);
			IEditorDeviceView editorDeviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.ZALVELORInlet);
			foreach (IDevice inlet in inletDevices)
			{
				INumericProperty inletTypeSymbol = inlet.Child(@"InletType") as INumericProperty;
				// Values that are not defined members of ZALVELORInletType map to UNKNOWN, so the
				// InletPage constructor only ever receives a valid enum value. The symbol and its
				// value are dereferenced without a null check, so every inlet must expose a
				// numeric InletType child with a value.
				ZALVELORInletType inletType = (ZALVELORInletType)((Enum.IsDefined(typeof(ZALVELORInletType), Convert.ToInt32(inletTypeSymbol.Value.Value)) ? (int)inletTypeSymbol.Value.Value : (int)ZALVELORInletType.UNKNOWN));
                // Uses the zalvelorPlugIn argument rather than the field set in the constructor.
                InletPage inletPage = new InletPage(inlet, inletType, zalvelorPlugIn, m_PlugIn);
				pages.Add(inletPage);
				IPage page = deviceModel.CreatePage(inletPage, string.Format(Properties.Resources.PageCaption, inlet.Name), ((IPlugInBase)m_PlugIn).Symbol);
                deviceModel.WizardPages.Add(page, WizardPageOrder.ZALVELORInlet);
                editorDeviceView.Pages.Add(page);
				// The gradient page belongs to the inlet page and is added right after it, so it
				// follows its inlet in both the wizard and the view. It is not added to the
				// returned list.
				if (inletPage.HasTemperatureGradient)
				{
					GradientPage gradientPage = inletPage.GradientPage;
					IPage gradientViewPage = deviceModel.CreatePage(gradientPage, string.Format(Properties.Resources.GradientPageCaption, inlet.Name), ((IPlugInBase)m_PlugIn).Symbol);
					// If CreatePage gives null, the gradient page is skipped and the inlet page
					// stays registered.
					if (null != gradientViewPage)
					{
                        deviceModel.WizardPages.Add(gradientViewPage, WizardPageOrder.ZALVELORInlet);
                        editorDeviceView.Pages.Add(gradientViewPage);
					}
				}
			}
			return pages;
		}

		public IList<IGcPage> CreateDetectorPages(IList<IChannel> detectorChannels)
		{
			if (null == detectorChannels || 0 == detectorChannels.Count)
				return null;

			IList<IGcPage> pages = new List<IGcPage>(detectorChannels.Count);

			IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(((IPlugInBase)m_PlugIn).Symbol, Properties.Resources.gc_generic_detector);
			deviceModel.DeviceName = string.Concat(deviceModel.DeviceName, @" ", Properties.Resources.DetectorsPostFix);
			IEditorDeviceView editorDeviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.ZALVELORDetector);
			foreach (IChannel detectorChannel in detectorChannels)
			{
				DetectorPage detectorPage = new DetectorPage(detectorChannel, m_PlugIn);
				pages.Add(detectorPage);
				IPage page = deviceModel.CreatePage(detectorPage, string.Format(Properties.Resources.PageCaption, detectorChannel.Name), ((IPlugInBase)m_PlugIn).Symbol);
				deviceModel.WizardPages.Add(page, WizardPageOrder.ZALVELORDetector);
				editorDeviceView.Pages.Add(page);
				//Add the timed event page for Detector
				TimedEventsPage timedEventPage = new TimedEventsPage(detectorChannel as IDevice);

				IPage eventViewPage = deviceModel.CreatePage(timedEventPage, string.Format(Properties.Resources.PageEventCaption, detectorChannel.Name), ((IPlugInBase)m_PlugIn).Symbol);
				deviceModel.WizardPages.Add(eventViewPage, WizardPageOrder.ZALVELORDetector);
				editorDeviceView.Pages.Add(eventViewPage);

				// Links the events page to its detector page. Only the detector page is returned,
				// so two channels give two list entries but four wizard pages and four view pages.
				detectorPage.AddSubPages(timedEventPage);
			}
			return pages;
		}

		public IList<IGcPage> CreateInjectorPages(IDevice injector)
		{
			if (null == injector)
				return null;
			// Only one injector is handled, so the list never holds more than one page.
			IList<IGcPage> pages = new List<IGcPage>(1);

			IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(((IPlugInBase)m_PlugIn).Symbol, Properties.Resources.autosampler);
			deviceModel.DeviceName = string.Concat(deviceModel.DeviceName, " ", Properties.Resources.InjectorPostFix);
			IEditorDeviceView editorDeviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.ZALVELORInjector);
			// The sampler page gets the plug-in stored at construction, not the editor plug-in.
			InternalSamplerPage injectorPage = new InternalSamplerPage(injector, m_zalvelorPlugIn);
			pages.Add(injectorPage);
			IPage page = deviceModel.CreatePage(injectorPage, string.Format(Properties.Resources.PageCaption, injector.Name), ((IPlugInBase)m_PlugIn).Symbol);
			deviceModel.WizardPages.Add(page, WizardPageOrder.ZALVELORInjector);
			editorDeviceView.Pages.Add(page);
			return pages;
		}

		public IList<Control> CreateValvePages(IList<IDevice> valveDevices)
		{
			if (null == valveDevices || 0 == valveDevices.Count)
				return null;
			// The capacity of 1 is only initial; the list grows with each valve. The list holds
			// plain controls because valve pages are timed-event pages only.
			IList<Control> pages = new List<Control>(1);

			IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(((IPlugInBase)m_PlugIn).Symbol, Properties.Resources.stopwatch);
			deviceModel.DeviceName = string.Concat(deviceModel.DeviceName, @" ", Properties.Resources.ValvesPostFix);
			IEditorDeviceView editorDeviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.ZALVELORValve);
			foreach (IDevice valveDevice in valveDevices)
			{
				INumericProperty valveTypeSymbol = valveDevice.Child(@"ValveType") as INumericProperty;
                // Stays 0 when the ValveType child is missing, not numeric, or has no value.
                int valveType = 0;
                if(valveTypeSymbol !=null)
                {
                    if (valveTypeSymbol.Value.HasValue)
                    {
                        valveType = Convert.ToInt32(valveTypeSymbol.Value.Value);
                    }
                }
				TimedEventsPage timedEventPage = new TimedEventsPage(valveDevice);
				pages.Add(timedEventPage);
                IPage page = deviceModel.CreatePage(timedEventPage, string.Format(Properties.Resources.PageEventCaption, valveDevice.Name), ((IPlugInBase)m_PlugIn).Symbol);
                // Picks the wizard position from valveType: 0, 1 or any negative value uses the
                // detector order, and 2 or more uses the inlet order. For example, a valve with no
                // type (0) goes with the detectors.
                deviceModel.WizardPages.Add(page, valveType < 2? WizardPageOrder.ZALVELORDetector : WizardPageOrder.ZALVELORInlet);
                editorDeviceView.Pages.Add(page);
            }
            return pages;
		}
	}
}
