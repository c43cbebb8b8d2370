namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components
{
    using System.Globalization;
    using Mivotor.Torrerix.DDK.V2.Symbols;

    /// <summary>Sets the property of a settings node to the node's value, in one stage, while the node is selected and enabled.</summary>
    public class SimplePropertyTask : ISmartXTask
    {
        private readonly ISmartXPropertyNode m_Node;
        private readonly string m_Stage;

        public SimplePropertyTask(ISmartXPropertyNode node, string stage)
        {
            m_Node = node;
            m_Stage = stage;
        }

        public bool CanCreateSteps
        {
            get { return m_Node.CanCreateSteps && m_Node.Enabled && m_Node.ValueAsDouble.HasValue; }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(m_Stage, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddPropertyStep(args.Stage.TimeSteps[0], m_Node.Property, m_Node.ValueAsDouble.Value.ToString(CultureInfo.InvariantCulture));
        }
    }
}

namespace Mivotor.DDK.V2.CommonTasks.SmartXPlugIn
{
    using System;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>Waits, at the end of the startup, until a device's (state) property holds: "Wait &lt;path&gt;".</summary>
    public class SystemWaitTask : ISmartXTask
    {
        private readonly ISymbol m_Property;
        private readonly Func<bool> m_Enabled;

        public SystemWaitTask(ISymbol deviceSymbol, string propertyName, Func<bool> enabled)
        {
            m_Property = deviceSymbol.Child(propertyName);
            m_Enabled = enabled;
        }

        public bool CanCreateSteps
        {
            get { return m_Property != null && m_Enabled(); }
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            args.RegisterStage(SmartStartupStage.Complete, MethodTime.Zero);
        }

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddSystemCommandStep(args.Stage.TimeSteps[0], "Wait", m_Property.Path);
        }
    }

    /// <summary>Startup of a suppressor: its PowerMode and Current as the method sets them, in the ModeSetup stage.</summary>
    public class SuppressorStartup
    {
        public SuppressorStartup(ISmartXPlugIn plugIn, ISymbol suppressor)
        {
            ISmartStartup startup = plugIn.SmartStartup;
            ISmartXDeviceNode device = startup.Settings.RegisterDevice(DeviceCategory.DC, suppressor);
            foreach (string name in new[] { "PowerMode", "Current" })
            {
                var property = suppressor.Child(name) as INumericProperty;
                if (property == null)
                    continue;
                ISmartXPropertyNode node = startup.Settings.CreatePropertyNode(property, name);
                device.Children.Add(node);
                startup.Tasks.Add(new SimplePropertyTask(node, SmartStartupStage.ModeSetup.ToString()), DeviceCategory.DC);
            }
        }
    }

    /// <summary>Shutdown and standby of a suppressor: its PowerMode set to off (0) in the RunStop stage.</summary>
    public class SuppressorShutdown
    {
        public SuppressorShutdown(ISmartXPlugIn plugIn, ISymbol suppressor)
        {
            var property = suppressor.Child("PowerMode") as INumericProperty;
            foreach (ISmartX smartX in new ISmartX[] { plugIn.SmartShutdown, plugIn.SmartStandby })
            {
                ISmartXDeviceNode device = smartX.Settings.RegisterDevice(DeviceCategory.DC, suppressor);
                if (property == null)
                    continue;
                ISmartXPropertyNode node = smartX.Settings.CreatePropertyNode(property, property.Name, 0);
                node.UseMethodValue = false;
                device.Children.Add(node);
                smartX.Tasks.Add(new SimplePropertyTask(node, SmartShutdownStage.RunStop.ToString()), DeviceCategory.DC);
            }
        }
    }
}

namespace Mivotor.DDK.V2.CommonTasks.SmartXPlugIn.Temperature
{
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The heaters a DC module has: a device below it named Column_TC, Compartment_TC or ReactionCoilHeater.</summary>
    public class InstalledTemperatures
    {
        public const string ColumnTC = "Column_TC";
        public const string CompartmentTC = "Compartment_TC";
        public const string CoilHeater = "ReactionCoilHeater";

        public InstalledTemperatures(ISymbol device)
        {
            ColumnTCInstalled = device.Child(ColumnTC) != null;
            CompartmentTCInstalled = device.Child(CompartmentTC) != null;
            CoilHeaterInstalled = device.Child(CoilHeater) != null;
        }

        public bool ColumnTCInstalled { get; private set; }
        public bool CompartmentTCInstalled { get; private set; }
        public bool CoilHeaterInstalled { get; private set; }

        public string ColumnTCName
        {
            get { return ColumnTC; }
        }

        public string CompartmentTCName
        {
            get { return CompartmentTC; }
        }

        public string CoilHeaterName
        {
            get { return CoilHeater; }
        }
    }
}
