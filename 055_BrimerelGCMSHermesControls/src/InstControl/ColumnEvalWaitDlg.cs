/*
 * Runs a column evaluation at one inlet location and keeps a wait dialog open until it ends.
 * Showing the form starts the run and a timer that polls its status every 500 ms, and any status
 * other than Running closes the dialog with OK. The Stop button or closing the window aborts the
 * run and sets Status to Aborted. The timer's Enabled flag marks a run in progress for Abort and
 * OnClosing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    public class ColumnEvalWaitDlg : Form
    {
        private InletLocation m_location;
        private IColumnEvalControl m_control;
        private IContainer components;
        private Label label1;
        private Button btnStop;
        private Timer timer;
        private Label label2;

        public ColumnEvalWaitDlg(InletLocation location, IColumnEvalControl control)
        {
            InitializeComponent();
            m_location = location;
            m_control = control;
        }

        public ColumnEvalStatus Status
        {
            get;
            private set;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Abort();
        }

        protected override void OnShown(EventArgs e)
        {
            // Starting here rather than in the constructor means polling begins only once the
            // dialog is on screen.
            Start();
            base.OnShown(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (timer.Enabled)
            {
                // The timer is paused while the question box is open so that a tick cannot finish
                // the run and close the form underneath it.
                timer.Stop();
                DialogResult result = MessageBox.Show(this, Resources.ColumnEval_WarnStop, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The timer must be running again before Abort, because Abort stops the evaluation
                // only when the timer is enabled.
                timer.Start();
                if (result != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
                Abort();
            }
            base.OnClosing(e);
        }

        private void Start()
        {
            m_control.StartColumnEval(m_location);
            timer.Start();
        }

        private void Abort()
        {
            if (timer.Enabled)
            {
                timer.Stop();
                m_control.StopColumnEval(m_location);
                this.Status = ColumnEvalStatus.Aborted;
            }
        }

        private void UpdateStatus()
        {
            this.Status = m_control.GetColumnEvalStatus(m_location);
            if (this.Status != ColumnEvalStatus.Running)
            {
                // Stopping the timer first lets Close pass through OnClosing without the stop
                // prompt.
                timer.Stop();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnEvalWaitDlg));
            this.label1 = new Label();
            this.btnStop = new Button();
            this.timer = new Timer(this.components);
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.DialogResult = DialogResult.Cancel;
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new EventHandler(this.btnStop_Click);
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ColumnEvalWaitDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnStop;
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnEvalWaitDlg";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
