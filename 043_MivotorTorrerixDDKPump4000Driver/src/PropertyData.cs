using System;
using System.ComponentModel;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{	
	/// <summary>
	/// This class stores data about a property .
	/// It contains the property name, default value, description of property etc.
	/// </summary>
	public class PropertyData
  {

    #region Declarations

    private Attribute[] m_Attributes;
    private object m_DefaultValue;
    private object m_UserData;
    private string m_Description;
    private bool m_ReadOnly;
    private string m_Name;
    private string m_Type;
    private object m_Value;
    private string m_Format;
    #endregion

    #region Constructing


    /// <summary>
    /// Create a  PropertyData describing a property associated with an object
    /// </summary>    
    public PropertyData(string name, string type, string description, object defaultValue, bool readOnly, object userData, string format)
    {
      // The full constructor that all others call; a new property starts with its value equal to
      // its default.
      m_ReadOnly = readOnly;
      m_Name = name;
      m_Type = type;
      m_Description = description;
      m_DefaultValue = defaultValue;
      m_Value = defaultValue;
      m_UserData = userData;
      m_Format = format;
    }

    /// <summary>
    /// Create  PropertyData describing a property asscoiated with an object. 
    /// You can pass System.Type instead of string
    /// </summary>    
    public PropertyData(string name, System.Type type, string description, object defaultValue, bool readOnly, object userData, string format)
      : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, userData, format)
    {

    }

    /// <summary>
    /// Construct a PropertyData for a given property
    /// All the other params that are not passed are set to null
    /// </summary>    
    public PropertyData(string name, string type)
      : this(name, type, null, null, false, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property
    /// All the other params that are not passed are set to null.    
    /// </summary>    
    public PropertyData(string name, System.Type type)
      : this(name, type.AssemblyQualifiedName, null, null, false, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property and description
    /// All the other params that are not passed are set to null.
    /// </summary>    
    public PropertyData(string name, string type, string description)
      : this(name, type, description, null, false, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property and description.
    /// All the other params that are not passed are set to null.
    /// </summary>    
    public PropertyData(string name, System.Type type, string description)
      : this(name, type.AssemblyQualifiedName, description, null, false, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property, description and readonly flag
    /// All the other params that are not passed are set to null.
    /// </summary>    
    public PropertyData(string name, string type, string description, object defaultValue, bool readOnly)
      : this(name, type, description, defaultValue, readOnly, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property, description and readonly flag
    /// All the other params that are not passed are set to null.
    /// </summary>    
    public PropertyData(string name, System.Type type, string description, object defaultValue, bool readOnly)
      : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, null, null)
    {
    }

    /// <summary>
    /// Construct a PropertyData for a given property, description and default value
    /// All the other params that are not passed are set to null.
    /// </summary>    
    public PropertyData(string name, System.Type type, string description, object defaultValue)
      : this(name, type.AssemblyQualifiedName, description, defaultValue, false, null, null)
    {
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Property Attributes.
    /// </summary>
    public System.Attribute[] Attributes
    {
      // Added to the descriptor after the description attribute and before the read-only
      // attribute.
      get { return m_Attributes; }
      set { m_Attributes = value; }
    }

    /// <summary>
    /// Indicates whether the property is writable or not.
    /// </summary>
    public bool ReadOnly
    {
      // Feeds the ReadOnlyAttribute given to the grid; it also turns on the resource lookup for a
      // property named "Type".
      set { m_ReadOnly = value; }
      get { return m_ReadOnly; }
    }

    /// <summary>
    /// Gets or sets UserData associated with this PropertyData.
    /// </summary>
    public object UserData
    {
      get
      {
        return m_UserData;
      }

      set
      {
        m_UserData = value;
      }
    }

    /// <summary>
    /// Gets or sets the default value of the property.
    /// </summary>
    public object DefaultValue
    {
      // Null here means reset is never offered and the value is not treated as changed against it.
      set { m_DefaultValue = value; }
      get { return m_DefaultValue; }
    }

    /// <summary>
    /// Gets or sets the value held by this property.
    /// </summary>
    public object Value
    {
      // Holds the value shown and edited in the property grid; it starts equal to the default
      // value.
      get { return m_Value; }
      set { m_Value = value; }
    }

    /// <summary>
    /// Gets or sets the description of the property.
    /// </summary>
    public string Description
    {
      get { return m_Description; }
      set { m_Description = value; }
    }

    /// <summary>
    /// Gets or sets the name of the Property.
    /// </summary>
    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    /// <summary>
    /// Gets or sets the name of the type of this property.
    /// </summary>
    public string TypeName
    {
      // Must be a name that Type.GetType can resolve, or the descriptor is built with a null
      // property type.
      get { return m_Type; }
      set { m_Type = value; }
    }

    /// <summary>
    /// Gets or sets a format of this property.
    /// </summary>
    public string Format
    {
      get { return m_Format; }
      set { m_Format = value; }
    }
    #endregion
  }
}
