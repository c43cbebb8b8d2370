using System;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// This class represents the information that we need in order to add a property to the config.exe PropertyGrid
	/// </summary>
	public class PropertyData
	{
		/// <summary>
		/// A reference to the attributes of that property
		/// </summary>
		Attribute[] m_Attributes;

		/// <summary>
		/// The default value of the property defined by this PropertyData class
		/// </summary>
		object		m_DefaultValue;

		/// <summary>
		/// The user data of the property defined by this PropertyData class
		/// </summary>
		object		m_UserData;

		/// <summary>
		/// The description of the property defined by this PropertyData class
		/// </summary>
		string		m_Description;

		/// <summary>
		/// The read only value of the property defined by this PropertyData class
		/// </summary>
		bool		m_ReadOnly;

		/// <summary>
		/// The name of the property defined by this PropertyData class
		/// </summary>
		string		m_Name;

		/// <summary>
		/// The type of the property defined by this PropertyData class
		/// All properties are stored as strings but are cast as type (we assume that given strings we can convert to that type)
		/// </summary>
		string		m_Type;

		/// <summary>
		/// The value of the property defined by this PropertyData class (stored/entered as string)
		/// </summary>
		object		m_Value;

		/// <summary>
		/// The format of the property
		/// </summary>
		string		m_Format;


		/// <summary>
		/// Constructor of this class, taking in all the information we need to create a property
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		/// <param name="readOnly">Is it editable or not</param>
		/// <param name="userData">User defined data</param>
		/// <param name="format">Format for analog edit</param>
		public PropertyData(	string name, string type, 
			string description, object defaultValue, 
			bool readOnly, object userData, string format)
		{
			this.m_ReadOnly = readOnly;
			this.m_Name = name;
			this.m_Type = type;
			this.m_Description = description;
			this.m_DefaultValue = defaultValue;
			// Value starts out equal to the default, so ShouldSerializeValue is false until the
			// value is changed.
			this.m_Value = defaultValue;
			this.m_UserData = userData;
            // Format is only stored and passed through; nothing in this class reads it.
            this.m_Format = format;
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type object to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		/// <param name="readOnly">Is it editable or not</param>
		/// <param name="userData">User defined data</param>
		/// <param name="format">Format for analog edit</param>
		public PropertyData(string name, Type type, 
			string description, object defaultValue, 
			bool readOnly, object userData, string format) : this (name, type.AssemblyQualifiedName, 
			description, defaultValue, readOnly, userData, format)
		{

		}

		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type to be cast as when stored</param>
		public PropertyData(string name, string type) : this (name, type,
			null, null, false, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type to cast as when stored</param>
		public PropertyData(string name, Type type) : this (name, type.AssemblyQualifiedName, 
			null, null, false, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type to cast as when stored</param>
		/// <param name="description">Description of the property</param>
		public PropertyData(string name, string type, string description) 
			: this (name, type, description, null, false, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type object to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		public PropertyData(string name, Type type, string description) : this (name, type.AssemblyQualifiedName, 
			description, null, false, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		/// <param name="readOnly">Is it editable or not</param>
		public PropertyData(string name, string type, 
			string description, object defaultValue, 
			bool readOnly) : this(name, type, description, defaultValue, readOnly, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type object to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		/// <param name="readOnly">Is it editable or not</param>
		public PropertyData(string name, Type type, 
			string description, object defaultValue, 
			bool readOnly) : this (name, type.AssemblyQualifiedName, 
			description, defaultValue, readOnly, null, null)
		{
		}


		/// <summary>
		/// Overloaded constructor of this class, taking in all the information in a way we need to create a property where type is not a string
		/// </summary>
		/// <param name="name">Name to be displayed in the config.exe user interface</param>
		/// <param name="type">Type object to be cast as when stored</param>
		/// <param name="description">Description of the property</param>
		/// <param name="defaultValue">Default value of the property</param>
		public PropertyData(string name, Type type,
			string description, object defaultValue) : this (name, type.AssemblyQualifiedName,
			description, defaultValue, false, null, null)
		{
		}


		/// <summary>
		/// The Attributes property of this class
		/// </summary>
		public Attribute[] Attributes
		{
			// These attributes are merged with the description and ReadOnly attributes when the
			// repository builds descriptors.
			get { return this.m_Attributes; }
			set { this.m_Attributes = value; }
		}


		/// <summary>
		/// The ReadOnly property of this class, describing whether this property may be edited by the user.
		/// When ReadOnly == true, then the property must be read from a device.
		/// </summary>
		public bool ReadOnly
		{
			// This flag becomes a ReadOnlyAttribute on the descriptor, and for the property named
			// "Type" it also switches GetValue to a resource lookup.
			get {return this.m_ReadOnly;}
			set {this.m_ReadOnly = value;}
		}


		/// <summary>
		/// The UserData property of this class, useful for any specific information that the driver may need on a per-property basis
		/// </summary>
		public object UserData
		{
			get {return this.m_UserData;}
			set {this.m_UserData = value;}
		}


		/// <summary>
		/// The DefaultValue property of this class, dscribing the default value of this property
		/// </summary>
		public object DefaultValue
		{
			get {return this.m_DefaultValue;}
			set {this.m_DefaultValue = value;}
		}


		/// <summary>
		/// The Value property of this class, describing the value of this property (stored/entered as a string)
		/// </summary>
		public object Value
		{
			// No conversion to TypeName happens here; SetValue stores whatever object the grid
			// hands in.
			get {return this.m_Value;}
			set {this.m_Value = value;}
		}


		/// <summary>
		/// The Description property of this class, describing the value of this property
		/// </summary>
		public string Description
		{
			get{return this.m_Description;}
			set{this.m_Description = value;}
		}


		/// <summary>
		/// The Name property of this class, describing the name of this property
		/// </summary>
		public string Name
		{
			get{return this.m_Name;}
			set{this.m_Name = value;}
		}


		/// <summary>
		/// The Type property of this class, describing the type of this property
		/// </summary>
		public string TypeName
		{
			// Passed to Type.GetType, so a name without assembly qualification resolves only for
			// types in the calling assembly or mscorlib; the Type overloads store
			// AssemblyQualifiedName for that reason.
			get{return this.m_Type;}
			set{this.m_Type = value;}
		}


		/// <summary>
		/// the Format property of this class, describing the format of this property
		/// </summary>
		public string Format
		{
			get{return this.m_Format;}
			set{this.m_Format = value;}
		}
	}
}
