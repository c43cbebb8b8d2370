// Stand-in for the data-system toolkit's project login and viewers: Project (databases, projects, login),
// ChannelViewer and ResultViewer with their search fields, and the channels, results, peaks and intervals they
// fetch from the project store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    public class Project
    {
        /// <summary>The databases of the data system; no login needed.</summary>
        public string[] Services
        {
            get { return ToolkitStore.DatabaseNames(); }
        }

        /// <summary>The projects of the database logged in to.</summary>
        public string[] Names
        {
            get { return ToolkitStore.Database.Elements("Project").Select(p => (string)p.Attribute("Name")).ToArray(); }
        }

        /// <summary>Logs in to a database and project; empty values log out.</summary>
        public void Login(string database, string project, string user, string password)
        {
            ToolkitStore.Login(database, project, user, password);
        }
    }

    public class Ids : IEnumerable<int>
    {
        private readonly List<int> _ids = new List<int>();

        public int Count
        {
            get { return _ids.Count; }
        }

        public void Add(int id)
        {
            _ids.Add(id);
        }

        public IEnumerator<int> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SearchField
    {
        public mtkFieldType Type { get; set; }
        public string Name { get; set; }
        public string Condition { get; set; }
        public mtkOperator Operator { get; set; }
        public mtkOrderBy OrderBy { get; set; }

        /// <summary>Whether a row passes; a condition may hold * and ? wildcards (equal / not equal).</summary>
        internal bool Matches(ToolkitRecord row)
        {
            if (Condition == null)
            {
                return true;
            }
            object value;
            if (!row.TryGet(Name, out value))
            {
                throw ToolkitStore.Error(528, "No field " + Name + " to search");
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (Operator == mtkOperator.mtkEQ || Operator == mtkOperator.mtkNEQ)
            {
                string pattern = "^" + Regex.Escape(Condition).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                return Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase) == (Operator == mtkOperator.mtkEQ);
            }
            double number, limit;
            int order = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                        && double.TryParse(Condition, NumberStyles.Float, CultureInfo.InvariantCulture, out limit)
                ? number.CompareTo(limit)
                : string.Compare(text, Condition, StringComparison.OrdinalIgnoreCase);
            switch (Operator)
            {
                case mtkOperator.mtkLT: return order < 0;
                case mtkOperator.mtkLTE: return order <= 0;
                case mtkOperator.mtkGT: return order > 0;
                default: return order >= 0;
            }
        }
    }

    public class SearchFields : ToolkitCollection<SearchField>
    {
        public SearchFields() : base(Enumerable.Empty<SearchField>())
        {
        }

        public void Add(SearchField searchField)
        {
            Items.Add(searchField);
        }

        internal IEnumerable<T> Apply<T>(IEnumerable<T> rows) where T : ToolkitRecord
        {
            List<T> result = rows.Where(row => Items.All(s => s.Matches(row))).ToList();
            foreach (SearchField sort in Items.Where(s => s.OrderBy != mtkOrderBy.mtkOrderNone).Reverse())
            {
                Func<T, string> key = row => Convert.ToString(row.Optional(sort.Name), CultureInfo.InvariantCulture);
                result = (sort.OrderBy == mtkOrderBy.mtkAscending ? result.OrderBy(key) : result.OrderByDescending(key)).ToList();
            }
            return result;
        }
    }

    /// <summary>What both viewers share: criteria, fields (by default every field the store's rows have), search.</summary>
    public abstract class Viewer
    {
        private Fields _fields;

        public mtkCriteria Criteria { get; set; }

        public SearchFields SearchFields { get; } = new SearchFields();

        public Fields Fields
        {
            get { return _fields ?? new Fields(AllFieldNames(RowElements().SelectMany(RowChain))); }
            set { _fields = value; }
        }

        internal abstract IEnumerable<XElement> RowElements();

        /// <summary>The elements whose fields a row shows: its own, then its owners'.</summary>
        internal abstract IEnumerable<XElement> RowChain(XElement row);

        internal static string[] AllFieldNames(IEnumerable<XElement> records)
        {
            return records.SelectMany(ToolkitStore.FieldNames).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        internal string[] Names
        {
            get { return Fields.Names; }
        }

        internal void CheckFieldsType(mtkFieldType type)
        {
            if (_fields != null && _fields.Type != type)
            {
                throw ToolkitStore.Error(521, "The fields are not of type " + type);
            }
        }
    }

    public class ChannelViewer : Viewer
    {
        public Channels Fetch()
        {
            CheckFieldsType(mtkFieldType.mtkChannel);
            string[] names = Names;
            IEnumerable<Channel> rows = RowElements().Select(e => new Channel(e, names));
            return new Channels(SearchFields.Apply(rows));
        }

        internal override IEnumerable<XElement> RowElements()
        {
            return ToolkitStore.Records("Channel");
        }

        internal override IEnumerable<XElement> RowChain(XElement row)
        {
            return new[] { row, row.Parent, row.Parent.Parent };
        }
    }

    public class ResultViewer : Viewer
    {
        /// <summary>The fields of the peaks of the store's results.</summary>
        public Fields PeakFields
        {
            get { return new Fields(AllFieldNames(RowElements().SelectMany(r => r.Elements("Peak")))); }
        }

        /// <summary>The fields of the integration intervals of the store's results.</summary>
        public Fields IntervalFields
        {
            get { return new Fields(AllFieldNames(RowElements().SelectMany(r => r.Elements("Interval")))); }
        }

        public Results Fetch()
        {
            CheckFieldsType(mtkFieldType.mtkResult);
            string[] names = Names;
            string[] peakNames = PeakFields.Names;
            string[] intervalNames = IntervalFields.Names;
            IEnumerable<Result> rows = RowElements().Select(e => new Result(e, names, peakNames, intervalNames));
            return new Results(SearchFields.Apply(rows));
        }

        internal override IEnumerable<XElement> RowElements()
        {
            return ToolkitStore.Records("Result");
        }

        internal override IEnumerable<XElement> RowChain(XElement row)
        {
            return new[] { row };
        }
    }

    public class Channel : ToolkitRecord
    {
        internal Channel(XElement element, string[] names)
            : base(element, new ToolkitRecord(element.Parent, new ToolkitRecord(element.Parent.Parent)), names)
        {
        }

        public int ID
        {
            get { return ToolkitStore.Id(Element); }
        }
    }

    public class Channels : ToolkitCollection<Channel>
    {
        internal Channels(IEnumerable<Channel> channels) : base(channels)
        {
        }
    }

    public class Result : ToolkitRecord
    {
        private readonly string[] _peakNames;
        private readonly string[] _intervalNames;

        internal Result(XElement element, string[] names, string[] peakNames, string[] intervalNames)
            : base(element, new Channel(element.Parent, null), names)
        {
            _peakNames = peakNames;
            _intervalNames = intervalNames;
        }

        public int ID
        {
            get { return ToolkitStore.Id(Element); }
        }

        public Peaks Peaks
        {
            get { return new Peaks(Element.Elements("Peak").Select(e => new Peak(e, _peakNames))); }
        }

        public ITkIntervals TkIntervals
        {
            get { return new TkIntervals(Element.Elements("Interval").Select(e => new TkInterval(e, _intervalNames))); }
        }
    }

    public class Results : ToolkitCollection<Result>
    {
        internal Results(IEnumerable<Result> results) : base(results)
        {
        }
    }

    public class Peak : ToolkitRecord
    {
        internal Peak(XElement element, string[] names) : base(element, null, names)
        {
        }
    }

    public class Peaks : ToolkitCollection<Peak>
    {
        internal Peaks(IEnumerable<Peak> peaks) : base(peaks)
        {
        }
    }

    public class TkInterval : ToolkitRecord
    {
        internal TkInterval(XElement element, string[] names) : base(element, null, names)
        {
        }
    }

    public interface ITkIntervals : IEnumerable<TkInterval>
    {
    }

    internal class TkIntervals : ToolkitCollection<TkInterval>, ITkIntervals
    {
        internal TkIntervals(IEnumerable<TkInterval> intervals) : base(intervals)
        {
        }
    }
}
