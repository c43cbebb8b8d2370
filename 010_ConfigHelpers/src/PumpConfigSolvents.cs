/*
 * A dialog around a solvents control set for at most four solvents, exposing the child's XML
 * solvents node as its own property. OK asks the child to save and closes with DialogResult.OK,
 * while Cancel closes without saving and skips validation. The help button and F1 both open the
 * same help topic. Unlike the limits dialog, it passes no error provider to the child.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;

namespace ConfigHelpers
{
    public partial class PumpConfigSolvents : Form
    {
        HelpManager m_HelpManager;

        /// <summary>
        /// Read from and written to the child control; no copy is kept here.
        /// </summary>
        public XmlNode SolventsNode
        {
            get
            {
                return pumpConfigSolventsCtrl.SolventsNode;
            }
            set
            {
                pumpConfigSolventsCtrl.SolventsNode = value;
            }
        }

        public PumpConfigSolvents()
        {
            InitializeComponent();
            m_HelpManager = new HelpManager();
        }

        private TopicId GetCurrentHelpTopic()
        {
            return TopicId.DGS_CmHelpers_IsocraticPumpSolventsDLG;
        }

        private void PumpConfigSolvents_Load(object sender, EventArgs e)
        {

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Saving comes before closing, so it is done by the time the caller reads
            // DialogResult.
            pumpConfigSolventsCtrl.SaveSettings();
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

        private void PumpConfigSolvents_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
            // Marks the request handled so that it does not also go to a parent control.
            hlpevent.Handled = true;
        }
    }
}
