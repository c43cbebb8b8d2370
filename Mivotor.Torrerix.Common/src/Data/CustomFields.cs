using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.Common.DataTypes;

// Custom fields (user-defined variables of sequences, injections and components) and concentration
// levels: the definitions (name, type, the item kind they belong to) and the value of each field
// that an item holds.
namespace Mivotor.Torrerix.Data
{
    /// <summary>A column of an item table: an internal mapping name and the names users see.</summary>
    public interface IField
    {
        string MappingName { get; }
        string ShortName { get; }
        string LongName { get; }

        /// <summary>The types of the field's values by mapping name (the field's own under its MappingName).</summary>
        IDictionary<string, IType> TypeDefinitionCollection { get; }
    }

    public interface ICustomField : IField
    {
        IType TypeDefinition { get; }
        string Description { get; }

        /// <summary>The data item interface whose items carry the field (null: none).</summary>
        Type ValueItemType { get; set; }
    }

    public interface ICustomFieldCollection : IEnumerable<IField>
    {
        int Count { get; }

        ICustomField Add(string mappingName, string shortName, string longName, IType type);

        bool Remove(string mappingName);

        /// <summary>Raised after a field was removed, with <see cref="CustomFieldCollectionEventArgs"/>.</summary>
        event EventHandler CustomFieldRemoved;
    }

    public class CustomFieldCollectionEventArgs : EventArgs
    {
        public CustomFieldCollectionEventArgs(ICustomField field)
        {
            Field = field;
            PropertyDescriptor = new CustomFieldPropertyDescriptor(field);
        }

        public ICustomField Field { get; }

        /// <summary>Describes the field as a column (DisplayName = short name).</summary>
        public PropertyDescriptor PropertyDescriptor { get; }
    }

    /// <summary>A custom field as a read-only column of an item's custom field values.</summary>
    public class CustomFieldPropertyDescriptor : PropertyDescriptor
    {
        private readonly ICustomField m_Field;

        public CustomFieldPropertyDescriptor(ICustomField field)
            : base(field.MappingName, null)
        {
            m_Field = field;
        }

        public override string DisplayName => m_Field.ShortName;

        public override string Description => m_Field.Description;

        public override Type ComponentType => typeof(ICustomFieldValueCollection);

        public override bool IsReadOnly => true;

        public override Type PropertyType => typeof(IValue);

        public override object GetValue(object component)
        {
            return (component as ICustomFieldValueCollection)?.GetByMappingName(m_Field.MappingName)?.Value;
        }

        public override bool CanResetValue(object component) => false;

        public override void ResetValue(object component) => throw new NotSupportedException();

        public override void SetValue(object component, object value) => throw new NotSupportedException();

        public override bool ShouldSerializeValue(object component) => false;
    }

    public interface IConcentrationLevelCollection : ICustomFieldCollection
    {
        /// <summary>The next free level name.</summary>
        string CreateConcentrationLevelName();

        /// <summary>Adds a level (a numeric field without unit).</summary>
        ICustomField Add(string mappingName, string shortName);
    }

    public interface ICustomFieldValue
    {
        ICustomField CustomField { get; }
        IValue Value { get; }
    }

    public interface ICustomFieldValueCollection : IEnumerable<ICustomFieldValue>
    {
        int Count { get; }

        ICustomFieldValue GetByMappingName(string mappingName);
    }

    public class CustomField : ICustomField
    {
        public CustomField(string mappingName, string shortName, string longName, IType typeDefinition)
        {
            MappingName = mappingName;
            ShortName = shortName;
            LongName = longName;
            TypeDefinitionCollection = new Dictionary<string, IType> { { mappingName, typeDefinition } };
            Description = FieldHelpers.GetDescription(longName, mappingName);
        }

        public string MappingName { get; }
        public string ShortName { get; }
        public string LongName { get; }
        public IType TypeDefinition => TypeDefinitionCollection[MappingName];
        public IDictionary<string, IType> TypeDefinitionCollection { get; }
        public string Description { get; }
        public Type ValueItemType { get; set; }

