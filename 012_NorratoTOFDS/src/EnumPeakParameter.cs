using System;
using System.Windows.Forms;
using Norrato.TOFDS.UserInterface;

namespace Norrato.TOFDS
{
    /// <summary>
    /// One list entry. The combo box shows its DisplayValue because the EnumParameter constructor
    /// names that property as the display member.
    /// </summary>
    class EnumValue
    {
        #region "Declarations"
        private String m_DisplayValue;
        private Enum m_Value;
        private Int32 m_IndexValue;
        #endregion

        #region "Properties"
        public String DisplayValue
        {
            get { return m_DisplayValue; }
            set { m_DisplayValue = value; }
        }

        public Enum Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public Int32 IndexValue
        {
            get { return m_IndexValue; }
            set { m_IndexValue = value; }
        }
        #endregion
        #region "Constructor"
        public EnumValue()
            : this(null, String.Empty)
        {

        }

        public EnumValue(Enum _value, String _displayValue)
            : this(_value, _displayValue, 0)
        {

        }

        public EnumValue(Enum _value, String _displayValue, Int32 _indexValue)
        {
            m_Value = _value;
            m_DisplayValue = _displayValue;
            m_IndexValue = _indexValue;
        }
        #endregion
    }

    public class EnumParameter : PeakParameter, IPeakParameter<Enum>
    {
        #region "Declarations"

        private ComboBox m_Control;

        #endregion

        #region "Methods"

        public override Double ToDouble()
        {
            // Returns -1 when nothing is selected, because Index reports that case.
            return (Double)Index;
        }

        public override void FromDouble(Double _value)
        {
            // The cast truncates toward zero, so 2.9 selects the entry whose IndexValue is 2.
            Index = (Int32)_value;
        }
        #endregion

        #region "Properties"

        public override System.Windows.Forms.Control Control
        {
            get { return m_Control; }
        }

        /// <summary>
        /// Gives direct access to the list. Any item added here must be an EnumValue, because every
        /// getter and setter casts the items to that type.
        /// </summary>
        public ComboBox.ObjectCollection Items
        {
            get { return m_Control.Items; }
        }
        public Int32 Add()
        {
            Int32 index = m_Control.Items.Add(new EnumValue());
            ((EnumValue)m_Control.Items[index]).IndexValue = index;
            return index;
        }

        public Int32 Add(Enum _value)
        {
            String display = _value.ToString();
            // The count before adding is the position the new item will take, so IndexValue
            // matches the position when entries are only appended this way.
            Int32 index = m_Control.Items.Count;
            return Add(_value, display, index);
        }

        public Int32 Add(Enum _value, String _displayValue)
        {
            Int32 index = m_Control.Items.Count;
            return Add(_value, _displayValue, index);
        }

        public Int32 Add(Enum _value, String _displayValue, Int32 _indexValue)
        {
            EnumValue eValue = new EnumValue(_value, _displayValue, _indexValue);
            // Returns the list position, which can differ from _indexValue when the caller picks
            // its own index.
            return m_Control.Items.Add(eValue);
        }

        public Enum Value
        {
            get
            {
                if (m_Control.SelectedItem == null)
                {
                    return null;
                }

                return ((EnumValue)m_Control.SelectedItem).Value;
            }
            set
            {
                for (int i = 0; i < m_Control.Items.Count; i++)
                {
                    // The setter calls ToString on the stored value and on the new value, so a
                    // null new value throws here; blank entries with a null Value are skipped.
                    Enum stored = ((EnumValue)m_Control.Items[i]).Value;
                    if (stored != null && stored.ToString() == value.ToString())
                    {
                        m_Control.SelectedIndex = i;
                        UpdateValue();
                        return;
                    }
                }
            }
        }

        public Int32 Index
        {
            get
            {
                if (m_Control.SelectedItem == null)
                {
                    return -1;
                }
                return ((EnumValue)m_Control.SelectedItem).IndexValue;
            }
            set
            {
                for (int i = 0; i < m_Control.Items.Count; i++)
                {
                    // Matches on the stored index, so duplicate indexes resolve to the earliest
                    // entry.
                    if (((EnumValue)m_Control.Items[i]).IndexValue == value)
                    {
                        m_Control.SelectedIndex = i;
                        UpdateValue();
                        return;
                    }
                }
            }
        }

        public String DisplayValue
        {
            get
            {
                if (m_Control.SelectedItem == null)
                {
                    return String.Empty;
                }
                return ((EnumValue)m_Control.SelectedItem).DisplayValue;
            }
            set
            {
                for (int i = 0; i < m_Control.Items.Count; i++)
                {
                    if (((EnumValue)m_Control.Items[i]).DisplayValue == value)
                    {
                        m_Control.SelectedIndex = i;
                        UpdateValue();
                        return;
                    }
                }
            }
        }
        #endregion

        #region "Constructor"
        public EnumParameter()
            : this(String.Empty)
        {

        }

        public EnumParameter(String _displayName)
        {
            DisplayName = _displayName;
            m_Control = new ComboBox();
            // DropDownList stops free typing, so the selection is always one of the listed entries
            // or none.
            m_Control.DropDownStyle = ComboBoxStyle.DropDownList;
            m_Control.ValueMember = "IndexValue";
            m_Control.DisplayMember = "DisplayValue";
        }
        #endregion
    }
}
