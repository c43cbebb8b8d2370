/*
 * Edits up to six auxiliary carrier programs through one shared CarrierControl, swapping which
 * program it displays as the user changes tab. The programs live in m_carriers: slots 0–2 map to
 * the method's Aux.Carrier1 entries and slots 3–5 to Aux.Carrier2. ShowMethod copies them in and
 * shows slot 0. A tab change commits the displayed program to its slot before showing the next
 * one, and CommitMethod commits the visible program and then copies every slot back out.
 * ShowMethod must run before CommitMethod, because SaveCarrier indexes m_carriers with
 * m_currentIndex, which starts at -1.
 */
using Brimerel.GCMS.Hermes.Controls.Method.Inlet;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    public partial class AuxCarrierControl : MethodEditorControl
    {
        #region Constructors

        /// <summary>
        /// Fresh programs give every slot something to display when the method lacks one or both
        /// aux carriers.
        /// </summary>
        public AuxCarrierControl()
        {
            InitializeComponent();

            for (int i = 0; i < 6; i++)
            {
                m_carriers[i] = new AuxMethod.Carrier();
            }
        }

        #endregion

        #region Properties

        public override bool IsModified
        {
            get
            {
                return base.IsModified;
            }
            set
            {
                base.IsModified = value;

                // Only a reset propagates to the inner control; setting true leaves it alone,
                // since the inner control is what raises the flag.
                if (!this.IsModified)
                {
                    this.ctrlCarrier.IsModified = false;
                }
            }
        }

        #endregion

        #region Private methods
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.tabControl.SelectedIndex != m_currentIndex)
            {
                if (m_currentIndex >= 0 && m_currentIndex < this.tabControl.TabCount)
                {
                    // On a failed commit the selection is moved back; that re-entrant call finds
                    // the index equal to m_currentIndex and does nothing.
                    if (!SaveCarrier())
                    {
                        this.tabControl.SelectedIndex = m_currentIndex;
                    }
                }

                ShowCarrier(this.tabControl.SelectedIndex);
            }
        }

        private void ctrlCarrier_IsModifiedChanged(object sender, System.EventArgs e)
        {
            if (this.ctrlCarrier.IsModified)
            {
                this.IsModified = true;
            }
        }

        private bool SaveCarrier()
        {
            return this.ctrlCarrier.CommitCarrierProgram(m_carriers[m_currentIndex]);
        }

        /// <summary>
        /// m_currentIndex is updated only after display, so a later SaveCarrier writes into the
        /// slot being shown.
        /// </summary>
        private void ShowCarrier(int index)
        {
            this.ctrlCarrier.ShowCarrierProgram(m_carriers[index]);
            m_currentIndex = index;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Sets the configuration to the details in the config object.
        /// </summary>
        /// <param name="config">Hermes configuration details.</param>
        public override void SetConfig(HermesConfig config)
        {
            // Walking backwards keeps RemoveAt from shifting pages not yet checked; with
            // NumAuxCarriers 4, pages 5 and 4 go and 0–3 stay, while m_carriers keeps six slots.
            for (int i = this.tabControl.TabCount - 1; i >= 0; i--)
            {
                if (i >= config.NumAuxCarriers)
                {
                    this.tabControl.TabPages.RemoveAt(i);
                }
            }

            this.ctrlCarrier.SetConfig(config);

            base.SetConfig(config); // Must be called last (for now so that PressureUnitChanged is called after controls are setup properly)
        }

        /// <summary>
        /// Shows the <see cref="HermesMethod"/> object.
        /// </summary>
        /// <param name="method">HermesMethod object.</param> 
        public override void ShowMethod(HermesMethod method)
        {
            // Slots are overwritten only when the flag is set, so absent carriers keep their
            // previous or default programs.
            if(method.Aux.HasAuxCarrier1)
            {
                for(int i = 0; i < 3; i++)
                {
                    m_carriers[i] = method.Aux.Carrier1[i];
                }
            }

            if (method.Aux.HasAuxCarrier2)
            {
                for (int i = 0; i < 3; i++)
                {
                    m_carriers[i + 3] = method.Aux.Carrier2[i];
                }
            }

            // Showing slot 0 before selecting tab 0 sets m_currentIndex to 0 first, so the handler
            // sees no change and commits nothing.
            ShowCarrier(0);
            this.tabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Commits the details specified by the user to the <see cref="HermesMethod"/> object.
        /// </summary>
        /// <param name="method">HermesMethod object.</param> 
        /// <returns>true if commit succeeded; otherwise false.</returns>
        public override bool CommitMethod(HermesMethod method)
        {
            // The visible program is committed first so on-screen edits reach its slot before the
            // copy-out.
            if (!SaveCarrier())
            {
                return false;
            }

            if (method.Aux.HasAuxCarrier1)
            {
                for (int i = 0; i < 3; i++)
                {
                    method.Aux.Carrier1[i] = m_carriers[i];
                }
            }

            if (method.Aux.HasAuxCarrier2)
            {
                for (int i = 0; i < 3; i++)
                {
                    method.Aux.Carrier2[i] = m_carriers[i + 3];
                }
            }


            return true;
        }
        #endregion

        #region Private variables

        private AuxMethod.Carrier[] m_carriers = new AuxMethod.Carrier[6];
        private int m_currentIndex = -1;

        #endregion
    }
}
