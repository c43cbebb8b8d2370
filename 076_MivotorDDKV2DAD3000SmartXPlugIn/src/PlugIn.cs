/*
 * Sets up SmartX startup, shutdown and standby settings for the four detector drivers named in the
 * DriverID attributes. Initialize builds one SmartStartup and one SmartShutdown, whose
 * constructors do all the work and are not kept afterwards. SmartStartup registers the device
 * under VisUvVis and adds auto-zero tasks. It then builds a UV detector component from channel and
 * device property lists, changes the noise, drift and lamp intensity defaults, and queues a
 * demo-file task. The VDAD and VMWD drivers get their own defaults and a PeakWidth setting, and
 * they get no lamp-on auto-zero task.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.DDK.V2.DAD3000.SmartXPlugIn.Properties;

using UVDetectorDeviceComponent = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents.UVDetectorDeviceComponent;
using ShutdownUVDetectorDeviceComponent = Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents.UVDetectorDeviceComponent;

namespace Mivotor.DDK.V2.DAD3000.SmartXPlugIn
{
    // ReSharper disable once UnusedType.Global
    [DriverID(DriverID.DAD3000)]
    [DriverID(DriverID.MWD3000)]
    [DriverID(DriverID.VDAD)]
    [DriverID(DriverID.VMWD)]
    public class PlugIn : IInitSmartXPlugIn
    {
        /// <summary>
        /// The new objects are not stored; everything they set up happens inside their
        /// constructors.
        /// </summary>
        public void Initialize(ISmartXPlugIn plugIn)
        {
            new SmartStartup(plugIn);
            new SmartShutdown(plugIn);
        }
    }

    /// <summary>
    /// Builds the detector's shutdown and standby settings and gives them to the shutdown-namespace
    /// UV detector component.
    /// </summary>
    internal class SmartShutdown : ShutdownStandbyComponentBase
    {
        private ISymbol DeviceSymbol { get; set; }

        private ISmartXSettingsNode ShutdownDeviceNode { get; set; }

        private ISmartXDeviceNode StandbyDeviceNode { get; set; }

        public SmartShutdown(ISmartXPlugIn plugIn)
            : base(plugIn)
        {
            DeviceSymbol = plugIn.Symbol;
            // The shutdown category node uses "Dummy" as both its settings ID name and its label.
            var shutdownSettingsId = new SettingsID(DeviceSymbol, "Dummy");
            ShutdownDeviceNode = ShutdownSettings.CreateCategoryNode(shutdownSettingsId, "Dummy");
            StandbyDeviceNode = StandbySettings.RegisterDevice(DeviceCategory.VisUvVis, DeviceSymbol);

            // Runs last because CreateComponents reads DeviceSymbol and both nodes assigned above.
            CreateComponents();
        }

        private void CreateComponents()
        {
            // ShutdownUVDetectorDeviceComponent is the using alias for the
            // UVDetectorDeviceComponent in the ShutdownComponents namespace.
            ShutdownStandbyDeviceBase component =
                new ShutdownUVDetectorDeviceComponent(PlugIn, DeviceSymbol, ShutdownDeviceNode, StandbyDeviceNode);

            component.CreateComponents();
        }
    }

    internal class SmartStartup : StartupComponentBase
    {
        /// <summary>
        /// These file names go to DetectorDemoFileTask as its file name and default file name. VMWD
        /// has no pair of its own and uses the VDAD names.
        /// </summary>
        private const string SmartXDemoFilenameDAD = "SmartStartup.dad3000";
        private const string DefaultDemoFilenameDAD = "demo.dad3000";

        private const string SmartXDemoFilenameMWD = "SmartStartup.mwd3000";
        private const string DefaultDemoFilenameMWD = "demo.mwd3000";

        private const string SmartXDemoFilenameVDAD = "SmartStartup.vdad";
        private const string DefaultDemoFilenameVDAD = "demo.vdad";

        /// <summary>
        /// General defaults. The constructor and CreateLampMinIntensityComponent swap in the VDAD
        /// values below whenever the driver is VDAD or VMWD.
        /// </summary>
        private const double DefaultNoiseUpperLimit = 0.1;
        private const double DefaultDriftUpperLimit = 5.0d;
        private const double DefaultLampMinIntensity = 1000000.0;

        private const double DefaultNoiseUpperLimitVDAD = 0.05;
        private const double DefaultDriftUpperLimitVDAD = 1.5;
        private const double DefaultLampMinIntensityVDAD = 2.5;

        /// <summary>
        /// All device nodes and tasks this class adds are filed under this one category.
        /// </summary>
        private const DeviceCategory Category = DeviceCategory.VisUvVis;

        private readonly UVDetectorDeviceComponent m_DeviceComponent;
        private readonly ISmartXPlugIn m_plugIn;

        private ISymbol DeviceSymbol { get; set; }

        private ISmartXSettingsNode DeviceNode { get; set; }

        public SmartStartup(ISmartXPlugIn plugIn)
            : base(plugIn.SmartStartup)
        {
            m_plugIn = plugIn;
            DeviceSymbol = plugIn.Symbol;

            // Must be assigned before the auto-zero tasks and the demo task are created, because
            // their lambdas read DeviceNode.Selected.
            DeviceNode = plugIn.SmartStartup.Settings.RegisterDevice(Category, DeviceSymbol);
            CreateAutozeroComponents();
            // GetChannelProperties and GetDeviceProperties are iterators, so their bodies run only
            // when the component enumerates them. GetDeviceProperties reads m_plugIn, which is why
            // m_plugIn is assigned first.
            m_DeviceComponent = new UVDetectorDeviceComponent(
                plugIn.SmartStartup,
                DeviceSymbol,
                DeviceNode,
                GetChannels(),
                GetChannelProperties(),
                GetDeviceProperties());

            // Called before the settings-node lookups below. A lookup that returns null is
            // skipped, and its default is left unchanged.
            m_DeviceComponent.CreateComponents();

            // The name must match the one yielded in GetChannelProperties. With UseMethodValue
            // off, the default applies: 0.1 for DAD3000 or MWD3000, and 0.05 for VDAD or VMWD.
            ISmartXPropertyNode? noiseLimit = m_DeviceComponent.GetChannelSettingsNode("Noise.UpperLimit");
            if (noiseLimit != null)
            {
                noiseLimit.UseMethodValue = false;
                noiseLimit.DefaultValue = DefaultNoiseUpperLimit;
                if (plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
                 || plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture))
                {
                    noiseLimit.DefaultValue = DefaultNoiseUpperLimitVDAD;
                }
            }

            // Same pattern as the noise limit: 5.0 becomes 1.5 for VDAD and VMWD.
            ISmartXPropertyNode? driftLimit = m_DeviceComponent.GetChannelSettingsNode("Drift.UpperLimit");
            if (driftLimit != null)
            {
                driftLimit.UseMethodValue = false;
                driftLimit.DefaultValue = DefaultDriftUpperLimit;
                if (plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
                 || plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture))
                {
                    driftLimit.DefaultValue = DefaultDriftUpperLimitVDAD;
                }
            }

            // Needs m_DeviceComponent, because it reads the component's lamp nodes.
            CreateLampComponents();

            // Demo mode holds only if SerialNo_Flowcell exists, is a string property, and its
            // online value equals "Demo" ignoring case. The flag is read once here, but
            // DeviceNode.Selected is checked each time the task's lambda runs.
            var serialNoFlowcell = DeviceSymbol.Child("SerialNo_Flowcell") as IStringProperty;
            bool isDriverInDemoMode = serialNoFlowcell != null &&
                                      serialNoFlowcell.OnlineValue.Equals("Demo", StringComparison.CurrentCultureIgnoreCase);

            // Only MWD3000 counts here; VMWD is handled by the Vanquish override below.
            bool isMultiWavelengthDetector = plugIn.DriverID.Equals(DriverID.MWD3000, StringComparison.InvariantCulture);

            // For example, MWD3000 gives SmartStartup.mwd3000 with demo.mwd3000, DAD3000 gives the
            // .dad3000 pair, and VDAD or VMWD end with the .vdad pair.
            string demoFilename = isMultiWavelengthDetector ? SmartXDemoFilenameMWD : SmartXDemoFilenameDAD;
            string? defaultDemoFilename = isMultiWavelengthDetector ? DefaultDemoFilenameMWD : DefaultDemoFilenameDAD;

            if (plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
             || plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture))
            {
                demoFilename = SmartXDemoFilenameVDAD;
                defaultDemoFilename = DefaultDemoFilenameVDAD;
            }

            var demoDadTask = new DetectorDemoFileTask(
                DeviceSymbol,
                () => isDriverInDemoMode && DeviceNode.Selected,
                demoFilename,
                defaultDemoFilename);
            Tasks.Add(demoDadTask, Category, StartupScope.AllStages);
        }

        /// <summary>
        /// Adds a minimum-intensity setting only for a lamp whose node exists on the component and
        /// whose intensity child symbol is an IProperty. Both lamps share one display name.
        /// </summary>
        private void CreateLampComponents()
        {
            if (m_DeviceComponent.UvLampNode != null)
            {
                var lampProperty = DeviceSymbol.Child("UVLampIntensity") as IProperty;
                if (lampProperty != null)
                {
                    CreateLampMinIntensityComponent(
                        m_DeviceComponent.UvLampNode,
                        lampProperty,
                        Resources.StartupSettingMinLampIntensity);
                }
            }

            if (m_DeviceComponent.VisLampNode != null)
            {
                var lampProperty = DeviceSymbol.Child("VISLampIntensity") as IProperty;

                if (lampProperty != null)
                {
                    CreateLampMinIntensityComponent(
                        m_DeviceComponent.VisLampNode,
                        lampProperty,
                        Resources.StartupSettingMinLampIntensity);
                }
            }
        }

        /// <summary>
        /// Creates a property node starting at 1000000.0, or at 2.5 for VDAD and VMWD, and attaches
        /// it under the lamp node. It then registers a LampIntensityTask bound to that node for all
        /// startup stages.
        /// </summary>
        private void CreateLampMinIntensityComponent(
            ISmartXSettingsNode parentNode,
            IProperty property,
            string displayName)
        {
            double initialLampMinIntensity = DefaultLampMinIntensity;
            if (m_plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
                || m_plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture))
            {
                initialLampMinIntensity = DefaultLampMinIntensityVDAD;
            }

            ISmartXPropertyNode minIntensityNode = Settings.CreatePropertyNode(
                property,
                displayName,
                initialLampMinIntensity);
            // Turned off, as with the noise and drift limits.
            minIntensityNode.UseMethodValue = false;
            parentNode.Children.Add(minIntensityNode);

            var task = new LampIntensityTask(minIntensityNode);
            Tasks.Add(task, Category, StartupScope.AllStages);
        }

        /// <summary>
        /// readyState is null when "Ready" is missing or not numeric, and it is passed to the tasks
        /// either way.
        /// </summary>
        private void CreateAutozeroComponents()
        {
            var readyState = DeviceSymbol.Child("Ready") as INumericProperty;

            // Drivers other than VDAD and VMWD also get an auto-zero at the OnLampOn stage,
            // lasting at least 0.5 minutes. That task is added through the ISmartXTaskCollection
            // cast with a category but no StartupScope.
            if (!(m_plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
                || m_plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture)))
            {
                var onStart = new AutoZeroTask(
                DeviceSymbol,
                readyState,
                () => DeviceNode.Selected,
                SmartStartupStage.OnLampOn.ToString());
                onStart.TaskMinDurationMinutes = 0.5;
                ((ISmartXTaskCollection)SmartX.Tasks).Add(onStart, Category);
            }

            // Every driver gets the auto-zero at the end of activation, for all stages.
            var onActivate = new AutoZeroTask(
                DeviceSymbol,
                readyState,
                () => DeviceNode.Selected,
                SmartStartupStage.OnActivateEnd.ToString());

            SmartX.Tasks.Add(onActivate, Category, StartupScope.AllStages);
        }

        /// <summary>
        /// Per-channel settings. The Noise.UpperLimit and Drift.UpperLimit names must stay in step
        /// with the constructor's lookups; if they differ, those lookups return null and the
        /// defaults are silently left unchanged.
        /// </summary>
        private IEnumerable<UVDetectorDeviceComponent.PropertyDescription> GetChannelProperties()
        {
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "Wavelength",
                Resources.StartupSettingChannelWavelength);
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "Bandwidth",
                Resources.StartupSettingBandwidth);

            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "RefWavelength",
                Resources.StartupSettingRefWavelength);
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "RefBandwidth",
                Resources.StartupSettingRefBandwidth);

            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "Noise.UpperLimit",
                Resources.StartupSettingNoiseLimit);
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "Drift.UpperLimit",
                Resources.StartupSettingDriftLimit);
        }

        /// <summary>
        /// Device-wide settings. PeakWidth is added only for VDAD and VMWD, and SlitWidth only when
        /// the device exposes it as writeable.
        /// </summary>
        private IEnumerable<UVDetectorDeviceComponent.PropertyDescription> GetDeviceProperties()
        {
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "Data_Collection_Rate",
                Resources.StartupSettingDCR);
            yield return new UVDetectorDeviceComponent.PropertyDescription(
                "ResponseTime",
                Resources.StartupSettingResponseTime);

            if (m_plugIn.DriverID.Equals(DriverID.VDAD, StringComparison.InvariantCulture)
                || m_plugIn.DriverID.Equals(DriverID.VMWD, StringComparison.InvariantCulture))
            {
                yield return new UVDetectorDeviceComponent.PropertyDescription(
                    "PeakWidth",
                    Resources.StartupSettingPeakWidth);
            }

            if (IsSlitWidthWriteable())
            {
                yield return new UVDetectorDeviceComponent.PropertyDescription(
                    "SlitWidth",
                    Resources.StartupSettingSlitWidth);
            }
        }

        /// <summary>
        /// Keeps only the spectrometer channel children that have a Wavelength child. The filter is
        /// lazy and is applied when the component enumerates the result.
        /// </summary>
        private IEnumerable<ISymbol> GetChannels()
        {
            return DeviceSymbol.ChildrenOfType(SymbolType.SpectrometerChannel)
                                .Where(symbol => symbol.Child("Wavelength") != null);
        }

        /// <summary>
        /// Returns false if the SlitWidth symbol is missing or is not a numeric property. Otherwise
        /// it returns that property's Writeable flag.
        /// </summary>
        private bool IsSlitWidthWriteable()
        {
            ISymbol? slitWidth = DeviceSymbol.Child("SlitWidth");
            if (slitWidth == null)
            {
                return false;
            }

            var slitWidthProperty = slitWidth as INumericProperty;
            if (slitWidthProperty == null)
            {
                return false;
            }

            return slitWidthProperty.Writeable;
        }
    }
}
