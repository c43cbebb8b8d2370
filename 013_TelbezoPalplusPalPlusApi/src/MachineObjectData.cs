/*
 * Holds one machine object's state: its identity, object name, the description it is typed by,
 * parameter values, child and parent references, two teach point lists and an error flag.
 * Parameter reads and writes are checked against the description, which decides which names exist
 * and what value type each must hold; a Quantity is stored as its SI double. Objects come either
 * from a constructor, which needs the description up front, or from XML. On the XML path, ReadXml
 * fills the fields from the stream and CompleteDeserialization must then attach the description
 * before any checked parameter access. WriteXml emits the layout that ReadXml reads back.
 */
namespace Telbezo.Palplus.PalPlusApi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using Telbezo.Palplus.Base;
    using Telbezo.Palplus.Base.Exceptions;
    using Telbezo.Palplus.Base.Mathematics;
    using Telbezo.Palplus.Base.ParameterFramework;
    using Telbezo.Palplus.Base.Units;

    /// <summary>
    /// The root name and namespace here are what XmlSerializer writes and expects around the
    /// content; the schema type comes from GenerateSchema rather than being inferred from the
    /// members.
    /// </summary>
    [XmlRoot("MachineObject", Namespace = "http://telbezo.ch/pal3/api/v1/")]
    [XmlSchemaProvider("GenerateSchema")]
    public class MachineObjectData : IMachineObjectData, IParameterContainer, IXmlSerializable, IPartialSerialized
    {
        #region Constructors

        /// <summary>
        /// Copy constructor of the MachineObjectData
        /// </summary>
        /// <param name="other"></param>
        public MachineObjectData(MachineObjectData other)
        {
            // Apart from this null check, everything in other is read as it is, including its
            // description, so a copy can be made even of an object whose description is not
            // attached yet.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // _serializedName is copied too, so DescriptionName still works for a copy of an
            // object read from XML before its description was attached.
            this._objectId = other.ObjectId;
            this._serializedName = other._serializedName;

            // The description is shared, not copied; both objects refer to the same instance.
            this._descriptionData = other.MachineObjectDescription;

            // Add teach points, if any.
            this._teachPoints.AddRange(other.GetTeachPoints(RobotResources.RobotControlUnit));
            // GetTeachPoints returns other's live lists, and AddRange copies their entries into
            // this object's own lists, so a later SetTeachPoints on either object leaves the other
            // unchanged.
            this._teachPointsRightHead.AddRange(other.GetTeachPoints(RobotResources.RightHead));

            // Add children.
            this._children.AddRange(other.Children);

            // Name, error flag and parent reference are assigned as they are, without the
            // null-or-empty name check the public constructor performs.
            this.Name = other.Name;
            this.HasError = other.HasError;
            this.Parent = other.Parent;

            // add cloned parameter values first.
            foreach (var parameter in other._parameters.Values)
            {
                // Each value is rebuilt through its parameter's own description, so the copy holds
                // the instances CreateParameterFromObject returns rather than other's instances;
                // this requires every parameter of other to have its ParameterDescription set.
                // Keys stay unique because the source dictionary uses the same case-insensitive
                // comparer.
                this._parameters.Add(
                    parameter.Name, 
                    parameter.ParameterDescription.CreateParameterFromObject(parameter.Value));
            }
        }
        
        /// <summary>
        /// Constructor of the MachineObjectData. 
        /// </summary>
        /// <param name="descriptionData">The Description Data</param>
        /// <param name="objectId">The ObjectId.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="parameters">The parameters of the object</param>
        /// <param name="children">All SubObjects</param>
        /// <param name="teachPoints">The TeachPoints</param>
        /// <param name="parent">The parent of this MachineObject.</param>
        /// <param name="hasError">True if the machine is required to be in error state.</param>
        public MachineObjectData(
            IMachineObjectDescriptionData descriptionData, 
            Guid objectId, 
            String name, 
            IEnumerable<IParameter> parameters, 
            IEnumerable<MachineObjectReference> children, 
            IEnumerable<Vector> teachPoints,
            IEnumerable<Vector> teachPointsRightHead,
            MachineObjectReference parent,
            bool hasError)
        {
            // A description is mandatory here because the parameter loop below validates every
            // name against it.
            if (descriptionData == null)
            {
                throw new ArgumentNullException("descriptionData");
            }

            // Null and empty names are rejected; names made only of whitespace pass.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("invalid machine object name specified");
            }

            // The description must be assigned before parameters are added, since
            // SetParameterInternal calls CheckParameter, which reads MachineObjectDescription.
            this._descriptionData = descriptionData;
            this.Name = name;
            this._objectId = objectId;
            this.HasError = hasError;
            this.Parent = parent;

            // A null children sequence means no children; null entries inside it are dropped by
            // AddChild.
            if (children != null)
            {
                foreach (var child in children)
                {
                    this.AddChild(child);
                }
            }

            if (parameters != null)
            {
                // Null parameters are skipped; each remaining one must name a parameter of the
                // description, or PalResourceNotAvailableException is thrown. If two carry the
                // same name, ignoring case, the first instance is kept and receives the value of
                // the later one.
                foreach (var parameter in parameters.Where(parameter => parameter != null))
                {
                    SetParameterInternal(parameter);
                }
            }

            // Teach points are taken as given, without the 0, 1 or 3 count rule that
            // SetTeachPoints applies; a null sequence leaves the list empty.
            if (teachPoints != null)
            {
                this._teachPoints.AddRange(teachPoints);
            }
            
            if (teachPointsRightHead != null)
            {
                this._teachPointsRightHead.AddRange(teachPointsRightHead);
            }
        }

        /// <summary>
        /// Constructor of the MachineObjectData. 
        /// A machine object is created with the specified parameter values.
        /// HasError is set to false by default.
        /// </summary>
        /// <param name="descriptionData">The Description Data</param>
        /// <param name="objectId">The ObjectId.</param>
        /// <param name="name">The name of the object.</param>
        /// <param name="parameters">The parameters of the object</param>
        /// <param name="children">All SubObjects</param>
        /// <param name="teachPoints">The TeachPoints</param>
        /// <param name="parent">The parent of this MachineObject.</param>
        public MachineObjectData(
            IMachineObjectDescriptionData descriptionData, 
            Guid objectId, 
            String name, 
            IEnumerable<IParameter> parameters, 
            IEnumerable<MachineObjectReference> children, 
            IEnumerable<Vector> teachPoints,
            IEnumerable<Vector> teachPointsRightHead,
            MachineObjectReference parent)
            : this(descriptionData, objectId, name, parameters, children, teachPoints, teachPointsRightHead, parent, false)
        {
        }

        /// <summary>
        /// Machine object constructor.
        /// This machine object has no default parameter values.
        /// The specified parameters are inserted into the machine model
        /// </summary>
        /// <param name="descriptionData">The description data describing this machine object data item</param>
        /// <param name="objectId">The machine object guid</param>
        /// <param name="name">The name of the machine object data item (e.g. base_1)</param>
        /// <param name="parameters">The set of custom parameters</param>
        /// <param name="children">The child references belonging to this object</param>
        /// <param name="parent">The parent reference</param>
        public MachineObjectData(
            IMachineObjectDescriptionData descriptionData,
            Guid objectId,
            String name,
            IEnumerable<IParameter> parameters,
            IEnumerable<MachineObjectReference> children,
            MachineObjectReference parent)
            : this(descriptionData, objectId, name, parameters, children, null, null, parent, false)
        {
        }

        /// <summary>
        /// For internal use only. Needed for XML serialization.
        /// </summary>
        protected internal MachineObjectData()
        {
            // Nothing to do!
        }
        #endregion

        #region Methods

        /// <summary>
        /// Null references are ignored and duplicates are not checked, so the same child can be
        /// listed more than once.
        /// </summary>
        public void AddChild(MachineObjectReference reference)
        {
            if (reference != null)
            {
                this._children.Add(reference);
            }
        }

        /// <summary>
        /// Iterates over a ToList snapshot because removing from _children while enumerating it
        /// directly would throw InvalidOperationException; every child with the given ObjectId is
        /// removed, not only the first.
        /// </summary>
        internal void RemoveChild(Guid objectId)
        {
            foreach (var child in this._children.ToList())
            {
                if (child.ObjectId == objectId)
                {
                    this._children.Remove(child);
                }
            }
        }

        /// <summary>
        /// Matching uses MachineObjectReference equality, and List.Remove takes out only the first
        /// equal entry, so a reference added twice needs two calls.
        /// </summary>
        public void RemoveChild(MachineObjectReference reference)
        {
            if (this._children.Contains(reference))
            {
                this._children.Remove(reference);
            }
        }

        /// <summary>
        /// Extracts the value of a parameter
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value of the parameter or null if the value is not set.</param>
        /// <returns>False if no description is available.</returns>
        public bool TryGetValue(string parameterName, out object value)
        {
            // Unlike GetValue, this goes through ParameterContainerUtility instead of
            // CheckParameter and GetValueInternal, so the outcome for unknown or unset names is
            // decided there rather than by the exceptions those methods throw.
            return ParameterContainerUtility.TryGetValue(this._descriptionData, this._parameters, parameterName, out value);
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            // Produces for example "[MachineObjectData: descriptionName=D, objectName=N,
            // objectId=<guid>, parameters=2]"; the count is of parameters actually set, not of
            // those the description defines.
            StringBuilder builder = new StringBuilder();

            builder.Append("[MachineObjectData: ");
            builder.Append("descriptionName=");
            builder.Append(this.DescriptionName);
            builder.Append(", objectName=");
            builder.Append(this.Name);
            builder.Append(", objectId=");
            builder.Append(this._objectId.ToString());
            builder.Append(", parameters=");
            builder.Append(this._parameters.Count);
            builder.Append(']');

            return builder.ToString();
        }

        /// <summary>
        /// XmlSerializer calls this through the XmlSchemaProvider attribute. The API schema is
        /// always added, but the base schema only when the set holds no schema for the base
        /// namespace yet, so a set that already has one gets no second one. The returned name is
        /// the complex type used for the MachineObject root.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checks arguments while gathering provider information.")]
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);

            if (schemaSet.Schemas("http://telbezo.ch/pal3/base/v1/").Count == 0)
            {
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }

            return new XmlQualifiedName("MachineObjectType", "http://telbezo.ch/pal3/api/v1/");
        }

        /// <summary>
        /// Name-only check used by the untyped accessors: throws ArgumentException for null or
        /// empty names and PalResourceNotAvailableException when the description has no parameter
        /// of that name. It reads MachineObjectDescription, so an object read from XML needs
        /// CompleteDeserialization first.
        /// </summary>
        private void CheckParameter(string parameterName)
        {
            // Check is null or empty.
            if (String.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if (!this.MachineObjectDescription.HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException(parameterName);
            }
        }

        /// <summary>
        /// Typed variant: the same name checks, then the description's ValueType must equal type
        /// exactly; a base class or interface is not accepted as a match.
        /// </summary>
        private void CheckParameter(string parameterName, Type type)
        {
            if (String.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if (!this.MachineObjectDescription.HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException(String.Format("Parameter {0} does not exist.", parameterName));
            }

            // Quantity is never a stored type, because quantities are held as plain doubles, so
            // asking for Quantity passes only when the description's ValueType is double. Example:
            // a double parameter passes for both double and Quantity, while an int parameter fails
            // for Quantity with PalInvalidResourceException.
            if (type == typeof(Quantity))
            {
                // special handling for quantity. 
                if (this.MachineObjectDescription.GetParameterDescription(parameterName).ValueType != typeof(double))
                {
                    throw new PalInvalidResourceException("The parameter is not of type double and therefore not compatible with Quantity");
                }
            }
            else
            {
                if (this.MachineObjectDescription.GetParameterDescription(parameterName).ValueType != type)
                {
                    throw new PalInvalidResourceException("The parameter is not of the specified type");
                }
            }
        }

        /// <summary>
        /// _parameters holds only parameters that have been set, so a name the description knows
        /// but that was never set throws PalResourceNotAvailableException instead of returning
        /// null. Callers validate the name before calling this.
        /// </summary>
        private object GetValueInternal(string parameterName)
        {
            IParameter parameter;
            this._parameters.TryGetValue(parameterName, out parameter);

            if (parameter != null)
            {
                return parameter.Value;
            }

            throw new PalResourceNotAvailableException("The parameter " + parameterName + " has not been initialized and contains no default value.");
        }

        private void SetValueInternal(string parameterName, object value)
        {
            // References that stand for a description rather than a concrete object are refused as
            // values; other references and non-reference values pass this check.
            MachineObjectReference moReference = value as MachineObjectReference;
            if (moReference != null && moReference.IsDescriptionReference)
            {
                throw new PalInvalidResourceException("Only MachineObjectReferences to MachineObjects can be set as a parameter value");
            }

            IParameter parameter;
            this._parameters.TryGetValue(parameterName, out parameter);

            // A Quantity is stored as its ValueSI double, so the unit the caller used is not kept;
            // GetQuantity later pairs the number with the parameter's SI unit.
            if (value is Quantity)
            {
                value = ((Quantity)value).ValueSI;
            }

            // An existing parameter instance is updated in place; otherwise a new one is created
            // from the description and stored through SetParameterInternal, which checks the name
            // again.
            if (parameter != null)
            {
                parameter.Value = value;
            }
            else
            {
                SetParameterInternal(this.MachineObjectDescription.GetParameterDescription(parameterName).CreateParameterFromObject(value));
            }
        }

        /// <summary>
        /// Shared by the constructor and IParameterContainer.SetParameter; the parameter's name
        /// must exist in the description.
        /// </summary>
        private void SetParameterInternal(IParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            this.CheckParameter(parameter.Name);

            IParameter existingParameter;
            this._parameters.TryGetValue(parameter.Name, out existingParameter);
            // When the name is already present, the stored instance is kept and only its Value is
            // overwritten, so the passed object is not stored and anyone holding the existing
            // instance sees the new value. Otherwise the passed instance itself is stored under
            // its name.
            if (existingParameter != null)
            {
                existingParameter.Value = parameter.Value;
            }
            else
            {
                this._parameters.Add(parameter.Name, parameter);
            }
        }

        #endregion

        #region IParameterContainer Members

        /// <summary>
        /// Falls back to _serializedName, which ReadXml fills with the description name, when Name
        /// has not been assigned.
        /// </summary>
        string IParameterContainer.Name
        {
            get { return this.Name ?? this._serializedName; }
        }

        /// <summary>
        /// Null on objects read from XML until CompleteDeserialization attaches a description.
        /// </summary>
        public IParameterDescriptionContainer DescriptionContainer
        {
            get { return this._descriptionData; }
        }

        /// <summary>
        /// A live view of only the parameters that have been set; description parameters without a
        /// value do not appear.
        /// </summary>
        public IEnumerable<IParameter> Parameters
        {
            get { return this._parameters.Values; }
        }

        /// <summary>
        /// Validates the name, then returns the stored instance, or null when the name is valid but
        /// no value has been set.
        /// </summary>
        public IParameter GetParameter(string parameterName)
        {
            this.CheckParameter(parameterName);

            IParameter parameter;
            this._parameters.TryGetValue(parameterName, out parameter);
            return parameter;
        }

        /// <summary>
        /// After the typed check, the stored instance is returned as Parameter&lt;T&gt;; null comes
        /// back when nothing is set under that name or when the instance is not a
        /// Parameter&lt;T&gt;.
        /// </summary>
        public Parameter<T> GetParameter<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            CheckParameter(parameterName, typeof(T));

            IParameter parameter;
            this._parameters.TryGetValue(parameterName, out parameter);

            return parameter as Parameter<T>;


        }

        /// <summary>
        /// The typed counterpart of TryGetValue, which also defers to ParameterContainerUtility
        /// instead of the throwing checks.
        /// </summary>
        public bool TryGetValue<T>(string parameterName, out T value) where T : IComparable<T>, IEquatable<T>
        {
            return ParameterContainerUtility.TryGetValue(this._descriptionData, this._parameters, parameterName, out value);
        }

        /// <summary>
        /// The type check confirms that the description's ValueType is T before the stored object
        /// is cast; an unset parameter still throws from GetValueInternal.
        /// </summary>
        public T GetValue<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            CheckParameter(parameterName, typeof(T));
            return (T)GetValueInternal(parameterName);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Changing to a property does not make sense because the method accesses various xml files.")]
        public Quantity GetQuantity(string parameterName)
        {
            // The stored double is wrapped with the SI unit from the parameter description,
            // matching how SetValueInternal stored it through ValueSI.
            CheckParameter(parameterName, typeof(Quantity));
            return new Quantity((Double)GetValueInternal(parameterName), MachineObjectDescription.GetParameterDescription(parameterName).Unit.SIUnit);
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters"), SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Changing to a property does not make sense because the method accesses various xml files.")]
        public bool TryGetQuantity(string parameterName, out Quantity quantity)
        {
            // Same delegation pattern as TryGetValue, using the description and only the set
            // parameters.
            return ParameterContainerUtility.TryGetQuantity(this._descriptionData, this._parameters, parameterName, out quantity);
        }

        /// <summary>
        /// Only the name is checked, and the stored object is returned as it is.
        /// </summary>
        public object GetValue(string parameterName)
        {
            this.CheckParameter(parameterName);

            return GetValueInternal(parameterName);
        }

        /// <summary>
        /// No type check happens here, so what a value of the wrong type does is left to the
        /// parameter's Value setter or to CreateParameterFromObject.
        /// </summary>
        public void SetValue(string parameterName, object value)
        {
            this.CheckParameter(parameterName);

            SetValueInternal(parameterName, value);
        }

        public void SetValue<T>(string parameterName, T value) where T : IComparable<T>, IEquatable<T>
        {
            // Checks that the description's ValueType equals T before writing.
            this.CheckParameter(parameterName, typeof(T));
            SetValueInternal(parameterName, value);
        }

        public void SetQuantity(string parameterName, Quantity value)
        {
            // The Quantity check requires a double parameter; SetValue then repeats the name
            // check, and SetValueInternal converts the value to its ValueSI double.
            this.CheckParameter(parameterName, typeof(Quantity));
            SetValue(parameterName, value);
        }

        /// <summary>
        /// The explicit interface path into the same add-or-overwrite logic the constructor uses.
        /// </summary>
        void IParameterContainer.SetParameter(IParameter parameter)
        {
            SetParameterInternal(parameter);
        }

        #endregion

        #region IMachineObjectData Members

        /// <summary>
        /// Invalid takes precedence: the error flag is set or no description is attached yet.
        /// Otherwise the number of set parameters is compared with the description's
        /// ParameterCount; for example, a description with 5 parameters and 3 set values gives
        /// Partial, and all 5 set gives Complete.
        /// </summary>
        public DataObjectState ObjectState
        {
            get
            {
                if (this.HasError || this._descriptionData == null)
                {
                    return DataObjectState.Invalid;
                }

                if (this._parameters.Count != this._descriptionData.ParameterCount)
                {
                    return DataObjectState.Partial;
                }

                return DataObjectState.Complete;
            }
        }

        public IMachineObjectDescriptionData MachineObjectDescription
        {
            get
            {
                return this._descriptionData;
            }
            // Replaces the description without re-checking the parameters already stored against
            // it.
            internal set
            {
                this._descriptionData = value;
            }
        }

        /// <summary>
        /// Set by the constructors and ReadXml; null means no parent, which HasParent reports.
        /// </summary>
        public MachineObjectReference Parent
        {
            get;
            internal set;
        }

        public bool HasParent
        {
            get
            {
                return this.Parent != null;
            }
        }

        /// <summary>
        /// The getter hands out the internal list itself, so what a caller sees changes with later
        /// AddChild and RemoveChild calls.
        /// </summary>
        public IEnumerable<MachineObjectReference> Children
        {
            get
            {
                return this._children;
            }
            set
            {
                // A null sequence is rejected; its entries replace the current children, and
                // unlike AddChild, null entries are not filtered out.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this._children.Clear();
                this._children.AddRange(value);
            }
        }

        /// <summary>
        /// Before CompleteDeserialization this is the descriptionName attribute read from XML; once
        /// a description is attached, it is that description's name.
        /// </summary>
        public String DescriptionName
        {
            get
            {
                if (this._descriptionData == null)
                {
                    return this._serializedName;
                }

                return this._descriptionData.Name;
            }
        }

        /// <summary>
        /// Assigned by the constructors and ReadXml through the internal setter.
        /// </summary>
        public String Name
        {
            get;
            internal set;
        }

        public Guid ObjectId
        {
            get
            {
                return this._objectId;
            }
        }

        /// <summary>
        /// Only the constructors and ReadXml set this flag.
        /// </summary>
        public bool HasError
        {
            get;
            private set;
        }

        /// <summary>
        /// The result keeps identity, description, children, parent and error flag but has no
        /// parameters and no teach points. Its ObjectState is therefore Partial unless the
        /// description defines no parameters or the error flag makes it Invalid. Children are
        /// copied into the new object's own list through AddChild.
        /// </summary>
        public IMachineObjectData CreateUpdateObject()
        {
            return new MachineObjectData(
                this._descriptionData, 
                this._objectId, 
                this.Name, 
                new IParameter[0], // Explicitly do not pass any parameters. This serves al purpose at this moment.
                this._children, 
                (IEnumerable<Vector>)null, 
                (IEnumerable<Vector>)null, 
                this.Parent, 
                this.HasError);
        }

        /// <summary>
        /// Works like the parameterless overload but gives the result another name; a null or empty
        /// newName makes the constructor throw ArgumentException.
        /// </summary>
        public IMachineObjectData CreateUpdateObject(string newName)
        {
            return new MachineObjectData(
                this._descriptionData, 
                this._objectId, 
                newName, 
                new IParameter[0], // Explicitly do not pass any parameters. This serves al purpose at this moment.
                this._children, 
                (IEnumerable<Vector>)null, 
                (IEnumerable<Vector>)null, 
                this.Parent, 
                this.HasError);
        }

        /// <summary>
        /// True only for values that were explicitly stored. The match ignores case because of the
        /// dictionary's comparer, and a name the description does not know returns false instead of
        /// throwing.
        /// </summary>
        public bool IsSet(string parameterName)
        {
            return this._parameters.ContainsKey(parameterName);
        }

        /// <summary>
        /// Builds a reference to this object from its description name, object name and id.
        /// </summary>
        public MachineObjectReference GetReference()
        {
            return MachineObjectReference.FromObject(
                this.DescriptionName,
                this.Name,
                this._objectId);
        }

        /// <summary>
        /// Tests in a fixed order: capability reference, then description reference, then unique id
        /// reference; the object name is compared only if none of those applies. A capability
        /// reference matches any object whose description lists that capability.
        /// </summary>
        public bool IsReferenced(MachineObjectReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");

            // Check if any capabilities match.
            if (reference.IsCapabilityReference)
            {
                return MachineObjectDescription.Capabilities.Contains(reference.CapabilityName);
            }

            // Check if the description matches.
            if (reference.IsDescriptionReference)
            {
                // String equality here is ordinal and case-sensitive, unlike the case-insensitive
                // parameter lookup.
                return MachineObjectDescription.Name.Equals(reference.DescriptionName);
            }

            if (reference.IsUniqueReference)
            {
                return this.ObjectId.Equals(reference.ObjectId);
            }

            // This object name comparison is also ordinal and case-sensitive.
            return this.Name.Equals(reference.ObjectName);
        }

        /// <summary>
        /// The input is copied into a list first, so it is enumerated only once and later changes
        /// to the caller's collection do not reach this object.
        /// </summary>
        public void SetTeachPoints(RobotResources robotResource, IEnumerable<Vector> teachpoints)
        {
            if (teachpoints == null)
            {
                throw new ArgumentNullException("teachpoints");
            }

            var teachpointsCopy = teachpoints.ToList();
            int count = teachpointsCopy.Count();
            
            // Only 0, 1 or 3 teach points are accepted; any other count returns silently and keeps
            // the current list. Example: passing 2 vectors changes nothing, while passing 0 clears
            // the list.
            if (count != 0 && count != 1 && count != 3)
            {
                return;
            }

            // Resources other than the two handled here are ignored.
            if (robotResource == RobotResources.RobotControlUnit)
            {
                this._teachPoints.Clear();
                this._teachPoints.AddRange(teachpointsCopy);
            }

            else if (robotResource == RobotResources.RightHead)
            {
                this._teachPointsRightHead.Clear();
                this._teachPointsRightHead.AddRange(teachpointsCopy);
            }

        }

        /// <summary>
        /// Returns the internal list itself rather than a copy, so callers see later SetTeachPoints
        /// changes; any other resource gives null.
        /// </summary>
        public IEnumerable<Vector> GetTeachPoints(RobotResources robotResource)
        {
            if (robotResource == RobotResources.RobotControlUnit)
            {
                return this._teachPoints;
            }

            if (robotResource == RobotResources.RightHead)
            {
                return this._teachPointsRightHead;
            }

            return null;
        }
        #endregion

        #region Implicit IXmlSerializable Members

        /// <summary>
        /// Fills an object made by the parameterless constructor. The name, objectId and
        /// descriptionName attributes are required and hasError is optional. Then the content
        /// elements Children, Parameters, TeachPoints, TeachPointsRightHead and Parent are read in
        /// that order, each optional; an element out of that order is not read and is passed over
        /// by the closing loop. The description itself stays null until CompleteDeserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checks arguments."), SuppressMessage(
             "Microsoft.Design", "CA1062:Validate arguments of public methods"), 
         SuppressMessage(
             "Microsoft.Usage", 
             "CA2201:DoNotRaiseReservedExceptionTypes", 
             Justification = "Exception type is in line with design decisions.")]
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // The root name is kept so the closing loop can find the element's end.
            string rootName = reader.IsStartElement() ? reader.Name : String.Empty;
            if (String.Empty.Equals(rootName))
            {
                throw new XmlException("xml-reader not positioned on root-node.");
            }

            // Get name attribute
            if (!reader.MoveToAttribute("name"))
            {
                throw new XmlException("missing name attribute");
            }

            // Each MoveToAttribute call moves the reader onto that attribute, and
            // ReadContentAsString reads its value.
            this.Name = reader.ReadContentAsString();

            // Get objectId attribute
            if (!reader.MoveToAttribute("objectId"))
            {
                throw new XmlException("missing objectId attribute");
            }

            try
            {
                // A malformed id surfaces as an XmlException wrapping the FormatException, so
                // callers handle a single exception type for bad input.
                this._objectId = new Guid(reader.ReadContentAsString());
            }
            catch (FormatException ex)
            {
                // Change to Xml specific exception type.
                throw new XmlException("Invalid GUID format in XML stream.", ex);
            }

            // Get descriptionName attribute.
            if (!reader.MoveToAttribute("descriptionName"))
            {
                throw new XmlException("missing descriptionName attribute");
            }

            // Only the description name is kept here; the description object is attached later by
            // CompleteDeserialization, and DescriptionName returns this value until then.
            this._serializedName = reader.ReadContentAsString();

            // Get hasError attribute (optional).
            if (reader.MoveToAttribute("hasError"))
            {
                // When hasError is absent the flag stays false, which matches WriteXml writing it
                // only when true.
                this.HasError = reader.ReadContentAsBoolean();
            }

            if (!reader.IsEmptyElement)
            {
                // Returns from the attribute to the element node, so the descendant search starts
                // inside the element.
                reader.MoveToElement();

                // Read child references.
                if (reader.ReadToDescendant("Children"))
                {
                    // Contains children xml (at least empty server tags)
                    if (!reader.IsEmptyElement)
                    {
                        // MoveTo Childreference-Elements
                        reader.Read();

                        // Read children.
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            // FromXml has to consume the whole Reference element and stop on the
                            // next sibling or on the Children end tag; otherwise this loop makes
                            // no progress.
                            MachineObjectReference reference = MachineObjectReference.FromXml(reader);
                            this._children.Add(reference);
                        }
                    }
                    // Skip Children end element
                    reader.Read();
                }

                // Move from children element to parameters element.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Parameters")
                {
                    if (!reader.IsEmptyElement)
                    {
                        // Read parameters.
                        reader.Read();
                        ParameterXmlSerializerApi serializer = new ParameterXmlSerializerApi();

                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            IParameter parameter = serializer.ReadXml(reader);
                            // Parameters are added directly rather than through
                            // SetParameterInternal because no description is attached yet for
                            // CheckParameter to use. Two parameters whose names differ only by
                            // case make Dictionary.Add throw ArgumentException.
                            this._parameters.Add(parameter.Name, parameter);
                        }
                    }

                    reader.Read();
                }

                // Move from parameters element to TeachPoints element.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "TeachPoints")
                {
                    if (!reader.IsEmptyElement)
                    {
                        // MoveTo Childreference-Elements
                        reader.ReadToDescendant("Vector");

                        // Read children.
                        while (reader.NodeType == XmlNodeType.Element && reader.Name == "Vector")
                        {
                            // Vector.FromXml must move past each Vector element; the loop stops at
                            // the first node that is not a Vector element, and no 0, 1 or 3 count
                            // rule is applied.
                            Vector vector = Vector.FromXml(reader);
                            this._teachPoints.Add(vector);
                        }
                    }

                    reader.Read();
                }

                // Move from TeachPoints element to TeachPointsRightHead element.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "TeachPointsRightHead")
                {
                    if (!reader.IsEmptyElement)
                    {
                        // MoveTo Childreference-Elements
                        reader.ReadToDescendant("Vector");

                        // Read children.
                        while (reader.NodeType == XmlNodeType.Element && reader.Name == "Vector")
                        {
                            Vector vector = Vector.FromXml(reader);
                            this._teachPointsRightHead.Add(vector);
                        }
                    }

                    reader.Read();
                }

                // Parent is an element that may be empty or hold one Reference; an empty element
                // leaves Parent null.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Parent")
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.Read();

                        // Parent is optional!
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "Reference")
                        {
                            MachineObjectReference reference = MachineObjectReference.FromXml(reader);
                            this.Parent = reference;
                        }
                    }

                    // Skip Parent end element.
                    reader.Read();
                }
            }

            // Skips forward to the node carrying the root's name, normally its end tag, passing
            // over any content not read above; reaching the end of the stream first is reported as
            // an XmlException.
            while (reader.Name != rootName)
            {
                if (!reader.Read())
                {
                    throw new XmlException("unexpected xml-structure!");
                }
            }

            // read to end of element
            reader.ReadEndElement();
        }

        /// <exclude/>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // XmlSerializer writes the MachineObject start and end tags itself, so this method
            // writes only the attributes and the content, in the order ReadXml reads them.
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            //---------------------------------------------------------
            // Save the Name of the root node
            //---------------------------------------------------------
            writer.WriteStartAttribute("name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();
            //---------------------------------------------------------
            // Save the obectdescription in an attribute
            //---------------------------------------------------------
            writer.WriteStartAttribute("descriptionName");
            // Uses the attached description's name, or the name read from XML when no description
            // is attached.
            writer.WriteValue(this.DescriptionName);
            writer.WriteEndAttribute();
            //----------------------------------------------------------
            // Save the objectId in an attribute
            //---------------------------------------------------------
            writer.WriteStartAttribute("objectId");
            writer.WriteValue(ObjectId.ToString());
            writer.WriteEndAttribute();

            // If the object is marked with error, persist the state.
            if (this.HasError)
            {
                // hasError is written only when true; ReadXml treats a missing attribute as false.
                writer.WriteStartAttribute("hasError");
                writer.WriteValue(this.HasError);
                writer.WriteEndAttribute();
            }

            //---------------------------------------------------------
            // Write children
            //---------------------------------------------------------
            writer.WriteStartElement("Children");
            // Each child is wrapped in a Reference element and written by the reference's own
            // IXmlSerializable implementation; ReadXml reads it back with
            // MachineObjectReference.FromXml.
            foreach (var reference in this._children)
            {
                writer.WriteStartElement("Reference");
                ((IXmlSerializable)reference).WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            //---------------------------------------------------------
            // Write parameters
            //---------------------------------------------------------
            writer.WriteStartElement("Parameters");
            // The same serializer type that ReadXml uses; only set parameters are written, so a
            // Partial object is still Partial after a round trip.
            ParameterXmlSerializerApi serializer = new ParameterXmlSerializerApi();
            foreach (var parameter in this._parameters.Values)
            {
                serializer.WriteXml(writer, parameter);
            }
            writer.WriteEndElement();

            // Every section is written even when empty, so the reader always meets them in the
            // expected order.
            writer.WriteStartElement("TeachPoints");
            foreach (var teachpoint in this._teachPoints)
            {
                // Teach point vectors are written in the API namespace.
                Vector.ToXml(writer, teachpoint, "http://telbezo.ch/pal3/api/v1/");
            }
            writer.WriteEndElement();

            writer.WriteStartElement("TeachPointsRightHead");
            {
                foreach (var teachpoint in this._teachPointsRightHead)
                {
                    Vector.ToXml(writer, teachpoint, "http://telbezo.ch/pal3/api/v1/");
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Parent");
            // With no parent, the Parent element is left empty, which ReadXml reads back as null.
            if (this.HasParent)
            {
                writer.WriteStartElement("Reference");
                ((IXmlSerializable)this.Parent).WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <exclude/>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Checks arguments."), SuppressMessage(
             "Microsoft.Design", "CA1062:Validate arguments of public methods"), 
         SuppressMessage(
             "Microsoft.Usage", 
             "CA2201:DoNotRaiseReservedExceptionTypes", 
             Justification = "Exception type is in line with design decisions.")]
        void IPartialSerialized.CompleteDeserialization(object[] initializingObjects)
        {
            // Allowed only while no description is attached, that is, once on an object read from
            // XML; objects built by a constructor always have a description and fail here.
            if (this._descriptionData != null)
            {
                throw new InvalidOperationException("This operation can only be called once and after deserialization.");
            }

            if (initializingObjects == null)
            {
                throw new ArgumentNullException("initializingObjects");
            }

            if (initializingObjects.Length < 1)
            {
                throw new ArgumentException("MachineObjectDescriptionData object not specified");
            }

            // The first entry must be the concrete MachineObjectDescriptionData class; any other
            // implementation of the interface is rejected.
            MachineObjectDescriptionData descriptionData = initializingObjects[0] as MachineObjectDescriptionData;
            if (descriptionData == null)
            {
                throw new ArgumentException("Invalid MachineObjectDescriptionData object specified");
            }

            // Initialize the description data.
            this._descriptionData = descriptionData;

            // Parameters that already have a description linked are left as they are.
            foreach (var parameter in this.Parameters)
            {
                // ParameterDescription should already be set by workunit / machineobject.
                // However in the case of tooldata which does not reference the workunit, 
                // we try to complete the parameter-parameterdescription references here.
                if (parameter.ParameterDescription == null)
                {
                    // Each parameter without a description is linked to the matching entry of this
                    // description; a name the description lacks raises an ArgumentException.
                    var parameterDescription = this._descriptionData.GetParameterDescription(parameter.Name);

                    if (parameterDescription == null)
                    {
                        throw new ArgumentException("The specified MachineObjectDescription does not contain a ParameterDescription for parameter: " + parameter.Name);
                    }

                    ((IPartialSerialized)parameter).CompleteDeserialization(new object[] { parameterDescription });
                }
            }
        }

        /// <summary>
        /// Returns null because, with XmlSchemaProvider, the schema comes from GenerateSchema.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// The deserializable XmlSerializer property.
        /// </summary>
        /// <remarks>
        /// The MachineObjectData type is both serializable and deserializable.
        /// However since the object model is specified with its parent objects, deserialization does not work with the default.
        /// </remarks>
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1000:DoNotDeclareStaticMembersOnGenericTypes", 
            Justification = "Telbezo.Palplus.Base.XmlSerialization class serves this purpose. Additionally field exists for performance reasons only.")]
        public static readonly XmlSerializer XmlSerializer = XmlSerialization.GetXmlSerializer<MachineObjectData>();

        /// <summary>
        /// The uniques object id that this object is serialized with.
        /// </summary>
        private Guid _objectId;

        /// <summary>
        /// The name of the description data serialized with.
        /// </summary>
        private string _serializedName;

        /// <summary>
        /// The description data of this instance.
        /// </summary>
        private IMachineObjectDescriptionData _descriptionData;

        /// <summary>
        /// Teach points for RobotResources.RobotControlUnit, serialized as the TeachPoints element.
        /// </summary>
        private readonly List<Vector> _teachPoints = new List<Vector>();

        /// <summary>
        /// Teach points for RobotResources.RightHead, serialized as the TeachPointsRightHead
        /// element.
        /// </summary>
        private readonly List<Vector> _teachPointsRightHead = new List<Vector>();

        /// <summary>
        /// Child references in insertion order; the list can contain duplicates.
        /// </summary>
        private readonly List<MachineObjectReference> _children = new List<MachineObjectReference>();

        /// <summary>
        /// Contains all parameters.
        /// </summary>
        private readonly Dictionary<string, IParameter> _parameters = new Dictionary<string, IParameter>(StringComparer.InvariantCultureIgnoreCase);

        #endregion

    }
}
