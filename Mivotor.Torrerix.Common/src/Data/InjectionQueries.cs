/*
 * Defines query rules over injections, how they are stored as XML, and how stored queries run. A
 * QueryRule evaluates its variable as a report formula on one injection and compares the result
 * with a constant; a model is a list of such rules, all of which must hold. A query item keeps its
 * rules as XML with Injection and View sections. UpdateInjectionQuery writes that XML and
 * LoadInjectionQueryFromXml reads it back. Execute joins the rules of both sections and keeps the
 * injections of a data source that meet them all. The NamedChildList types give list views of a
 * container's children of one type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext;
using Formula = global::Mivotor.Common.ReportFormula.ReportFormula;
using FormulaValue = global::Mivotor.Common.ReportFormula.ReportValue;

namespace Mivotor.Torrerix.Common.InjectionQuery
{
    /// <summary>
    /// A data source that can be searched for injections.
    /// </summary>
    public interface ISupportDataBaseQuery
    {
        /// <summary>
        /// Execute takes the injections from here instead of walking the data source's children
        /// whenever the source implements this interface.
        /// </summary>
        IEnumerable<Mivotor.Torrerix.Data.IInjection> GetInjections();
    }

    /// <summary>
    /// What a formula is turned into: the rules of a quick search or of an injection query.
    /// </summary>
    public enum ReportFormulaToRulesMode
    {
        QuickSearch,
        InjectionQuery,
    }

    /// <summary>
    /// One rule of a query: a report variable of the injection ("smp.name") compared with a constant.
    /// </summary>
    public sealed class QueryRule
    {
        public QueryRule(string variable, string comparison, FormulaValue value)
        {
            Variable = variable;
            Comparison = comparison;
            Value = value;
        }

        public string Variable { get; private set; }
        public string Comparison { get; private set; }
        public FormulaValue Value { get; private set; }

        /// <summary>
        /// True when the injection's value of the variable compares as the rule says (an error value never does).
        /// </summary>
        public bool Matches(Mivotor.Torrerix.Data.IInjection injection)
        {
            // The variable is parsed with the invariant localization, so a rule reads the same
            // under any user culture, and it is then evaluated in the context of this one
            // injection.
            FormulaValue value = new Formula(Formula.InvariantParserLocalization, Variable).ComputeResult(new InjectionReportContext(injection));
            // A report-object result is replaced by its default value so it can be compared with a
            // plain constant.
            if (value.IsReportObject)
            {
                value = value.ReportObjectValue.GetDefaultValue();
            }
            // An error result fails the rule without reaching Compare, so an injection whose
            // variable cannot be computed is left out rather than matched.
            return !value.IsError && Formula.Compare(value, Comparison, Value);
        }
    }

    /// <summary>
    /// The rules of a query (all must hold) and the data source it searches.
    /// </summary>
    public interface IInjectionQueryDataModel
    {
        IList<QueryRule> Rules { get; }
        ISupportDataBaseQuery QueryDataSource { get; set; }
    }

    public sealed class InjectionQueryDataModel : IInjectionQueryDataModel
    {
        public InjectionQueryDataModel(IEnumerable<QueryRule> rules)
        {
            // ToList runs the sequence once here. Rules read lazily from XML are therefore parsed
            // when the model is made, and a malformed value throws at this point.
            Rules = rules.ToList();
        }

        public IList<QueryRule> Rules { get; private set; }

        public ISupportDataBaseQuery QueryDataSource { get; set; }

        /// <summary>
        /// Reads the injection rules and the view rules of a stored query (null where it has none).
        /// </summary>
        public static void LoadInjectionQueryFromXml(string xml, out IInjectionQueryDataModel injection, out IInjectionQueryDataModel view)
        {
            // Both outputs stay null for null or empty text, and a missing section leaves its own
            // output null, so callers must test each one.
            injection = null;
            view = null;
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }
            // XElement.Parse throws for text that is not well-formed XML, and the exception is not
            // caught here.
            XElement root = XElement.Parse(xml);
            injection = Read(root.Element("Injection"));
            view = Read(root.Element("View"));
        }

        public static string SaveInjectionQueryToXml(IInjectionQueryDataModel injection, IInjectionQueryDataModel view)
        {
            // A null model gives a null element, which XElement leaves out, so that section reads
            // back as null. One rule gives text such as <InjectionQuery><Injection><Rule
            // Variable="smp.name" Comparison="=" Type="Text" Value="A"
            // /></Injection></InjectionQuery> on a single line.
            return new XElement("InjectionQuery", Write("Injection", injection), Write("View", view)).ToString(SaveOptions.DisableFormatting);
        }

        private static IInjectionQueryDataModel Read(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            return new InjectionQueryDataModel(element.Elements("Rule").Select(rule =>
            {
                string text = (string)rule.Attribute("Value");
                string type = (string)rule.Attribute("Type");
                // Type chooses how Value is parsed, and any other or missing Type keeps the text
                // as a string. Numbers and times use the invariant culture and the round-trip form
                // that Write produces, so Type "Number" with Value "2.5" gives 2.5 on any machine.
                FormulaValue value = type == "Number" ? new FormulaValue(double.Parse(text, CultureInfo.InvariantCulture))
                    : type == "Boolean" ? new FormulaValue(bool.Parse(text))
                    : type == "Time" ? new FormulaValue(DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind))
                    : new FormulaValue(text);
                return new QueryRule((string)rule.Attribute("Variable"), (string)rule.Attribute("Comparison"), value);
            }));
        }

        private static XElement Write(string name, IInjectionQueryDataModel model)
        {
            if (model == null)
            {
                return null;
            }
            // Type is tested in the order numeric, Boolean, time, then text. Value is written in
            // the form Read expects: "R" so a double reads back exactly, "o" so a time keeps its
            // kind or offset, and "True" or "False" for Booleans.
            return new XElement(name, model.Rules.Select(rule => new XElement("Rule",
                new XAttribute("Variable", rule.Variable),
                new XAttribute("Comparison", rule.Comparison),
                new XAttribute("Type", rule.Value.IsNumeric ? "Number" : rule.Value.IsBoolean ? "Boolean" : rule.Value.IsTime ? "Time" : "Text"),
                new XAttribute("Value", rule.Value.IsNumeric ? rule.Value.NumericValue.ToString("R", CultureInfo.InvariantCulture)
                    : rule.Value.IsTime ? rule.Value.TimeValue.ToString("o", CultureInfo.InvariantCulture)
                    : rule.Value.IsBoolean ? rule.Value.BooleanValue.ToString() : rule.Value.StringValue))));
        }
    }

    public static class ReportFormulaQueryExtensions
    {
        /// <summary>
        /// The rules of a formula made of comparisons joined by "and" ("smp.name = \"A\" and smp.volume > 2").
        /// </summary>
        /// <exception cref="Mivotor.Common.ReportFormula.FormulaEvaluationException">The formula is no such comparison.</exception>
        public static InjectionQueryDataModel ToQueryRules(this Formula formula, ReportFormulaToRulesMode mode, bool cultureInvariant)
        {
            // Each comparison the formula yields becomes one rule, its three parts taken as
            // variable, comparison and constant, in order.
            return new InjectionQueryDataModel(formula.GetComparisons().Select(comparison => new QueryRule(comparison.Item1, comparison.Item2, comparison.Item3)));
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    public interface IAssociatedFileList : IList<IAssociatedFile>
    {
        bool ContainsKey(string name);
    }

    public interface IDataPresentationLayoutList : IList<IDataPresentationLayout>
    {
        bool ContainsKey(string name);
    }

    public interface IReportDefinitionList : IList<IReportDefinition>
    {
        bool ContainsKey(string name);
    }

    /// <summary>
    /// The children of one kind of a container item, by name: adding moves an item below the container,
    /// removing deletes it.
    /// </summary>
    public class NamedChildList<T> : IList<T>
        where T : class, IDataItem
    {
        private readonly IParentItem m_Owner;

        public NamedChildList(IParentItem owner)
        {
            m_Owner = owner;
        }

        private List<T> Items
        {
            // Read again from the owner's children on every access, so the list holds no copy of
            // its own. An index found in one call refers to a different item if the children
            // change before the next call.
            get { return m_Owner.Children.OfType<T>().ToList(); }
        }

        /// <summary>
        /// Names compare without regard to case, so "Area" and "AREA" count as the same name.
        /// </summary>
        public bool ContainsKey(string name)
        {
            return Items.Any(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public T this[int index]
        {
            get { return Items[index]; }
            set { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The item is moved below the owner and then shows up here, because the list reads the
        /// owner's children.
        /// </summary>
        public void Add(T item)
        {
            ((IEditableDataItem)item).Move((IItemContainer)m_Owner);
        }

        public void Insert(int index, T item)
        {
            Add(item);
        }

        public bool Remove(T item)
        {
            if (!Contains(item))
            {
                return false;
            }
            ((IEditableDataItem)item).Delete();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(Items[index]);
        }

        public void Clear()
        {
            // Items returns a fresh list, so deleting during the loop does not change what is
            // being walked.
            Items.ForEach(item => Remove(item));
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public int IndexOf(T item)
        {
            // Items match by Id rather than by reference, so a second object for the same stored
            // item counts as contained.
            return Items.FindIndex(known => known.Id == item.Id);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class AssociatedFileList : NamedChildList<IAssociatedFile>, IAssociatedFileList
    {
        public AssociatedFileList(IParentItem owner) : base(owner) { }
    }

    public sealed class DataPresentationLayoutList : NamedChildList<IDataPresentationLayout>, IDataPresentationLayoutList
    {
        public DataPresentationLayoutList(IParentItem owner) : base(owner) { }
    }

    public sealed class ReportDefinitionList : NamedChildList<IReportDefinition>, IReportDefinitionList
    {
        public ReportDefinitionList(IParentItem owner) : base(owner) { }
    }

    /// <summary>
    /// A stored query: its rules (as XML) and the methods, layouts and reports shown with its result.
    /// </summary>
    public partial interface IInjectionQueryDataItem : IParentItem
    {
        string XmlData { get; }
        string PreferredChannel { get; set; }
        IDataPresentationLayout PreferredDataPresentationLayout { get; set; }
        string PreferredDataPresentationLayoutName { get; set; }
        string PreferredReportDefinitionName { get; set; }
        IAssociatedFileList AssociatedFiles { get; }
        IDataPresentationLayoutList DataPresentationLayouts { get; }
        IReportDefinitionList ReportDefinitions { get; }
    }

    public partial class InjectionQueryDataItem : VaultContainerItem, IInjectionQueryDataItem
    {
        /// <summary>
        /// Shared by all instances and keyed by item Id, so every object for the same query sees
        /// the same rules; entries last as long as the program runs.
        /// </summary>
        private static readonly Dictionary<Guid, string> s_XmlData = new Dictionary<Guid, string>();

        public InjectionQueryDataItem(string name, string xmlData)
            : this(null, NewRecord(ItemTypeId.InjectionQuery, name))
        {
            // The chained constructor has already given the record its new Id, so the rules are
            // stored under that Id.
            XmlData = xmlData;
        }

        internal InjectionQueryDataItem(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
            // The preference names start empty rather than null.
            PreferredChannel = PreferredDataPresentationLayoutName = PreferredReportDefinitionName = string.Empty;
        }

        /// <summary>What the query is over: injections (by default) or an audit trail; kept with the query.</summary>
        public Mivotor.Torrerix.Common.InjectionQuery.RuleType RuleType { get; set; }

        internal override void KeepValues(ItemValues values)
        {
            // Registers RuleType under the key "RuleType" with a getter and a setter, so it is
            // kept with the query's values.
            values.Keep("RuleType", () => RuleType, value => RuleType = value);
        }

        /// <summary>
        /// The rules as XML (kept with the query's id for the time the program runs).
        /// </summary>
        public string XmlData
        {
            get
            {
                string xml;
                // A query with nothing stored reads as empty, which LoadInjectionQueryFromXml
                // treats as having no rules.
                return s_XmlData.TryGetValue(Id, out xml) ? xml : string.Empty;
            }
            // Null is stored as empty so that the getter never returns null.
            private set { s_XmlData[Id] = value ?? string.Empty; }
        }

        public string PreferredChannel { get; set; }
        public IDataPresentationLayout PreferredDataPresentationLayout { get; set; }
        public string PreferredDataPresentationLayoutName { get; set; }
        public IReportDefinition PreferredReportDefinition { get; set; }
        public string PreferredReportDefinitionName { get; set; }

        public IAssociatedFileList AssociatedFiles
        {
            // Each access makes a new view over the current children; nothing is cached.
            get { return new AssociatedFileList(this); }
        }

        public IDataPresentationLayoutList DataPresentationLayouts
        {
            get { return new DataPresentationLayoutList(this); }
        }

        public IReportDefinitionList ReportDefinitions
        {
            get { return new ReportDefinitionList(this); }
        }

        public void UpdateInjectionQuery(IInjectionQueryDataModel quickSearch, IInjectionQueryDataModel computedSearch)
        {
            // The first model becomes the Injection section and the second the View section; a
            // null model leaves its section out.
            XmlData = InjectionQueryDataModel.SaveInjectionQueryToXml(quickSearch, computedSearch);
        }
    }

    /// <summary>
    /// Runs stored queries: the injections of a data vault that meet every rule of the query.
    /// </summary>
    public class InjectionQuery
    {
        public IEnumerable<IInjection> Execute(IInjectionQueryDataItem query, IDataSource dataSource)
        {
            IInjectionQueryDataModel injectionRules, viewRules;
            InjectionQueryDataModel.LoadInjectionQueryFromXml(query.XmlData, out injectionRules, out viewRules);
            // Rules of both sections are joined, so an injection must meet every one of them. With
            // no rules at all, All is true and every injection is returned.
            List<QueryRule> rules = new[] { injectionRules, viewRules }.Where(model => model != null).SelectMany(model => model.Rules).ToList();
            var searchable = dataSource as ISupportDataBaseQuery;
            // A source that can search itself supplies the injections; otherwise the tree of
            // children under it is walked.
            IEnumerable<IInjection> injections = searchable != null ? searchable.GetInjections() : InjectionsBelow(dataSource);
            // ToList runs the search now, so the rules are not evaluated again each time the
            // result is enumerated.
            return injections.Where(injection => rules.All(rule => rule.Matches(injection))).ToList();
        }

        private static IEnumerable<IInjection> InjectionsBelow(IParentItem parent)
        {
            // Walks depth first in child order. An injection's own children are never searched,
            // because the loop moves on right after yielding it.
            foreach (IDataItem child in parent.Children)
            {
                var injection = child as IInjection;
                if (injection != null)
                {
                    yield return injection;
                    continue;
                }
                var container = child as IParentItem;
                if (container != null)
                {
                    foreach (IInjection below in InjectionsBelow(container))
                    {
                        yield return below;
                    }
                }
            }
        }
    }
}
