/*
 * Shows a drop-down list of instruments, lets the user pick one, and keeps that choice as a bit
 * map of type long. The caller supplies the list with SetInstruments and the starting map through
 * InstrumentMap before the control loads. The Load handler fills the combo, selects the item whose
 * ID bit is set in the map, and marks the settings as loaded. From then on, InstrumentMap writes
 * change the selection instead of the stored map. The stored map changes only when the combo
 * validates and any InstrumentMapChanged subscriber accepts the new ID.
 * SelectedInstrumentMapValidatingArgs carries the proposed ID to subscribers and brings their
 * verdict back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;
using ConfigHelpers.Properties;


namespace ConfigHelpers
{
    //+117565
    /// <summary>
    /// This control is maintained here for backwards compatibility of older configs.
    /// Please use check boxes instead of combo boxes for configuration items from now on.
    /// </summary>
    public partial class InstrumentComboCtrl : UserControl
    {
        /// <summary>
        /// Stored bit map. Before load it seeds the selection; after load it holds the last ID
        /// accepted in validation.
        /// </summary>
        private long m_InstrumentMap;

        public long InstrumentMap
        {
            get 
            {
                return m_InstrumentMap;
            }
            // Before load the value is only stored. After load, each item whose ID shares a bit
            // with the value is selected in turn, so the last match wins: value 6 with items 2, 4
            // and 8 ends on 4. The stored map is left unchanged here.
            set
            {
                if (m_loadedSettings)
                {
                    foreach (object o in coBo_Instruments.Items)
                    {
                        InstrumentInfo instrInfo = o as InstrumentInfo;
                        if (instrInfo != null && (value & instrInfo.ID) != 0)
                        {
                            coBo_Instruments.SelectedItem = instrInfo;
                        }
                    }
                }
                else
                {
                    m_InstrumentMap = value;
                }
            }
        }

        /// <summary>
        /// Once loaded, this reports the live selection, which can differ from InstrumentMap until
        /// validation accepts it. If the read throws, as with no item selected, it returns 0.
        /// </summary>
        public long CurrentInstrumentMap
        {
            get
            {
                try
                {
                    if (m_loadedSettings)
                    {
                        return (coBo_Instruments.SelectedItem as InstrumentInfo).ID;
                    }
                    else
                    {
                        return m_InstrumentMap;
                    }
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Set by the Load handler once the combo is filled; it switches both map properties from
        /// stored to live behaviour.
        /// </summary>
        private bool m_loadedSettings;
        private List<InstrumentInfo> m_instruments;

        public InstrumentComboCtrl()
        {
            InitializeComponent();
        }

        //pass in a list instead of an instrumentsList because m_instruments might not be the instrument list at LCSystem.instruments
        public void SetInstruments(List<InstrumentInfo> instrumentList) //+117565
        {
            // Only accepted before load, since the combo is filled from this list just once, in
            // the Load handler.
            if (m_loadedSettings)
                throw new ArgumentException(Resources.SourceErrorAlreadyLoaded, "InstrumentList");

            m_instruments = instrumentList;
        }

        public void SaveSettings()
        {
        }


        /// <summary>
        /// Adds every instrument and selects the one matching the stored map, or the last match
        /// when several bits are set. If anything throws, such as a list never supplied, the
        /// exception is swallowed and m_loadedSettings stays false, so the properties keep acting
        /// on the stored map.
        /// </summary>
        private void InstrumentComboCtrl_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (InstrumentInfo instrInfo in m_instruments)
                {
                    coBo_Instruments.Items.Add(instrInfo);
                    if ((m_InstrumentMap & instrInfo.ID) != 0)
                        coBo_Instruments.SelectedItem = instrInfo;
                }
                m_loadedSettings = true;
            }
            catch
            {
            }
        }


        /// <summary>
        /// Hands the chosen ID to InstrumentMapChanged subscribers; with none subscribed the choice
        /// is accepted. Validated starts false, so a subscriber that never sets it rejects the
        /// choice, and Cancel keeps focus on the combo. With nothing selected, nothing is checked
        /// or stored.
        /// </summary>
        private void coBo_Instruments_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            InstrumentInfo selectedInstrumentInfo = coBo_Instruments.SelectedItem as InstrumentInfo;
            if (selectedInstrumentInfo == null)
                return;
            if (InstrumentMapChanged != null)
            {
                // Reached only when an item is selected.
                SelectedInstrumentMapValidatingArgs args = new SelectedInstrumentMapValidatingArgs(selectedInstrumentInfo.ID);
                InstrumentMapChanged(this, args);
                e.Cancel = !args.Validated;
            }
            else
            {
                e.Cancel = false;
            }
            // Only an accepted choice reaches the stored map.
            if (!e.Cancel)
                m_InstrumentMap = selectedInstrumentInfo.ID;
        }


        public event SelectedInstrumentMapValidating InstrumentMapChanged;



        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Keeps the right margin equal to the combo's left margin: width 200 with Left 3 gives
            // a combo 194 wide.
            int sizeW = this.Width - (2 * coBo_Instruments.Left);
            coBo_Instruments.Size = new System.Drawing.Size(sizeW, coBo_Instruments.Height);
        }
    }

    #region SelectedInstrumentMapValidatingArgs class
    /// <summary>
    /// Event data that carries a proposed ID to subscribers, who set Validated to true to accept
    /// it.
    /// </summary>
    public class SelectedInstrumentMapValidatingArgs
    {
        private long m_newValue;

        public long NewValue
        {
            get { return m_newValue; }
        }

        public SelectedInstrumentMapValidatingArgs(long newVal)
        {
            m_newValue = newVal;
        }

        public bool Validated;
    }
    #endregion

}
