// SmartX components and tasks of the temperature controls, acquisition, wake-up and exclusive access of a device.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.ChecklistFramework;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A numeric property offered as a setting, with the text the user sees; the property may be missing (null).</summary>
    public class NumericPropertyDescription
    {
        public NumericPropertyDescription(INumericProperty property, string displayName)
        {
            Property = property;
            DisplayName = displayName;
        }

        public INumericProperty Property { get; private set; }
        public string DisplayName { get; private set; }
    }

    /// <summary>The properties of a temperature control (each may be missing): switch, nominal, limits, ready delta.</summary>
    public class TemperatureControlDescription
    {
        public NumericPropertyDescription TempCtrl { get; set; }
        public NumericPropertyDescription Nominal { get; set; }
        public NumericPropertyDescription LowerLimit { get; set; }
        public NumericPropertyDescription UpperLimit { get; set; }
        public NumericPropertyDescription ReadyTempDelta { get; set; }
    }

    /// <summary>
    /// The settings nodes of a temperature control: the TempCtrl node below the parent, the others below it (taken
    /// only while it is). All are advanced settings until the caller says otherwise. No TempCtrl property: no nodes.
    /// </summary>
    public class TemperatureControlSettings
    {
        public TemperatureControlSettings(ISmartX smartX, ISmartXSettingsNode parentNode, TemperatureControlDescription description)
        {
            TempCtrl = Create(smartX, parentNode, description.TempCtrl);
            if (TempCtrl == null)
                return;
            Nominal = Create(smartX, TempCtrl, description.Nominal);
            LowerLimit = Create(smartX, TempCtrl, description.LowerLimit);
            UpperLimit = Create(smartX, TempCtrl, description.UpperLimit);
            ReadyTempDelta = Create(smartX, TempCtrl, description.ReadyTempDelta);
        }

        /// <summary>The temperature control of a device: its TempCtrl and ReadyTempDelta, and Nominal, LowerLimit and
        /// UpperLimit of its temperature structure.</summary>
        public TemperatureControlSettings(ISmartX smartX, ISmartXSettingsNode parentNode, ISymbol device, ISymbol temperature)
            : this(smartX, parentNode, new TemperatureControlDescription
            {
                TempCtrl = new NumericPropertyDescription(device.Child("TempCtrl") as INumericProperty, "Temperature control"),
                Nominal = new NumericPropertyDescription(temperature.Child("Nominal") as INumericProperty, "Nominal temperature"),
                LowerLimit = new NumericPropertyDescription(temperature.Child("LowerLimit") as INumericProperty, "Lower temperature limit"),
                UpperLimit = new NumericPropertyDescription(temperature.Child("UpperLimit") as INumericProperty, "Upper temperature limit"),
                ReadyTempDelta = new NumericPropertyDescription(device.Child("ReadyTempDelta") as INumericProperty, "Ready temperature delta"),
            })
        {
        }

        public ISmartXPropertyNode TempCtrl { get; private set; }
        public ISmartXPropertyNode Nominal { get; private set; }
        public ISmartXPropertyNode LowerLimit { get; private set; }
        public ISmartXPropertyNode UpperLimit { get; private set; }
        public ISmartXPropertyNode ReadyTempDelta { get; private set; }

        internal IEnumerable<ISmartXPropertyNode> Nodes
        {
            get { return new[] { TempCtrl, Nominal, LowerLimit, UpperLimit, ReadyTempDelta }.Where(node => node != null); }
        }

        private static ISmartXPropertyNode Create(ISmartX smartX, ISmartXSettingsNode parentNode, NumericPropertyDescription description)
        {
            if (description == null || description.Property == null)
                return null;
            ISmartXPropertyNode node = smartX.Settings.CreatePropertyNode(description.Property, description.DisplayName, null);
            node.IsAdvancedSetting = true;
            parentNode.Children.Add(node);
            return node;
        }
    }

    /// <summary>Sets the temperature control's properties (the nodes that are taken and have a value) in one stage.</summary>
    public class TemperatureControlTask : ISmartXTask
    {
        private readonly TemperatureControlSettings m_Settings;
        private readonly string m_Stage;

        public TemperatureControlTask(TemperatureControlSettings settings, string stage)
        {
            m_Settings = settings;
            m_Stage = stage;
        }

        public bool CanCreateSteps
        {
            get { return m_Settings.TempCtrl != null && m_Settings.TempCtrl.CanCreateSteps; }
        }

        public virtual void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(m_Stage, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            foreach (ISmartXPropertyNode node in m_Settings.Nodes.Where(node => node.CanCreateSteps && node.ValueAsDouble.HasValue))
                args.Method.AddPropertyStep(args.Stage.TimeSteps[0], node.Property, node.ValueAsDouble.Value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The temperature of an oven (a zone of a column thermostat) in the Equilibration stage; the startup then
    /// waits until the device is Ready.</summary>
    public class OvenTemperatureControlTask : TemperatureControlTask
    {
        private readonly ISymbol m_Device;

        public OvenTemperatureControlTask(TemperatureControlSettings settings, ISymbol device)
            : base(settings, SmartStartupStage.Equilibration.ToString())
        {
            m_Device = device;
        }

        public override void OnDefineStages(SmartXDefineStageArgs args)
        {
            base.OnDefineStages(args);
            ((ICommonWaitTask)args.SystemTasks.Find(SystemTaskId.WaitFor)).AddCompareClause(m_Device.Child("Ready") as INumericProperty);
        }
    }

    /// <summary>Data acquisition of a channel while the startup runs: AcqOn at its Start, AcqOff (when the channel has
    /// it) when it is Complete; while the node is taken.</summary>
    public class AcquisitionTask : ISmartXTask
    {
        private readonly ISmartXSettingsNode m_Node;
        private readonly ISymbol m_Channel;

        public AcquisitionTask(ISmartXSettingsNode node, ISymbol channel)
        {
            m_Node = node;
            m_Channel = channel;
        }

        public bool CanCreateSteps
        {
            get { return m_Node.CanCreateSteps && m_Channel != null && m_Channel.Child("AcqOn") is ICommand; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.Start, MethodTime.Zero);
            if (m_Channel != null && m_Channel.Child("AcqOff") is ICommand)
                args.RegisterStage(SmartStartupStage.Complete, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            string command = args.StageName == SmartStartupStage.Start.ToString() ? "AcqOn" : "AcqOff";
            args.Method.AddCommandStep(args.Stage.TimeSteps[0], (ICommand)m_Channel.Child(command));
        }
    }

    /// <summary>Wakes the device (its WakeUp command) at the start of the startup, while its node is taken.</summary>
    public class DeviceWakeUpTask : ISmartXTask
    {
        private readonly ISymbol m_Device;
        private readonly ISmartXSettingsNode m_Node;

        public DeviceWakeUpTask(ISymbol device, ISmartXSettingsNode node)
        {
            m_Device = device;
            m_Node = node;
        }

        public static bool CanUseTask(ISymbol device)
        {
            return device.Child("WakeUp") is ICommand;
        }

        public bool CanCreateSteps
        {
            get { return m_Node.CanCreateSteps; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.Start, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddCommandStep(args.Stage.TimeSteps[0], (ICommand)m_Device.Child("WakeUp"));
        }
    }

    /// <summary>Sets a property to a fixed value in one stage while the enabler holds.</summary>
    public class ConstantValueTask : ISmartXTask
    {
        private readonly Func<bool> m_Enabled;
        private readonly INumericProperty m_Property;
        private readonly double m_Value;
        private readonly string m_Stage;

        public ConstantValueTask(Func<bool> enabled, INumericProperty property, double value, string stage)
        {
            m_Enabled = enabled;
            m_Property = property;
            m_Value = value;
            m_Stage = stage;
        }

        public bool CanCreateSteps
        {
            get { return m_Property != null && m_Enabled(); }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(m_Stage, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddPropertyStep(args.Stage.TimeSteps[0], m_Property, m_Value);
        }
    }

    /// <summary>A device that several instruments share is held (AcquireExclusiveAccess) while the shutdown or standby
    /// runs: from its Disconnect stage until its End (ReleaseExclusiveAccess).</summary>
    public class SharedDeviceTask : ISmartXTask
    {
        private readonly ISymbol m_Device;
        private readonly Func<bool> m_Enabled;

        private SharedDeviceTask(ISymbol device, Func<bool> enabled)
        {
            m_Device = device;
            m_Enabled = enabled;
        }

        /// <summary>Whether the device can be held: it has the two exclusive-access commands.</summary>
        public static bool CanUseTask(ISymbol device)
        {
            return device.Child("AcquireExclusiveAccess") is ICommand && device.Child("ReleaseExclusiveAccess") is ICommand;
        }

        public static SharedDeviceTask CreateTaskForShutdown(ISymbol device, Func<bool> enabled)
        {
            return new SharedDeviceTask(device, enabled);
        }

        public bool CanCreateSteps
        {
            get { return m_Enabled(); }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartShutdownStage.Disconnect, MethodTime.Zero);
            args.RegisterStage(SmartShutdownStage.End, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            string command = args.StageName == SmartShutdownStage.Disconnect.ToString() ? "AcquireExclusiveAccess" : "ReleaseExclusiveAccess";
            args.Method.AddCommandStep(args.Stage.TimeSteps[0], (ICommand)m_Device.Child(command));
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents
{
    using System;
    using System.Globalization;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// The temperature control of a device in the shutdown (stage Shutdown) or the standby (stage Standby): a
    /// TempCtrl node below the parent, selected by default as given, with its Nominal node.
    /// </summary>
    public class TemperatureControlComponent
    {
        /// <summary>Of a device with TempCtrl and Temperature.Nominal.</summary>
        public TemperatureControlComponent(ISmartX smartX, ISymbol device, ISmartXSettingsNode parentNode, DeviceCategory category, bool selected)
            : this(smartX, device.Child("TempCtrl") as INumericProperty, device.Child("Temperature.Nominal") as INumericProperty, parentNode, category, selected)
        {
        }

        /// <summary>Of a TempCtrl property and the temperature structure (with Nominal) it switches.</summary>
        public TemperatureControlComponent(ISmartX smartX, INumericProperty tempCtrl, IStruct temperature, ISmartXSettingsNode parentNode, DeviceCategory category, bool selected)
            : this(smartX, tempCtrl, temperature.Child("Nominal") as INumericProperty, parentNode, category, selected)
        {
        }

        private TemperatureControlComponent(ISmartX smartX, INumericProperty tempCtrl, INumericProperty nominal, ISmartXSettingsNode parentNode, DeviceCategory category, bool selected)
        {
            var settings = new TemperatureControlSettings(smartX, parentNode, new TemperatureControlDescription
            {
                TempCtrl = new NumericPropertyDescription(tempCtrl, "Temperature control"),
                Nominal = new NumericPropertyDescription(nominal, "Nominal temperature"),
            });
            TempCtrlNode = settings.TempCtrl;
            TempNominalNode = settings.Nominal;
            TempCtrlNode.UpdateDefaultSelected(selected);
            SmartShutdownStage stage = SmartXEditor.IsStandby(smartX) ? SmartShutdownStage.Standby : SmartShutdownStage.Shutdown;
            smartX.Tasks.Add(new TemperatureControlTask(settings, stage.ToString()), category);
        }

        public ISmartXPropertyNode TempCtrlNode { get; private set; }
        public ISmartXPropertyNode TempNominalNode { get; private set; }
    }

    /// <summary>
    /// Waits in the CoolDown stage until a temperature has fallen to a threshold (a parameter node below a category
    /// node, not selected by default); never below the nominal temperature set before, when a nominal node is given.
    /// </summary>
    public class TemperatureThresholdComponent
    {
        private const double DefaultThreshold = 40;

        public TemperatureThresholdComponent(ISmartX smartX, ISymbol device, ISmartXSettingsNode parentNode, ISmartXPropertyNode nominalNode, INumericProperty temperature)
        {
            CategoryNode = smartX.Settings.CreateCategoryNode(new SettingsID(device, "TemperatureThreshold"), "Temperature threshold");
            parentNode.Children.Add(CategoryNode);
            CategoryNode.UpdateDefaultSelected(false);
            ITypeNumeric type = smartX.Settings.CreateNumericType(temperature.DataType.Range, 1, temperature.DataType.Unit);
            ISmartXParameterNode threshold = smartX.Settings.CreateParameterNode(new SettingsID(device, "TemperatureThresholdValue"), "Threshold", type, DefaultThreshold);
            CategoryNode.Children.Add(threshold);
            smartX.Tasks.Add(new ThresholdTask(threshold, nominalNode, temperature), DeviceCategory.Device);
        }

        public ISmartXCategoryNode CategoryNode { get; private set; }

        private sealed class ThresholdTask : ISmartXTask
        {
            private readonly ISmartXValueNode m_Threshold;
            private readonly ISmartXValueNode m_Nominal;
            private readonly INumericProperty m_Temperature;

            public ThresholdTask(ISmartXValueNode threshold, ISmartXValueNode nominal, INumericProperty temperature)
            {
                m_Threshold = threshold;
                m_Nominal = nominal;
                m_Temperature = temperature;
            }

            public bool CanCreateSteps
            {
                get { return m_Threshold.CanCreateSteps && m_Threshold.ValueAsDouble.HasValue; }
            }

            public void OnDefineStages(SmartXDefineStageArgs args)
            {
                args.RegisterStage(SmartShutdownStage.CoolDown, MethodTime.Zero);
            }

            public void OnCreateSteps(SmartXCreateStepsArgs args)
            {
                double threshold = m_Threshold.ValueAsDouble.Value;
                if (m_Nominal != null && m_Nominal.CanCreateSteps && m_Nominal.ValueAsDouble.HasValue)
                    threshold = Math.Max(threshold, m_Nominal.ValueAsDouble.Value);
                args.Method.AddSystemCommandStep(args.Stage.TimeSteps[0], "Wait",
                    string.Format(CultureInfo.InvariantCulture, "{0} <= {1}", m_Temperature.Path, threshold));
            }
        }
    }
}
