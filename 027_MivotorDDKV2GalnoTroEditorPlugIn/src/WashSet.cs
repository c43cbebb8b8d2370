/*
 * Describes one wash choice shown in a combo box: its display name, the property it edits, the
 * control kind and a label text. It also carries a usage flag that is worked out from the property
 * name.
 */
namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    internal enum WashSetUsage
    {
        Used,
        NotUsed,
    }

    internal class WashSet
    {
        private string m_DisplayNameForComboBox;
        private string m_PropertyName;
        private PropertyControlClass m_ControlType;
        private string m_LabelText;
        private WashSetUsage m_Usage;

        internal WashSet(string dName, string propName, PropertyControlClass controlType, string labelText)
        {
            m_DisplayNameForComboBox = dName;
            // A null or empty property name marks the set NotUsed; for example, WashSet("X", "",
            // ...) gives NotUsed, and any other name gives Used.
            if (string.IsNullOrEmpty(propName))
                m_Usage = WashSetUsage.NotUsed;
            else
                m_Usage = WashSetUsage.Used;
            m_PropertyName = propName;
            m_ControlType = controlType;
            m_LabelText = labelText;
        }
        internal PropertyControlClass PropClass { get { return m_ControlType; } }
        internal string PropName { get { return m_PropertyName; } }
        public string DisplayNameForComboBox { get { return m_DisplayNameForComboBox; } }
        internal string LableText { get { return m_LabelText; } }
        internal WashSetUsage Usage { get { return m_Usage; } }
    }
}
