/*
 * Presents instruments as a checked list so that several can be picked, and turns the checked
 * items into a combined bit map of type long. A caller sets the list, map, error provider, maximum
 * and optional description before the control loads. The Load handler builds the list and checks
 * each item whose ID bit is set; after that, the guarded setters throw. While editing, the
 * item-checked and validating handlers compare the checked count with the maximum and report
 * through the error provider, and validation keeps focus on an empty or over-full list.
 * SaveSettings writes the checked IDs back into InstrumentMap, and InstrumentInfo pairs each ID
 * with the name shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ConfigHelpers.Properties;


namespace ConfigHelpers
{
    public partial class InstrumentSelectCtrl : UserControl
    {
        #region member variables
        private long m_InstrumentMap;
        /// <summary>
        /// Set once the list is built. SaveSettings does nothing until then, so a failed build
        /// keeps the map as supplied.
        /// </summary>
        private bool m_loadedSettings;
        /// <summary>
        /// Set after the Load handler runs, whether or not the list was built; this flag is what
        /// locks the guarded setters.
        /// </summary>
        private bool m_loadedDlg;
        /// <summary>
        /// With the default of 1, exactly one checked item passes validation.
        /// </summary>
        private int m_maxNoOfInstruments = 1;
        /// <summary>
        /// Optional. The handlers skip error display when it is null, but validation still cancels.
        /// </summary>
        private ErrorProvider m_ErrorProvider;
        private List<InstrumentInfo> m_instruments;
        /// <summary>
        /// Stops SetMaxNoOfInstruments from replacing a caller's text. Either call order ends with
        /// the custom text, because SetDescription always writes the label.
        /// </summary>
        private bool m_bCustomDescription;
        #endregion

        #region public methods
        public InstrumentSelectCtrl()
        {
            InitializeComponent();
        }

        public long InstrumentMap
        {
            get 
            {
                return m_InstrumentMap;
            }
            set
            {
                ThrowIfAlreadyLoaded("InstrumentMap");
                m_InstrumentMap = value;
            }
        }

        public void SetInstruments(List<InstrumentInfo> instrumentList)
        {
            // Not guarded, but the list is read only once, when the control loads.
            m_instruments = instrumentList;
        }

        public void SetDescription(string descr)
        {
            labelInstrumentListDescr.Text = descr;
            m_bCustomDescription = true;
        }

        public void SetErrorProvider(ErrorProvider errProv)
        {
            ThrowIfAlreadyLoaded("ErrorProvider");
            m_ErrorProvider = errProv;
        }

        public void SetMaxNoOfInstruments(int maxInstruments)
        {
            ThrowIfAlreadyLoaded("MaxNumberOfInstruments");
            m_maxNoOfInstruments = maxInstruments;
            if (!m_bCustomDescription)
            {
                labelInstrumentListDescr.Text = String.Format(Resources.SpecifyInstruments, maxInstruments);
            }
        }

        /// <summary>
        /// Clears first so that items are never duplicated. Each item keeps its InstrumentInfo in
        /// Tag for SaveSettings and is checked when its ID shares a bit with the map. Exceptions
        /// are swallowed, leaving m_loadedSettings false.
        /// </summary>
        private void LoadSettings()
        {
            try
            {   //+118848, +118859
                listViewInstruments.Items.Clear();
                foreach (InstrumentInfo instrInfo in m_instruments)
                {
                    ListViewItem item = new ListViewItem(instrInfo.ToString());
                    item.Tag = instrInfo;
                    if ((m_InstrumentMap & instrInfo.ID) != 0)
                    {
                        item.Checked = true;
                    }
                    listViewInstruments.Items.Add(item);

                }
                m_loadedSettings = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// ORs together the IDs of all checked items, so IDs 1 and 4 checked give 5. IDs are
        /// expected to be distinct bits, since loading tests each one with &amp;.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                if (m_loadedSettings)
                {
                    long instrMap = 0;
                    foreach (object o in listViewInstruments.CheckedItems)
                    {
                        ListViewItem item = (ListViewItem)o;

                        InstrumentInfo instrInfo = item.Tag as InstrumentInfo;
                        instrMap |= instrInfo.ID;
                    }
                    m_InstrumentMap = instrMap;
                }
            }
            catch
            {
            }
        }

        public void GenerateReport(StringBuilder sb, string ident, XmlNode limitsNode)
        {
            if (sb == null)
                return;
        }
        #endregion

        private void InstrumentSelectCtrl_Load(object sender, EventArgs e)
        {
            LoadSettings();
            m_loadedDlg = true;
        }
        #region Instrument selector

        /// <summary>
        /// Gives immediate feedback as boxes toggle, using the same count rules as validation, but
        /// never blocks the change.
        /// </summary>
        private void listViewInstruments_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (m_ErrorProvider != null)
            {
                if (listViewInstruments.CheckedItems.Count > m_maxNoOfInstruments)
                {
                    m_ErrorProvider.SetError(listViewInstruments, String.Format(Resources.MaxNoInstrumentsExceeded, m_maxNoOfInstruments));
                }
                else if (listViewInstruments.CheckedItems.Count == 0)
                {
                    m_ErrorProvider.SetError(listViewInstruments, Resources.NoInstrumentsSpecified);
                }
                else
                {
                    m_ErrorProvider.SetError(listViewInstruments, String.Empty);
                }
            }
        }

        /// <summary>
        /// Cancelling keeps focus in the list until the count is between 1 and the maximum; with a
        /// maximum of 2, three checked items are refused.
        /// </summary>
        private void listViewInstruments_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (listViewInstruments.CheckedItems.Count > m_maxNoOfInstruments)
            {
                if (m_ErrorProvider != null)
                {
                    m_ErrorProvider.SetError(listViewInstruments, String.Format(Resources.MaxNoInstrumentsExceeded, m_maxNoOfInstruments));
                }
                e.Cancel = true;
            }
            else if (listViewInstruments.CheckedItems.Count == 0)
            {
                if (m_ErrorProvider != null)
                {
                    m_ErrorProvider.SetError(listViewInstruments, Resources.NoInstrumentsSpecified);
                }
                e.Cancel = true;
            }
            else
            {
                if (m_ErrorProvider != null)
                {
                    m_ErrorProvider.SetError(listViewInstruments, String.Empty);
                }
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Clears any message left over once the list has passed validation.
        /// </summary>
        private void listViewInstruments_Validated(object sender, EventArgs e)
        {
            if (m_ErrorProvider != null)
            {
                m_ErrorProvider.SetError(listViewInstruments, String.Empty);
            }
        }

        /// <summary>
        /// Throws once the Load handler has run; the parameter names the offending setting in the
        /// exception.
        /// </summary>
        private void ThrowIfAlreadyLoaded(String parameter)
        {
            if (m_loadedDlg)
            {
                throw new ArgumentException(Resources.SourceErrorAlreadyLoaded, parameter);
            }

        }

        #endregion
    }

    #region instrument infos
    /// <summary>
    /// An immutable ID and display name. ToString supplies the text that both instrument controls
    /// show.
    /// </summary>
    public class InstrumentInfo
    {
        private long m_ID;
        public long ID
        {
            get
            {
                return m_ID;
            }
        }

        private string m_name;

        public InstrumentInfo(long id, string name)
        {
            m_ID = id;
            m_name = name;
        }

        public override string ToString()
        {
            return m_name;
        }
    }
    #endregion
}
