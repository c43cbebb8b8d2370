#region Using...

using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.GC5890.EditorPlugIn.Properties;

#endregion

namespace Mivotor.DDK.V2.GC5890.EditorPlugIn
{
    /// <summary>
    /// Plug-In for the control of the 5890 GC.
    /// </summary>
    /// <remarks>
    /// Use this plug-in to configure your device in the Method Wizard environment.
    /// </remarks>
    [DriverID(DriverId)]
    public class PlugIn : IInitEditorPlugIn
    {
        /// <summary>
        /// Raised by FireInjectorChangedEvent; handlers receive the page that changed and whether
        /// it was activated.
        /// </summary>
        internal event InjectorSelectionChangeEventHandler SelectedInjectorChanged;

        internal delegate void InjectorSelectionChangeEventHandler(IGcPage sender, bool activated);

        /// <summary>
        /// Driver ID of the device to which the framework attaches this editor plug-in.
        /// </summary>
        public const string DriverId = "Mivotor.Agilent.5890";

        /// <summary>
        /// The device symbol the Editor Plug-in is attached to.
        /// </summary>
        IDevice m_GcSystem;

        /// <summary>
        /// List of Injector devices
        /// </summary>
        readonly IList<IDevice> m_Inlets;

        /// <summary>
        /// List of Valve devices 
        /// </summary>
        readonly IList<IDevice> m_Valves;

        readonly IList<IDevice> m_AuxDevices;

        /// <summary>
        /// Buffer to hold devices one level down under the main GC Driver Plug-in Symbol
        /// </summary>
        private List<IDevice> m_Devices;

        /// <summary>
        /// Buffer to hold detectors under the main GC Driver Plug-in Symbol.
        /// </summary>
        private readonly Dictionary<IDevice, IChannel> m_Detectors;

        /// <summary>
        /// List of <see cref="IGcPage"/>s defined for local GC device
        /// </summary>
        private List<IGcPage> m_Pages;

        /// <summary>
        /// Plug-In wrapper object for the device to which this plug-in is attached
        /// </summary>
        private IEditorPlugIn m_EditorPlugIn;

        /// <summary>
        /// Constructor
        /// </summary>
        public PlugIn()
        {
            m_Devices = new List<IDevice>();
            m_Detectors = new Dictionary<IDevice, IChannel>();
            m_AuxDevices = new List<IDevice>();
            m_Valves = new List<IDevice>();
            m_Inlets = new List<IDevice>();
        }

        #region Initialize

        /// <summary>
        /// Initialize the editor plug-in of a 5890 GC Driver plug-in symbol.
        /// </summary>
        public void Initialize(IEditorPlugIn plugIn)
        {
            // Initialization is abandoned silently when the attached symbol is not a device, and
            // then no pages are built.
            m_GcSystem = plugIn.Symbol as IDevice;
            if (null == m_GcSystem)
            {
                return;
            }

            m_EditorPlugIn = plugIn;

            // Clears the buffers so a repeated Initialize does not duplicate devices.
            m_Devices.Clear();
            m_Detectors.Clear();
            m_AuxDevices.Clear();
            m_Inlets.Clear();

            // Order matters: each Fill step removes its matches from m_Devices, so later steps
            // only see what earlier ones left. Detectors are claimed first, then inlets, then
            // valves; aux devices are taken from the rest.
            FillDeviceList();
            FillDetectorList();
            FillInletList();
            FillValveList();
            FindAuxDevices();

            // Retrieve device editor for oven
            IDeviceModel ovenDeviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.gc_oven);
            ovenDeviceModel.DeviceName += " " + Resources.OvenPostFix;

            // Register the GC Channel device with the injector subsystem 
            // as a device that can cause injects.
            plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(m_GcSystem as ISymbol);

            // Create pages list
            m_Pages = new List<IGcPage>();

