/*
 * Stores the outcome of one activity run: an optional runtime error and a name-keyed set of
 * parameters, tied to the activity's description for typed access. The typed getters and setters
 * hand both the description and the dictionary to ParameterContainerUtility. WriteXml emits an
 * activityName attribute, an optional RuntimeError element with its localization Args, and then a
 * Parameters element. ReadXml reads the same shape but cannot rebuild the description, so it keeps
 * only the name. CompleteDeserialization must then be called once with the description; it also
 * gives each parameter any missing parameter description.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Text;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Holds the result of the execution of an activity.
    /// </summary>
    [XmlRoot(ElementName = "ActivityResult", Namespace = XmlSerialization.PalPlusApiNamespace)]
    [XmlSchemaProvider("GenerateSchema")]
    public class ActivityResultData : IActivityResultData, IParameterContainer, IXmlSerializable, IPartialSerialized
    {
        /// <summary>
        /// Description this result belongs to. The constructors set it, or CompleteDeserialization
        /// sets it after XML reading; CompleteDeserialization refuses to run once it is non-null.
        /// </summary>
        private IActivityDescriptionData activityDescriptionData;
        /// <summary>
        /// Null means the activity succeeded; HasFailed tests exactly this.
        /// </summary>
        private PalActivityRuntimeError runtimeError;

        /// <summary>
        /// Parameters keyed by name, so names are unique; a repeated name during XML reading throws
        /// from Dictionary.Add.
        /// </summary>
        private readonly Dictionary<string, IParameter> parameters = new Dictionary<string, IParameter>();

        /// <summary>
        /// Holds the activityName attribute read by ReadXml; ActivityName does not read this field
        /// and goes through the description instead.
        /// </summary>
        private string deserializedName;


        /// <summary>
        /// Parameterless constructor for XML serialization; it leaves the description null, so
        /// ActivityName dereferences null until CompleteDeserialization supplies one.
        /// </summary>
        public ActivityResultData()
        { }

        /// <summary>
        /// Result with no parameters; it chains to the three-argument constructor with a null
        /// parameter list.
        /// </summary>
        public ActivityResultData(IActivityDescriptionData activityDescription, PalActivityRuntimeError runtimeError)
            : this(activityDescription, runtimeError, null)
        {
            if (activityDescription == null) throw new ArgumentNullException("activityDescription");
            activityDescriptionData = activityDescription;
        }

        public ActivityResultData(IActivityDescriptionData activityDescription, PalActivityRuntimeError runtimeError,
            IEnumerable<IParameter> parameters)
        {
            if (activityDescription == null) throw new ArgumentNullException("activityDescription");
            activityDescriptionData = activityDescription;

            this.runtimeError = runtimeError;

            // A null parameter list is allowed and leaves the result empty. Only each parameter's
            // name and value reach SetValue, so the given instances themselves are not kept here.
            if (parameters != null)
            {
                foreach (IParameter p in parameters)
                {
                    SetValue(p.Name, p.Value);
                }
            }
        }

        string IParameterContainer.Name
        {
            get { return ActivityName; }
        }

        public string ActivityName
        {
            get { return ActivityDescription.ActivityName; }
        }

        public bool HasFailed
        {
            get { return runtimeError != null; }
        }

        public PalActivityRuntimeError RuntimeError
        {
            get { return runtimeError; }
            // Once a non-null error is set, any further assignment throws. Assigning null while no
            // error is set leaves the result successful and still settable.
            set
            {
                if (runtimeError != null) throw new InvalidOperationException("Cannot override the runtime error of an Activity result.");
                runtimeError = value;
            }
        }

        public IActivityDescriptionData ActivityDescription
        {
            get { return activityDescriptionData; }
        }

        public IParameterDescriptionContainer DescriptionContainer
        {
            get { return activityDescriptionData; }
        }

        /// <summary>
        /// Dictionary value view, enumerated in the dictionary's order; the same order drives
        /// ToString and WriteXml.
        /// </summary>
        public IEnumerable<IParameter> Parameters
        {
            get { return parameters.Values; }
        }

        public IParameter GetParameter(string parameterName)
        {
            return GetParameter(parameterName, true);
        }

        /// <summary>
        /// A null or empty name always throws ArgumentException. An unknown name throws
        /// PalInvalidResourceException only when throwExceptionWhenNotFound is true; otherwise null
        /// is returned.
        /// </summary>
        public IParameter GetParameter(string parameterName, bool throwExceptionWhenNotFound)
        {
            if (string.IsNullOrEmpty(parameterName)) throw new ArgumentException("Invalid parameter name specified.");

            IParameter parameter;
            // On a miss TryGetValue leaves parameter null, which the check below relies on.
            parameters.TryGetValue(parameterName, out parameter);


            if (throwExceptionWhenNotFound && parameter == null) throw new PalInvalidResourceException("The specified parameter name '" + parameterName + "' does not exist: ");

            return parameter;
        }

        /// <summary>
        /// If a parameter with the same name exists, only its Value is overwritten and the existing
        /// object stays in the dictionary; otherwise the given instance itself is stored.
        /// </summary>
        void IParameterContainer.SetParameter(IParameter parameter)
        {
            if (parameter == null) throw new ArgumentNullException("parameter");
            IParameter existingParameter;
            parameters.TryGetValue(parameter.Name, out existingParameter);
            if (existingParameter != null)
            {
                existingParameter.Value = parameter.Value;
            }
            else
            {
                parameters.Put(parameter.Name, parameter);
            }
        }

        /// <summary>
        /// Unlike GetParameter(name, false), this always throws on a missing name. It also throws
        /// when the stored parameter is not exactly Parameter&lt;T&gt;; for example, asking for
        /// Parameter&lt;int&gt; on a parameter stored as Parameter&lt;double&gt; fails.
        /// </summary>
        public Parameter<T> GetParameter<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            if (string.IsNullOrEmpty(parameterName)) throw new ArgumentException("Invalid parameter name specified.");

            IParameter parameter;
            parameters.TryGetValue(parameterName, out parameter);

            if (parameter == null) throw new PalInvalidResourceException("The specified parameter name '" + parameterName + "' does not exist: ");

            var typedParameter = parameter as Parameter<T>;
            if (typedParameter == null) throw new PalInvalidResourceException("The specified parameter '"+ parameterName+ "' is not of the requested type.");

            return typedParameter;
        }

        /// <summary>
        /// Each value and quantity accessor below passes the description together with the
        /// dictionary, so the lookup and conversion rules live in ParameterContainerUtility.
        /// </summary>
        public bool TryGetValue<T>(string parameterName, out T value) where T : IComparable<T>, IEquatable<T>
        {
            return ParameterContainerUtility.TryGetValue(activityDescriptionData, parameters, parameterName, out value);
        }

        public T GetValue<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            return ParameterContainerUtility.GetValue<T>(activityDescriptionData, parameters, parameterName);
        }

        public Object GetValue(string parameterName)
        {
            return ParameterContainerUtility.GetValue(activityDescriptionData, parameters, parameterName);
        }

        public bool TryGetValue(string parameterName, out Object value)
        {
            return ParameterContainerUtility.TryGetValue(activityDescriptionData, parameters, parameterName, out value);
        }

        public Quantity GetQuantity(string parameterName)
        {
            return ParameterContainerUtility.GetQuantity(activityDescriptionData, parameters, parameterName);
        }

        public bool TryGetQuantity(string parameterName, out Quantity quantity)
        {
            return ParameterContainerUtility.TryGetQuantity(activityDescriptionData, parameters, parameterName, out quantity);
        }

        public void SetValue(string parameterName, object value)
        {
            ParameterContainerUtility.SetValue(activityDescriptionData, parameters, parameterName, value);
        }

        public void SetQuantity(string parameterName, Quantity value)
        {
            ParameterContainerUtility.SetQuantity(activityDescriptionData, parameters, parameterName, value);
        }

        public void SetValue<T>(string parameterName, T value) where T : IComparable<T>, IEquatable<T>
        {
            ParameterContainerUtility.SetValue(activityDescriptionData, parameters, parameterName, value);
        }

        /// <summary>
        /// Joins "name = value" pairs with ", " and lowers the first letter of each name: Volume =
        /// 5 and Speed = 2 give "volume = 5, speed = 2".
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            int i = 0;
            foreach (KeyValuePair<string, IParameter> kvp in parameters)
            {
                if (i != 0) b.Append(", ");

                string paramName = kvp.Key;
                // Only a leading upper-case letter changes; the rest of the name keeps its case.
                if (Char.IsUpper(paramName[0]))
                {
                    paramName = Char.ToLower(paramName[0]) + paramName.Substring(1, paramName.Length - 1);
                }

                b.Append(paramName);
                b.Append(" = ");
                b.Append(kvp.Value.Value);
                i++;
            }
            return b.ToString();
        }

        /// <summary>
        /// Expects the reader on the ActivityResult element and leaves it just past that element's
        /// end, which is what the enclosing serializer relies on.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Reading the attribute moves the reader onto it, so MoveToElement below is needed
            // before stepping into the children.
            if (!reader.MoveToAttribute("activityName"))
                throw new XmlException("missing name attribute");
            this.deserializedName = reader.ReadContentAsString();

            // An empty element carries neither an error nor parameters; the final Read then only
            // steps past it.
            if (!reader.IsEmptyElement)
            {
                reader.MoveToElement();
                // Moves onto the first child; RuntimeError, when present, comes before Parameters.
                reader.Read();
                reader.MoveToContent();
                // RuntimeError is optional. If an attribute is absent, reason defaults to NoError
                // and message and key stay null; Enum.Parse throws on a reason name it does not
                // know.
                if (reader.IsStartElement("RuntimeError"))
                {
                    string message = null;
                    string key = null;
                    PalError reason = PalError.NoError;
                    if (reader.MoveToAttribute("message"))
                    {
                        message = reader.ReadContentAsString();
                    }
                    if (reader.MoveToAttribute("key"))
                    {
                        key = reader.ReadContentAsString();
                    }
                    if (reader.MoveToAttribute("reason"))
                    {
                        reason = (PalError)Enum.Parse(typeof(PalError), reader.ReadContentAsString());
                    }
                    reader.MoveToElement();
                    // ReadToDescendant moves to Args and Read steps inside it. Each
                    // ParameterValueXmlSerializer.ReadXml call must consume one value and leave
                    // the reader on the next node, so the loop ends at the Args end tag.
                    List<object> args = new List<object>();
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadToDescendant("Args");
                        if (!reader.IsEmptyElement)
                        {
                            reader.Read();
                            while (reader.NodeType != XmlNodeType.EndElement)
                            {
                                args.Add(ParameterValueXmlSerializer.ReadXml(reader));
                            }
                        }
                        // Steps past the Args end tag, or past Args itself when it is empty.
                        reader.Read();
                    }
                    // Steps past the RuntimeError end tag, or the empty RuntimeError element, so
                    // the Parameters check sees the next sibling.
                    reader.Read();
                    // No inner exception is rebuilt; WriteXml folds the inner message into the
                    // message attribute instead.
                    this.runtimeError = new PalActivityRuntimeError(message, reason, null, key, args.ToArray());
                }

                reader.MoveToContent();
                // Each parameter element is read by ParameterXmlSerializerApi and stored under its
                // name. These parameters have no description until CompleteDeserialization fills
                // it in.
                if (reader.IsStartElement("Parameters"))
                {
                    if (!reader.IsEmptyElement)
                    {
                        var ser = new ParameterXmlSerializerApi();
                        reader.Read();
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            var param = ser.ReadXml(reader);
                            
                            this.parameters.Add(param.Name, param);

                        }
                    }
                    reader.Read();
                }
                reader.MoveToContent();
            }
            // Consumes the ActivityResult end tag, or the empty element itself.
            reader.Read();
        }

        /// <summary>
        /// The caller writes the enclosing element. The attribute is written first because
        /// attributes must precede any child element.
        /// </summary>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            writer.WriteStartAttribute("activityName");
            // ActivityName reads through the description, so writing a result requires one to be
            // set.
            writer.WriteValue(this.ActivityName);
            writer.WriteEndAttribute();

            if (runtimeError != null)
            {
                writer.WriteStartElement("RuntimeError");
                writer.WriteAttributeString("reason", runtimeError.Reason.ToString());
                // Message "Move failed" with inner exception message "Timeout" becomes "Move
                // failed Timeout". When Message is null, the inner message is not written either.
                if (runtimeError.Message != null)
                {
                    StringBuilder b = new StringBuilder(runtimeError.Message);
                    if (runtimeError.InnerException != null)
                    {
                        b.Append(" ");
                        b.Append(runtimeError.InnerException.Message);
                    }

                    writer.WriteAttributeString("message", b.ToString());
                }
                if (runtimeError.LocalizationKey != null)
                {
                    writer.WriteAttributeString("key", runtimeError.LocalizationKey);
                }
                // Args is written even when there are no arguments, so a written RuntimeError is
                // never empty. Each argument is written with its runtime type, and null arguments
                // throw.
                writer.WriteStartElement("Args");
                foreach (object arg in runtimeError.LocalizationArguments)
                {
                    if (arg == null) throw new XmlException("The null value is not allowed as a localization argument.");
                    ParameterValueXmlSerializer.WriteXml(writer, arg.GetType(), arg);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Parameters is written even when there are no parameters, which ReadXml accepts as an
            // empty element.
            writer.WriteStartElement("Parameters");
            var ser = new ParameterXmlSerializerApi();
            foreach(var p in this.parameters.Values)
                ser.WriteXml(writer, p);
            writer.WriteEndElement();


        }

        /// <summary>
        /// Schema provider named in the XmlSchemaProvider attribute. It adds the API schema, adds
        /// the base schema only when its namespace is not yet in the set, and names
        /// ActivityResultType as this class's XML type.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);
            if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
            {
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }
            return new XmlQualifiedName("ActivityResultType", XmlSerialization.PalPlusApiNamespace);
        }

        /// <summary>
        /// Callable once, and only on an instance without a description; a result built by a
        /// constructor with a description always throws here. The first object must be the concrete
        /// ActivityDescriptionData, not just any IActivityDescriptionData.
        /// </summary>
        void IPartialSerialized.CompleteDeserialization(Object[] initializingObjects)
        {
            if (activityDescriptionData != null)
            {
                throw new InvalidOperationException("This operation can only be called once and after deserialization.");
            }
            if (initializingObjects == null)
            {
                throw new ArgumentNullException("initializingObjects");
            }
            if (initializingObjects.Length < 1)
            {
                throw new ArgumentException("ActivityDescriptionData object not specified");
            }
            ActivityDescriptionData activityDescription = initializingObjects[0] as ActivityDescriptionData;
            if (activityDescription == null)
            {
                throw new ArgumentException("Invalid ActivityDescriptionData object specified");
            }
            this.activityDescriptionData = activityDescription;
          
            // Only parameters without a description are completed. Each name must exist in the
            // activity description, or PalResourceNotAvailableException is thrown.
            foreach (var p in Parameters)
            {
                if (p.ParameterDescription == null)
                {
                    var pdesc = activityDescriptionData.GetParameterDescription(p.Name);
                    if (pdesc == null)
                    {
                        throw new PalResourceNotAvailableException("The specified ActivityDescription does not contain a ParameterDescription for parameter: " + p.Name);
                    }
                    ((IPartialSerialized)p).CompleteDeserialization(pdesc);
                }
            }
        }

        /// <summary>
        /// Returns null as IXmlSerializable expects when an XmlSchemaProvider method supplies the
        /// schema.
        /// </summary>
        System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }
    }
}
