/*
 * A dialog that wraps a flow and pressure limits control, passing its XML limits node straight
 * through and sharing the form's error provider with it. OK saves the child control's settings and
 * closes with DialogResult.OK. Cancel closes without saving, and because that button does not
 * cause validation, it can close while the child is invalid. The help button and F1 both open the
 * same help topic.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;

namespace ConfigHelpers
{
    public partial class PumpConfigLimits : Form
    {
        HelpManager m_HelpManager;

        /// <summary>
        /// Read from and written to the child control; no copy is kept here.
        /// </summary>
        public XmlNode LimitsNode
        {
            get
            {
                return flowPressLimitsCtrl.LimitsNode;
            }
            set 
            {
                flowPressLimitsCtrl.LimitsNode = value;
            }
        }

        public PumpConfigLimits()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates both the error provider and the child
            // control.
            flowPressLimitsCtrl.SetErrorProvider(m_ErrorProvider);
            m_HelpManager = new HelpManager();
        }

        private TopicId GetCurrentHelpTopic()
        {
            return TopicId.DGS_CmHelpers_IsocraticPumpLimitsDLG;
        }

        private void PumpConfigLimits_Load(object sender, EventArgs e)
        {

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Saving comes before closing, so it is done by the time the caller reads
            // DialogResult.
            flowPressLimitsCtrl.SaveSettings();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
        }

        private void PumpConfigLimits_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
            // Marks the request handled so that it does not also go to a parent control.
            hlpevent.Handled = true;
        }
    }
}
