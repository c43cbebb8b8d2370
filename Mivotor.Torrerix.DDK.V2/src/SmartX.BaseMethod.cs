// SmartX: what the plug-ins see of the instrument method the smart startup is written for (the base method), the
// settings' parameter nodes, check-box nodes and value ranges, and the system tasks (the common Wait) a task adds to.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Collections.Generic;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial interface IEditMethod
    {
        /// <summary>Every step of the method, stage by stage, in the order they run.</summary>
        IEnumerable<ISymbolStep> GetAllSymbolSteps();
        /// <summary>Whether a step of the method is of one of the channels (or of a symbol below one).</summary>
        bool IsAnyChannelUsed(IEnumerable<ISymbol> channels);
    }

    public sealed partial class EditMethod
    {
        public IEnumerable<ISymbolStep> GetAllSymbolSteps()
        {
            return m_Stages.Values.SelectMany(stage => stage.TimeSteps).SelectMany(timeStep => timeStep.SymbolSteps).ToList();
        }

        public bool IsAnyChannelUsed(IEnumerable<ISymbol> channels)
        {
            var set = new HashSet<ISymbol>(channels);
            foreach (ISymbolStep step in GetAllSymbolSteps())
            {
                for (ISymbol symbol = step.Symbol; symbol != null; symbol = symbol.Parent)
                {
                    if (set.Contains(symbol))
                        return true;
                }
            }
            return false;
        }

        /// <summary>A numeric value of a type, for a value that belongs to no property (a SmartX parameter).</summary>
        internal static INumericSymbolValue CreateSymbolValue(ITypeNumeric type)
        {
            return new NumericSymbolValue(type);
        }

        private sealed partial class NumericSymbolValue
        {
            public NumericSymbolValue(ITypeNumeric type)
                : base(null)
            {
                m_Type = type;
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.ChecklistFramework
{
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The Wait that ends a SmartX method: it waits until every clause a task added holds.</summary>
    public interface ICommonWaitTask : ISmartXTask
    {
        /// <summary>Waits (also) until the property is true (1); a null property adds nothing.</summary>
        void AddCompareClause(INumericProperty property);
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX
{
    using System;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial interface ISmartXPlugIn
    {
        /// <summary>The instrument method the SmartX methods are written for.</summary>
        IEditMethod BaseMethod { get; }
        event EventHandler<SmartXMethodChangedArgs> BaseMethodChanged;
    }

    public class SmartXMethodChangedArgs : EventArgs
    {
        public SmartXMethodChangedArgs(IEditMethod method)
        {
            Method = method;
        }

        public IEditMethod Method { get; private set; }
    }

    /// <summary>Asks a node to update the value (selection) it has by default, after the base method changed.</summary>
    public class SmartXUpdateValueArgs : EventArgs
    {
    }

    public partial interface ISmartXSettingsNode
    {
        /// <summary>The base method (of the editor the node belongs to).</summary>
        IEditMethod BaseMethod { get; }
        /// <summary>Raised after the base method changed: the node may update its default selection.</summary>
        event EventHandler<SmartXUpdateValueArgs> OnUpdateSelected;
    }

    public partial interface ISmartXPropertyNode
    {
        /// <summary>Set: the node is a check box whose task writes this value while it is checked.</summary>
        double? CheckedValue { get; set; }
        /// <summary>The value a check-box node's task writes while it is not checked.</summary>
        double? UncheckedValue { get; set; }
    }

    /// <summary>A value node of the settings alone (no property of the device): a number the tasks read.</summary>
    public interface ISmartXParameterNode : ISmartXValueNode
    {
        SettingsID ID { get; }
    }

    public partial interface ISmartXSettings
    {
        IRange<double> CreateRange(double minimum, double maximum);
        ITypeNumeric CreateNumericType(IRange<double> range, int digits, string unit);
        ISmartXParameterNode CreateParameterNode(SettingsID id, string displayName, ITypeNumeric type, double value);
    }

    public partial interface IEditSmartXMethod
    {
        /// <summary>A property step in the first time step of the stage.</summary>
        ISymbolStep AddPropertyStep(IStage stage, INumericProperty property, double value);
    }

    /// <summary>The tasks the editor itself adds to every SmartX method.</summary>
    public enum SystemTaskId
    {
        WaitFor,
    }

    public interface ISystemTaskCollection
    {
        ISmartXTask Find(SystemTaskId id);
    }

    public partial class SmartXDefineStageArgs
    {
        /// <summary>The editor's own tasks, that a task may add to while it defines its stages.</summary>
        public ISystemTaskCollection SystemTasks { get; set; }
    }

    internal sealed partial class SmartXMethod
    {
        public ISymbolStep AddPropertyStep(IStage stage, INumericProperty property, double value)
        {
            return AddPropertyStep(stage.TimeSteps[0], property, value);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents
{
    /// <summary>The startup of one device: its settings nodes and tasks, created in CreateComponents.</summary>
    public abstract class StartupDeviceBase : StartupComponentBase
    {
        protected StartupDeviceBase(ISmartStartup smartX)
            : base(smartX)
        {
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents
{
    using System;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A part of a device's shutdown or of its standby (the one it is given).</summary>
    public abstract class ShutdownComponentBase
    {
        protected ShutdownComponentBase(ISmartX smartX)
        {
            SmartX = smartX;
        }

        protected ISmartX SmartX { get; private set; }

        protected ISmartXSettings Settings
        {
            get { return SmartX.Settings; }
        }

        protected ISmartXTaskCollection Tasks
        {
            get { return SmartX.Tasks; }
        }
    }

    // It sees its plug-in only through the members below: a plug-in's own class PlugIn stays visible by that name in
    // the components derived from it (019, 023 call its static helpers so).
    public abstract partial class ShutdownStandbyDeviceBase
    {
        private readonly ISmartXPlugIn m_PlugIn;

        /// <summary>
        /// Registers the device in the shutdown and the standby settings (the parent nodes); both are selected by
        /// default while <paramref name="selectedByDefault"/> holds (asked again whenever the base method changes).
        /// </summary>
        protected ShutdownStandbyDeviceBase(ISmartXPlugIn plugIn, ISymbol deviceSymbol, DeviceCategory category, Func<bool> selectedByDefault)
        {
            m_PlugIn = plugIn;
            DeviceSymbol = deviceSymbol;
            ShutdownParentNode = ShutdownSettings.RegisterDevice(category, deviceSymbol);
            StandbyParentNode = StandbySettings.RegisterDevice(category, deviceSymbol);
            foreach (ISmartXSettingsNode node in new[] { ShutdownParentNode, StandbyParentNode })
            {
                ISmartXSettingsNode deviceNode = node;
                deviceNode.OnUpdateSelected += (sender, e) => deviceNode.UpdateDefaultSelected(selectedByDefault());
            }
        }

        protected ISmartShutdown Shutdown
        {
            get { return m_PlugIn.SmartShutdown; }
        }

        protected ISmartStandby Standby
        {
            get { return m_PlugIn.SmartStandby; }
        }

        protected ISmartXSettings ShutdownSettings
        {
            get { return Shutdown.Settings; }
        }

        protected ISmartXSettings StandbySettings
        {
            get { return Standby.Settings; }
        }

        protected ISmartXTaskCollection ShutdownTasks
        {
            get { return Shutdown.Tasks; }
        }

        protected ISmartXTaskCollection StandbyTasks
        {
            get { return Standby.Tasks; }
        }
    }
}
