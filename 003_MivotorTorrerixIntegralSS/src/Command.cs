/*
 * Base for commands exchanged as XML. Each command carries a Name and serializes itself through
 * SerializerXml. GetName reads only the Name element from raw XML, so the command name is known
 * before any concrete class is chosen for deserialization.
 */
namespace Mivotor.Torrerix.IntegralSS
{
	[System.Serializable]
	public abstract class Command
	{
		public string Name { get; set; }

        protected Command()
		{
        }

		/// <summary>
		/// Null or empty names throw, so every command built through this constructor has a
		/// non-empty Name.
		/// </summary>
		protected Command(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new System.ArgumentNullException("name");
			Name = name;
		}

		public string GetXmlText()
		{
			return SerializerXml.Serialize(this);
		}

		/// <summary>
		/// Parses the whole text and reads only the root's direct Name child. For
		/// &lt;X&gt;&lt;Name&gt;HardwareOptions&lt;/Name&gt;&lt;/X&gt; it returns HardwareOptions;
		/// a missing element or an empty value throws.
		/// </summary>
		public static string GetName(string xmlText)
		{
			if (string.IsNullOrEmpty(xmlText))
				throw new System.ArgumentNullException("xmlText");
			System.Xml.Linq.XDocument xDocument = System.Xml.Linq.XDocument.Parse(xmlText);
			System.Xml.Linq.XElement nameElement = xDocument.Root.Element("Name");
			if (nameElement == null)
				throw new Command.CannotFindCommandNameException("Cannot find element \"Name\"");
			string value = nameElement.Value;
			if (string.IsNullOrEmpty(value))
				throw new System.InvalidOperationException("Command Name is empty");
			return value;
		}

		[System.Serializable]
		public class CannotFindCommandNameException : System.Exception
		{
			public CannotFindCommandNameException(string errText)
            : base(errText)
			{
            }

            protected CannotFindCommandNameException(
				System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
			{
            }

			public override void GetObjectData(
				System.Runtime.Serialization.SerializationInfo info,
				System.Runtime.Serialization.StreamingContext context)
			{
				base.GetObjectData(info, context);
			}
		}
	}
}
