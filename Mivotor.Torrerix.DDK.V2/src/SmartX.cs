namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    using System;

    public partial class MethodTime
    {
        public static readonly MethodTime Zero = new MethodTime(0);

        public static MethodTime FromMinutes(double minutes)
        {
            return new MethodTime(minutes);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    public partial interface IStringProperty
    {
        /// <summary>The value the running driver reports.</summary>
        string OnlineValue { get; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    /// <summary>A command step; its parameters as one expression (e.g. "Position=Inject", or a Wait condition).</summary>
    public partial interface ICommandStep : ISymbolStep
    {
        IParameterListExpression ParameterListExpression { get; }
    }

    public interface IParameterListExpression
    {
        string Text { get; }
        void Parse(string expression, bool validate);
    }
}

// SmartX: the editor of an instrument's smart startup, shutdown and standby methods. Each device's plug-in registers
// settings (a tree of nodes the user checks and fills) and tasks; the editor asks every task for the stages it needs
// and then for its steps, and writes them into the startup (or shutdown / standby) method, stage by stage.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX
{
    using System;
    using System.Collections.Generic;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>What a SmartX plug-in class (found by [DriverID]) implements.</summary>
    public interface IInitSmartXPlugIn
    {
        void Initialize(ISmartXPlugIn plugIn);
    }

    /// <summary>What the editor hands a plug-in: its device and the three SmartX methods.</summary>
    public partial interface ISmartXPlugIn
    {
        ISymbol Symbol { get; }
        string DriverID { get; }
        ISmartStartup SmartStartup { get; }
        ISmartShutdown SmartShutdown { get; }
        ISmartStandby SmartStandby { get; }
    }

    public interface ISmartX
    {
        ISmartXPlugIn PlugIn { get; }
        ISmartXSettings Settings { get; }
        ISmartXTaskCollection Tasks { get; }
    }

    public interface ISmartStartup : ISmartX
    {
        new IStartupTaskCollection Tasks { get; }
    }

    public interface ISmartShutdown : ISmartX
    {
    }

    public interface ISmartStandby : ISmartX
    {
    }

    /// <summary>The kind of a device: the settings tree groups devices by it.</summary>
    public enum DeviceCategory
    {
        Pump,
        Sampler,
        ColumnCompartment,
        Detector,
        VisUvVis,
        Other,
        DC,
        DCHardwareDevice,
        Column,
        HeaterCooler,
        Device,
        Selection,
        SampleChanger = Sampler,
        DIODE_ARRAY_DETECTOR_COMPATIBLE = VisUvVis,
    }

    /// <summary>The stages of a startup method, in the order they run.</summary>
    public enum SmartStartupStage
    {
        Start,
        OnLampOn,
        Calibration,
        ExternalControl,
        OnActivateEnd,
        SetupEventsAndMetadata,
        Startup,
        ModeSetup,
        FlowConditions,
        SampleChanger,
        Equilibration,
        Complete,
    }

    /// <summary>The stages of a shutdown or standby method, in the order they run.</summary>
    public enum SmartShutdownStage
    {
        Standby,
        Shutdown,
        Disable,
        Disconnect,
        RunStop,
        CoolDown,
        End,
    }

    /// <summary>When a startup task runs: in every startup, or only when the instrument is controlled externally; the
    /// other scopes name the part of the startup a task belongs to (it runs in every startup).</summary>
    public enum StartupScope
    {
        AllStages,
        ExternalControl,
        OperationOnly,
        StandbyRamp,
        Device,
        Always = AllStages,
    }

    /// <summary>The ID of a settings node: its device and a name unique for the device.</summary>
    public sealed class SettingsID
    {
        public SettingsID(ISymbol symbol, string id)
        {
            Symbol = symbol;
            ID = id;
        }

        public ISymbol Symbol { get; private set; }
        public string ID { get; private set; }

        public override string ToString()
        {
            return (Symbol != null ? Symbol.Path + "." : string.Empty) + ID;
        }
    }

    public partial interface ISmartXSettings
    {
        /// <summary>The node of a device (checked: the device takes part in the method).</summary>
        ISmartXDeviceNode RegisterDevice(DeviceCategory category, ISymbol device);
        ISmartXCategoryNode CreateCategoryNode(SettingsID id, string displayName);
        /// <summary>A node for a property's value: the method's value, or (UseMethodValue off) the default value.</summary>
        ISmartXPropertyNode CreatePropertyNode(IProperty property, string displayName, double? defaultValue);
        ISmartXPropertyNode CreatePropertyNode(IProperty property, string displayName);
    }

    public partial interface ISmartXSettingsNode
    {
        string DisplayName { get; set; }
        string HelpText { get; set; }
        ISmartXNodeCollection Children { get; }
        /// <summary>Checked by the user; a child counts only while its parents are checked.</summary>
        bool Selected { get; set; }
        /// <summary>Whether tasks of this node write steps: it and its parents are selected and enabled.</summary>
        bool CanCreateSteps { get; }
        /// <summary>Raised when <see cref="Selected"/> changes.</summary>
        event EventHandler SelectedChanged;
        /// <summary>Whether the user may check or uncheck the node (its selection stays as it is).</summary>
        bool Selectable { get; }
        void SetSelectable(bool selectable);
        /// <summary>Sets the selection the node has by default (it raises <see cref="SelectedChanged"/> when it changes).</summary>
        void UpdateDefaultSelected(bool selected);
        bool IsAdvancedSetting { get; set; }
        /// <summary>A disabled node is shown greyed; its tasks write no steps.</summary>
        bool Enabled { get; set; }
    }

    public interface ISmartXNodeCollection : IEnumerable<ISmartXSettingsNode>
    {
        int Count { get; }
        void Add(ISmartXSettingsNode node);
    }

    public interface ISmartXDeviceNode : ISmartXSettingsNode
    {
        ISymbol Symbol { get; }
        DeviceCategory Category { get; }
        /// <summary>The driver ID of the plug-in that registered the device.</summary>
        string DriverID { get; }
    }

    public interface ISmartXCategoryNode : ISmartXSettingsNode
    {
        SettingsID ID { get; }
    }

    public interface ISmartXValueNode : ISmartXSettingsNode
    {
        /// <summary>Take the value the method sets (true) or <see cref="DefaultValue"/>.</summary>
        bool UseMethodValue { get; set; }
        double? DefaultValue { get; set; }
        /// <summary>The value the tasks use, as the user sees and edits it: the property's value in the method when
        /// UseMethodValue, else the default.</summary>
        ISymbolValue Value { get; }
        /// <summary><see cref="Value"/> as a number; null when none.</summary>
        double? ValueAsDouble { get; }
    }

    public partial interface ISmartXPropertyNode : ISmartXValueNode
    {
        IProperty Property { get; }
    }

    /// <summary>A task of a SmartX method: it names the stages it needs, then writes its steps into them.</summary>
    public interface ISmartXTask
    {
        bool CanCreateSteps { get; }
        void OnDefineStages(SmartXDefineStageArgs args);
        void OnCreateSteps(SmartXCreateStepsArgs args);
    }

    public interface ISmartXTaskCollection : IEnumerable<ISmartXTask>
    {
        void Add(ISmartXTask task, DeviceCategory category);
    }

    public interface IStartupTaskCollection : ISmartXTaskCollection
    {
        void Add(ISmartXTask task, DeviceCategory category, StartupScope scope);
    }

    public partial class SmartXDefineStageArgs : EventArgs
    {
        private readonly Action<string, MethodTime> m_Register;

        public SmartXDefineStageArgs(Action<string, MethodTime> register)
        {
            m_Register = register;
        }

        public void RegisterStage(SmartStartupStage stage, MethodTime duration)
        {
            m_Register(stage.ToString(), duration);
        }

        public void RegisterStage(SmartShutdownStage stage, MethodTime duration)
        {
            m_Register(stage.ToString(), duration);
        }

        /// <summary>Registers a stage by its name (a <see cref="SmartStartupStage"/> or <see cref="SmartShutdownStage"/>).</summary>
        public void RegisterStage(string stage, MethodTime duration)
        {
            m_Register(stage, duration);
        }
    }

    public class SmartXCreateStepsArgs : EventArgs
    {
        public SmartXCreateStepsArgs(string stageName, IStage stage, IEditSmartXMethod method)
        {
            StageName = stageName;
            Stage = stage;
            Method = method;
        }

        /// <summary>The name of the stage the steps go into.</summary>
        public string StageName { get; private set; }
        public IStage Stage { get; private set; }
        public IEditSmartXMethod Method { get; private set; }
    }

    /// <summary>The SmartX method being written.</summary>
    public partial interface IEditSmartXMethod
    {
        /// <summary>The root of the symbol table: the devices and the system commands (Wait, Log, ...).</summary>
        ISymbol SymbolTable { get; }
        ISymbolStep CreateStep(ISymbol symbol);
        ICommandStep AddCommandStep(ITimeStep timeStep, ICommand command);
        ICommandStep AddCommandStep(ITimeStep timeStep, ICommand command, string parameters);
        /// <summary>A step of a system command ("Wait", "Log", ...) with its parameter expression.</summary>
        ICommandStep AddSystemCommandStep(ITimeStep timeStep, string command, string parameters);
        ISymbolStep AddPropertyStep(ITimeStep timeStep, IProperty property, string value);
        ISymbolStep AddPropertyStep(ITimeStep timeStep, INumericProperty property, double value);
        /// <summary>An If block: the steps run only when the condition holds, the else steps (may be null) otherwise.</summary>
        ISymbolStep AddIfBlock(ITimeStep timeStep, string condition, IEnumerable<ISymbolStep> steps, IEnumerable<ISymbolStep> elseSteps);
        /// <summary>A stage of the method (added, at 0 minutes, when no task registered it).</summary>
        IStage GetStartupStage(SmartStartupStage stage);
        IStage GetShutdownStage(SmartShutdownStage stage);
    }
}
