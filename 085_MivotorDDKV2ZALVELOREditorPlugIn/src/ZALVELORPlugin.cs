using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.ZALVELOR.EditorPlugIn.Properties;
using System;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

namespace Mivotor.DDK.V2.ZALVELOR.EditorPlugIn
{
    // Driver ID --> mivotor.x.y
    [DriverID("Mivotor.GalleVan.ZALVELOR")]
    public class ZALVELORPlugIn : IInitEditorPlugIn
    {
        /// <summary>
        /// Inlet_1 is 0 and Inlet_2 is 1; Both marks that both sides are in use.
        /// </summary>
        public enum UsedColumnSide
        {
            Inlet_1 = 0,
            Inlet_2,
            Both,
            Left = Inlet_1,
            Right = Inlet_2,
        }

        public delegate void FluidicSetupChanged(object sender, UsedColumnSide usedSide);
        public event FluidicSetupChanged OnFluidicSetupChanged;

        private IDevice m_GcSystem;
        private readonly List<IDevice> m_Devices;

        private IDevice m_InternalInjectorDevice;

        private readonly IList<IDevice> m_InletDevices;
        private readonly IList<IDevice> m_ColumnDevices;
        private readonly List<IChannel> m_Channels;
        private readonly List<IDevice> m_ValveDevices;

        private List<IGcPage> m_Pages;

        public ZALVELORPlugIn()
        {
            m_Devices = new List<IDevice>();
            m_Channels = new List<IChannel>();
            m_InletDevices = new List<IDevice>();
            m_ColumnDevices = new List<IDevice>();
            m_ValveDevices = new List<IDevice>();

            m_InternalInjectorDevice = null;
        }

        public void Initialize(IEditorPlugIn plugIn)
        {
            m_GcSystem = plugIn.Symbol as IDevice;

            m_Pages = new List<IGcPage>();

            // The lists are cleared before refilling so that calling Initialize a second time does
            // not duplicate devices, channels or pages.
            m_ValveDevices.Clear();
            m_Channels.Clear();
            m_InletDevices.Clear();
            m_ColumnDevices.Clear();
            m_Devices.Clear();

            // FindInternalInjectorDevice must run after FillDeviceList, because it searches only
            // m_Devices, which includes devices one level below the direct children.
            FillValveList();
            FillDeviceList();
            FillInletList();
            FillColumnList();
            FillChannelList();
            FindInternalInjectorDevice();


            // create a DeviceModel and add the GcSystem as a device to it	
            var deviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.gc_oven);

            // mark GC system as injector device
            plugIn.System.InjectorSubsystem.ReadyForInjectDevices.Add(plugIn.Symbol);

            // Create an editor devicename and add it to the DeviceModel
            var deviceView = deviceModel.EditorDeviceViews.Add(EditorViewOrder.A256);

            // Create a ramp description and set the default wizard type
            var rampDescription = GcRampDescription.CreateDefaultTemperatureRampDescription(m_GcSystem);
            rampDescription.DefaultWizardRampType = RampTypes.Heating;

            // create an OVEN page
            var ovenPage = new GcOvenPage(m_GcSystem, rampDescription);
            this.m_Pages.Add(ovenPage);
            var page = deviceModel.CreatePage(
                ovenPage,
                string.Format(Resources.PageCaptionOven, m_GcSystem.Name),
                m_GcSystem);

            // Add the page to the WizardPages and editor Page collection
            deviceModel.WizardPages.Add(page, WizardPageOrder.A256);
            deviceView.Pages.Add(page);

            // create an GC general page
            var gcGeneralPage = new GCGeneralPage(m_GcSystem);
            this.m_Pages.Add(gcGeneralPage);
            page = deviceModel.CreatePage(
                gcGeneralPage,
                string.Format(Resources.PageCaptionGCGeneral, m_GcSystem.Name),
                m_GcSystem);

            // Add the page to the WizardPages and editor Page collection
            deviceModel.WizardPages.Add(page, WizardPageOrder.A256);
            deviceView.Pages.Add(page);

            // create different GC pages
            var gcPageFactory = new GcPageFactory(this, plugIn);

            // internal injector
            if (m_InternalInjectorDevice != null)
            {
                m_Pages.AddRange(gcPageFactory.CreateInjectorPages(m_InternalInjectorDevice));
            }

            // create a DeviceModel for the FluidicSetup page and add it to the device
            var fluidicDeviceModel = plugIn.DeviceModels.Add(plugIn.Symbol, Resources.fluidic_setup);

            // create a IEditDeviceMethod implementor for the FluidicSetup page that has
            // a DeviceNameList property that contains all gc subdevices
            var fluidicEditDeviceMethod = new FluidicSetupPage(this);

            // add the FluidicSetup WizardPage to the DeviceModel
            var fluidicWizardPage = fluidicDeviceModel.CreatePage(
                fluidicEditDeviceMethod,
                Resources.CaptionFluidicSetup,
                plugIn.Symbol);
            // The fluidic setup page is only a wizard page with no editor view, and it is not kept
            // in m_Pages.
            fluidicDeviceModel.WizardPages.Add(fluidicWizardPage, WizardPageOrder.A180);

