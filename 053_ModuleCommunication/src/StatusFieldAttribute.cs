using System;

namespace ModuleCommunication
{
    /// <summary>
    /// This attribute is used to specify a C# class with a list of StatusFieldAttribute instances.
    /// It tells, which status fields should be generated to represent a class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class StatusFieldAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple lets one class carry one attribute per status field.
        /// </summary>
        private string m_internalElementName;
        private string m_meaning;
        private Type m_contentType;
        private string m_format;
        private bool m_isArray;
        private int m_arrayLength;
        private ElementType m_elementType;
        public string InternalElementName
        {
            get { return m_internalElementName; }
        }
        public string Meaning
        {
            get { return m_meaning; }
        }
        public Type ContentType
        {
            get { return m_contentType; }
        }
        /// <summary>
        /// Format, IsArray, ArrayLength and ElementType have setters so they can be given as named
        /// arguments where the attribute is applied.
        /// </summary>
        public string Format
        {
            get { return m_format; }
            set { m_format = value; }
        }
        public bool IsArray
        {
            get { return m_isArray; }
            set { m_isArray = value; }
        }
        public int ArrayLength
        {
            get { return m_arrayLength; }
            set { m_arrayLength = value; }
        }
        public ElementType ElementType
        {
            // ElementType keeps the enum's default value unless it is set by a named argument.
            get { return m_elementType; }
            set { m_elementType = value; }
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="internalId"> the internal name of the status element.
        /// This is how a status is encoded over the serial connection. Format starts with a character and can
        /// be followed by up to 2 more characters. Characters can have values 'A' to 'Z', 'a' to 'z' and '0' to '9'.
        /// This corresponds with the actual protocol bytes.</param>
        /// <param name="meaning"> the real name of the status element. This name is also available on the
        /// user interfaces.</param>
        /// <param name="contentType"> type of the status content. Typically System.String.</param>
        public StatusFieldAttribute(string internalId, string meaning, Type contentType)
        {
            m_internalElementName = internalId;
            m_meaning = meaning;
            m_contentType = contentType;
            // Format defaults to an empty string, not null; the four-argument constructor stores
            // its format as given.
            m_format = "";
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="internalElementName"> the internal name of the status element.
        /// This is how a status is encoded over the serial connection. Format starts with a character and can
        /// be followed by up to 2 more characters. Characters can have values 'A' to 'Z', 'a' to 'z' and '0' to '9'.
        /// This corresponds with the actual protocol bytes.</param>
        /// <param name="meaning"> the real name of the status element. This name is also available on the
        /// user interfaces.</param>
        /// <param name="contentType"> type of the status content. Typically System.String.</param>
        /// <param name="format"> format of the status content</param>
        public StatusFieldAttribute(string internalElementName, string meaning, Type contentType, string format)
        {
            m_internalElementName = internalElementName;
            m_meaning = meaning;
            m_contentType = contentType;
            m_format = format;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="arrayElementType"> type of the array elements. Typically System.String.</param>
        public StatusFieldAttribute(Type arrayElementType)
        {
            // Array entries carry no name or meaning of their own. Both are empty strings, and
            // ContentType holds the element type.
            m_internalElementName = "";
            m_meaning = "";
            m_contentType = arrayElementType;
            m_format = "";
            m_isArray = true;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="arrayElementType"> type of the array elements. Typically System.String.</param>
        /// <param name="arrayLength"> length of the array.</param>
        public StatusFieldAttribute(Type arrayElementType, int arrayLength)
        {
            m_internalElementName = "";
            m_meaning = "";
            m_contentType = arrayElementType;
            m_format = "";
            m_isArray = true;
            // ArrayLength stays 0 when the single-argument array constructor is used.
            m_arrayLength = arrayLength;

        }

    }
}
