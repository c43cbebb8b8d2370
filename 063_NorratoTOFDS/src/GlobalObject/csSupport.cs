using System;


namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// for enum asset in combobox or listbox
    /// </summary>
    public class EnumItemHolder
    {
        /// <summary>
        /// Item is what callers compare and read back; Caption is only what the list control shows.
        /// </summary>
        public Enum Item;
        public string Caption;

        /// <summary>
        /// construct with enum and caption
        /// </summary>
        /// <param name="ei">Enum item</param>
        /// <param name="caption">string</param>
        public EnumItemHolder(Enum ei, string caption)
        {
            Item = ei;
            Caption = caption;
        }

        /// <summary>
        /// construct with enum, caption taken from the localized enum string
        /// </summary>
        /// <param name="ei">Enum item</param>
        public EnumItemHolder(Enum ei)
        {
            Item = ei;
            // Caption is fixed at construction, so a later change of language does not update
            // existing holders.
            Caption = Localization.EnumString(ei);
        }

        /// <summary>
        /// Override ToString to return Caption
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>
    /// for list asset in combobox or listbox
    /// </summary>
    public class ListItemHolder
    {
        /// <summary>
        /// Value may be any object, including null; only Name is shown.
        /// </summary>
        private object m_oValue;
        public object Value
        {
            get { return m_oValue; }
            set { m_oValue = value; }
        }
        private string m_sValue;
        public string Name
        {
            get { return m_sValue; }
            set { m_sValue = value; }
        }

        /// <summary>
        /// Construct with string and object, 
        /// used to identify item in list and its value
        /// </summary>
        /// <param name="value">object</param>
        /// <param name="name">string</param>
        public ListItemHolder(object value, string name)
        {
            m_oValue = value;
            m_sValue = name;
        }

        /// <summary>
        /// Override ToString to return name
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return m_sValue;
        }
    }
}
