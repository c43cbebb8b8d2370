/*
 * Shows, in a drop-down that only allows picking from the list, the instruments that an
 * IInstrumentInfo reports as present. SetInstrumentInfo tests every InstrumentID enum value
 * against the info's bit map. It wraps each match in a name/ID pair and binds the list as
 * DataSource.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;

namespace GC7890Config
{
    class InstrumentComboBox : ComboBox
    {
        private class InstrumentHelper
        {
            //Disabled default ctor
            private InstrumentHelper() { }

            public InstrumentHelper(string name, int id)
            {
                m_InstrumentName = name;
                m_InstrumentID = id;
            }

            string m_InstrumentName;
            public string InstrumentName
            {
                get { return m_InstrumentName; }
            }
            int m_InstrumentID;
            public int InstrumentID
            {
                get { return m_InstrumentID; }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InstrumentComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            // These strings must match InstrumentHelper's property names: the combo shows
            // InstrumentName and returns InstrumentID as SelectedValue.
            DisplayMember = "InstrumentName";
            ValueMember = "InstrumentID";
        }

        /// <summary>
        /// Set the instrument info using the datasource
        /// </summary>
        /// <param name="instrumentInfo">IInstrumentInfo class</param>
        public void SetInstrumentInfo(IInstrumentInfo instrumentInfo)
        {
            List<InstrumentHelper> instrumentsSource = new List<InstrumentHelper>();
            foreach (InstrumentID id in System.Enum.GetValues(typeof(InstrumentID)))
            {
                // Keeps an ID only when all its bits are set in InstrumentMap; with a map of 5
                // (binary 101), IDs 1 and 4 pass and 2 does not.
                if ((int)id == ((int)id & instrumentInfo.InstrumentMap))
                {
                    instrumentsSource.Add(new InstrumentHelper(instrumentInfo.GetInstrumentName(id), (int)id));
                }
            }

            DataSource = instrumentsSource;
        }
    }
}
