// Stand-in for Telbezo.Palplus.Base.ParameterFramework of the robot vendor's base library (not
// available here). Written from its callers in part 013: machine objects, activities and their
// results are containers of typed parameters; each parameter follows a description (type, unit,
// default, bounds, options). Values with a unit are kept in SI.
namespace Telbezo.Palplus.Base.ParameterFramework
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Telbezo.Palplus.Base.Exceptions;
    using Telbezo.Palplus.Base.Units;

    [Flags]
    public enum ParameterAttributes
    {
        None = 0,
        Observed = 1,
        HardwareBased = 2,
        SelfInitialized = 4,
        ReadOnly = 8,
    }

    /// <summary>
    /// Which parameters of a machine object are read.
    /// </summary>
    [Flags]
    public enum ParameterFragment
    {
        None = 0,
        NoParameters = 0,
        Basic = 1,
        Config = 2,
        State = 4,
        Diagnostic = 8,
        ClientData = 16,
        ParentChild = 32,
        RealUnits = 64,
        Memory = 128,
        MemoryRead = Memory,
        Hardware = 256,
        HardwareRead = Hardware,
        All = Basic | Config | State | Diagnostic | ClientData | ParentChild | RealUnits | Memory | Hardware,
    }

    [Flags]
    public enum ActivityCharacteristics
    {
        None = 0,
        Utility = 1,
        Interruptible = 2,
        Scheduled = 4,
    }

    public interface IEnumeration
    {
        IEnumerable EnumValues { get; }

        string GetName(object value);
    }

    /// <summary>
    /// The allowed values of a parameter, each with a display name.
    /// </summary>
    public class Enumeration<T> : IEnumeration
    {
        private readonly List<KeyValuePair<T, string>> options = new List<KeyValuePair<T, string>>();

        public IEnumerable<T> EnumValues
        {
            get { return this.options.Select(option => option.Key).ToList(); }
        }

        IEnumerable IEnumeration.EnumValues
        {
            get { return this.EnumValues; }
        }

        /// <summary>
        /// The value of the option at the index.
        /// </summary>
        public T GetEnumValue(int index)
        {
            return this.options[index].Key;
        }

        public void AddOption(T value, string name)
        {
            this.options.Add(new KeyValuePair<T, string>(value, name));
        }

        public string GetName(object value)
        {
            foreach (var option in this.options)
            {
                if (Equals(option.Key, value))
                {
                    return option.Value;
                }
            }

            return null;
        }
    }

    public interface IParameterDescription
    {
        string Name { get; }

        string DisplayName { get; }

        Type ValueType { get; }

        bool HasDefault { get; }

        object DefaultValue { get; }

        bool HasBounds { get; }

        object MinValue { get; }

        object MaxValue { get; }

        object IncrementValue { get; }

        Unit Unit { get; }

        bool HasUnit { get; }

        ParameterAttributes Attributes { get; }

        bool IsHardwareBased { get; }

        bool IsSelfInitialized { get; }

        bool IsReadOnly { get; }

        AccessLevels AccessLevel { get; }

        VisibilityLevels Visibility { get; }

        int Sort { get; }

        IEnumeration EnumValues { get; }

        IParameter CreateParameterFromObject(object value);
    }

    public interface IParameterDescription<T> : IParameterDescription where T : IComparable<T>, IEquatable<T>
    {
    }

    public interface IParameter
    {
        string Name { get; }

        object Value { get; set; }

        IParameterDescription ParameterDescription { get; }

        /// <summary>
        /// The parameter is a number with a unit.
        /// </summary>
        bool IsQuantity { get; }

        /// <summary>
        /// The value as a quantity in the unit of the description.
        /// </summary>
        Quantity QuantityValue { get; }
    }

    public interface IParameterContainer
    {
        string Name { get; }

        IParameterDescriptionContainer DescriptionContainer { get; }

        IEnumerable<IParameter> Parameters { get; }

        IParameter GetParameter(string parameterName);

        Parameter<T> GetParameter<T>(string parameterName) where T : IComparable<T>, IEquatable<T>;

        bool TryGetValue<T>(string parameterName, out T value) where T : IComparable<T>, IEquatable<T>;

        T GetValue<T>(string parameterName) where T : IComparable<T>, IEquatable<T>;

        object GetValue(string parameterName);

        bool TryGetValue(string parameterName, out object value);

        Quantity GetQuantity(string parameterName);

        bool TryGetQuantity(string parameterName, out Quantity quantity);

        void SetValue(string parameterName, object value);

        void SetValue<T>(string parameterName, T value) where T : IComparable<T>, IEquatable<T>;

        void SetQuantity(string parameterName, Quantity value);

        void SetParameter(IParameter parameter);
    }

    public interface IParameterDescriptionContainer
    {
        string DescriptionName { get; }

        IEnumerable<IParameterDescription> ParameterDescriptions { get; }

        int ParameterCount { get; }

        IParameterDescription GetParameterDescription(string parameterName);

        IParameterDescription<T> GetParameterDescription<T>(string parameterName) where T : IComparable<T>, IEquatable<T>;

        bool HasParameter(string parameterName);
    }

    /// <summary>
    /// A typed parameter value. A parameter read from XML has no description until
    /// <see cref="IPartialSerialized.CompleteDeserialization"/> binds one.
    /// </summary>
    public class Parameter<T> : IParameter, IPartialSerialized where T : IComparable<T>, IEquatable<T>
    {
        private T value;

        public Parameter(ParameterDescription<T> description, T value)
        {
            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            this.Description = description;
            this.Name = description.Name;
            this.Value = value;
        }

        internal Parameter(string name, T value)
        {
            this.Name = name;
            this.value = value;
        }

        public string Name { get; private set; }

        public ParameterDescription<T> Description { get; private set; }

        public IParameterDescription ParameterDescription
        {
            get { return this.Description; }
        }

        public T Value
        {
            get
            {
                return this.value;
            }

            set
            {
                if (this.Description != null)
                {
                    this.Description.Validate(value);
                }

                this.value = value;
            }
        }

        public bool IsQuantity
        {
            get { return this.Description != null && this.Description.HasUnit && this.value is double; }
        }

        public Quantity QuantityValue
        {
            get
            {
                if (!this.IsQuantity)
                {
                    throw new PalInvalidResourceException("The parameter " + this.Name + " has no unit.");
                }

                var unit = this.Description.Unit;
                return new Quantity(unit.ConvertFromSI((double)(object)this.value), unit);
            }
        }

        object IParameter.Value
        {
            get { return this.value; }
            set { this.Value = ParameterDescription<T>.Convert(value); }
        }

        void IPartialSerialized.CompleteDeserialization(object[] initializingObjects)
        {
            var description = initializingObjects != null && initializingObjects.Length > 0 ? initializingObjects[0] as ParameterDescription<T> : null;
            if (description == null)
            {
                throw new ArgumentException("The parameter " + this.Name + " needs a description of type " + typeof(T).Name);
            }

            this.Description = description;
        }

        public override string ToString()
        {
            return this.Name + "=" + this.value;
        }
    }

    /// <summary>
    /// Describes a parameter of type <typeparamref name="T"/>.
    /// </summary>
    public class ParameterDescription<T> : IParameterDescription<T> where T : IComparable<T>, IEquatable<T>
    {
        internal ParameterDescription(string name, string displayName)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A parameter description needs a name.", "name");
            }

            this.Name = name;
            this.DisplayName = displayName ?? name;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public Type ValueType
        {
            get { return typeof(T); }
        }

        public bool HasDefault { get; internal set; }

        public T DefaultValue { get; internal set; }

        public bool HasBounds { get; internal set; }

        public T MinValue { get; internal set; }

        public T MaxValue { get; internal set; }

        public T IncrementValue { get; internal set; }

        public Unit Unit { get; internal set; }

        public bool HasUnit
        {
            get { return this.Unit != null && this.Unit.UnitSymbol.Length > 0; }
        }

        public ParameterAttributes Attributes { get; internal set; }

        public bool IsHardwareBased
        {
            get { return (this.Attributes & ParameterAttributes.HardwareBased) != 0; }
        }

        public bool IsSelfInitialized
        {
            get { return (this.Attributes & ParameterAttributes.SelfInitialized) != 0; }
        }

        public bool IsReadOnly
        {
            get { return (this.Attributes & ParameterAttributes.ReadOnly) != 0; }
        }

        public AccessLevels AccessLevel { get; internal set; }

        public VisibilityLevels Visibility { get; internal set; }

        public int Sort { get; internal set; }

        public Enumeration<T> EnumValues { get; internal set; }

        object IParameterDescription.DefaultValue
        {
            get { return this.HasDefault ? (object)this.DefaultValue : null; }
        }

        object IParameterDescription.MinValue
        {
            get { return this.MinValue; }
        }

        object IParameterDescription.MaxValue
        {
            get { return this.MaxValue; }
        }

        object IParameterDescription.IncrementValue
        {
            get { return this.IncrementValue; }
        }

        IEnumeration IParameterDescription.EnumValues
        {
            get { return this.EnumValues ?? new Enumeration<T>(); }
        }

        public Parameter<T> CreateParameter(T value)
        {
            return new Parameter<T>(this, value);
        }

        public IParameter CreateParameterFromObject(object value)
        {
            return this.CreateParameter(Convert(value));
        }

        /// <summary>
        /// Rejects a value outside the bounds.
        /// </summary>
        internal void Validate(T value)
        {
            if (this.HasBounds && value != null && this.MinValue != null && this.MaxValue != null
                && (value.CompareTo(this.MinValue) < 0 || value.CompareTo(this.MaxValue) > 0))
            {
                throw new PalInvalidResourceException(string.Format("The value {0} of parameter {1} is outside {2}..{3}.", value, this.Name, this.MinValue, this.MaxValue));
            }
        }

        internal static T Convert(object value)
        {
            if (value == null)
            {
                return default(T);
            }

            if (value is T)
            {
                return (T)value;
            }

            if (value is Quantity)
            {
                value = ((Quantity)value).ValueSI;
            }

            try
            {
                return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                if (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    throw new PalInvalidResourceException(string.Format("The value {0} is not of type {1}.", value, typeof(T).Name));
                }

                throw;
            }
        }

        public override string ToString()
        {
            return "[" + typeof(T).Name + " " + this.Name + "]";
        }
    }

    /// <summary>
    /// Collects the settings of a parameter description and creates it.
    /// </summary>
    public class ParameterFactory<T> where T : IComparable<T>, IEquatable<T>
    {
        public bool HasDefault { get; set; }

        public T DefaultValue { get; set; }

        public bool HasBounds { get; set; }

        public T MinValue { get; set; }

        public T MaxValue { get; set; }

        public T IncrementValue { get; set; }

        public Unit Unit { get; set; }

        public ParameterAttributes Attributes { get; set; }

        public AccessLevels AccessLevel { get; set; }

        public VisibilityLevels Visibility { get; set; }

        public int Sort { get; set; }

        public Enumeration<T> Enumeration { get; set; }

        public ParameterDescription<T> Create(string name, string displayName)
        {
            return new ParameterDescription<T>(name, displayName)
            {
                HasDefault = this.HasDefault,
                DefaultValue = this.DefaultValue,
                HasBounds = this.HasBounds,
                MinValue = this.MinValue,
                MaxValue = this.MaxValue,
                IncrementValue = this.IncrementValue,
                Unit = this.Unit ?? UnitPool.NoUnit,
                Attributes = this.Attributes,
                AccessLevel = this.AccessLevel,
                Visibility = this.Visibility,
                Sort = this.Sort,
                EnumValues = this.Enumeration,
            };
        }
    }

    /// <summary>
    /// The rules a parameter container follows: a parameter must be described; an unset parameter
    /// reads as its default; a value with a unit is stored in SI.
    /// </summary>
    public static class ParameterContainerUtility
    {
        public static bool TryGetValue(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName, out object value)
        {
            value = null;
            IParameter parameter;
            if (parameterName != null && parameters.TryGetValue(parameterName, out parameter) && parameter != null)
            {
                value = parameter.Value;
                return true;
            }

            var description = descriptions != null && parameterName != null && descriptions.HasParameter(parameterName) ? descriptions.GetParameterDescription(parameterName) : null;
            if (description != null && description.HasDefault)
            {
                value = description.DefaultValue;
                return true;
            }

            return false;
        }

        public static bool TryGetValue<T>(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName, out T value)
        {
            object untyped;
            if (TryGetValue(descriptions, parameters, parameterName, out untyped) && (untyped is T || untyped == null))
            {
                value = (T)untyped;
                return true;
            }

            value = default(T);
            return false;
        }

        public static object GetValue(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName)
        {
            CheckDescribed(descriptions, parameters, parameterName);
            object value;
            if (!TryGetValue(descriptions, parameters, parameterName, out value))
            {
                throw new PalResourceNotAvailableException("The parameter " + parameterName + " has not been initialized and contains no default value.");
            }

            return value;
        }

        public static T GetValue<T>(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName)
        {
            var value = GetValue(descriptions, parameters, parameterName);
            if (value != null && !(value is T))
            {
                throw new PalInvalidResourceException("The parameter " + parameterName + " is not of type " + typeof(T).Name);
            }

            return (T)value;
        }

        public static Quantity GetQuantity(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName)
        {
            Quantity quantity;
            if (!TryGetQuantity(descriptions, parameters, parameterName, out quantity))
            {
                throw new PalResourceNotAvailableException("The parameter " + parameterName + " has no value.");
            }

            return quantity;
        }

        public static bool TryGetQuantity(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName, out Quantity quantity)
        {
            quantity = default(Quantity);
            object value;
            if (!TryGetValue(descriptions, parameters, parameterName, out value) || !(value is double))
            {
                return false;
            }

            var description = descriptions != null && descriptions.HasParameter(parameterName) ? descriptions.GetParameterDescription(parameterName) : null;
            var unit = description != null && description.Unit != null ? description.Unit.SIUnit : UnitPool.NoUnit;
            quantity = new Quantity((double)value, unit);
            return true;
        }

        public static void SetValue(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName, object value)
        {
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if (descriptions == null || !descriptions.HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException("Parameter " + parameterName + " does not exist.");
            }

            if (value is Quantity)
            {
                value = ((Quantity)value).ValueSI;
            }

            IParameter parameter;
            if (parameters.TryGetValue(parameterName, out parameter) && parameter != null)
            {
                parameter.Value = value;
            }
            else
            {
                parameters[parameterName] = descriptions.GetParameterDescription(parameterName).CreateParameterFromObject(value);
            }
        }

        public static void SetQuantity(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName, Quantity value)
        {
            SetValue(descriptions, parameters, parameterName, value.ValueSI);
        }

        private static void CheckDescribed(IParameterDescriptionContainer descriptions, IDictionary<string, IParameter> parameters, string parameterName)
        {
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if ((descriptions == null || !descriptions.HasParameter(parameterName)) && !parameters.ContainsKey(parameterName))
            {
                throw new PalResourceNotAvailableException("Parameter " + parameterName + " does not exist.");
            }
        }
    }
}
