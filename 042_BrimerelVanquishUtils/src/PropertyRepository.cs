/*
 * Holds a runtime list of PropertyData entries and presents them through ICustomTypeDescriptor as
 * if they were the object's own properties, so anything that reads properties through
 * TypeDescriptor sees the list instead of the class's CLR members. GetProperties turns each entry
 * into a PropertyDataDescriptor whose component type is PropertyRepository. GetPropertyOwner hands
 * back the repository itself as the target of those descriptors. The remaining descriptor members
 * defer to the standard TypeDescriptor lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brimerel.Vanquish.Utils
{
    public class PropertyRepository : ICustomTypeDescriptor
    {
        /// <summary>
        /// Exposed directly by Properties, so callers add and edit entries in place; the list order
        /// sets the descriptor order and which entry is the default property.
        /// </summary>
        List<PropertyData> m_PropertyList = null;
        
        public PropertyRepository()
        {
            m_PropertyList = new List<PropertyData>();
        }
        
        public List<PropertyData> Properties
        {
            get { return m_PropertyList; }
        }
        
        /// <summary>
        /// Linear scan that returns the first entry whose Name equals propertyName (ordinal,
        /// case-sensitive), or null when none matches; propertyName itself must not be null.
        /// </summary>
        public PropertyData FindProperty(string propertyName)
        {
            foreach (var p in m_PropertyList)
            {
                if (propertyName.Equals(p.Name))
                {
                    return p;
                }
            }
            
            return null;
        }

        #region ICustomTypeDescriptor Members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            // Passing noCustomTypeDesc true makes TypeDescriptor read the class's own metadata
            // instead of calling back into this implementation, which would recurse endlessly; the
            // sibling members below do the same.
            return TypeDescriptor.GetAttributes(this, noCustomTypeDesc: true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, noCustomTypeDesc: true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, noCustomTypeDesc: true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, noCustomTypeDesc: true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, noCustomTypeDesc: true);
        }

        /// <summary>
        /// The first entry is the default; an empty list has no default property.
        /// </summary>
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            if (m_PropertyList.Count == 0)
            {
                return null;
            }
            // Built from the entry's own Attributes only, so unlike GetProperties it adds no
            // DescriptionAttribute or ReadOnlyAttribute.
            return new PropertyDataDescriptor(
                Type.GetType(m_PropertyList[0].TypeName),
                typeof(PropertyRepository), 
                m_PropertyList[0].Name,
                m_PropertyList[0].Attributes); 
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // Yields one descriptor per entry, in list order; the attributes argument does not
            // narrow the result.
            ArrayList properties = new ArrayList();

            foreach (var p in m_PropertyList)
            {
                ArrayList attributeList = new ArrayList();
                
                if (p.Description != null)
                {
                    attributeList.Add(new DescriptionAttribute(p.Description));
                }

                if (p.Attributes != null)
                {
                    attributeList.AddRange(p.Attributes);
                }
                
                // Appended last for every entry, so each descriptor states its read-only flag
                // explicitly, false included.
                attributeList.Add(new ReadOnlyAttribute(p.ReadOnly));

                var allAttributes = (Attribute[])attributeList.ToArray(typeof(Attribute));

                // create a new property descriptor for the property item, and add to the properties array
                var newProp = new PropertyDataDescriptor(Type.GetType(p.TypeName), typeof(PropertyRepository), p.Name, allAttributes);
                properties.Add(newProp);
            }

            return new PropertyDescriptorCollection((PropertyDescriptor[])properties.ToArray(typeof(PropertyDescriptor)));
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            Attribute[] filter = new Attribute[0];
            return ((ICustomTypeDescriptor)this).GetProperties(filter);
        }

        /// <summary>
        /// The entries live in this object rather than in separate components, so the repository is
        /// the owner of every descriptor it hands out.
        /// </summary>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        #endregion
    }
}
