// Stand-in for what the data-system toolkit's objects share: a record of named fields read from the project
// store (Fields, Value, Get), the Fields collection, and the collections of records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    public class Fields
    {
        private readonly List<string> _names = new List<string>();

        public Fields()
        {
        }

        internal Fields(IEnumerable<string> names)
        {
            _names.AddRange(names);
        }

        public mtkFieldType Type { get; set; }

        /// <summary>The field names, as a string array.</summary>
        public dynamic Value
        {
            get { return _names.ToArray(); }
        }

        public void Add(string name)
        {
            _names.Add(name);
        }

        internal string[] Names
        {
            get { return _names.ToArray(); }
        }
    }

    /// <summary>
    /// One record of the store: its own fields, then those of the record it belongs to (a channel's injection and
    /// sample set, a result's channel). Value lists the fields in the order of the viewer that fetched it.
    /// </summary>
    public class ToolkitRecord
    {
        internal XElement Element;
        internal ToolkitRecord Owner;
        private string[] _names;

        internal ToolkitRecord()
        {
        }

        internal ToolkitRecord(XElement element, ToolkitRecord owner = null, string[] names = null)
        {
            Bind(element, owner, names);
        }

        internal void Bind(XElement element, ToolkitRecord owner = null, string[] names = null)
        {
            Element = element;
            Owner = owner;
            _names = names;
        }

        private XElement Bound
        {
            get
            {
                if (Element == null)
                {
                    throw ToolkitStore.Error(512, "Nothing fetched");
                }
                return Element;
            }
        }

        public Fields Fields
        {
            get { return new Fields(_names ?? ToolkitStore.FieldNames(Bound)); }
        }

        /// <summary>The values of Fields, as an object array; a field the record lacks gives DBNull.</summary>
        public dynamic Value
        {
            get
            {
                return (_names ?? ToolkitStore.FieldNames(Bound).ToArray())
                    .Select(name => { object value; return TryGet(name, out value) ? value : DBNull.Value; }).ToArray();
            }
        }

        public dynamic Get(string fieldName, object index = null)
        {
            object value;
            if (!TryGet(fieldName, out value))
            {
                throw ToolkitStore.Error(524, "No field " + fieldName);
            }
            return value;
        }

        internal bool TryGet(string fieldName, out object value)
        {
            if (ToolkitStore.TryField(Bound, fieldName, out value))
            {
                return true;
            }
            return Owner != null && Owner.TryGet(fieldName, out value);
        }

        /// <summary>A field that may be absent: null then.</summary>
        internal object Optional(string fieldName)
        {
            object value;
            return TryGet(fieldName, out value) ? value : null;
        }

        /// <summary>The revision lines of the record (Revision elements), or DBNull when it has none.</summary>
        internal object Revisions
        {
            get
            {
                string[] lines = Bound.Elements("Revision").Select(r => r.Value).ToArray();
                return lines.Length == 0 ? (object)DBNull.Value : lines;
            }
        }

        internal ToolkitCollection<T> Children<T>(string kind) where T : ToolkitRecord, new()
        {
            return new ToolkitCollection<T>(Bound.Elements(kind).Select(e => { var t = new T(); t.Bind(e); return t; }));
        }
    }

    public class ToolkitCollection<T> : IEnumerable<T>
    {
        internal readonly List<T> Items;

        internal ToolkitCollection(IEnumerable<T> items)
        {
            Items = items.ToList();
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public T Item(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw ToolkitStore.Error(513, "Index out of range");
            }
            return Items[index];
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
}
