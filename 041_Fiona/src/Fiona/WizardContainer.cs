/*
 * Dialog window that holds the experiment definition wizard, filling its whole area at a fixed
 * size. It closes when the wizard raises ImDone. Its properties read the wizard's results
 * (database name, OK flag, configuration, analyzers) straight from the wizard, so they reflect the
 * wizard's state when they are read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ExperimentDefinitionWizard;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using System.Collections;
using Fiona.Commons;
using DBAccess;
using SIEVE.Commons;

namespace Fiona
{
    public class WizardContainer : Form
    {
        #region Private Variables
        private System.ComponentModel.IContainer components;
        private ExperimentWizard experimentWizard1;
        #endregion

        #region Private Methods
        /// <summary>
        /// Wired to the wizard's ImDone event, so closing the form is left to the wizard.
        /// </summary>
        private void OnImDone(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardContainer));
            this.experimentWizard1 = new ExperimentWizard();
            this.SuspendLayout();
            // 
            // experimentWizard1
            // 
            this.experimentWizard1.BackColor = System.Drawing.Color.Maroon;
            this.experimentWizard1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.experimentWizard1.Location = new System.Drawing.Point(0, 0);
            this.experimentWizard1.MinimumSize = new System.Drawing.Size(800, 500);
            this.experimentWizard1.Name = "experimentWizard1";
            this.experimentWizard1.Size = new System.Drawing.Size(804, 512);
            this.experimentWizard1.TabIndex = 0;
            this.experimentWizard1.ImDone += new System.EventHandler(this.OnImDone);
            // 
            // WizardContainer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(804, 512);
            this.Controls.Add(this.experimentWizard1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(820, 550);
            this.MinimumSize = new System.Drawing.Size(820, 550);
            this.Name = "WizardContainer";
            this.Text = "SIEVE Experiment Definition Wizard";
            this.ResumeLayout(false);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Disposes the designer container only when disposing is true and the container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Public Method
        public WizardContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the table to the wizard unchanged.
        /// </summary>
        public void SetProperties(Hashtable props)
        {
            this.experimentWizard1.SetProperties(props);
        }

        #endregion

        #region Public Properties
        public String DatabaseName
        {
            get { return this.experimentWizard1.DatabaseName; }
        }

    
        /// <summary>
        /// True or false as the wizard reports it; nothing is cached here.
        /// </summary>
        public bool IsOK
        {
            get { return this.experimentWizard1.IsOK; }
        }

        public Experiment Configuration
        {
            get { return this.experimentWizard1.Configuration; }
        }
        #endregion

        public ArrayList RawFileAnalyzers
        {
            get
            {
                return experimentWizard1.RawFileAnalyzers;
            }
        }
    }
}
