namespace Mivotor.Corona.Config
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;

    #region Default

    /// <summary>
    /// Exposes a runtime list of PropertyData as properties to a property grid. The order in the
    /// list is the display order, and names must be unique because lookup takes the first match.
    /// </summary>
    public sealed class PropertyRepository : ICustomTypeDescriptor
    #endregion
    {
        #region Methods

        /// <summary>
        /// Constructor a property repository
        /// </summary>
        public PropertyRepository()
        {
            this.m_PropertyList = new List<PropertyData>();
        }

        /// <summary>
        /// Used to get properties
        /// </summary>
        /// <param name="attributes">Array of custom attributes.</param>
        /// <returns>PropertyDescriptorCollection.</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The attribute filter passed in is ignored, so every property is always returned.
            ArrayList arrayList = new ArrayList();

            foreach (PropertyData iProperty in this.m_PropertyList)
            {
                ArrayList attributeList = new ArrayList();

                if (iProperty.Description != null)
                {
                    // A null description adds no DescriptionAttribute, so the grid shows none.
                    attributeList.Add(new DescriptionAttribute(iProperty.Description));
                }
                if (iProperty.Attributes != null)
                {
                    attributeList.AddRange(iProperty.Attributes);
                }
                // Added last so the property's ReadOnly flag decides editability in the grid.
                attributeList.Add(new ReadOnlyAttribute(iProperty.ReadOnly));

                Attribute[] actAttributes = (Attribute[])attributeList.ToArray(typeof(Attribute));

                // Type.GetType returns null for a name it cannot resolve, and the descriptor then
                // reports no property type.
                PropertyDataDescriptor desc = new PropertyDataDescriptor(Type.GetType(iProperty.TypeName), typeof(PropertyRepository), iProperty.Name,
                    actAttributes);
                arrayList.Add(desc);
            }

            return new PropertyDescriptorCollection((PropertyDescriptor[])arrayList.ToArray(typeof(PropertyDescriptor)));
        }

        /// <summary>
        /// Used to get properties
        /// </summary>
        /// <returns>PropertyDescriptorCollection.</returns>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return (this as ICustomTypeDescriptor).GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// Used to get attributes
        /// </summary>
        /// <returns>AttributeCollection.</returns>
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Used to get the class name
        /// </summary>
        /// <returns>String.</returns>
        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Used to get the component name
        /// </summary>
        /// <returns>String.</returns>
        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Used to get a type converter 
        /// </summary>
        /// <returns>Type converter.</returns>
        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Used to get event descriptor 
        /// </summary>
        /// <returns>Event descriptor.</returns>
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Used to get a default property
        /// </summary>
        /// <returns>Default Property.</returns>
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // The first list entry is the default property. An empty list has no default
            // property. Unlike GetProperties, this descriptor carries no
            // description or ReadOnlyAttribute.
            if (this.m_PropertyList.Count == 0)
            {
                return null;
            }
            return new PropertyDataDescriptor(Type.GetType(this.m_PropertyList[0].TypeName), typeof(PropertyRepository), this.m_PropertyList[0].Name,
                this.m_PropertyList[0].Attributes);
        }

        /// <summary>
        /// Used to get a type editor
        /// </summary>
        /// <param name="editorBaseType">Base type of the editor.</param>
        /// <returns>Type editor.</returns>
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Used to get event descriptor collection
        /// </summary>
        /// <param name="attributes">Array of custom attributes.</param>
        /// <returns>EventDescriptorCollection.</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Used to get event descriptor collection
        /// </summary>
        /// <returns>EventDescriptorCollection.</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Used to get property owner
        /// </summary>
        /// <param name="pd">Property descriptor.</param>
        /// <returns>Property owner.</returns>
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor finds its data through this repository, so the repository itself is
            // the owner.
            return this;
        }

        /// <summary>
        /// Used to find a property in the property repository
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Found property.</returns>
        public PropertyData FindProperty(string propertyName)
        {
            // A null propertyName throws here.
            foreach (PropertyData iProperty in this.m_PropertyList)
            {
                if (propertyName.Equals(iProperty.Name))
                {
                    return iProperty;
                }
            }
            // Null means not found. The descriptor turns that into an exception.
            return null;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the list of the property data
        /// </summary>
        public List<PropertyData> Properties
        {
            // This is the live list, not a copy. Adding or removing entries changes what the next
            // GetProperties call shows.
            get
            {
                return this.m_PropertyList;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Field to access the property list.
        /// </summary>
        private readonly List<PropertyData> m_PropertyList;

        #endregion Fields
    }
}
