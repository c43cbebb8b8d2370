namespace Mivotor.Corona.Config
{
    using System;
    using System.ComponentModel;
    using Mivotor.Corona.Config.Properties;

    #region Default

    /// <summary>
    /// Reads and writes a PropertyData by name inside a PropertyRepository. It keeps no value of
    /// its own, so edits in the grid go straight into the repository's list.
    /// </summary>
    public class PropertyDataDescriptor : PropertyDescriptor
    #endregion
    {
        #region Methods

        /// <summary>
        /// Constructor for a property data descriptor
        /// </summary>
        /// <param name="propertyType">Type of the property.</param>
        /// <param name="componentType">Type of the component.</param>
        /// <param name="name">Name of the property.</param>
        /// <param name="attrs">Custom attributes.</param>
        public PropertyDataDescriptor(Type propertyType, Type componentType, string name, Attribute[] attrs)
            : base(name, attrs)
        {
            this.m_ComponentType = componentType;
            this.m_PropertyType = propertyType;
        }

        /// <summary>
        /// Checks whether the property's default value can be applied
        /// </summary>
        /// <param name="component">The property's component.</param>
        /// <returns>True if a default value exists, otherwise false.</returns>
        public override bool CanResetValue(object component)
        {
            // Any component that is not a PropertyRepository throws, and so does a name that is
            // not found.
            PropertyData actProperty = this.FindProperty(component as PropertyRepository);
            if (actProperty == null)
            {
                throw new Exception("Property not found");
            }
            else
            {
                // Without a default there is nothing to reset to.
                if (actProperty.DefaultValue == null)
                {
                    return false;
                }
                else
                {
                    // Compares the stored value, not the displayed one, against the default.
                    return !actProperty.DefaultValue.Equals(actProperty.Value);
                }
            }
        }

        /// <summary>
        /// Gets the value of the property
        /// </summary>
        /// <param name="component">The property's component.</param>
        /// <returns>Value of the property.</returns>
        public override object GetValue(object component)
        {
            PropertyData actProperty = this.FindProperty(component as PropertyRepository);
            if (actProperty == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }
            else
            {
                // A read-only property named "Type" is shown through the resource keyed by its
                // value plus "Type". For example, a value "Foo" looks up "FooType". Without that
                // resource, the raw value is shown.
                if ((actProperty.Name == "Type") && (actProperty.ReadOnly))
                {
                    string localValue = ConfigResourceManager.GetString(actProperty.Value.ToString() + "Type");
                    if (localValue != null)
                    {
                        return localValue;
                    }
                }
                return actProperty.Value;
            }
        }

        /// <summary>
        /// Finds the property in the repository using the property's name
        /// </summary>
        /// <param name="actRepos">The repository.</param>
        /// <returns>Found property.</returns>
        private PropertyData FindProperty(PropertyRepository actRepos)
        {
            if (actRepos != null)
            {
                // This is a linear, case-sensitive search by name in the repository's list, and
                // the first match wins.
                return actRepos.FindProperty(this.Name);
            }
            else
            {
                throw new Exception(Resources.PropertyRepositoryNullReference);
            }
        }

        /// <summary>
        /// Resets the property's value to its default value
        /// </summary>
        /// <param name="component">The property's component.</param>
        public override void ResetValue(object component)
        {
            PropertyData actProperty = this.FindProperty(component as PropertyRepository);
            if (actProperty == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }
            // Goes through SetValue, so a null default stores null.
            this.SetValue(component, actProperty.DefaultValue);
        }

        /// <summary>
        /// Sets the property's value
        /// </summary>
        /// <param name="component">The property's component.</param>
        /// <param name="value">New value of the property.</param>
        public override void SetValue(object component, object value)
        {
            PropertyData actProperty = this.FindProperty(component as PropertyRepository);
            if (actProperty == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }
            // No type check is done. The grid's converter for PropertyType is the only thing that
            // shapes the value.
            actProperty.Value = value;
        }

        /// <summary>
        /// Checks whether the value of the property should be serialized
        /// </summary>
        /// <param name="component">The property's component.</param>
        /// <returns>True if the value differs from the default value, otherwise false.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            PropertyData actProperty = this.FindProperty(component as PropertyRepository);
            if (actProperty == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }
            // A null value is never serialized, even when a default exists.
            if (actProperty.DefaultValue == null && actProperty.Value == null)
            {
                return false;
            }
            else
            {
                if (actProperty.Value == null)
                {
                    return false;
                }
                else
                {
                    // Uses the value's own Equals, so a boxed 1 and a boxed 1.0 count as
                    // different.
                    return !actProperty.Value.Equals(actProperty.DefaultValue);
                }
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the type of the property's component
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                return this.m_ComponentType;
            }
        }

        /// <summary>
        /// Gets whether the property's component is readonly or not
        /// </summary>
        public override bool IsReadOnly
        {
            // Always false. Editing is blocked by the ReadOnlyAttribute that the repository
            // attaches, not here.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the type of the property
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return this.m_PropertyType;
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Readonly field to access the property type
        /// </summary>
        private readonly Type m_PropertyType;

        /// <summary>
        /// Readonly field to access the component type
        /// </summary>
        private readonly Type m_ComponentType;

        #endregion Fields
    }
}
