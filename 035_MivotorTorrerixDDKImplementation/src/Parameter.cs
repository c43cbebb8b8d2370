using System;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using System.Diagnostics;


namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for Parameter.
	/// </summary>
	public abstract class Parameter : Symbol, IParameter
	{
		#region State variables
		private IType m_type;
		private bool m_required;
		private bool m_byName;
		#endregion

		internal Parameter(int index, string name, string helpText, 
			Symbol owner, IType type) : base(index, name, helpText, owner, owner.MyDDKImpl)
		{
			// A type that is not a Type leaves m_type null, and later Submit and ValueType calls
			// then fail on it.
			m_type = type as Type;
		}
		public IType ValueType
		{
			get { return m_type; }
			set
			{
				// Replacing the type with one of another data type is refused after submission; a
				// type with the same data type may still be swapped in.
				if(value.DataType != m_type.DataType)
					ThrowErrorIfSubmitted();
				m_type = value;

				// UpdateType sets the limits of i.e. the scrollbar Visu++ displays for this parameter
				// once it is executed, The user cannot provide a higher parameter value
				if (m_type is TypeInt)
					(m_type as TypeInt).UpdateType(this);
				else if (m_type is TypeDouble)
					(m_type as TypeDouble).UpdateType(this);
			}
	
		}

		/// <summary>
		/// Handles all the non-standard information tags in our *.mtd files( Running status in CD files).
		/// This is called when such a tag is found in the file.
		/// </summary>
		public override bool UpdateAdditionalInformation(string information)
		{
			throw new NotSupportedException("UpdateAdditionalInformation() is not supported on Parameters symbols.");
		}


		internal IType SymType
		{
			get { return m_type; }
		}

		public bool Required
		{
			get { return m_required; }
			set
			{
				// Only allowed before submission, since the flag is written into the symbol table.
				ThrowErrorIfSubmitted();
				m_required = value;
			}
	
		}

		public bool ByName
		{
			get { return m_byName; }
			set
			{
				ThrowErrorIfSubmitted();
				m_byName = value;
			}
		}

		/// <summary>
		/// Method that adds the Parameter as a node to the xml document by calling Submit() on the symbol to get 
		/// base symbol information. Then it calls on the parameter's type to get the subtype information.
		/// Take note that the xmlNode is a static node.
		/// the Submit of each type is unique to the type, here we are using typedouble as an example.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		/// <returns>Returns the size of the datatype.</returns>
		///
		/// internal method used by the Directory to submit its contents to the xml document.
		internal override int Submit(XmlDocument doc, XmlNode parentNode)
		{
			// The base Submit creates m_xmlNode, which the type submit and SubmitSubtype then
			// write into.
			Submit(doc, parentNode, "Parameter");

			//Call type submit to create and fill in the Symboltype attribute.
			(m_type as Type).Submit(doc, m_xmlNode);

			// The data type size lets the parent lay out the offsets of its entries.
			return m_type.DataTypeSize;	// to be submitted to parent properties, indiv props cannot be submitted
		}

		/// <summary>
		/// virtual function that is overwritten by each of the derived classes of type.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="parentNode"></param>
		internal override void SubmitSubtype(XmlDocument doc, XmlNode parentNode)
		{

			XmlAttribute sortAttribute = doc.CreateAttribute("Type");
			sortAttribute.InnerText = (m_type as Type).xmlTypeString;
			m_xmlNode.Attributes.Append(sortAttribute);

			// basically, if a parameter is required(Required)
			// in the config file that parameter needs to be defined i.e. optional = false
			XmlAttribute req = doc.CreateAttribute("Optional");
			// The symbol table stores the inverse of Required as Optional.
			req.InnerText = Required ? "false" : "true";
			m_xmlNode.Attributes.Append(req);

			XmlAttribute byName = doc.CreateAttribute("ByName");
			byName.InnerText = ByName ? "true" : "false";
			m_xmlNode.Attributes.Append(byName);

		}

		/// <summary>
		/// Each concrete parameter type overrides this; the base only reports a failed trace.
		/// </summary>
		internal virtual IParameterValue ParameterValue(string parameterString)
		{
			Trace.Fail("Abstract class called");
			return null;
		} 
	}
}
