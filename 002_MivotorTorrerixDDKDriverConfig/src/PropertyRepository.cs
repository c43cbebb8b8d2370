using System.ComponentModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
	/// <summary>
	/// A class with a collection of property definitions (a DDK collection of PropertyData)
	/// </summary>
	public class PropertyRepository : ICustomTypeDescriptor
	{
		/// <summary>
		/// List of properties
		/// </summary>
		private List<PropertyData> m_PropertyList;

		/// <summary>
		/// Class constructor, instantiates the property collection
		/// </summary>
		public PropertyRepository()
		{
			m_PropertyList = new List<PropertyData>();
		}


		/// <summary>
		/// Get the properties defined in the repository
		/// </summary>
		public List<PropertyData> Properties
		{
			get
			{
				return m_PropertyList;
			}
		}


		/// <summary>
		/// Get a property by name
		/// </summary>
		/// <param name="propertyName">The name of the property</param>
		/// <returns>The property found by name</returns>
		public PropertyData FindProperty(string propertyName)
		{
			// A linear search that returns the first match, so duplicate names hide the later
			// entries.
			foreach(PropertyData property in m_PropertyList)
			{
				if (propertyName.Equals(property.Name))
				{
					return property;
				}
			}
			return null;
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			// Returns null when the list is empty, and otherwise uses the first property without the description
			// and ReadOnly attributes added in GetProperties.
			if (m_PropertyList.Count == 0)
				return null;
			return new PropertyDataDescriptor(Type.GetType(m_PropertyList[0].TypeName), typeof(PropertyRepository), m_PropertyList[0].Name, m_PropertyList[0].Attributes);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}


		/// <summary>
		/// An implementation of this method allows us to dynamically generate the properties
		/// Based on the properties in our dynamic collection (m_PropertyList).
		/// </summary>
		/// <param name="attributes">Attribute objects of this properties</param>
		/// <returns>PropertyDescriptorCollection of the properties of this class</returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attributes argument is ignored, so every property is returned whatever filter is
			// asked for.
			ArrayList properties = new ArrayList();
			foreach (PropertyData property in m_PropertyList)
			{
				ArrayList arLit = new ArrayList();
				if (property.Description != null)
					arLit.Add(new DescriptionAttribute(property.Description));

				if (property.Attributes != null)
					arLit.AddRange(property.Attributes);

				// Added after the property's own attributes, so it decides read-only state even
				// when Attributes holds another ReadOnlyAttribute.
				arLit.Add(new ReadOnlyAttribute(property.ReadOnly));

				Attribute[] propertyAttrs = (Attribute[])arLit.ToArray(typeof(Attribute));

				// An unresolvable TypeName gives a null PropertyType for that entry.
				PropertyDataDescriptor ap = new PropertyDataDescriptor(Type.GetType(property.TypeName), typeof(PropertyRepository), property.Name, propertyAttrs);
				properties.Add (ap);
			}
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection((PropertyDescriptor[])properties.ToArray(typeof(PropertyDescriptor)));
			return pdc;
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}


		/// <summary>
		/// Modified by adding method declarations to register the properties to display.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor uses the repository as its component, which is what FindProperty
			// expects to receive.
			return this;
		}
	}
}