            // Create oven pane
            var ovenDeviceOvenView = ovenDeviceModel.EditorDeviceViews.Add(EditorViewOrder.OverlapTrays);
            // The oven page is always created, whatever other devices are present.
            var chillerEditorPage = ovenDeviceModel.CreatePage(
                                                new OvenPage(m_GcSystem),
                                                string.Format(Resources.PageCaptionOven, m_GcSystem.Name),
                                                plugIn.Symbol);
            ovenDeviceModel.WizardPages.Add(chillerEditorPage, WizardPageOrder.OverlapTrays);
            ovenDeviceOvenView.Pages.Add(chillerEditorPage);

            // The oven model and view are passed to the factory so an aux heater page can join the
            // oven device.
            var factory = new GcPageFactory(plugIn);

            // Create Injector pages
            if (null != m_Inlets && m_Inlets.Count > 0)
            {
                var pages = factory.CreateInletPages(m_Inlets);
                if (null != pages && pages.Count > 0)
                {
                    m_Pages.AddRange(pages);
                }
            }

            // Create Detector pages
            if (null != m_Detectors && m_Detectors.Count > 0)
            {
                var pages = factory.CreateDetectorPages(m_Detectors);
                if (null != pages && pages.Count > 0)
                {
                    m_Pages.AddRange(pages);
                }
            }

            // Create device pages for Aux Devices
            factory.CreateAuxDevicePages(m_AuxDevices, ovenDeviceModel, ovenDeviceOvenView);

            // Create pages for Valves
            factory.CreateValvePages(m_Valves);
        }

        /// <summary>
        /// Collects devices only two levels deep: direct children of the GC and their device
        /// children. Deeper devices are ignored.
        /// </summary>
        private void FillDeviceList()
        {
            if (null == m_GcSystem)
            {
                return;
            }

            IEnumerable<ISymbol> deviceNodes = m_GcSystem.ChildrenOfType(SymbolType.Device);
            if (null == deviceNodes)
            {
                return;
            }
            foreach (ISymbol devNode in deviceNodes)
            {
                if (devNode is IDevice)
                {
                    m_Devices.Add(devNode as IDevice);

                    IEnumerable<ISymbol> childDeviceNodes = (devNode as IDevice).ChildrenOfType(SymbolType.Device);
                    if (null == childDeviceNodes)
                    {
                        continue;
                    }

                    foreach (ISymbol childDevNode in childDeviceNodes)
                    {
                        if (childDevNode is IDevice)
                        {
                            m_Devices.Add(childDevNode as IDevice);
                        }
                    }
                }
            }
        }// End - private method FillDeviceList.

        /// <summary>
        /// With channels present, only channel symbols that are also devices count as detectors.
        /// The Autozero fallback is used only when the GC has no channels at all.
        /// </summary>
        private void FillDetectorList()
        {
            if (m_Devices == null || m_Devices.Count == 0)
            {
                return;
            }

            var channelNodes = new List<ISymbol>();
            channelNodes.AddRange(m_GcSystem.ChildrenOfType(SymbolType.Channel));

            if (channelNodes.Count > 0)
            {
                foreach (ISymbol channelNode in channelNodes)
                {
                    if (null != channelNode)
                    {
                        var device = channelNode as IDevice;
                        if (null != device)
                        {
                            // Dictionary.Add throws on a duplicate key, so the same symbol must
                            // not appear twice among the channels.
                            m_Detectors.Add(device, channelNode as IChannel);
                        }
                    }
                }
            }
            else
            {
                // Fluidic KB is not there because the method is set up from template.
                // Try to identify detectors by presence of "Autozero" property
                foreach (var device in m_Devices)
                {
                    if (null != device && null != device.Child("Autozero"))
                    {
                        m_Detectors.Add(device, null);
                    }
                }
            }

            // now remove the detectors from the device list as they'll be 
            // added later by another function.
            try
            { 
                // Removal happens after classification, so a detector is never also treated as an
                // inlet, valve or aux device.
                m_Devices.RemoveAll(dev => m_Detectors.ContainsKey(dev));
            }
            catch (Exception) 
            {
            }
        }// End - private method FillDetectorList.

