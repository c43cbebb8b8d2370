using System;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common.Config
{
    /// <summary>
    /// Shared-instruments page: one check box per instrument the host knows; the checked ones form
    /// the map of the instruments that share the module.
    /// </summary>
    public class SharedInstrumentsControl : UserControl
    {
        private readonly Label m_Label = new Label { Dock = DockStyle.Top, AutoSize = true };
        private readonly CheckedListBox m_List = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private long m_InstrumentsMap;
        private int m_MinInstruments;
        private int m_MaxInstruments = int.MaxValue;

        public SharedInstrumentsControl()
        {
            Controls.Add(m_List);
            Controls.Add(m_Label);
        }

        /// <summary>The map of the checked instruments.</summary>
        public long InstrumentsMap
        {
            get
            {
                return m_List.Items.Count == 0
                    ? m_InstrumentsMap
                    : m_List.CheckedItems.Cast<InstrumentData>().Aggregate(0L, (map, instrument) => map | (long)instrument.ID);
            }
            set
            {
                m_InstrumentsMap = value;
                for (var i = 0; i < m_List.Items.Count; i++)
                {
                    m_List.SetItemChecked(i, (value & (long)((InstrumentData)m_List.Items[i]).ID) != 0);
                }
            }
        }

        /// <summary>Lists the host's instruments; at least <paramref name="minInstruments"/> and at most
        /// <paramref name="maxInstruments"/> may be checked.</summary>
        public void Init(IInstrumentInfo instrumentInfo, string description, int minInstruments, int maxInstruments)
        {
            m_MinInstruments = minInstruments;
            m_MaxInstruments = maxInstruments;
            m_Label.Text = description ?? string.Format(Resources.MaximumNumberOfSharedInstruments, maxInstruments);
            m_List.Items.Clear();
            m_List.DisplayMember = nameof(InstrumentData.Name);
            if (instrumentInfo == null)
            {
                return;
            }

            foreach (var instrument in new InstrumentDataList(instrumentInfo, instrumentInfo.InstrumentMap))
            {
                m_List.Items.Add(instrument, (m_InstrumentsMap & (long)instrument.ID) != 0);
            }
        }

        /// <summary>Throws when fewer or more instruments than allowed are checked.</summary>
        public void ValidateData()
        {
            if (m_List.Items.Count == 0)
            {
                return;
            }

            var count = m_List.CheckedItems.Count;
            if (count < m_MinInstruments)
            {
                throw new InvalidOperationException(string.Format(Resources.MinIntrumentsrequiredAreNotSelected, m_MinInstruments));
            }

            if (count > m_MaxInstruments)
            {
                throw new InvalidOperationException(string.Format(Resources.MoreThanMaxInstrumentsAreSelected, m_MaxInstruments));
            }
        }
    }
}
