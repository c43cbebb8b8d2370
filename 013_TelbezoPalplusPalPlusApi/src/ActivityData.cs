/*
 * Keeps the values of an activity's parameters in a dictionary keyed by name, checks each name
 * against the activity description, and reads and writes itself as XML. Value reads and writes go
 * through ParameterContainerUtility with both the description and the dictionary. An activity read
 * from XML has no description yet: ActivityName comes from the XML attribute, and names are not
 * checked. CompleteDeserialization must then be called exactly once to bind the description and to
 * complete every parameter that lacks its own description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// An activity to run: its description and the values of its parameters. An unset parameter
    /// reads as its description's default.
    /// </summary>
    [XmlRoot(ElementName = "Activity", Namespace = XmlSerialization.PalPlusApiNamespace)]
    [XmlSchemaProvider("GenerateSchema")]
    public class ActivityData : IActivityData, IParameterContainer, IXmlSerializable, IPartialSerialized
    {
        /// <summary>
        /// The dictionary holds only parameters that have been set, so IsSet is simply a check for
        /// the key.
        /// </summary>
        private readonly Dictionary<string, IParameter> parameters = new Dictionary<string, IParameter>();

        /// <summary>
        /// This field is null after the parameterless constructor or XML reading until
        /// CompleteDeserialization assigns it. After that it is never replaced.
        /// </summary>
        private IActivityDescriptionData activityDescriptionData;

        /// <summary>
        /// This name is used only while no description is bound.
        /// </summary>
        private string deserializedName;

        /// <summary>
        /// This constructor is used for XML reading and leaves the description null.
        /// </summary>
        public ActivityData()
        {
        }

        /// <summary>
        /// Null entries are skipped. If a name repeats, its later value overwrites the first
        /// instance, and a name the description lacks throws PalResourceNotAvailableException.
        /// </summary>
        public ActivityData(IActivityDescriptionData activityDescription, IEnumerable<IParameter> parameters)
        {
            if (activityDescription == null) throw new ArgumentNullException("activityDescription");
            this.activityDescriptionData = activityDescription;
            if (parameters != null)
            {
                foreach (var parameter in parameters.Where(p => p != null))
                {
                    ((IParameterContainer)this).SetParameter(parameter);
                }
            }
        }

        public string ActivityName
        {
            get { return activityDescriptionData != null ? activityDescriptionData.ActivityName : deserializedName; }
        }

        string IParameterContainer.Name
        {
            get { return ActivityName; }
        }

        public IActivityDescriptionData ActivityDescription
        {
            get { return activityDescriptionData; }
        }

        public IParameterDescriptionContainer DescriptionContainer
        {
            get { return activityDescriptionData; }
        }

        public IEnumerable<IParameter> Parameters
        {
            get { return parameters.Values; }
        }

        public bool IsSet(string parameterName)
        {
            // A null name returns false instead of throwing, unlike GetParameter.
            return parameterName != null && parameters.ContainsKey(parameterName);
        }

        /// <summary>
        /// The parameter, or null where it is described but not set.
        /// </summary>
        public IParameter GetParameter(string parameterName)
        {
            // This check throws on an empty or undescribed name, so a null result here means the
            // parameter is described but unset.
            CheckParameter(parameterName);
            IParameter parameter;
            parameters.TryGetValue(parameterName, out parameter);
            return parameter;
        }

        public Parameter<T> GetParameter<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            var parameter = GetParameter(parameterName);
            // A parameter of another type throws, while an unset one returns null.
            if (parameter != null && !(parameter is Parameter<T>))
            {
                throw new PalInvalidResourceException("The specified parameter '" + parameterName + "' is not of the requested type.");
            }
            return parameter as Parameter<T>;
        }

        public bool TryGetValue<T>(string parameterName, out T value) where T : IComparable<T>, IEquatable<T>
        {
            return ParameterContainerUtility.TryGetValue(activityDescriptionData, parameters, parameterName, out value);
        }

        public T GetValue<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            return ParameterContainerUtility.GetValue<T>(activityDescriptionData, parameters, parameterName);
        }

        public object GetValue(string parameterName)
        {
            return ParameterContainerUtility.GetValue(activityDescriptionData, parameters, parameterName);
        }

        public bool TryGetValue(string parameterName, out object value)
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

        public void SetValue<T>(string parameterName, T value) where T : IComparable<T>, IEquatable<T>
        {
            ParameterContainerUtility.SetValue(activityDescriptionData, parameters, parameterName, value);
        }

        public void SetQuantity(string parameterName, Quantity value)
        {
            ParameterContainerUtility.SetQuantity(activityDescriptionData, parameters, parameterName, value);
        }

        void IParameterContainer.SetParameter(IParameter parameter)
        {
            if (parameter == null) throw new ArgumentNullException("parameter");
            CheckParameter(parameter.Name);
            IParameter existing;
            // The first instance stored for a name is kept, and only its Value is overwritten, so
            // references already handed out see the new value.
            if (parameters.TryGetValue(parameter.Name, out existing))
            {
                existing.Value = parameter.Value;
            }
            else
            {
                parameters.Add(parameter.Name, parameter);
            }
        }

        private void CheckParameter(string parameterName)
        {
            if (string.IsNullOrEmpty(parameterName)) throw new ArgumentException("Invalid parameter name specified.");
            // Without a description, any non-empty name is accepted.
            if (activityDescriptionData != null && !activityDescriptionData.HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException("The activity " + ActivityName + " has no parameter " + parameterName);
            }
        }

        public override string ToString()
        {
            // For example, this produces "[ActivityData: Mix, Volume=5]", with parameters in
            // dictionary order.
            var builder = new StringBuilder("[ActivityData: ");
            builder.Append(ActivityName);
            foreach (var parameter in parameters.Values)
            {
                builder.Append(", ");
                builder.Append(parameter.Name);
                builder.Append('=');
                builder.Append(parameter.Value);
            }
            builder.Append(']');
            return builder.ToString();
        }

        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);
            // The base schema is added only when the set does not already hold its namespace.
            if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
            {
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }
            return new XmlQualifiedName("ActivityType", XmlSerialization.PalPlusApiNamespace);
        }

        /// <summary>
        /// Reads the attribute activityName and the optional child Parameters; the parameters get
        /// their descriptions in CompleteDeserialization.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");
            reader.MoveToContent();
            // A missing activityName attribute throws XmlException.
            if (!reader.MoveToAttribute("activityName")) throw new XmlException("missing activityName attribute");
            deserializedName = reader.ReadContentAsString();
            reader.MoveToElement();
            // An empty element is consumed, and the activity is left with no parameters.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            var serializer = new ParameterXmlSerializerApi();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // An empty Parameters element and any unknown child fall through to Skip.
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Parameters" && !reader.IsEmptyElement)
                {
                    reader.ReadStartElement();
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        var parameter = serializer.ReadXml(reader);
                        // Names are not checked here, because no description is bound yet; a name
                        // that repeats in the XML makes Add throw.
                        parameters.Add(parameter.Name, parameter);
                    }
                    reader.ReadEndElement();
                }
                else
                {
                    reader.Skip();
                }
            }
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");
            // The Parameters element is always written, even when it is empty. Only set parameters
            // appear in it, so defaults are never serialized.
            writer.WriteAttributeString("activityName", ActivityName);
            writer.WriteStartElement("Parameters");
            var serializer = new ParameterXmlSerializerApi();
            foreach (var parameter in parameters.Values)
            {
                serializer.WriteXml(writer, parameter);
            }
            writer.WriteEndElement();
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            // The schema comes from GenerateSchema through the XmlSchemaProvider attribute
            // instead.
            return null;
        }

        /// <summary>
        /// Binds the description (the first argument) to an activity read from XML.
        /// </summary>
        void IPartialSerialized.CompleteDeserialization(object[] initializingObjects)
        {
            // This throws on a second call, and also on an activity that was built with a
            // description.
            if (activityDescriptionData != null) throw new InvalidOperationException("This operation can only be called once and after deserialization.");
            if (initializingObjects == null) throw new ArgumentNullException("initializingObjects");
            // The description must be the first element; anything else, or an empty array, throws.
            var description = initializingObjects.Length > 0 ? initializingObjects[0] as IActivityDescriptionData : null;
            if (description == null) throw new ArgumentException("Invalid ActivityDescriptionData object specified");
            activityDescriptionData = description;
            // Only parameters read from XML lack a description, and each gets the description
            // found under its own name.
            foreach (var parameter in parameters.Values.Where(p => p.ParameterDescription == null))
            {
                ((IPartialSerialized)parameter).CompleteDeserialization(new object[] { description.GetParameterDescription(parameter.Name) });
            }
        }
    }
}
