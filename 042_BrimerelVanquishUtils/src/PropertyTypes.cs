/*
 * PropertyData holds one named value together with its type name, default, read-only flag, display
 * format, description, attributes and arbitrary user data. PropertyDataDescriptor exposes such an
 * entry as a component-model PropertyDescriptor, so binding code can get, set and reset it on a
 * PropertyRepository. The descriptor stores no value of its own. Each call finds the entry through
 * the repository's FindProperty using the descriptor's Name, and it throws when the component is
 * not a PropertyRepository or has no such entry.
 */
using System;
using System.Text;
using System.ComponentModel;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    public class PropertyData
    {
        public PropertyData(string name, string type, string description, object defaultValue, bool readOnly, object userData, string format)
        {
            m_ReadOnly = readOnly;
            m_Name = name;
            m_Type = type;
            m_Description = description;
            m_DefaultValue = defaultValue;
            // The current value starts out equal to the default, so a new entry compares as
            // unchanged.
            m_Value = defaultValue;
            m_UserData = userData;
            m_Format = format;
        }

        /// <summary>
        /// Type overloads store the assembly-qualified name. A null type throws
        /// NullReferenceException while the arguments are being evaluated.
        /// </summary>
        public PropertyData(string name, Type type, string description, object defaultValue, bool readOnly, object userData, string format)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, userData, format)
        {
        }

        /// <summary>
        /// The shorter overloads leave description, default, user data and format null, and the
        /// entry writable.
        /// </summary>
        public PropertyData(string name, string type)
            : this(name, type, null, null, false, null, null)
        {
        }

        public PropertyData(string name, Type type)
            : this(name, type.AssemblyQualifiedName, null, null, false, null, null)
        {
        }

        public PropertyData(string name, string type, string description)
            : this(name, type, description, null, false, null, null)
        {
        }

        public PropertyData(string name, Type type, string description)
            : this(name, type.AssemblyQualifiedName, description, null, false, null, null)
        {
        }

        public PropertyData(string name, string type, string description, object defaultValue, bool readOnly)
            : this(name, type, description, defaultValue, readOnly, null, null)
        {
        }

        public PropertyData(string name, Type type, string description, object defaultValue, bool readOnly)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, readOnly, null, null)
        {
        }

        public PropertyData(string name, Type type, string description, object defaultValue)
            : this(name, type.AssemblyQualifiedName, description, defaultValue, false, null, null)
        {
        }

        public Attribute[] Attributes
        {
            get
            {
                return m_Attributes;
            }
            set
            {
                m_Attributes = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            set
            {
                m_ReadOnly = value;
            }
        }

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

        public object DefaultValue
        {
            get
            {
                return m_DefaultValue;
            }
            set
            {
                m_DefaultValue = value;
            }
        }
        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public string TypeName
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public string Format
        {
            get
            {
                return m_Format;
            }
            set
            {
                m_Format = value;
            }
        }

        #region Attributes
        private Attribute[] m_Attributes;
        private object m_DefaultValue;
        private object m_UserData;
        private string m_Description;
        private bool m_ReadOnly;
        private string m_Name;
        private string m_Type;
        private object m_Value;
        private string m_Format;
        #endregion Attributes
    }

    public class PropertyDataDescriptor : PropertyDescriptor
    {
        public PropertyDataDescriptor(Type propertyType, Type componentType, string name, Attribute[] attrs)
            : base(name, attrs)
        {
            m_ComponentType = componentType;
            m_PropertyType = propertyType;
        }

        public override Type ComponentType
        {
            get { return m_ComponentType; }
        }

        public override bool IsReadOnly
        {
            // Always reports writable, whatever the entry's ReadOnly flag says. SetValue does not
            // consult that flag either.
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return m_PropertyType; }
        }

        public override bool CanResetValue(object component)
        {
            PropertyData pData = FindProperty(component as PropertyRepository);

            if (pData == null)
            {
                throw new Exception("Property not found");
            }

            // it defaults to false if there's no default value
            if (pData.DefaultValue == null)
            {
                return false;
            }

            // Compares through GetValue, so for a read-only "Type" entry the resource text is what
            // gets compared with the stored default.
            return !object.Equals(this.GetValue(component), pData.DefaultValue);
        }

        public override object GetValue(object component)
        {
            PropertyData pData = FindProperty(component as PropertyRepository);

            if (pData == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }

            // Check if property is readonly and if a special readonly-type text should be returned
            if (pData.Name == "Type" && pData.ReadOnly && pData.Value != null)
            {
                string value = UtilsResourceManager.GetString(pData.Value.ToString() + "Type");
                if (value != null)
                {
                    return value;
                }
            }

            return pData.Value;
        }

        /// <summary>
        /// Matches by the descriptor's Name. A component that is not a PropertyRepository becomes
        /// null through the as cast and throws here.
        /// </summary>
        private PropertyData FindProperty(PropertyRepository actRepos)
        {
            if (actRepos != null)
            {
                return actRepos.FindProperty(this.Name);
            }

            throw new Exception(Resources.PropertyRepositoryNullReference);
        }

        public override void ResetValue(object component)
        {
            PropertyData pData = FindProperty(component as PropertyRepository);

            if (pData == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }

            // Resetting goes through SetValue, so the value becomes the default even when that
            // default is null.
            SetValue(component, pData.DefaultValue);
        }

        public override void SetValue(object component, object value)
        {
            PropertyData pData = FindProperty(component as PropertyRepository);

            if (pData == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }

            pData.Value = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            PropertyData pData = FindProperty(component as PropertyRepository);
            if (pData == null)
            {
                throw new Exception(Resources.PropertyNotFound);
            }

            // it defaults to false if there's no default value
            if (pData.DefaultValue == null && pData.Value == null)
            {
                return false;
            }
            else if (pData.Value == null)
            {
                return false;
            }
            return !pData.Value.Equals(pData.DefaultValue);
        }

        /// <summary>
        /// These are set once by the constructor and returned unchanged by the overrides above.
        /// </summary>
        private Type m_PropertyType;
        private Type m_ComponentType;
    }
}
