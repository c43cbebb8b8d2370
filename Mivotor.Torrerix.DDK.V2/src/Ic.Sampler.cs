// What the AS-3000 autosampler editor plug-in (105) calls: the reinjection stage, the symbol table with the system's
// Wait command, command parameters, value expressions, the run's time steps and a list of command steps.
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>How the text of a value expression is read.</summary>
    [Flags]
    public enum ExpressionParseOptions
    {
        None = 0,
        /// <summary>A number is written in the value's own format (its digits, or the name of a named value).</summary>
        Normalize = 1,
        /// <summary>The text may start with a symbol's path (e.g. a Wait condition) instead of a value.</summary>
        StartWithPrefix = 2,
        /// <summary>Only a constant value is taken.</summary>
        Constant = 4,
    }

    /// <summary>The value of a step (or of a command's parameter) as the text of an expression.</summary>
    public interface IValueExpression
    {
        /// <summary>Takes the text as the value; a FormatException when it is no legal value.</summary>
        void Parse(string expression);
        void Parse(string expression, ExpressionParseOptions options);
    }

    /// <summary>A parameter of a command step: its symbol and value.</summary>
    public interface ICommandParameter
    {
        ISymbol Symbol { get; }
        string BindingValue { get; set; }
        IValueExpression ValueExpression { get; }
    }

    public partial interface ICommandStep
    {
        /// <summary>The command's parameters in their order, each with its value (the table's default to start with).</summary>
        IList<ICommandParameter> Parameters { get; }
    }

    public partial interface IPropertyStep
    {
        IValueExpression ValueExpression { get; }
    }

    public partial interface IEditMethod
    {
        /// <summary>The instrument's symbol table: the system commands (Wait) and the devices of the method.</summary>
        ISymbol SymbolTable { get; }
        /// <summary>The run's time step at that time, created when missing.</summary>
        ITimeStep GetOrCreateTimeStep(MethodTime time);
    }

    public static class DataAcquisitionChannelExtensions
    {
        /// <summary>Adds the channels of the device shown from <paramref name="level"/> on (None: every channel).</summary>
        public static void AddChannelsOfDevice(this IDataAcquisitionChannelCollection channels, ISymbol device, AuditLevel level)
        {
            foreach (ISymbol channel in device.Children.Where(child => (child.Type == SymbolType.Channel || child.Type == SymbolType.DeviceChannel) && child.AuditLevel >= level))
                channels.Add(channel);
        }
    }

    public sealed partial class EditMethod
    {
        // the system's commands: Wait(Condition, Run, Timeout) holds the method until the condition is true
        private const string SystemCommands = "<Driver><Command Name=\"Wait\"><Parameter Name=\"Condition\" Type=\"string\" />"
            + "<Parameter Name=\"Run\" Type=\"string\" /><Parameter Name=\"Timeout\" Type=\"string\" /></Command></Driver>";

        private readonly List<ISymbol> m_Devices = new List<ISymbol>();
        private SmartX.SmartXEditor.SystemSymbol m_SymbolTable;

        public ISymbol SymbolTable
        {
            get { return m_SymbolTable ?? (m_SymbolTable = new SmartX.SmartXEditor.SystemSymbol(SymbolTree.Load(SystemCommands).Concat(m_Devices).ToArray())); }
        }

        /// <summary>A device of the method's instrument (the editor adds each device it hands to a plug-in).</summary>
        public void AddDevice(ISymbol device)
        {
            m_Devices.Add(device);
            m_SymbolTable = null;
        }

        public ITimeStep GetOrCreateTimeStep(MethodTime time)
        {
            return GetTimeStep(SeparationMethodStage.Method, time.Minutes);
        }

        /// <summary>The order the stages run in: by value, but the reinjection between the setup and the run.</summary>
        private sealed class StageOrder : IComparer<SeparationMethodStage>
        {
            public int Compare(SeparationMethodStage x, SeparationMethodStage y)
            {
                return Key(x).CompareTo(Key(y));
            }

            private static double Key(SeparationMethodStage stage)
            {
                return stage == SeparationMethodStage.Reinjection ? 0.5 : (double)stage;
            }
        }

        /// <summary>A command step's parameters that have a value, as " name=value, ..."; empty for other steps.</summary>
        private static string ParameterText(ISymbolStep step)
        {
            var command = step as CommandStep;
            if (command == null)
                return string.Empty;
            string text = string.Join(", ", command.Parameters.Where(parameter => parameter.BindingValue.Length > 0)
                .Select(parameter => parameter.Symbol.Name + "=" + parameter.BindingValue));
            return text.Length == 0 ? string.Empty : " " + text;
        }

        private sealed partial class CommandStep
        {
            private IList<ICommandParameter> m_Parameters;

            public IList<ICommandParameter> Parameters
            {
                get { return m_Parameters ?? (m_Parameters = CommandParameter.Of(Symbol, symbol => symbol is INumericProperty ? new NumericSymbolValue((INumericProperty)symbol) : new SymbolValue(symbol))); }
            }
        }

        private sealed partial class PropertyStep
        {
            public IValueExpression ValueExpression
            {
                get { return new ValueExpression(Symbol, text => SymbolValue.BindingValue = text); }
            }
        }
    }

    /// <summary>A command's parameter in a step; its value starts as the parameter's value in the table.</summary>
    internal sealed class CommandParameter : ICommandParameter
    {
        private readonly ISymbolValue m_Value;
        private string m_Text;

        private CommandParameter(ISymbol symbol, ISymbolValue value)
        {
            Symbol = symbol;
            m_Value = value;
            if (value != null)
                return;
            var numeric = symbol as INumericProperty;
            var text = symbol as IStringProperty;
            m_Text = numeric != null && numeric.Value.HasValue ? numeric.DataType.ToString(numeric.Value.Value) : text != null ? text.Value ?? string.Empty : string.Empty;
        }

        public ISymbol Symbol { get; private set; }

        public string BindingValue
        {
            get { return m_Value != null ? m_Value.BindingValue : m_Text; }
            set
            {
                if (m_Value != null)
                    m_Value.BindingValue = value;
                else
                    m_Text = value ?? string.Empty;
            }
        }

        public IValueExpression ValueExpression
        {
            get { return new ValueExpression(Symbol, text => BindingValue = text); }
        }

        /// <summary>The parameters of a command, each value made by <paramref name="createValue"/> (null: plain text).</summary>
        public static IList<ICommandParameter> Of(ISymbol command, Func<ISymbol, ISymbolValue> createValue)
        {
            return command == null ? new List<ICommandParameter>()
                : command.Children.Where(child => child.Type == SymbolType.Parameter).Select(child => (ICommandParameter)new CommandParameter(child, createValue(child))).ToList();
        }
    }

    /// <summary>Reads an expression's text into a value: a numeric value takes a number in its range or one of its
    /// named values (with StartWithPrefix also a symbol's path), a string value any text.</summary>
    internal sealed class ValueExpression : IValueExpression
    {
        private readonly ISymbol m_Symbol;
        private readonly Action<string> m_SetValue;

        public ValueExpression(ISymbol symbol, Action<string> setValue)
        {
            m_Symbol = symbol;
            m_SetValue = setValue;
        }

        public void Parse(string expression)
        {
            Parse(expression, ExpressionParseOptions.None);
        }

        public void Parse(string expression, ExpressionParseOptions options)
        {
            string text = (expression ?? string.Empty).Trim();
            var numeric = m_Symbol as INumericProperty;
            if (numeric != null)
            {
                double? value;
                ParseResult result = numeric.DataType.TryParse(text, out value, FormatInfo.DefaultFormat, false);
                if (result.Failed && !((options & ExpressionParseOptions.StartWithPrefix) != 0 && IsPathOfSymbol(text)))
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, "{0}: {1}", m_Symbol.Name, result.ErrorMessage));
                if (!result.Failed && (options & ExpressionParseOptions.Normalize) != 0)
                    text = numeric.DataType.ToString(value.Value);
            }
            m_SetValue(text);
        }

        /// <summary>Whether the text starts with the path of a device below the symbol's root.</summary>
        private bool IsPathOfSymbol(string text)
        {
            ISymbol root = m_Symbol;
            while (root.Parent != null)
                root = root.Parent;
            return text.Length > 0 && (text == root.Path || text.StartsWith(root.Path + ".", StringComparison.Ordinal)) && root.Child(text.Substring(Math.Min(text.Length, root.Path.Length + 1))) != null;
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX
{
    using System.Collections.Generic;
    using Mivotor.Torrerix.DDK.V2.Symbols;

    internal sealed partial class SmartXMethod
    {
        private sealed partial class CommandStep
        {
            private IList<ICommandParameter> m_Parameters;

            /// <summary>The command's parameters (SmartX writes a command's parameters as one expression: these stay
            /// at the table's values).</summary>
            public IList<ICommandParameter> Parameters
            {
                get { return m_Parameters ?? (m_Parameters = CommandParameter.Of(Symbol, symbol => null)); }
            }
        }
    }
}

namespace Mivotor.DDK.V2.Helpers
{
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;

    public static partial class DDKHelper
    {
        /// <summary>The step of the command with that path whose first parameter (e.g. a Wait's condition) is
        /// <paramref name="condition"/>; null when none.</summary>
        public static ISymbolStep FindStepInStage(string symbolPath, ITimeStep timeStep, string condition)
        {
            return timeStep == null ? null : timeStep.SymbolSteps.OfType<ICommandStep>().FirstOrDefault(step => !step.Removed && step.Symbol.Path == symbolPath
                && step.Parameters.Count > 0 && step.Parameters[0].BindingValue == condition);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A command step just made by a command list, before it enters the method: the page fills its parameters.</summary>
    public class ApplyParameterDefaultValuesEventArgs : EventArgs
    {
        public ApplyParameterDefaultValuesEventArgs(ICommandStep commandStep)
        {
            CommandStep = commandStep;
        }

        public ICommandStep CommandStep { get; private set; }
    }

    /// <summary>
    /// A list of command steps of the sample preparation (the first time step of the SamplePreparation stage): the
    /// user adds steps of the commands offered (each gets its default parameters through ApplyParameterDefaultValues)
    /// and removes them.
    /// </summary>
    public class CommandListControl : UserControl, ISymbolControl
    {
        private readonly ComboBox m_Commands = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 0), Width = 200 };
        private readonly Button m_Add = new Button { Text = "Add", Location = new Point(205, 0), Width = 70 };
        private readonly Button m_Remove = new Button { Text = "Remove", Location = new Point(280, 0), Width = 70 };
        private readonly ListBox m_Steps = new ListBox { Location = new Point(0, 30), Size = new Size(500, 200), IntegralHeight = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
        private readonly List<ICommandStep> m_StepList = new List<ICommandStep>();
        private readonly List<ICommand> m_CommandList = new List<ICommand>();
        private EditorComponent m_Component;

        public CommandListControl()
        {
            Size = new Size(510, 240);
            Controls.AddRange(new Control[] { m_Commands, m_Add, m_Remove, m_Steps });
            m_Add.Click += (sender, e) =>
            {
                if (m_Commands.SelectedIndex >= 0)
                    AddCommandStep(m_CommandList[m_Commands.SelectedIndex]);
            };
            m_Remove.Click += (sender, e) =>
            {
                if (m_Steps.SelectedIndex >= 0)
                    RemoveStep(m_StepList[m_Steps.SelectedIndex]);
            };
        }

        public event EventHandler<ApplyParameterDefaultValuesEventArgs> ApplyParameterDefaultValues;

        /// <summary>The steps of the list, in their order in the method.</summary>
        public IList<ICommandStep> Steps
        {
            get { return m_StepList.AsReadOnly(); }
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            m_Component = component;
        }

        /// <summary>Offers the commands.</summary>
        public void AddCommands(IEnumerable<ICommand> commands)
        {
            foreach (ICommand command in commands)
            {
                m_CommandList.Add(command);
                m_Commands.Items.Add(command.Name);
            }
            if (m_Commands.SelectedIndex < 0 && m_Commands.Items.Count > 0)
                m_Commands.SelectedIndex = 0;
        }

        /// <summary>Puts steps made by the page into the list (and the method) as they are.</summary>
        public void AddInitialCommandSteps(IEnumerable<ICommandStep> steps)
        {
            foreach (ICommandStep step in steps)
                Insert(step);
        }

        /// <summary>Adds a step of the command with its default parameters (what the Add button does).</summary>
        public ICommandStep AddCommandStep(ICommand command)
        {
            var step = (ICommandStep)m_Component.EditMethod.CreateStep(command, m_Component);
            EventHandler<ApplyParameterDefaultValuesEventArgs> handler = ApplyParameterDefaultValues;
            if (handler != null)
                handler(this, new ApplyParameterDefaultValuesEventArgs(step));
            Insert(step);
            return step;
        }

        public void RemoveStep(ICommandStep step)
        {
            int index = m_StepList.IndexOf(step);
            if (index < 0)
                return;
            step.Remove();
            m_StepList.RemoveAt(index);
            m_Steps.Items.RemoveAt(index);
        }

        private void Insert(ICommandStep step)
        {
            m_Component.EditMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.SamplePreparation).SymbolSteps.Add(step);
            m_StepList.Add(step);
            m_Steps.Items.Add(step.Symbol.Name + " " + string.Join(", ", step.Parameters.Select(parameter => parameter.BindingValue)));
        }
    }
}