        public override string ToString()
        {
            return ShortName;
        }
    }

    /// <summary>The custom field definitions of a table, in order.</summary>
    public class CustomFieldList : ICustomFieldCollection, IList<IField>
    {
        private readonly List<IField> m_Fields = new List<IField>();

        /// <summary>Raised after a field was added or removed.</summary>
        public event EventHandler Changed;

        public event EventHandler CustomFieldRemoved;

        public int Count => m_Fields.Count;

        public bool IsReadOnly => false;

        public IField this[int index]
        {
            get { return m_Fields[index]; }
            set { throw new NotSupportedException(); }
        }

        public virtual ICustomField Add(string mappingName, string shortName, string longName, IType type)
        {
            if (string.IsNullOrEmpty(mappingName))
                throw new ArgumentNullException(nameof(mappingName));
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            if (m_Fields.Any(f => f.MappingName == mappingName))
                throw new InvalidOperationException("A field of this mapping name exists already: " + mappingName);
            var field = new CustomField(mappingName, shortName, longName, type);
            m_Fields.Add(field);
            Changed?.Invoke(this, EventArgs.Empty);
            return field;
        }

        public bool Remove(string mappingName)
        {
            var field = m_Fields.FirstOrDefault(f => f.MappingName == mappingName);
            return field != null && Remove(field);
        }

        public bool Remove(IField item)
        {
            if (!m_Fields.Remove(item))
                return false;
            Changed?.Invoke(this, EventArgs.Empty);
            if (item is ICustomField)
                CustomFieldRemoved?.Invoke(this, new CustomFieldCollectionEventArgs((ICustomField)item));
            return true;
        }

        public int IndexOf(IField item) => m_Fields.IndexOf(item);

        public bool Contains(IField item) => m_Fields.Contains(item);

        public void CopyTo(IField[] array, int arrayIndex) => m_Fields.CopyTo(array, arrayIndex);

        public void RemoveAt(int index) => Remove(m_Fields[index]);

        void ICollection<IField>.Add(IField item) => throw new NotSupportedException();

        void IList<IField>.Insert(int index, IField item) => throw new NotSupportedException();

        public void Clear()
        {
            foreach (var field in m_Fields.ToList())
                Remove(field);
        }

        public IEnumerator<IField> GetEnumerator() => m_Fields.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The concentration levels of a component table (numeric fields "Level1", "Level2", ...).</summary>
    public class ConcentrationLevelList : CustomFieldList, IConcentrationLevelCollection
    {
        public const string LevelNamePrefix = "Level";

        public string CreateConcentrationLevelName()
        {
            var number = 1;
            while (this.Any(f => string.Equals(f.ShortName, LevelNamePrefix + number, StringComparison.OrdinalIgnoreCase)
                                 || f.MappingName == LevelNamePrefix + number))
                number++;
            return LevelNamePrefix + number;
        }

        public ICustomField Add(string mappingName, string shortName)
        {
            return Add(mappingName, shortName, shortName, new TypeNumeric(null, null, 3, string.Empty, null));
        }
    }

    public class CustomFieldValue : ICustomFieldValue
    {
        public CustomFieldValue(ICustomField customField)
        {
            CustomField = customField;
            Value = CreateValue(customField.TypeDefinition);
        }

        public ICustomField CustomField { get; }

        public IValue Value { get; }

        /// <summary>An empty value (the type's default) for a type.</summary>
        public static IValue CreateValue(IType type)
        {
            if (type is ITypeNumeric)
                return new NumericValue((ITypeNumeric)type);
            if (type is ITypeString)
                return new StringValue((ITypeString)type);
            if (type is ITypeDateTime)
                return new DateTimeValue((ITypeDateTime)type);
            if (type is ITypeDateTimeOffset)
                return new DateTimeOffsetValue((ITypeDateTimeOffset)type);
            throw new NotSupportedException("Unknown custom field type: " + type);
        }
    }