            // inlet
            if (m_InletDevices != null && m_InletDevices.Count > 0)
            {
                // Inlet and column pages get this plug-in so they can subscribe to
                // OnFluidicSetupChanged; the pages must exist before any side change is raised.
                m_Pages.AddRange(gcPageFactory.CreateInletPages(m_InletDevices, this));
            }

            // column
            if (m_ColumnDevices != null && m_ColumnDevices.Count > 0)
            {
                m_Pages.AddRange(gcPageFactory.CreateColumnPages(m_ColumnDevices, this));
            }

            // detector
            if (m_Channels != null && m_Channels.Count > 0)
            {
                m_Pages.AddRange(gcPageFactory.CreateDetectorPages(m_Channels));
            }

            // valve
            if (m_ValveDevices != null && m_ValveDevices.Count > 0)
            {
                // Valve pages are created but not added to m_Pages, so GetPages never returns
                // them.
                gcPageFactory.CreateValvePages(m_ValveDevices);
            }
        }

        private void FillValveList()
        {
            // A device is treated as a valve only if it has a "ValveType" child; the same device
            // can also match the inlet or column tests and appear in more than one list.
            var symbols = m_GcSystem.ChildrenOfType(SymbolType.Device);
            if (symbols == null)
            {
                return;
            }

            foreach (var symbol in symbols)
            {
                // Is this a valve device? (Looking for valvetype for thepresence of a valve)
                if (symbol.Child("ValveType") != null)
                {
                    m_ValveDevices.Add(symbol as IDevice);
                }
            }

        }

        private void FillDeviceList()
        {
            var symbols = m_GcSystem.ChildrenOfType(SymbolType.Device);

            foreach (var symbol in symbols)
            {
                var device = symbol as IDevice;
                if (device != null)
                {
                    m_Devices.Add(device);

                    // Particular case for the injector
                    var childSymbols = device.ChildrenOfType(SymbolType.Device);
                    if (childSymbols != null)
                    {
                        foreach (var childSymbol in childSymbols)
                        {
                            // Nested devices are added with "as", so a child that is not an
                            // IDevice goes in as null, and FindInternalInjectorDevice would then
                            // throw when it calls Child on it.
                            m_Devices.Add(childSymbol as IDevice);
                        }
                    }
                }
            }
        }

        private void FindInternalInjectorDevice()
        {
            foreach (var device in m_Devices)
            {
                // If "Inject" child node exists, it is an internal injector
                if (device.Child("Inject") != null)
                {
                    m_InternalInjectorDevice = device;
                }
            }

            // remove the internal injector from the global list of devices
            // since it will be added to the injector MethodList
            if (m_InternalInjectorDevice != null)
            {
                // Remove drops only the first occurrence; this matters because FillDeviceList can
                // add the same device more than once when it is both a direct and a nested child.
                m_Devices.Remove(m_InternalInjectorDevice);
            }
        }

        private void FillInletList()
        {
            var symbols = m_GcSystem.ChildrenOfType(SymbolType.Device);

            foreach (var symbol in symbols)
            {
                // Is this a inlet device? (Looking for InletType for the presence of an inlet)
                if (symbol.Child("InletType") != null)
                {
                    m_InletDevices.Add(symbol as IDevice);
                }
            }
        }

        private void FillColumnList()
        {
            var symbols = m_GcSystem.ChildrenOfType(SymbolType.Device);

            foreach (var symbol in symbols)
            {
                // Is this a column device? (Looking for FlowMode or SetPointUnit for the presence of a column)
                var childflow = symbol.Child("FlowMode");
                var childdgr = symbol.Child("SetPointUnit");
                // Either child marks a column, so a device with only "SetPointUnit" still counts.
                if (childflow != null || childdgr != null)
                {
                    m_ColumnDevices.Add(symbol as IDevice);
                }
            }
        }

        private void FillChannelList()
        {
            var symbols = m_GcSystem.ChildrenOfType(SymbolType.Channel);

            foreach (var symbol in symbols)
            {
                // A channel symbol that is not an IChannel is added as null.
                m_Channels.Add(symbol as IChannel);
            }
        }

        /// <summary>
        /// Raises OnFluidicSetupChanged with the new side; it does nothing if no page has
        /// subscribed.
        /// </summary>
        internal void NewInletSelectedInInternalSampler(UsedColumnSide newSide)
        {
            if (OnFluidicSetupChanged != null)
            {
                OnFluidicSetupChanged(this, newSide);
            }
        }


        /// <summary>
        /// Return the pages of a device.
        /// </summary>
        internal ICollection<IGcPage> GetPages<T>()
        {
            // m_Pages stays null until Initialize has run.
            if (m_Pages == null || m_Pages.Count == 0)
            {
                return null;
            }

            try
            {
                return m_Pages.FindAll(elem => elem is T);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
