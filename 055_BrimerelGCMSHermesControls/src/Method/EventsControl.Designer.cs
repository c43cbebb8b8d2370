namespace Brimerel.GCMS.Hermes.Controls.Method
{
    partial class EventsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventsControl));
            this.lvEvents = new System.Windows.Forms.ListView();
            this.colTime = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colDevice = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colAction = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.grpEvents = new System.Windows.Forms.GroupBox();
            this.pnlValveOven = new System.Windows.Forms.Panel();
            this.chkValveOvenEvent8 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent1 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent7 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent2 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent6 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent3 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent5 = new System.Windows.Forms.CheckBox();
            this.chkValveOvenEvent4 = new System.Windows.Forms.CheckBox();
            this.pnlAuxControl = new System.Windows.Forms.Panel();
            this.chkExtEvent8 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent1 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent7 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent2 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent6 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent3 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent5 = new System.Windows.Forms.CheckBox();
            this.chkExtEvent4 = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.grpEvents.SuspendLayout();
            this.pnlValveOven.SuspendLayout();
            this.pnlAuxControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lvEvents
            // 
            this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTime,
            this.colDevice,
            this.colAction});
            this.lvEvents.FullRowSelect = true;
            this.lvEvents.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvEvents.HideSelection = false;
            resources.ApplyResources(this.lvEvents, "lvEvents");
            this.lvEvents.MultiSelect = false;
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.UseCompatibleStateImageBehavior = false;
            this.lvEvents.View = System.Windows.Forms.View.Details;
            this.lvEvents.SelectedIndexChanged += new System.EventHandler(this.lvEvents_SelectedIndexChanged);
            this.lvEvents.DoubleClick += new System.EventHandler(this.lvEvents_DoubleClick);
            // 
            // colTime
            // 
            resources.ApplyResources(this.colTime, "colTime");
            // 
            // colDevice
            // 
            resources.ApplyResources(this.colDevice, "colDevice");
            // 
            // colAction
            // 
            resources.ApplyResources(this.colAction, "colAction");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.toolTip.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnModify
            // 
            resources.ApplyResources(this.btnModify, "btnModify");
            this.btnModify.Name = "btnModify";
            this.toolTip.SetToolTip(this.btnModify, resources.GetString("btnModify.ToolTip"));
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.toolTip.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // grpEvents
            // 
            this.grpEvents.Controls.Add(this.pnlValveOven);
            this.grpEvents.Controls.Add(this.pnlAuxControl);
            resources.ApplyResources(this.grpEvents, "grpEvents");
            this.grpEvents.Name = "grpEvents";
            this.grpEvents.TabStop = false;
            // 
            // pnlValveOven
            // 
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent8);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent1);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent7);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent2);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent6);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent3);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent5);
            this.pnlValveOven.Controls.Add(this.chkValveOvenEvent4);
            resources.ApplyResources(this.pnlValveOven, "pnlValveOven");
            this.pnlValveOven.Name = "pnlValveOven";
            // 
            // chkValveOvenEvent8
            // 
            resources.ApplyResources(this.chkValveOvenEvent8, "chkValveOvenEvent8");
            this.chkValveOvenEvent8.Name = "chkValveOvenEvent8";
            this.toolTip.SetToolTip(this.chkValveOvenEvent8, resources.GetString("chkValveOvenEvent8.ToolTip"));
            this.chkValveOvenEvent8.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent1
            // 
            resources.ApplyResources(this.chkValveOvenEvent1, "chkValveOvenEvent1");
            this.chkValveOvenEvent1.Name = "chkValveOvenEvent1";
            this.toolTip.SetToolTip(this.chkValveOvenEvent1, resources.GetString("chkValveOvenEvent1.ToolTip"));
            this.chkValveOvenEvent1.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent7
            // 
            resources.ApplyResources(this.chkValveOvenEvent7, "chkValveOvenEvent7");
            this.chkValveOvenEvent7.Name = "chkValveOvenEvent7";
            this.toolTip.SetToolTip(this.chkValveOvenEvent7, resources.GetString("chkValveOvenEvent7.ToolTip"));
            this.chkValveOvenEvent7.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent2
            // 
            resources.ApplyResources(this.chkValveOvenEvent2, "chkValveOvenEvent2");
            this.chkValveOvenEvent2.Name = "chkValveOvenEvent2";
            this.toolTip.SetToolTip(this.chkValveOvenEvent2, resources.GetString("chkValveOvenEvent2.ToolTip"));
            this.chkValveOvenEvent2.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent6
            // 
            resources.ApplyResources(this.chkValveOvenEvent6, "chkValveOvenEvent6");
            this.chkValveOvenEvent6.Name = "chkValveOvenEvent6";
            this.toolTip.SetToolTip(this.chkValveOvenEvent6, resources.GetString("chkValveOvenEvent6.ToolTip"));
            this.chkValveOvenEvent6.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent3
            // 
            resources.ApplyResources(this.chkValveOvenEvent3, "chkValveOvenEvent3");
            this.chkValveOvenEvent3.Name = "chkValveOvenEvent3";
            this.toolTip.SetToolTip(this.chkValveOvenEvent3, resources.GetString("chkValveOvenEvent3.ToolTip"));
            this.chkValveOvenEvent3.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent5
            // 
            resources.ApplyResources(this.chkValveOvenEvent5, "chkValveOvenEvent5");
            this.chkValveOvenEvent5.Name = "chkValveOvenEvent5";
            this.toolTip.SetToolTip(this.chkValveOvenEvent5, resources.GetString("chkValveOvenEvent5.ToolTip"));
            this.chkValveOvenEvent5.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkValveOvenEvent4
            // 
            resources.ApplyResources(this.chkValveOvenEvent4, "chkValveOvenEvent4");
            this.chkValveOvenEvent4.Name = "chkValveOvenEvent4";
            this.toolTip.SetToolTip(this.chkValveOvenEvent4, resources.GetString("chkValveOvenEvent4.ToolTip"));
            this.chkValveOvenEvent4.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // pnlAuxControl
            // 
            this.pnlAuxControl.Controls.Add(this.chkExtEvent8);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent1);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent7);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent2);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent6);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent3);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent5);
            this.pnlAuxControl.Controls.Add(this.chkExtEvent4);
            resources.ApplyResources(this.pnlAuxControl, "pnlAuxControl");
            this.pnlAuxControl.Name = "pnlAuxControl";
            // 
            // chkExtEvent8
            // 
            resources.ApplyResources(this.chkExtEvent8, "chkExtEvent8");
            this.chkExtEvent8.Name = "chkExtEvent8";
            this.toolTip.SetToolTip(this.chkExtEvent8, resources.GetString("chkExtEvent8.ToolTip"));
            this.chkExtEvent8.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent1
            // 
            resources.ApplyResources(this.chkExtEvent1, "chkExtEvent1");
            this.chkExtEvent1.Name = "chkExtEvent1";
            this.toolTip.SetToolTip(this.chkExtEvent1, resources.GetString("chkExtEvent1.ToolTip"));
            this.chkExtEvent1.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent7
            // 
            resources.ApplyResources(this.chkExtEvent7, "chkExtEvent7");
            this.chkExtEvent7.Name = "chkExtEvent7";
            this.toolTip.SetToolTip(this.chkExtEvent7, resources.GetString("chkExtEvent7.ToolTip"));
            this.chkExtEvent7.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent2
            // 
            resources.ApplyResources(this.chkExtEvent2, "chkExtEvent2");
            this.chkExtEvent2.Name = "chkExtEvent2";
            this.toolTip.SetToolTip(this.chkExtEvent2, resources.GetString("chkExtEvent2.ToolTip"));
            this.chkExtEvent2.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent6
            // 
            resources.ApplyResources(this.chkExtEvent6, "chkExtEvent6");
            this.chkExtEvent6.Name = "chkExtEvent6";
            this.toolTip.SetToolTip(this.chkExtEvent6, resources.GetString("chkExtEvent6.ToolTip"));
            this.chkExtEvent6.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent3
            // 
            resources.ApplyResources(this.chkExtEvent3, "chkExtEvent3");
            this.chkExtEvent3.Name = "chkExtEvent3";
            this.toolTip.SetToolTip(this.chkExtEvent3, resources.GetString("chkExtEvent3.ToolTip"));
            this.chkExtEvent3.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent5
            // 
            resources.ApplyResources(this.chkExtEvent5, "chkExtEvent5");
            this.chkExtEvent5.Name = "chkExtEvent5";
            this.toolTip.SetToolTip(this.chkExtEvent5, resources.GetString("chkExtEvent5.ToolTip"));
            this.chkExtEvent5.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // chkExtEvent4
            // 
            resources.ApplyResources(this.chkExtEvent4, "chkExtEvent4");
            this.chkExtEvent4.Name = "chkExtEvent4";
            this.toolTip.SetToolTip(this.chkExtEvent4, resources.GetString("chkExtEvent4.ToolTip"));
            this.chkExtEvent4.CheckedChanged += new System.EventHandler(this.chkBox_CheckChanged);
            // 
            // EventsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpEvents);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvEvents);
            this.Name = "EventsControl";
            this.grpEvents.ResumeLayout(false);
            this.pnlValveOven.ResumeLayout(false);
            this.pnlAuxControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListView lvEvents;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colDevice;
        private System.Windows.Forms.ColumnHeader colAction;
        private System.Windows.Forms.GroupBox grpEvents;
        private System.Windows.Forms.CheckBox chkExtEvent1;
        private System.Windows.Forms.CheckBox chkExtEvent8;
        private System.Windows.Forms.CheckBox chkExtEvent7;
        private System.Windows.Forms.CheckBox chkExtEvent6;
        private System.Windows.Forms.CheckBox chkExtEvent5;
        private System.Windows.Forms.CheckBox chkExtEvent4;
        private System.Windows.Forms.CheckBox chkExtEvent3;
        private System.Windows.Forms.CheckBox chkExtEvent2;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlAuxControl;
        private System.Windows.Forms.Panel pnlValveOven;
        private System.Windows.Forms.CheckBox chkValveOvenEvent8;
        private System.Windows.Forms.CheckBox chkValveOvenEvent1;
        private System.Windows.Forms.CheckBox chkValveOvenEvent7;
        private System.Windows.Forms.CheckBox chkValveOvenEvent2;
        private System.Windows.Forms.CheckBox chkValveOvenEvent6;
        private System.Windows.Forms.CheckBox chkValveOvenEvent3;
        private System.Windows.Forms.CheckBox chkValveOvenEvent5;
        private System.Windows.Forms.CheckBox chkValveOvenEvent4;

        #endregion
    }
}
