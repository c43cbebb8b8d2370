namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX
{
    using System;
    using System.Globalization;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>Sets a property to a value in one stage while its settings node is selected (the lamps, the settings).</summary>
    internal sealed class PropertyValueTask : ISmartXTask
    {
        private readonly ISmartXSettingsNode m_Node;
        private readonly IProperty m_Property;
        private readonly Func<double?> m_Value;
        private readonly string m_Stage;

        public PropertyValueTask(ISmartXSettingsNode node, IProperty property, Func<double?> value, string stage)
        {
            m_Node = node;
            m_Property = property;
            m_Value = value;
            m_Stage = stage;
        }

        public bool CanCreateSteps
        {
            get { return m_Node.CanCreateSteps && m_Value().HasValue; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(m_Stage, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddPropertyStep(args.Stage.TimeSteps[0], m_Property, m_Value().Value.ToString(CultureInfo.InvariantCulture));
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A part of a device's smart startup: it creates its settings nodes and tasks in CreateComponents.</summary>
    public abstract class StartupComponentBase
    {
        protected StartupComponentBase(ISmartStartup smartX)
        {
            SmartX = smartX;
        }

        protected ISmartStartup SmartX { get; private set; }

        protected ISmartXSettings Settings
        {
            get { return SmartX.Settings; }
        }

        protected IStartupTaskCollection Tasks
        {
            get { return SmartX.Tasks; }
        }

        public virtual void CreateComponents()
        {
        }
    }

    /// <summary>
    /// The startup of a UV/VIS detector: a settings node for each given device property and for each given channel
    /// property (one node for all channels that have it), whose value the startup sets first; a node for each lamp
    /// (UV_Lamp, Visible_Lamp) that switches it on.
    /// </summary>
    public class UVDetectorDeviceComponent : StartupComponentBase
    {
        private readonly ISymbol m_Device;
        private readonly ISmartXSettingsNode m_DeviceNode;
        private readonly List<ISymbol> m_Channels;
        private readonly IEnumerable<PropertyDescription> m_ChannelProperties;
        private readonly IEnumerable<PropertyDescription> m_DeviceProperties;
        private readonly Dictionary<string, ISmartXPropertyNode> m_ChannelNodes = new Dictionary<string, ISmartXPropertyNode>();

        public UVDetectorDeviceComponent(ISmartStartup smartX, ISymbol device, ISmartXSettingsNode deviceNode, IEnumerable<ISymbol> channels,
            IEnumerable<PropertyDescription> channelProperties, IEnumerable<PropertyDescription> deviceProperties)
            : base(smartX)
        {
            m_Device = device;
            m_DeviceNode = deviceNode;
            m_Channels = channels.ToList();
            m_ChannelProperties = channelProperties;
            m_DeviceProperties = deviceProperties;
        }

        /// <summary>The node of the UV lamp; null when the detector has none.</summary>
        public ISmartXSettingsNode UvLampNode { get; private set; }

        /// <summary>The node of the visible lamp; null when the detector has none.</summary>
        public ISmartXSettingsNode VisLampNode { get; private set; }

        /// <summary>The node of a channel property (for every channel); null when no channel has it.</summary>
        public ISmartXPropertyNode GetChannelSettingsNode(string propertyName)
        {
            ISmartXPropertyNode node;
            return m_ChannelNodes.TryGetValue(propertyName, out node) ? node : null;
        }

        public override void CreateComponents()
        {
            UvLampNode = CreateLamp("UV_Lamp", "UV lamp");
            VisLampNode = CreateLamp("Visible_Lamp", "Visible lamp");
            foreach (PropertyDescription description in m_DeviceProperties)
            {
                var property = m_Device.Child(description.Name) as IProperty;
                if (property == null)
                    continue;
                ISmartXPropertyNode node = Settings.CreatePropertyNode(property, description.DisplayName, null);
                m_DeviceNode.Children.Add(node);
                Tasks.Add(new PropertyValueTask(node, property, () => node.ValueAsDouble, SmartStartupStage.Start.ToString()), DeviceCategory.Detector);
            }
            foreach (PropertyDescription description in m_ChannelProperties)
            {
                var properties = m_Channels.Select(channel => channel.Child(description.Name) as IProperty).Where(property => property != null).ToList();
                if (properties.Count == 0)
                    continue;
                ISmartXPropertyNode node = Settings.CreatePropertyNode(properties[0], description.DisplayName, null);
                m_DeviceNode.Children.Add(node);
                m_ChannelNodes[description.Name] = node;
                foreach (IProperty property in properties)
                {
                    // each channel keeps the value its method sets, unless the node gives one for all
                    var numeric = property as INumericProperty;
                    Tasks.Add(new PropertyValueTask(node, property, () => node.UseMethodValue ? (numeric != null ? numeric.Value : null) : node.ValueAsDouble,
                        SmartStartupStage.Start.ToString()), DeviceCategory.Detector);
                }
            }
        }

        private ISmartXSettingsNode CreateLamp(string name, string displayName)
        {
            var lamp = m_Device.Child(name) as IProperty;
            if (lamp == null)
                return null;
            ISmartXCategoryNode node = Settings.CreateCategoryNode(new SettingsID(m_Device, name), displayName);
            m_DeviceNode.Children.Add(node);
            Tasks.Add(new PropertyValueTask(node, lamp, () => 1, SmartStartupStage.OnLampOn.ToString()), DeviceCategory.Detector);
            return node;
        }

        /// <summary>A property the component offers as a setting: its symbol name and the text the user sees.</summary>
        public class PropertyDescription
        {
            public PropertyDescription(string name, string displayName)
            {
                Name = name;
                DisplayName = displayName;
            }

            public string Name { get; private set; }
            public string DisplayName { get; private set; }
        }
    }

    /// <summary>Autozero of a detector in a stage: the Autozero command, then a wait for the given property (Ready, AZ_Done).</summary>
    public class AutoZeroTask : ISmartXTask
    {
        private readonly ISymbol m_Device;
        private readonly INumericProperty m_WaitFor;
        private readonly Func<bool> m_Enabled;
        private readonly string m_Stage;

        public AutoZeroTask(ISymbol device, INumericProperty waitFor, Func<bool> enabled, string stage)
        {
            m_Device = device;
            m_WaitFor = waitFor;
            m_Enabled = enabled;
            m_Stage = stage;
        }

        /// <summary>Minutes the stage lasts at least.</summary>
        public double TaskMinDurationMinutes { get; set; }

        public bool CanCreateSteps
        {
            get { return m_Enabled() && m_Device.Child("Autozero") is ICommand; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(m_Stage, MethodTime.FromMinutes(TaskMinDurationMinutes));
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            ITimeStep timeStep = args.Stage.TimeSteps[0];
            args.Method.AddCommandStep(timeStep, (ICommand)m_Device.Child("Autozero"));
            if (m_WaitFor != null)
                args.Method.AddSystemCommandStep(timeStep, "Wait", m_WaitFor.Path);
        }
    }

    /// <summary>After the lamps are on, waits until the lamp's intensity reaches the minimum of its settings node.</summary>
    public class LampIntensityTask : ISmartXTask
    {
        private readonly ISmartXPropertyNode m_MinIntensity;

        public LampIntensityTask(ISmartXPropertyNode minIntensity)
        {
            m_MinIntensity = minIntensity;
        }

        public bool CanCreateSteps
        {
            get { return m_MinIntensity.CanCreateSteps && m_MinIntensity.ValueAsDouble.HasValue; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.OnLampOn, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddSystemCommandStep(args.Stage.TimeSteps[0], "Wait",
                string.Format(CultureInfo.InvariantCulture, "{0} >= {1}", m_MinIntensity.Property.Path, m_MinIntensity.ValueAsDouble.Value));
        }
    }

    /// <summary>
    /// A detector in demo mode plays its startup demo file while the startup runs (set at its start), and its usual
    /// demo file again at the end of the startup.
    /// </summary>
    public class DetectorDemoFileTask : ISmartXTask
    {
        private readonly ISymbol m_Device;
        private readonly Func<bool> m_Enabled;
        private readonly string m_StartupFile;
        private readonly string m_DefaultFile;

        public DetectorDemoFileTask(ISymbol device, Func<bool> enabled, string startupFile, string defaultFile)
        {
            m_Device = device;
            m_Enabled = enabled;
            m_StartupFile = startupFile;
            m_DefaultFile = defaultFile;
        }

        public bool CanCreateSteps
        {
            get { return m_Enabled() && m_Device.Child("DemoFileName") is IProperty; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.Start, MethodTime.Zero);
            if (!string.IsNullOrEmpty(m_DefaultFile))
                args.RegisterStage(SmartStartupStage.OnActivateEnd, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            string file = args.StageName == SmartStartupStage.Start.ToString() ? m_StartupFile : m_DefaultFile;
            args.Method.AddPropertyStep(args.Stage.TimeSteps[0], (IProperty)m_Device.Child("DemoFileName"), file);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents
{
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A part of a device's smart shutdown and standby.</summary>
    public abstract class ShutdownStandbyComponentBase
    {
        protected ShutdownStandbyComponentBase(ISmartXPlugIn plugIn)
        {
            PlugIn = plugIn;
        }

        protected ISmartXPlugIn PlugIn { get; private set; }

        protected ISmartXSettings ShutdownSettings
        {
            get { return PlugIn.SmartShutdown.Settings; }
        }

        protected ISmartXSettings StandbySettings
        {
            get { return PlugIn.SmartStandby.Settings; }
        }

        protected ISmartXTaskCollection ShutdownTasks
        {
            get { return PlugIn.SmartShutdown.Tasks; }
        }

        protected ISmartXTaskCollection StandbyTasks
        {
            get { return PlugIn.SmartStandby.Tasks; }
        }
    }

    /// <summary>The shutdown and standby of one device, under the given parent nodes.</summary>
    public abstract partial class ShutdownStandbyDeviceBase
    {
        protected ShutdownStandbyDeviceBase(ISmartXPlugIn plugIn, ISymbol deviceSymbol, ISmartXSettingsNode shutdownParentNode, ISmartXSettingsNode standbyParentNode)
        {
            m_PlugIn = plugIn;
            DeviceSymbol = deviceSymbol;
            ShutdownParentNode = shutdownParentNode;
            StandbyParentNode = standbyParentNode;
        }

        protected ISymbol DeviceSymbol { get; private set; }
        protected ISmartXSettingsNode ShutdownParentNode { get; private set; }
        protected ISmartXSettingsNode StandbyParentNode { get; private set; }

        public abstract void CreateComponents();
    }

    /// <summary>Shutdown and standby of a UV/VIS detector: a node for each lamp (UV_Lamp, Visible_Lamp) that switches it off.</summary>
    public class UVDetectorDeviceComponent : ShutdownStandbyDeviceBase
    {
        public UVDetectorDeviceComponent(ISmartXPlugIn plugIn, ISymbol deviceSymbol, ISmartXSettingsNode shutdownParentNode, ISmartXSettingsNode standbyParentNode)
            : base(plugIn, deviceSymbol, shutdownParentNode, standbyParentNode)
        {
        }

        public override void CreateComponents()
        {
            foreach (string lamp in new[] { "UV_Lamp", "Visible_Lamp" })
            {
                var property = DeviceSymbol.Child(lamp) as IProperty;
                if (property == null)
                    continue;
                string text = lamp.Replace('_', ' ') + " off";
                ISmartXCategoryNode shutdown = ShutdownSettings.CreateCategoryNode(new SettingsID(DeviceSymbol, lamp), text);
                ShutdownParentNode.Children.Add(shutdown);
                ShutdownTasks.Add(new PropertyValueTask(shutdown, property, () => 0, SmartShutdownStage.Shutdown.ToString()), DeviceCategory.Detector);
                ISmartXCategoryNode standby = StandbySettings.CreateCategoryNode(new SettingsID(DeviceSymbol, lamp), text);
                StandbyParentNode.Children.Add(standby);
                StandbyTasks.Add(new PropertyValueTask(standby, property, () => 0, SmartShutdownStage.Standby.ToString()), DeviceCategory.Detector);
            }
        }
    }
}
