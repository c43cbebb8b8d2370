/*
 * Report formulas: text such as seq.name & " " & peak.area(2) is parsed once into a tree of nodes
 * and later computed against a report object that resolves variable names. ReportValue carries
 * every intermediate and final result, errors included, so a failure deep in the tree travels up
 * as a value. FormulaEvaluationException is thrown inside and caught at the ReportFormula
 * boundary. Report objects supply variables by identifier and arguments and describe themselves
 * for editors. Parsing depends on an IParserLocalization for the decimal and list separators. The
 * same tree can also be read as a list of "and"-joined comparisons for queries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Mivotor.Common.ReportFormula.Categories;

namespace Mivotor.Common.ReportFormula.Categories
{
    /// <summary>
    /// The arguments given to a report variable in a formula: "peak.area(2)" has one.
    /// </summary>
    public interface IReportVariableArguments
    {
        int Count { get; }
        /// <summary>
        /// Arguments arrive already computed, in the order written.
        /// </summary>
        ReportValue this[int index] { get; }
    }

    /// <summary>
    /// Describes a report object (category) for formula editors: its name and the identifiers it knows.
    /// </summary>
    public interface IReportObjectDescription
    {
        string Name { get; }
        IEnumerable<string> Identifiers { get; }
    }

    public class ReportObjectDescription : IReportObjectDescription
    {
        public ReportObjectDescription(string name, IEnumerable<string> identifiers)
        {
            Name = name;
            // The identifiers are copied into a new list once, so later changes to the passed
            // sequence don't show; a null sequence makes ToList throw.
            Identifiers = identifiers.ToList();
        }

        public string Name { get; private set; }
        public IEnumerable<string> Identifiers { get; private set; }
    }

    /// <summary>
    /// An object a formula reads variables from: "seq.name" asks the context for "seq" and that object for "name".
    /// </summary>
    public abstract class ReportObjectBase
    {
        /// <summary>
        /// May return null for an unknown identifier; Variable.Compute turns that into an "Unknown
        /// variable" error value.
        /// </summary>
        public abstract ReportValue GetValue(string identifier, IReportVariableArguments arguments);

        public abstract IReportObjectDescription Description { get; }

        /// <summary>
        /// The value the object stands for when a formula ends at it (none unless a category says so).
        /// </summary>
        public virtual ReportValue GetDefaultValue()
        {
            // This is an error value, not an exception. An operation on a bare object name, such
            // as seq + 1, computes to this error unless the category overrides the method.
            return new ReportValue(new FormulaEvaluationException("'" + Description.Name + "' has no value of its own; name one of its variables."));
        }
    }
}

namespace Mivotor.Common.ReportFormula
{
    [Serializable]
    public class FormulaEvaluationException : Exception
    {
        public FormulaEvaluationException(string message)
            : base(message)
        {
        }

        public FormulaEvaluationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// How numbers and lists are written in a formula.
    /// </summary>
    public interface IParserLocalization
    {
        CultureInfo Culture { get; }

        /// <summary>Separates the arguments of a variable (',' or ';' where ',' is the decimal separator).</summary>
        char ListSeparator { get; }
    }

    public class ParserLocalization : IParserLocalization
    {
        public ParserLocalization(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; private set; }

        public char ListSeparator
        {
            // Example: under de-DE the decimal separator is ',', so arguments are split at ';' and
            // area(2,5) passes the single number 2.5. Under the invariant culture, area(2,5)
            // passes 2 and 5.
            get { return Culture.NumberFormat.NumberDecimalSeparator == "," ? ';' : ','; }
        }
    }

    /// <summary>
    /// The result of a formula: a number, text, a truth value, a time, an error or a report object.
    /// </summary>
    public sealed class ReportValue
    {
        private readonly object m_Value;

        public ReportValue(double value) { m_Value = value; }
        /// <summary>
        /// Null text is stored as empty text, so IsString holds for it.
        /// </summary>
        public ReportValue(string value) { m_Value = value ?? string.Empty; }
        public ReportValue(bool value) { m_Value = value; }
        public ReportValue(DateTime value) { m_Value = value; }
        public ReportValue(Exception error) { m_Value = error; }
        public ReportValue(ReportObjectBase reportObject) { m_Value = reportObject; }

        /// <summary>
        /// A value of a CLR object: numbers, text, truth values and times keep their kind; null is empty text.
        /// </summary>
        public static ReportValue FromObject(object value)
        {
            // The order of checks matters: bool and DateTime are IConvertible too, so they must
            // keep their kind before the numeric conversion below.
            if (value == null) return new ReportValue(string.Empty);
            if (value is ReportValue) return (ReportValue)value;
            if (value is bool) return new ReportValue((bool)value);
            if (value is DateTime) return new ReportValue((DateTime)value);
            // A DateTimeOffset becomes its local clock time; the offset itself is not kept.
            if (value is DateTimeOffset) return new ReportValue(((DateTimeOffset)value).LocalDateTime);
            if (value is Exception) return new ReportValue((Exception)value);
            if (value is ReportObjectBase) return new ReportValue((ReportObjectBase)value);
            // The remaining IConvertible values (int, decimal and the like) become doubles: 5
            // gives 5.0. Text, char and enum values stay text: 'x' gives "x" and an enum gives its
            // name.
            if (value is IConvertible && !(value is string) && !(value is char) && !(value is Enum))
            {
                return new ReportValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            // Everything else becomes its invariant-culture text.
            return new ReportValue(Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public bool IsNumeric { get { return m_Value is double; } }
        public bool IsString { get { return m_Value is string; } }
        public bool IsBoolean { get { return m_Value is bool; } }
        public bool IsTime { get { return m_Value is DateTime; } }
        public bool IsError { get { return m_Value is Exception; } }
        public bool IsReportObject { get { return m_Value is ReportObjectBase; } }

        public object Value
        {
            get { return m_Value; }
        }

        /// <summary>
        /// The typed getters throw FormulaEvaluationException for a value of another kind; see Get.
        /// </summary>
        public double NumericValue
        {
            get { return Get<double>("number"); }
        }

        public string StringValue
        {
            // Never throws: non-text values go through ToString, so 2.5 reads as "2,5" under a
            // culture with a decimal comma, and an error reads as "#ERROR: message".
            get { return IsString ? (string)m_Value : ToString(); }
        }

        public bool BooleanValue
        {
            get { return Get<bool>("truth value"); }
        }

        public DateTime TimeValue
        {
            get { return Get<DateTime>("time"); }
        }

        public Exception ErrorValue
        {
            get { return Get<Exception>("error"); }
        }

        public ReportObjectBase ReportObjectValue
        {
            get { return Get<ReportObjectBase>("report object"); }
        }

        public override string ToString()
        {
            if (IsError) return "#ERROR: " + ((Exception)m_Value).Message;
            if (IsReportObject) return ((ReportObjectBase)m_Value).Description.Name;
            // Numbers, truth values and times use the current culture here, while FromObject
            // converts with the invariant one.
            return Convert.ToString(m_Value, CultureInfo.CurrentCulture);
        }

        private T Get<T>(string kind)
        {
            if (m_Value is T)
            {
                return (T)m_Value;
            }
            var error = m_Value as Exception;
            if (error != null)
            {
                // Reading a typed value from an error value re-raises that error with its message.
                // The first failure reaches the caller, not a complaint about the type.
                throw new FormulaEvaluationException(error.Message, error);
            }
            // Example: the text "a" read as a number gives "The value 'a' is no number."
            throw new FormulaEvaluationException("The value '" + ToString() + "' is no " + kind + ".");
        }
    }

    /// <summary>
    /// A report formula: variables of report objects ("seq.name", "peak.area(2)"), numbers, "text", the operators
    /// + - * / &amp; (joins text), comparisons = &lt;&gt; &lt; &gt; &lt;= &gt;= and parentheses. It is parsed when made and computed against a
    /// context (the report object that knows the first identifier of each variable).
    /// </summary>
    public sealed class ReportFormula
    {
        /// <summary>
        /// Used when no localization is given.
        /// </summary>
        private static readonly IParserLocalization s_Invariant = new ParserLocalization(CultureInfo.InvariantCulture);

        private readonly IParserLocalization m_Localization;
        /// <summary>
        /// Never null after the constructor: it is either the parsed tree or a Constant holding the
        /// parse error.
        /// </summary>
        private readonly Node m_Root;

        /// <summary>
        /// Parses the formula; one that can't be parsed computes to the parse error.
        /// </summary>
        public ReportFormula(IParserLocalization localization, string formula)
        {
            m_Localization = localization ?? s_Invariant;
            Text = formula ?? string.Empty;
            try
            {
                // Leading '=' signs are dropped, so "=1+2" and "1+2" parse the same. Positions in
                // parse errors count from the trimmed text.
                m_Root = new Parser(Text.TrimStart('='), m_Localization).ParseAll();
            }
            catch (FormulaEvaluationException e)
            {
                // The error is kept as the formula's value, so ComputeResult returns it on every
                // call and GetComparisons rethrows it.
                m_Root = new Constant(new ReportValue(e));
            }
        }

        public static IParserLocalization InvariantParserLocalization
        {
            get { return s_Invariant; }
        }

        public static IParserLocalization CreateCurrentThreadParserLocalization()
        {
            return new ParserLocalization(CultureInfo.CurrentCulture);
        }

        public string Text { get; private set; }

        public IParserLocalization Localization
        {
            get { return m_Localization; }
        }

        /// <summary>
        /// The comparisons of the formula joined by "and" (for queries): each is (variable, operator, constant).
        /// </summary>
        public IList<Tuple<string, string, ReportValue>> GetComparisons()
        {
            // Unlike ComputeResult, this throws FormulaEvaluationException for a formula that is
            // not a query or that failed to parse.
            var result = new List<Tuple<string, string, ReportValue>>();
            CollectComparisons(m_Root, result);
            return result;
        }

        /// <summary>
        /// Computes the formula; a failure is an error value, not an exception.
        /// </summary>
        public ReportValue ComputeResult(ReportObjectBase context)
        {
            try
            {
                // Errors that the nodes return as values pass straight through. Only a thrown
                // FormulaEvaluationException is caught here; other exception types propagate.
                return m_Root.Compute(context);
            }
            catch (FormulaEvaluationException e)
            {
                return new ReportValue(e);
            }
        }

        private static void CollectComparisons(Node node, List<Tuple<string, string, ReportValue>> result)
        {
            var constant = node as Constant;
            // A parse failure surfaces here as an exception carrying the original message.
            if (constant != null && constant.Value.IsError)
            {
                throw new FormulaEvaluationException(constant.Value.ErrorValue.Message, constant.Value.ErrorValue);
            }
            var binary = node as Binary;
            if (binary == null)
            {
                var variable = node as Variable;
                if (variable != null)
                {
                    // A bare variable counts as a truth test: active gives ("active", "=", true).
                    result.Add(Tuple.Create(variable.Path, "=", new ReportValue(true)));
                    return;
                }
                throw new FormulaEvaluationException("A query formula compares variables with constants.");
            }
            // Only "and" joins parts: a=1 and b>2 gives two tuples in the order written.
            if (binary.Operator == "and")
            {
                CollectComparisons(binary.Left, result);
                CollectComparisons(binary.Right, result);
                return;
            }
            var left = binary.Left as Variable;
            var right = binary.Right as Constant;
            // The variable must be on the left and a plain constant on the right. So 1 < x is
            // refused, and so is x > -1, because a negated number parses as Unary, not Constant.
            if (left == null || right == null || !Comparisons.Contains(binary.Operator))
            {
                throw new FormulaEvaluationException("A query formula compares variables with constants.");
            }
            result.Add(Tuple.Create(left.Path, binary.Operator, right.Value));
        }

        /// <summary>
        /// Also the operators that Binary.Compute hands to Compare, besides + - * / &amp; and
        /// "and".
        /// </summary>
        private static readonly string[] Comparisons = { "=", "<>", "<", ">", "<=", ">=" };

        /// <summary>
        /// Compares two values with one of = &lt;&gt; &lt; &gt; &lt;= &gt;= (text ignores case).
        /// </summary>
        public static bool Compare(ReportValue left, string op, ReportValue right)
        {
            int order;
            // Both sides must have the same kind for a typed comparison; any mix falls back to
            // text compared ignoring case in the current culture. Example: 10 and "9" compare as
            // "10" and "9", so 10 < "9" is true.
            if (left.IsNumeric && right.IsNumeric)
            {
                order = left.NumericValue.CompareTo(right.NumericValue);
            }
            else if (left.IsTime && right.IsTime)
            {
                order = left.TimeValue.CompareTo(right.TimeValue);
            }
            else if (left.IsBoolean && right.IsBoolean)
            {
                // false orders before true.
                order = left.BooleanValue.CompareTo(right.BooleanValue);
            }
            else
            {
                order = string.Compare(left.StringValue, right.StringValue, StringComparison.CurrentCultureIgnoreCase);
            }
            switch (op)
            {
                case "=": return order == 0;
                case "<>": return order != 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                case ">=": return order >= 0;
                // An operator outside the six throws rather than answering false.
                default: throw new FormulaEvaluationException("Unknown comparison '" + op + "'.");
            }
        }

        private abstract class Node
        {
            public abstract ReportValue Compute(ReportObjectBase context);
        }

        private sealed class Constant : Node
        {
            public Constant(ReportValue value) { Value = value; }
            public ReportValue Value { get; private set; }
            public override ReportValue Compute(ReportObjectBase context) { return Value; }
        }

        private sealed class Arguments : IReportVariableArguments
        {
            private readonly IList<ReportValue> m_Values;
            /// <summary>
            /// Wraps the computed values without copying them.
            /// </summary>
            public Arguments(IList<ReportValue> values) { m_Values = values; }
            public int Count { get { return m_Values.Count; } }
            public ReportValue this[int index] { get { return m_Values[index]; } }
        }

        /// <summary>
        /// "a.b.c(args)": each identifier is asked of the report object the one before it gave; the arguments go
        /// with the last.
        /// </summary>
        private sealed class Variable : Node
        {
            public Variable(IList<string> identifiers, IList<Node> arguments)
            {
                Identifiers = identifiers;
                ArgumentNodes = arguments;
            }

            public IList<string> Identifiers { get; private set; }
            public IList<Node> ArgumentNodes { get; private set; }

            public string Path
            {
                // Used in messages and as the query key: the identifiers peak and area give
                // "peak.area"; arguments are not part of it.
                get { return string.Join(".", Identifiers); }
            }

            public override ReportValue Compute(ReportObjectBase context)
            {
                // A formula with variables needs a context; a formula of constants computes with
                // null.
                if (context == null)
                {
                    throw new FormulaEvaluationException("There is no context for '" + Path + "'.");
                }
                // The walk starts at the context itself, wrapped as a value.
                ReportValue value = new ReportValue(context);
                for (int i = 0; i < Identifiers.Count; i++)
                {
                    // An error from the previous identifier ends the walk and becomes the result.
                    if (value.IsError)
                    {
                        return value;
                    }
                    if (!value.IsReportObject)
                    {
                        // Example: if seq.name gave text, seq.name.length fails here with
                        // "'seq.name' has no variable 'length'".
                        throw new FormulaEvaluationException("'" + string.Join(".", Identifiers.Take(i)) + "' has no variable '" + Identifiers[i] + "'.");
                    }
                    // Only the last identifier gets the arguments. They are computed against the
                    // formula's context, not the object being asked, so in peak.area(x) the
                    // variable x is looked up from the context.
                    IReportVariableArguments arguments = i == Identifiers.Count - 1
                        ? new Arguments(ArgumentNodes.Select(node => node.Compute(context)).ToList())
                        : new Arguments(new ReportValue[0]);
                    // Null from GetValue means the object doesn't know the identifier; the message
                    // names the whole path.
                    value = value.ReportObjectValue.GetValue(Identifiers[i], arguments)
                        ?? new ReportValue(new FormulaEvaluationException("Unknown variable '" + Path + "'."));
                }
                // The last value is returned as is, even an error or a report object; Binary turns
                // an object into its default value.
                return value;
            }
        }

        private sealed class Unary : Node
        {
            public Unary(Node operand) { Operand = operand; }
            public Node Operand { get; private set; }
            public override ReportValue Compute(ReportObjectBase context)
            {
                ReportValue value = Operand.Compute(context);
                // Errors pass through; otherwise the operand must be a number, or NumericValue
                // throws.
                return value.IsError ? value : new ReportValue(-value.NumericValue);
            }
        }

        private sealed class Binary : Node
        {
            public Binary(string op, Node left, Node right)
            {
                Operator = op;
                Left = left;
                Right = right;
            }

            public string Operator { get; private set; }
            public Node Left { get; private set; }
            public Node Right { get; private set; }

            public override ReportValue Compute(ReportObjectBase context)
            {
                // Both sides are computed, left first, before the operator is looked at. The left
                // error wins when both sides fail, and "and" does not skip its right side.
                ReportValue left = Default(Left.Compute(context));
                if (left.IsError) return left;
                ReportValue right = Default(Right.Compute(context));
                if (right.IsError) return right;
                switch (Operator)
                {
                    // Arithmetic needs numbers on both sides. "a" + 1 throws "is no number", which
                    // ComputeResult turns into an error value; text is joined with &, not +.
                    case "+": return new ReportValue(left.NumericValue + right.NumericValue);
                    case "-": return new ReportValue(left.NumericValue - right.NumericValue);
                    case "*": return new ReportValue(left.NumericValue * right.NumericValue);
                    case "/":
                        // A zero divisor gives an error value instead of infinity or NaN.
                        if (right.NumericValue == 0)
                        {
                            return new ReportValue(new FormulaEvaluationException("Division by zero."));
                        }
                        return new ReportValue(left.NumericValue / right.NumericValue);
                    // & works on values of any kind through StringValue: 1 & "x" gives "1x".
                    case "&": return new ReportValue(left.StringValue + right.StringValue);
                    case "and": return new ReportValue(left.BooleanValue && right.BooleanValue);
                    // Any other operator is a comparison and gives a truth value.
                    default: return new ReportValue(Compare(left, Operator, right));
                }
            }

            private static ReportValue Default(ReportValue value)
            {
                // A report object standing alone in an operation stands for its default value.
                return value.IsReportObject ? value.ReportObjectValue.GetDefaultValue() : value;
            }
        }

        /// <summary>
        /// Recursive descent: comparison := concat [op concat]; concat := sum {&amp; sum}; sum := term {+|- term};
        /// term := factor {*|/ factor}; factor := number | "text" | variable | (formula) | -factor.
        /// </summary>
        private sealed class Parser
        {
            private readonly string m_Text;
            private readonly IParserLocalization m_Localization;
            /// <summary>
            /// The index of the next unread character; each Parse method advances it past what it
            /// consumed.
            /// </summary>
            private int m_Position;

            public Parser(string text, IParserLocalization localization)
            {
                m_Text = text;
                m_Localization = localization;
            }

            public Node ParseAll()
            {
                // The whole text must be consumed: "1 2" stops after 1 and fails at the 2.
                Node node = ParseAnd();
                SkipBlanks();
                if (m_Position < m_Text.Length)
                {
                    throw Error("Unexpected '" + m_Text[m_Position] + "'");
                }
                return node;
            }

            private Node ParseAnd()
            {
                Node left = ParseComparison();
                // "and" binds loosest and chains to the left: a and b and c is (a and b) and c.
                while (TryKeyword("and"))
                {
                    left = new Binary("and", left, ParseComparison());
                }
                return left;
            }

            private Node ParseComparison()
            {
                Node left = ParseConcat();
                // Two-character operators are tried first, so "<=" isn't read as "<" followed by
                // "=". At most one comparison is taken: 1 < 2 < 3 stops after 1 < 2, and ParseAll
                // fails at the second '<'.
                foreach (string op in new[] { "<=", ">=", "<>", "=", "<", ">" })
                {
                    if (TryToken(op))
                    {
                        return new Binary(op, left, ParseConcat());
                    }
                }
                return left;
            }

            private Node ParseConcat()
            {
                // & binds looser than + and -: 1 + 2 & 3 is "3" & "3", giving "33".
                Node left = ParseSum();
                while (TryToken("&"))
                {
                    left = new Binary("&", left, ParseSum());
                }
                return left;
            }

            private Node ParseSum()
            {
                Node left = ParseTerm();
                while (true)
                {
                    // Left-associative: 8 - 3 - 2 is (8 - 3) - 2 = 3.
                    if (TryToken("+")) left = new Binary("+", left, ParseTerm());
                    else if (TryToken("-")) left = new Binary("-", left, ParseTerm());
                    else return left;
                }
            }

            private Node ParseTerm()
            {
                Node left = ParseFactor();
                while (true)
                {
                    // * and / bind tighter than + and -: 1 + 2 * 3 is 7.
                    if (TryToken("*")) left = new Binary("*", left, ParseFactor());
                    else if (TryToken("/")) left = new Binary("/", left, ParseFactor());
                    else return left;
                }
            }

            private Node ParseFactor()
            {
                SkipBlanks();
                if (m_Position >= m_Text.Length)
                {
                    throw Error("The formula ends too early");
                }
                // Blanks are already skipped, so c is the first character of the factor; TryToken
                // moves on only when it matches.
                char c = m_Text[m_Position];
                // A minus here is always unary and binds tightest: -2 * 3 is (-2) * 3, and --2 is
                // 2. Numbers are never read together with their sign.
                if (TryToken("-"))
                {
                    return new Unary(ParseFactor());
                }
                if (TryToken("("))
                {
                    // Parentheses restart at the loosest level, so (a and b) and (1 < 2) may stand
                    // inside.
                    Node inner = ParseAnd();
                    Expect(")");
                    return inner;
                }
                if (c == '"')
                {
                    return new Constant(new ReportValue(ParseString()));
                }
                // A number may start with the culture's decimal separator, as in .5 under the
                // invariant culture.
                if (char.IsDigit(c) || c.ToString() == m_Localization.Culture.NumberFormat.NumberDecimalSeparator)
                {
                    return new Constant(new ReportValue(ParseNumber()));
                }
                // Identifiers start with a letter or '_'; digits may follow.
                if (char.IsLetter(c) || c == '_')
                {
                    return ParseVariable();
                }
                throw Error("Unexpected '" + c + "'");
            }

            private Node ParseVariable()
            {
                var identifiers = new List<string> { ParseIdentifier() };
                // No blanks are skipped around the dots: in "seq .name" the variable seq is
                // followed by an unexpected '.'.
                while (m_Position < m_Text.Length && m_Text[m_Position] == '.')
                {
                    m_Position++;
                    identifiers.Add(ParseIdentifier());
                }
                var arguments = new List<Node>();
                // Each argument is a full formula, separated by the localization's list separator;
                // f() gives no arguments.
                if (TryToken("("))
                {
                    if (!TryToken(")"))
                    {
                        do
                        {
                            arguments.Add(ParseAnd());
                        }
                        while (TryToken(m_Localization.ListSeparator.ToString()));
                        Expect(")");
                    }
                }
                // true and false, in any case, are constants only when they stand alone with no
                // dots or arguments; true.x stays a variable.
                if (identifiers.Count == 1)
                {
                    if (string.Equals(identifiers[0], "true", StringComparison.OrdinalIgnoreCase) && arguments.Count == 0)
                        return new Constant(new ReportValue(true));
                    if (string.Equals(identifiers[0], "false", StringComparison.OrdinalIgnoreCase) && arguments.Count == 0)
                        return new Constant(new ReportValue(false));
                }
                return new Variable(identifiers, arguments);
            }

            private string ParseIdentifier()
            {
                int start = m_Position;
                while (m_Position < m_Text.Length && (char.IsLetterOrDigit(m_Text[m_Position]) || m_Text[m_Position] == '_'))
                {
                    m_Position++;
                }
                if (start == m_Position)
                {
                    // Reached after a dot with no name, as in "seq.".
                    throw Error("A name is missing");
                }
                return m_Text.Substring(start, m_Position - start);
            }

            private string ParseString()
            {
                var text = new StringBuilder();
                // Steps over the opening quote.
                m_Position++;
                while (true)
                {
                    if (m_Position >= m_Text.Length)
                    {
                        throw Error("The text has no closing '\"'");
                    }
                    char c = m_Text[m_Position++];
                    if (c == '"')
                    {
                        // "" stands for one quote inside the text.
                        if (m_Position < m_Text.Length && m_Text[m_Position] == '"')
                        {
                            text.Append('"');
                            m_Position++;
                            continue;
                        }
                        // A lone quote ends the text.
                        return text.ToString();
                    }
                    text.Append(c);
                }
            }

            private double ParseNumber()
            {
                string separator = m_Localization.Culture.NumberFormat.NumberDecimalSeparator;
                int start = m_Position;
                // Scans digits, the culture's decimal separator, an 'e' or 'E' with a character
                // after it, and a sign directly after that 'e'. TryParse then decides whether the
                // run is a number: 1.5e-3 reads as 0.0015, while 1.2.3 is scanned whole and fails.
                // m_Position - 1 is always in range, because the first scanned character is a
                // digit or the separator.
                while (m_Position < m_Text.Length && (char.IsDigit(m_Text[m_Position]) || m_Text[m_Position].ToString() == separator
                    || ((m_Text[m_Position] == 'e' || m_Text[m_Position] == 'E') && m_Position + 1 < m_Text.Length)
                    || ((m_Text[m_Position] == '-' || m_Text[m_Position] == '+') && (m_Text[m_Position - 1] == 'e' || m_Text[m_Position - 1] == 'E'))))
                {
                    m_Position++;
                }
                double value;
                // Parsed with the localization's culture, so "2,5" is 2.5 only where ',' is the
                // decimal separator.
                if (!double.TryParse(m_Text.Substring(start, m_Position - start), NumberStyles.Float, m_Localization.Culture, out value))
                {
                    throw Error("'" + m_Text.Substring(start, m_Position - start) + "' is no number");
                }
                return value;
            }

            private bool TryKeyword(string keyword)
            {
                SkipBlanks();
                int end = m_Position + keyword.Length;
                // Matches ignoring case and only as a whole word: "AND" counts, but "andy" does
                // not.
                if (end <= m_Text.Length && string.Compare(m_Text, m_Position, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                    && (end == m_Text.Length || !char.IsLetterOrDigit(m_Text[end])))
                {
                    m_Position = end;
                    return true;
                }
                return false;
            }

            private bool TryToken(string token)
            {
                SkipBlanks();
                // Ordinal and case-sensitive. Blanks before the token are skipped even when it
                // doesn't match.
                if (string.CompareOrdinal(m_Text, m_Position, token, 0, token.Length) == 0 && m_Position + token.Length <= m_Text.Length)
                {
                    m_Position += token.Length;
                    return true;
                }
                return false;
            }

            private void Expect(string token)
            {
                if (!TryToken(token))
                {
                    throw Error("'" + token + "' is missing");
                }
            }

            private void SkipBlanks()
            {
                while (m_Position < m_Text.Length && char.IsWhiteSpace(m_Text[m_Position]))
                {
                    m_Position++;
                }
            }

            private FormulaEvaluationException Error(string message)
            {
                // Positions count from 1 in the text without its leading '=': "1 +" fails with
                // "The formula ends too early at position 4".
                return new FormulaEvaluationException(message + " at position " + (m_Position + 1) + " of the formula '" + m_Text + "'.");
            }
        }
    }
}