        /// <summary>
        /// A device counts as an inlet only when its Type child is a string property whose value is
        /// exactly "Inlet"; the match is case-sensitive.
        /// </summary>
        private void FillInletList()
        {
            if (m_Devices == null || m_Devices.Count == 0)
            {
                return;
            }

            foreach (var device in m_Devices)
            {
                if (device == null || device.Child("Type") == null)
                {
                    continue;
                }

                // find devices whose type is "Inlet" and assume they are injectors.
                var type = device.Child("Type") as IStringProperty;
                if (type != null && type.Value == "Inlet")
                {
                    m_Inlets.Add(device);
                }
            }
            try
            {
                // remove injectors from dev list.
                m_Devices.RemoveAll(dev => m_Inlets.Contains(dev));
            }
            catch (Exception)
            {
                // Fallback removes each inlet one at a time when the bulk removal throws.
                m_Devices = RemoveSafely(m_Inlets, m_Devices);
            }
        }// End - private method FillInletList.

        /// <summary>
        /// A device is a valve only when all four children State, Duration, On and Off exist.
        /// </summary>
        private void FillValveList()
        {
            if (m_Devices == null || m_Devices.Count == 0)
            {
                return;
            }

            foreach (var device in m_Devices)
            {
                if (device == null)
                {
                    continue;
                }

                // find devices with state, duration, on and off and assume they are valves.
                if (device.Child("State") != null
                    && device.Child("Duration") != null
                    && device.Child("On") != null
                    && device.Child("Off") != null)
                {
                    m_Valves.Add(device);
                }
            }
            try
            {
                // remove valves from dev list.
                m_Devices.RemoveAll(dev => m_Valves.Contains(dev));
            }
            catch (Exception)
            {
                m_Devices = RemoveSafely(m_Valves, m_Devices);
            }
        }

        /// <summary>
        /// Temperature is checked before Pressure, so a device with a non-struct Temperature is not
        /// considered by its Pressure child. Aux devices are not removed from m_Devices.
        /// </summary>
        private void FindAuxDevices()
        {
            if (m_Devices == null || m_Devices.Count == 0)
            {
                return;
            }

            foreach (var device in m_Devices)
            {
                if (device == null)
                {
                    continue;
                }
                var child = device.Child("Temperature");
                if (child == null)
                {
                    child = device.Child("Pressure");
                }

                if (child != null && child is IStruct)
                {
                    m_AuxDevices.Add(device);
                }
            }
        }

        /// <summary>
        /// Get pages by type
        /// </summary>
        internal ICollection<IGcPage> GetPages<T>()
        {
            // Returns null rather than an empty collection when no pages exist, including before
            // Initialize.
            if (null == m_Pages || m_Pages.Count == 0)
            {
                return null;
            }

            try
            {
                // The filter tests the runtime type, so T can be a page class or an interface.
                return m_Pages.FindAll(elem => elem is T);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal void FireInjectorChangedEvent(IGcPage sender, bool activated)
        {
            if (null != SelectedInjectorChanged)
            {
                SelectedInjectorChanged(sender, activated);
            }
        }

        /// <summary>
        /// Safe method for collection remove.
        /// </summary>
        private List<IDevice> RemoveSafely(ICollection<IDevice> toRemove, List<IDevice> masterList)
        {
            // Removes only the first occurrence of each device and returns the same list instance
            // it was given.
            if ((null != toRemove && toRemove.Count > 0) && null != masterList)
            {
                foreach (var dev in toRemove)
                {
                    masterList.Remove(dev);
                }
            }
            return masterList;
        }

        #endregion

        /// <summary>
        /// Get currently selected injector
        /// </summary>
        internal IInjectorDevice GetSelectedInjector()
        {
            // Returns null until Initialize has accepted a device symbol.
            if (null != m_EditorPlugIn)
            {
                return m_EditorPlugIn.System.InjectorSubsystem.InjectorDevices.SelectedInjector;
            }
            return null;
        }

        #region Nested type: Gc5890Properties

        internal static class Gc5890Properties
        {
            public const string TempCtrl = "TempCtrl";
            public const string TempNominal = "Temperature.Nominal";
        }

        #endregion // Nested type: Gc5890Properties
    }
}
