using System;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    /// Base of every request and response sent to the driver as XML. XmlSerializer writes the
    /// public Name property as an element, and GetName reads it back from there.
    /// </summary>
    [Serializable]
    public abstract class Command
    {
        #region Public methods
            /// <summary>
            /// Initialize an instance of a fresh Command class.
            /// It is Protected just to avoid direct calls.
            /// </summary>
            protected Command()
            {
                // 'Protected' has the same behavior as 'Public'
                //   as long as the command class is in a different assembly
                //
                // Important: the constructor must be exposed at least as 'Protected'
                //   to keep serialization working on .NET 4 !
            }

            /// <summary>
            /// Initialize an instance of a fresh Command class.
            /// </summary>
            /// <param name="name">The command name.</param>
            protected Command(string name)
            {
                // Empty is rejected the same as null, so every command built through this
                // constructor carries a name.
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentNullException("name");
                Name = name;
            }

            /// <summary>
            /// Get the XML serialized text.
            /// </summary>
            /// <returns>
            /// XML serialized text.
            /// If null, an empty string.
            /// <br/>
            /// </returns>
            public string GetXmlText()
            {
                // This is never null here, so the text always holds at least the root element of
                // the runtime type.
                return SerializerXml.Serialize(this);
            }

            /// <summary>
            /// Get the command name from an XML string.
            /// </summary>
            /// <param name="xmlText"></param>
            /// <returns>The command name.</returns>
            public static string GetName(string xmlText)
            {
                if (string.IsNullOrEmpty(xmlText))
                    throw new ArgumentNullException("xmlText");

                // Malformed text throws XmlException here. After a successful parse, Root is
                // always set.
                var doc = XDocument.Parse(xmlText);
                // Only a direct child of the root is looked at, so the name can be read before the
                // concrete command type is known.
                var nameElement = doc.Root.Element("Name");
                if (nameElement == null)
                    throw new CannotFindCommandNameException("Cannot find element \"Name\"");
                var name = nameElement.Value;

                // A Name element that is present but empty gets a different exception from one
                // that is missing.
                if (string.IsNullOrEmpty(name))
                    throw new InvalidOperationException("Command Name is empty");

                return name;
            }
        #endregion
        #region Command name
            public string Name { get; set; }

            [Serializable]
            public class CannotFindCommandNameException : Exception
            {
                public CannotFindCommandNameException(string errText)
                    : base(errText)
                {
                }

                /// <summary>
                /// Serialization constructor, needed for the exception to be rebuilt from
                /// serialized data.
                /// </summary>
                protected CannotFindCommandNameException(SerializationInfo info, StreamingContext context)
                    : base(info, context)
                {
                }

                public override void GetObjectData(SerializationInfo info, StreamingContext context)
                {
                    base.GetObjectData(info, context);
                }
            }
        #endregion
    }
}
