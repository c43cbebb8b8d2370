/*
 * Lets a channel's acquisition on and off times be edited as nullable minute values and keeps them
 * in the method as AcqOn and AcqOff command steps in the Method stage. AcquisitionTimeEditor holds
 * no value of its own: each read and write goes through a getter and setter its owner supplies,
 * and SetDefault writes the owner's default through the same setter. DataChannelEditor owns the on
 * time, the off time and the activation flag. Any change to one of them removes every step it
 * wrote before and adds the new ones. The grid's ChannelEditor reuses the same editor type over
 * its row's cells.
 */
namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    public partial class MethodTime
    {
        /// <summary>
        /// Only Minutes is compared; both operands are dereferenced, so a null operand throws.
        /// </summary>
        public static bool operator >(MethodTime a, MethodTime b)
        {
            return a.Minutes > b.Minutes;
        }

        public static bool operator <(MethodTime a, MethodTime b)
        {
            return a.Minutes < b.Minutes;
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections.Generic;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial interface IStage
    {
        /// <summary>The stage's length; a plug-in lengthens a stage by setting it.</summary>
        MethodTime Time { get; set; }
    }

    public partial interface IChannelEditor
    {
        /// <summary>When the channel starts acquiring (its AcqOn step).</summary>
        IAcquisitionTimeEditor AcquisitionOnEditor { get; }
        /// <summary>When the channel stops acquiring (its AcqOff step).</summary>
        IAcquisitionTimeEditor AcquisitionOffEditor { get; }
    }

    /// <summary>The time of a channel's acquisition step.</summary>
    public interface IAcquisitionTimeEditor
    {
        IAcquisitionTimeValue AcquisitionTimeValue { get; }
        /// <summary>Back to the default: acquisition on at 0 min; no off step.</summary>
        void SetDefault();
    }

    public interface IAcquisitionTimeValue
    {
        /// <summary>Minutes; null for no step.</summary>
        double? Value { get; set; }
    }

    /// <summary>An acquisition time read and written through the owner of the steps.</summary>
    public sealed class AcquisitionTimeEditor : IAcquisitionTimeEditor, IAcquisitionTimeValue
    {
        /// <summary>
        /// The value lives with the owner; these delegates read and write it, so any other editor
        /// built on the same delegates sees the same value.
        /// </summary>
        private readonly Func<double?> m_Get;
        private readonly Action<double?> m_Set;
        /// <summary>
        /// SetDefault writes this value; null means no step.
        /// </summary>
        private readonly double? m_Default;

        public AcquisitionTimeEditor(Func<double?> get, Action<double?> set, double? defaultValue)
        {
            m_Get = get;
            m_Set = set;
            m_Default = defaultValue;
        }

        public IAcquisitionTimeValue AcquisitionTimeValue
        {
            // The editor is its own value object, so writes through AcquisitionTimeValue reach the
            // same setter.
            get { return this; }
        }

        public double? Value
        {
            get { return m_Get(); }
            set { m_Set(value); }
        }

        public void SetDefault()
        {
            // The default goes through the setter, so whatever the owner does on a write, such as
            // rewriting steps, runs here as well.
            m_Set(m_Default);
        }
    }

    public static class ChannelDescriptions
    {
        /// <summary>The data channel of a detector symbol (its AcqOn/AcqOff commands), taken into the acquisition.</summary>
        public static IChannelDescription CreateChannelDescription(this IDataAcquisition acquisition, ISymbol channel)
        {
            // Each call passes the symbol to Channels.Add; nothing here checks whether it is
            // already there.
            acquisition.Channels.Add(channel);
            return new DataChannel { Symbol = channel };
        }

        /// <summary>An editor that keeps the channel's AcqOn/AcqOff steps in the Method stage of the component's method.</summary>
        public static IChannelEditor CreateChannelEditor(this IChannelDescription description, IEditorComponent component)
        {
            return new DataChannelEditor(description, component.EditMethod);
        }

        private sealed class DataChannel : IChannelDescription
        {
            public ISymbol Symbol { get; set; }
            public bool InitiallyActivated { get; set; }

            public string Name
            {
                get { return Symbol.Name; }
            }
        }

        private sealed class DataChannelEditor : IChannelEditor
        {
            private readonly IEditMethod m_Method;
            private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
            private bool m_Activated;
            /// <summary>
            /// The on time starts at 0 and the off time at null, so a fresh activated editor writes
            /// only an AcqOn step at 0 min.
            /// </summary>
            private double? m_On = 0;
            private double? m_Off;

            public DataChannelEditor(IChannelDescription description, IEditMethod method)
            {
                ChannelDescription = description;
                m_Method = method;
                m_Activated = description.InitiallyActivated;
                // Each setter stores the value and then calls WriteSteps, so every edit replaces
                // the steps in the method at once.
                AcquisitionOnEditor = new AcquisitionTimeEditor(() => m_On, value => { m_On = value; WriteSteps(); }, 0);
                AcquisitionOffEditor = new AcquisitionTimeEditor(() => m_Off, value => { m_Off = value; WriteSteps(); }, null);
                // Writes the first steps; if the channel is not initially activated, nothing is
                // added.
                WriteSteps();
            }

            public event EventHandler ActivatedChanged;

            public IChannelDescription ChannelDescription { get; private set; }
            public IAcquisitionTimeEditor AcquisitionOnEditor { get; private set; }
            public IAcquisitionTimeEditor AcquisitionOffEditor { get; private set; }

            public string Name
            {
                get { return ChannelDescription.Name; }
            }

            public bool Activated
            {
                get { return m_Activated; }
                set
                {
                    // The flag is stored and the steps rewritten before handlers run, so a handler
                    // already sees the updated method.
                    m_Activated = value;
                    WriteSteps();
                    EventHandler handler = ActivatedChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }

            private void WriteSteps()
            {
                // Steps are rebuilt from scratch; removing all earlier ones first keeps this
                // editor from leaving two AcqOn or AcqOff steps.
                foreach (ISymbolStep step in m_Steps)
                    step.Remove();
                m_Steps.Clear();
                // A deactivated channel leaves no steps.
                if (!m_Activated)
                    return;
                // A null on time falls back to 0 min, so an activated channel always gets an AcqOn
                // step if the command exists. For example, on = null and off = 5 gives AcqOn at 0
                // and AcqOff at 5.
                AddStep("AcqOn", m_On ?? 0);
                if (m_Off.HasValue)
                    AddStep("AcqOff", m_Off.Value);
            }

            private void AddStep(string command, double minutes)
            {
                // If the channel symbol has no child with this command name, the time is dropped
                // and no step is written.
                ISymbol symbol = ChannelDescription.Symbol.Child(command);
                if (symbol == null)
                    return;
                // The step goes into the Method stage's time step for these minutes and is
                // remembered so the next WriteSteps can remove it.
                ISymbolStep step = m_Method.CreateStep(symbol, null);
                ((EditMethod)m_Method).GetTimeStep(SeparationMethodStage.Method, minutes).SymbolSteps.Add(step);
                m_Steps.Add(step);
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Globalization;

    public partial class ChannelGridControl
    {
        private sealed partial class ChannelEditor
        {
            public IAcquisitionTimeEditor AcquisitionOnEditor
            {
                // Each read builds a new editor over the row's AcqOn cell, with default 0; the off
                // editor below has default null, as in DataChannelEditor.
                get { return new AcquisitionTimeEditor(() => Minutes(AcqOnColumn), value => SetMinutes(AcqOnColumn, value), 0); }
            }

            public IAcquisitionTimeEditor AcquisitionOffEditor
            {
                get { return new AcquisitionTimeEditor(() => Minutes(AcqOffColumn), value => SetMinutes(AcqOffColumn, value), null); }
            }

            private void SetMinutes(string column, double? minutes)
            {
                // Minutes are stored as invariant-culture text, so 2.5 becomes "2.5" whatever the
                // UI culture; null empties the cell. The row's acquisition steps are then
                // rewritten.
                m_Grid.m_Grid.Rows[Row].Cells[column].Value = minutes.HasValue ? Convert.ToString(minutes.Value, CultureInfo.InvariantCulture) : null;
                WriteAcquisitionSteps();
            }
        }
    }
}