    /// <summary>
    /// The values an item holds for the custom fields of its table: one per field, in the fields'
    /// order; a value appears when its field is added and goes when the field is removed.
    /// </summary>
    public class CustomFieldValueList : ICustomFieldValueCollection, IList<ICustomFieldValue>
    {
        private readonly ICustomFieldCollection m_Fields;
        private readonly Dictionary<string, ICustomFieldValue> m_Values = new Dictionary<string, ICustomFieldValue>();

        public CustomFieldValueList(ICustomFieldCollection fields)
        {
            m_Fields = fields ?? throw new ArgumentNullException(nameof(fields));
        }

        private List<ICustomFieldValue> Current()
        {
            var fields = m_Fields.OfType<ICustomField>().ToList();
            foreach (var stale in m_Values.Keys.Where(key => fields.All(f => f.MappingName != key)).ToList())
                m_Values.Remove(stale);
            var result = new List<ICustomFieldValue>(fields.Count);
            foreach (var field in fields)
            {
                ICustomFieldValue value;
                if (!m_Values.TryGetValue(field.MappingName, out value) || value.CustomField != field)
                {
                    value = new CustomFieldValue(field);
                    m_Values[field.MappingName] = value;
                }
                result.Add(value);
            }
            return result;
        }

        public int Count => Current().Count;

        public bool IsReadOnly => true;

        public ICustomFieldValue this[int index]
        {
            get { return Current()[index]; }
            set { throw new NotSupportedException(); }
        }

        public ICustomFieldValue GetByMappingName(string mappingName)
        {
            return Current().FirstOrDefault(v => v.CustomField.MappingName == mappingName);
        }

        public int IndexOf(ICustomFieldValue item) => Current().IndexOf(item);

        public bool Contains(ICustomFieldValue item) => Current().Contains(item);

        public void CopyTo(ICustomFieldValue[] array, int arrayIndex) => Current().CopyTo(array, arrayIndex);

        void ICollection<ICustomFieldValue>.Add(ICustomFieldValue item) => throw new NotSupportedException();

        bool ICollection<ICustomFieldValue>.Remove(ICustomFieldValue item) => throw new NotSupportedException();

        void ICollection<ICustomFieldValue>.Clear() => throw new NotSupportedException();

        void IList<ICustomFieldValue>.Insert(int index, ICustomFieldValue item) => throw new NotSupportedException();

        void IList<ICustomFieldValue>.RemoveAt(int index) => throw new NotSupportedException();

        public IEnumerator<ICustomFieldValue> GetEnumerator() => Current().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class FieldHelpers
    {
        private const string MappingPrefix = "cv_";

        /// <summary>A new, unique internal name for a field.</summary>
        public static string GetNewMappingName()
        {
            return MappingPrefix + Guid.NewGuid().ToString("N");
        }

        /// <summary>The long name: the description, and the mapping name to keep it unique.</summary>
        public static string CreateLongName(string description, string mappingName)
        {
            return string.Format("{0} [{1}]", description, mappingName);
        }

        /// <summary>The description a long name was made from.</summary>
        public static string GetDescription(string longName, string mappingName)
        {
            var suffix = string.Format(" [{0}]", mappingName);
            if (longName != null && longName.EndsWith(suffix, StringComparison.Ordinal))
                return longName.Substring(0, longName.Length - suffix.Length);
            return longName;
        }
    }
}

namespace Mivotor.Torrerix.Data.Server
{
    /// <summary>Column sizes of the data vault database.</summary>
    public static class DatabaseSchema
    {
        public static class CustomValueStringValueColumn
        {
            /// <summary>Longest text a custom string value can hold.</summary>
            public const int MaxLength = 256;
        }
    }
}

namespace Mivotor.Torrerix.CustomVariableManager
{
    using Mivotor.Torrerix.Data;

    public static class CustomVariableManagerHelper
    {
        /// <summary>True when a field of the collection has this short name (names are used in
        /// formulas, so case does not make them different).</summary>
        public static bool IsShortNameUsed(string shortName, ICustomFieldCollection fields)
        {
            return fields != null && fields.Any(f => string.Equals(f.ShortName, shortName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
