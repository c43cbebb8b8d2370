using System;
using System.ComponentModel;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// A type custom descriptor for the property described by a PropertyData class.
	/// Derives from a C# reflection PropertyDescriptor 
	/// </summary>
	public class PropertyDataDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Member reference to a C# reflection Type (the type of this property)
		/// </summary>
		private Type m_PropertyType;

		/// <summary>
		/// Member reference to a C# reflection Type (the type of the component of this property)
		/// </summary>
		private Type m_ComponentType;


		/// <summary>
		/// The class constructor taking in all the information that we need to create the property for config.exe
		/// </summary>
		/// <param name="propertyType">C# Type of the property</param>
		/// <param name="componentType">C# Type of the component of the property</param>
		/// <param name="name">Name of the property</param>
		/// <param name="attrs">Attributes of the property</param>
		public PropertyDataDescriptor(Type propertyType, Type componentType, string name, Attribute[] attrs) : base(name, attrs)
		{
			this.m_ComponentType = componentType;
			this.m_PropertyType = propertyType;
		}


		/// <summary>
		/// The overridden ComponentType property
		/// </summary>
		public override Type ComponentType
		{
			get {return this.m_ComponentType;}
		}


		/// <summary>
		/// The overridden IsReadOnly property
		/// When ReadOnly == true, then the property must be read from a device.
		/// </summary>
		public override bool IsReadOnly
		{
			// Always false; editing is stopped by the ReadOnlyAttribute added in
			// PropertyRepository.GetProperties instead.
			get {return false;}
		}


		/// <summary>
		/// The overridden PropertyType property
		/// </summary>
		public override Type PropertyType
		{
            get { return this.m_PropertyType; }
		}


		/// <summary>
		/// An overridden function that determines whether the value of the property can be reset
		/// </summary>
		/// <param name="component">The affected component</param>
		/// <returns>Whether the property can be reset or not</returns>
		public override bool CanResetValue(object component)
		{
			PropertyData property = FindProperty(component as PropertyRepository);
			if (property == null)
			{
				throw new Exception ("Property not found");
			}
			if (property.DefaultValue == null)
			{
				return false;
			}
			// Compares the displayed value, so for a translated read-only "Type" the resource
			// string is compared with the raw default.
			return !object.Equals(this.GetValue(component), property.DefaultValue);
		}


		/// <summary>
		/// An overridden function that gets the value of the property to display in the config.exe user interface
		/// </summary>
		/// <param name="component">The affected component</param>
		/// <returns>The properties value (valid values include null, an int, a string)</returns>
		public override object GetValue(object component)
		{
			PropertyData property = FindProperty(component as PropertyRepository);
			if (property == null)
			{
				throw new Exception (Properties.Resources.PropertyNotFound);
			}
            
            //This code is used only for Types combobox, try to find a translation for the read only value in the resource manager
			//If not existing, return the value directly
            if ((property.Name == "Type") && property.ReadOnly && (property.Value != null))
			{
                // The lookup key is the value with "Type" appended, e.g. a value of "Pump" looks
                // up "PumpType"; a null Value is returned as it is.
                string typeName = ConfigResourceManager.GetString(property.Value.ToString() + "Type");
                if (typeName != null)
                {
                    return typeName;
                }
			}
		    return property.Value;
		}


		/// <summary>
		/// A private function to find the PropertyData in the property list by calling the GetPropertyData function of the PropertyRepository
		/// </summary>
		/// <param name="actRepos">The affected PropertyRepository containing all properties for config.exe</param>
		/// <returns>The found PropertyData</returns>
		private PropertyData FindProperty(PropertyRepository actRepos)
		{
			if (actRepos != null)
			{
				// Properties are matched by name, so the descriptor's name must equal
				// PropertyData.Name exactly and case-sensitively.
				return actRepos.FindProperty(this.Name);
			}
			else
			{
				throw new Exception (Properties.Resources.PropertyRepositoryNullReference);
			}
		}


		/// <summary>
		/// An overridden function that resets the value of the property to its default value
		/// </summary>
		/// <param name="component">The affected component</param>
		public override void ResetValue(object component)
		{
			PropertyData property = FindProperty(component as PropertyRepository);
			if (property == null)
			{
				throw new Exception (Properties.Resources.PropertyNotFound);
			}
			// A null default sets the value to null, which makes ShouldSerializeValue return
			// false.
			this.SetValue (component, property.DefaultValue);
		}


		/// <summary>
		/// An overridden function that sets the value of a PropertyData to a new value
		/// </summary>
		/// <param name="component">The affected component</param>
		/// <param name="value">The new value</param>
		public override void SetValue(object component, object value) 
		{
			PropertyData property = FindProperty(component as PropertyRepository);
			if (property == null)
			{
				throw new Exception(Properties.Resources.PropertyNotFound);

			}
			property.Value = value;
		}


		/// <summary>
		/// An overridden function that determines if the PropertyData's value should be serialized, used by the config.exe to decide when to serialize out a property
		/// </summary>
		/// <param name="component">The affected component</param>
		/// <returns>Whether or not to serialize the value</returns>
		public override bool ShouldSerializeValue(object component) 
		{
			PropertyData property = FindProperty(component as PropertyRepository);
			if (property == null)
			{
				throw new Exception(Properties.Resources.PropertyNotFound);
			}
			// A null value is never serialized, whatever the default is.
			if (property.DefaultValue == null && property.Value == null)
			{
				return false;
			}
			if (property.Value == null)
			{
				return false;
			}
			// A non-null value differing from the default is serialized, including when the
			// default is null.
			return !property.Value.Equals(property.DefaultValue);
		}
	}
}
