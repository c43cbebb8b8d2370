namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.ChecklistFramework;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The SmartX editor's base method, parameter and check-box nodes, and its common Wait.</summary>
    public sealed partial class SmartXEditor
    {
        private IEditMethod m_BaseMethod = new EditMethod(EditMode.Edit);

        private event EventHandler<SmartXMethodChangedArgs> BaseMethodChanged;

        /// <summary>
        /// The instrument method the SmartX methods are written for (an empty one until set). Setting it tells the
        /// plug-ins, then lets every settings node update its default selection.
        /// </summary>
        public IEditMethod BaseMethod
        {
            get { return m_BaseMethod; }
            set
            {
                m_BaseMethod = value ?? new EditMethod(EditMode.Edit);
                EventHandler<SmartXMethodChangedArgs> handler = BaseMethodChanged;
                if (handler != null)
                    handler(this, new SmartXMethodChangedArgs(m_BaseMethod));
                foreach (ISmartX part in new ISmartX[] { Startup, Shutdown, Standby })
                {
                    foreach (ISmartXSettingsNode node in SettingsNodes(part))
                        ((Node)node).UpdateSelected();
                }
            }
        }

        /// <summary>Whether the SmartX part a plug-in was given is the standby (else the startup or the shutdown).</summary>
        internal static bool IsStandby(ISmartX smartX)
        {
            return ((SmartXPart)smartX).TaskEntries == ((SmartXPart)((PlugInContext)smartX.PlugIn).Editor.Standby).TaskEntries;
        }

        private sealed partial class PlugInContext
        {
            public SmartXEditor Editor
            {
                get { return m_Editor; }
            }

            public IEditMethod BaseMethod
            {
                get { return m_Editor.BaseMethod; }
            }

            public event EventHandler<SmartXMethodChangedArgs> BaseMethodChanged
            {
                add { m_Editor.BaseMethodChanged += value; }
                remove { m_Editor.BaseMethodChanged -= value; }
            }
        }

        private sealed partial class SmartXPart
        {
            public IRange<double> CreateRange(double minimum, double maximum)
            {
                return new Range { Minimum = minimum, Maximum = maximum };
            }

            public ITypeNumeric CreateNumericType(IRange<double> range, int digits, string unit)
            {
                return new NumericType(range, digits, unit);
            }

            public ISmartXParameterNode CreateParameterNode(SettingsID id, string displayName, ITypeNumeric type, double value)
            {
                return new ParameterNode(id, type) { DisplayName = displayName, DefaultValue = value };
            }
        }

        private partial class Node
        {
            public event EventHandler<SmartXUpdateValueArgs> OnUpdateSelected;

            /// <summary>The editor of a device node (the others find it through their parents).</summary>
            public SmartXEditor Editor { get; set; }

            public IEditMethod BaseMethod
            {
                get { return Parent != null ? Parent.BaseMethod : Editor != null ? Editor.BaseMethod : null; }
            }

            public void UpdateSelected()
            {
                EventHandler<SmartXUpdateValueArgs> handler = OnUpdateSelected;
                if (handler != null)
                    handler(this, new SmartXUpdateValueArgs());
                foreach (Node child in m_Children)
                    child.UpdateSelected();
            }
        }

        private sealed partial class PropertyNode
        {
            private double? m_CheckedValue;

            public double? UncheckedValue { get; set; }

            /// <summary>Makes the node a check box, checked when the property's value is this value.</summary>
            public double? CheckedValue
            {
                get { return m_CheckedValue; }
                set
                {
                    m_CheckedValue = value;
                    var numeric = Property as INumericProperty;
                    if (value.HasValue && numeric != null && numeric.Value.HasValue)
                        Selected = numeric.Value.Value == value.Value;
                }
            }

            /// <summary>A check box writes its value checked or not: it needs only its parents.</summary>
            public override bool CanCreateSteps
            {
                get { return CheckedValue.HasValue ? Enabled && (Parent == null || Parent.CanCreateSteps) : base.CanCreateSteps; }
            }
        }

        private sealed class ParameterNode : Node, ISmartXParameterNode
        {
            private readonly INumericSymbolValue m_Value;
            private double? m_DefaultValue;

            public ParameterNode(SettingsID id, ITypeNumeric type)
            {
                ID = id;
                m_Value = EditMethod.CreateSymbolValue(type);
            }

            public SettingsID ID { get; private set; }

            public ISymbolValue Value
            {
                get { return m_Value; }
            }

            /// <summary>A parameter has no value in the method: always false.</summary>
            public bool UseMethodValue
            {
                get { return false; }
                set { }
            }

            public double? DefaultValue
            {
                get { return m_DefaultValue; }
                set { m_Value.Value = m_DefaultValue = value; }
            }

            public double? ValueAsDouble
            {
                get { return m_Value.Value; }
            }
        }

        private sealed class Range : IRange<double>
        {
            public double Minimum { get; set; }
            public double Maximum { get; set; }
        }

        private sealed class NumericType : ITypeNumeric
        {
            private readonly int m_Digits;

            public NumericType(IRange<double> range, int digits, string unit)
            {
                Range = range;
                m_Digits = digits;
                Unit = unit;
                DiscreteValues = new List<IDiscreteValue<double>>();
            }

            public IRange<double> Range { get; private set; }
            public string Unit { get; private set; }
            public IList<IDiscreteValue<double>> DiscreteValues { get; private set; }

            public string ToString(double value)
            {
                return value.ToString("F" + m_Digits, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The Wait at the end of a method (stage Complete): until every clause holds that a task added while it
        /// defined its stages, as long as that task writes steps.
        /// </summary>
        private sealed class CommonWaitTask : ICommonWaitTask, ISystemTaskCollection
        {
            private readonly List<Tuple<INumericProperty, ISmartXTask>> m_Clauses = new List<Tuple<INumericProperty, ISmartXTask>>();
            private ISmartXTask m_Owner;

            public bool CanCreateSteps
            {
                get { return Clauses().Any(); }
            }

            /// <summary>The system tasks, as the given task defines its stages (the clauses it adds are its own).</summary>
            public ISystemTaskCollection For(ISmartXTask owner)
            {
                m_Owner = owner;
                return this;
            }

            public ISmartXTask Find(SystemTaskId id)
            {
                return id == SystemTaskId.WaitFor ? this : null;
            }

            public void AddCompareClause(INumericProperty property)
            {
                if (property != null)
                    m_Clauses.Add(Tuple.Create(property, m_Owner));
            }

            public void OnDefineStages(SmartXDefineStageArgs args)
            {
                args.RegisterStage(SmartStartupStage.Complete, MethodTime.Zero);
            }

            public void OnCreateSteps(SmartXCreateStepsArgs args)
            {
                args.Method.AddSystemCommandStep(args.Stage.TimeSteps[0], "Wait",
                    string.Join(" And ", Clauses().Select(property => property.Path + " = " + property.DataType.ToString(1))));
            }

            public void WriteSteps(SmartXMethod method)
            {
                if (!CanCreateSteps)
                    return;
                OnDefineStages(new SmartXDefineStageArgs(method.RegisterStage));
                OnCreateSteps(new SmartXCreateStepsArgs(SmartStartupStage.Complete.ToString(), method.Stage(SmartStartupStage.Complete.ToString()), method));
            }

            private IEnumerable<INumericProperty> Clauses()
            {
                return m_Clauses.Where(clause => clause.Item2 == null || clause.Item2.CanCreateSteps).Select(clause => clause.Item1).Distinct();
            }
        }
    }
}
