/*
 * Builds the method-editor pages for a GC plug-in, grouping the instrument's devices by role:
 * detectors, injectors, auxiliary devices and valves. Each group gets its own device model,
 * registered through the editor plug-in passed to the constructor, with a postfix added to its
 * name and one editor view. For each device a page is created once, then added both to the model's
 * wizard pages and to that view, using matching order values. Detector and inlet pages are
 * returned so the caller can keep them, while aux and valve pages are not. An aux heater is placed
 * in the caller's existing oven model and view, and the other aux devices go to a separate model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.GC5890.EditorPlugIn.Properties;

namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    /// <summary>
    /// Class implementing plug-in editor pages creation functionality.
    /// </summary>
    internal class GcPageFactory
    {
        /// <summary>
        /// The actual interface to the plug-in.
        /// </summary>
        readonly IEditorPlugIn m_PlugIn;

        public GcPageFactory(IEditorPlugIn plugIn)
        {
            // Rejecting null here lets every Create method dereference m_PlugIn without further
            // checks.
            if (plugIn == null)
            {
                throw new ArgumentNullException("plugIn");
            }

            m_PlugIn = plugIn;
        }

        public IList<IGcPage> CreateDetectorPages(Dictionary<IDevice, IChannel> detectorChannels)
        {
            // Null or empty input returns null rather than an empty list, and no device model is
            // registered, so callers must null-check the result.
            if (null == detectorChannels || detectorChannels.Count == 0)
            {
                return null;
            }

            var pages = new List<IGcPage>(detectorChannels.Count);

            // Retrieve device editor for Detector devices
            IDeviceModel detectorDeviceModel = m_PlugIn.DeviceModels.Add(m_PlugIn.Symbol, Resources.gc_generic_detector);
            // The postfix is appended to whatever name the model already has, so the detector
            // group is told apart from other models built on the same symbol.
            detectorDeviceModel.DeviceName += " " + Resources.DetectorsPostFix;

            // PostOven is used for both the view and the wizard pages, so detector pages sit at
            // the same position in both.
            IEditorDeviceView detectorDeviceOvenView = detectorDeviceModel.EditorDeviceViews.Add(EditorViewOrder.PostOven);

            // Create Detector pages
            foreach (var kv in detectorChannels)
            {
                var deviceSym = kv.Key;
                var channelSym = kv.Value;
                // The channel can be null when the caller identified the detector by its Autozero
                // property instead of by a channel node.
                var detectorPage = new DetectorPage(deviceSym, channelSym);      
                pages.Add(detectorPage);
                // The caption comes from PageCaption formatted with the device name, and the same
                // page object is then added to both the wizard pages and the view.
                IPage detectorEditorPage = detectorDeviceModel.CreatePage(
                                                detectorPage,
                                                string.Format(Resources.PageCaption, deviceSym.Name),
                                                m_PlugIn.Symbol);
                detectorDeviceModel.WizardPages.Add(detectorEditorPage, WizardPageOrder.PostOven);
                detectorDeviceOvenView.Pages.Add(detectorEditorPage);
            }

            return pages;
        }

        public IList<IGcPage> CreateInletPages(IList<IDevice> inlets)
        {
            if (null == inlets || inlets.Count == 0)
            {
                return null;
            }

            var pages = new List<IGcPage>(inlets.Count);

            // Retrieve device editor for Injectors
            IDeviceModel injectorsDeviceModel = m_PlugIn.DeviceModels.Add(m_PlugIn.Symbol, Resources.autosampler);
            injectorsDeviceModel.DeviceName += " " + Resources.InjectorPostFix;

            // Inlet pages use PostSolventPump for both the view and the wizard pages.
            IEditorDeviceView injectorsDeviceOvenView = injectorsDeviceModel.EditorDeviceViews.Add(EditorViewOrder.PostSolventPump);

            // Create Injector pages
            foreach (var device in inlets)
            {
                var inletPage = new InletPage(device);
                pages.Add(inletPage);
                IPage injectoretorEditorPage = injectorsDeviceModel.CreatePage(
                                                    inletPage,
                                                    string.Format(Resources.PageCaption, device.Name),
                                                    m_PlugIn.Symbol);
                injectorsDeviceModel.WizardPages.Add(injectoretorEditorPage, WizardPageOrder.PostSolventPump);
                injectorsDeviceOvenView.Pages.Add(injectoretorEditorPage);
            }

            return pages;
        }

        public void CreateAuxDevicePages(IList<IDevice> auxDevices, IDeviceModel ovenDeviceModel, IEditorDeviceView ovenDeviceView)
        {
            if (null == auxDevices || auxDevices.Count == 0)
            {
                return;
            }

            // Let's try to find device editor for Aux Heater and add it to
            // existing Oven <device>
            List<AuxDevicePage> auxDeviceList = new List<AuxDevicePage>(auxDevices.Count);
            // Every device is wrapped first so that IsAuxHeater can be tested on the page objects.
            foreach (var dev in auxDevices)
            {
                auxDeviceList.Add(new AuxDevicePage(dev));
            }

            // Find returns only the first aux heater, and any further heaters stay in the list and
            // get pages in the separate model below.
            AuxDevicePage auxHeaterPage = auxDeviceList.Find(elem => elem.IsAuxHeater);
            // If the oven model or view is null, the heater is not removed and falls through to
            // the separate aux model instead of being dropped.
            if (null != auxHeaterPage && null != ovenDeviceModel && null != ovenDeviceView)
            {
                var auxDeviceEditorPage = ovenDeviceModel.CreatePage(
                                            auxHeaterPage,
                                            string.Format(Resources.PageCaption, auxHeaterPage.DeviceName),
                                            m_PlugIn.Symbol);
                
                ovenDeviceModel.WizardPages.Add(auxDeviceEditorPage, WizardPageOrder.OverlapTrays);
                ovenDeviceView.Pages.Add(auxDeviceEditorPage);
                // Removing the heater stops it from getting a second page in the loop below.
                auxDeviceList.Remove(auxHeaterPage);
            }

            // When the heater was the only aux device, no extra device model is registered.
            if (auxDeviceList.Count <= 0)
            {
                return;
            }

            IDeviceModel deviceModel = m_PlugIn.DeviceModels.Add(m_PlugIn.Symbol, Resources.auxiliary_pressure_gauge);
            deviceModel.DeviceName += " " + Resources.AuxiliaryPressPostFix;
            IEditorDeviceView deviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.PostOven);

            foreach (var auxDevice in auxDeviceList)
            {
                var auxDeviceEditorPage = deviceModel.CreatePage(
                                            auxDevice,
                                            string.Format(Resources.PageCaption, auxDevice.DeviceName),
                                            m_PlugIn.Symbol);
                deviceModel.WizardPages.Add(auxDeviceEditorPage, WizardPageOrder.PostOven);
                deviceView.Pages.Add(auxDeviceEditorPage);
            }
        }

        public void CreateValvePages(IList<IDevice> valveDevices)
        {
            if (null == valveDevices || valveDevices.Count == 0)
            {
                return;
            }

            // Retrieve device editor for Valves
            IDeviceModel valveDeviceModel = m_PlugIn.DeviceModels.Add(m_PlugIn.Symbol, Resources.stopwatch);
            valveDeviceModel.DeviceName += " " + Resources.ValvesPostFix;

            IEditorDeviceView valveDeviceView = valveDeviceModel.EditorDeviceViews.Add(EditorViewOrder.PostOven);

            // Create Valve pages
            foreach (var device in valveDevices)
            {
                // Unlike detector and inlet pages, valve pages are not collected or returned, and
                // their caption uses PageEventCaption.
                var page = new TimedEventsPage(device);
                IPage valveEditorPage = valveDeviceModel.CreatePage(
                                                page,
                                                string.Format(Resources.PageEventCaption, device.Name),
                                                m_PlugIn.Symbol);
                valveDeviceModel.WizardPages.Add(valveEditorPage, WizardPageOrder.PostOven);
                valveDeviceView.Pages.Add(valveEditorPage);
            }
        }  
    }
}
