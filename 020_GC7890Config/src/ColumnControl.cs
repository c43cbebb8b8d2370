/*
 * A WinForms user control that edits six fixed column slots, each a group box holding an installed
 * check box, a label and a device-name text box. Bind sorts the given column configs by their
 * extended-configuration index and binds slot N to the Nth entry through one shared BindingSource.
 * Toggling any check box re-runs UpdateEnabledProperties, which enables each slot's name label and
 * box only while that slot is marked installed. Device-name boxes cancel validation when the name
 * validator rejects them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using GC7890ConfigHelper;
using GC7890Toolbox;

namespace GC7890Config
{
    public class ColumnControl : UserControl
    {
        private IContainer components;
        private CheckBox checkBoxColum1Installed;
        private Label labelColum1DeviceName;
        private TextBox textBoxColum1DeviceName;
        private GroupBox groupBoxColumn1;
        private GroupBox groupBoxColumn2;
        private CheckBox checkBoxColum2Installed;
        private Label labelColum2DeviceName;
        private TextBox textBoxColum2DeviceName;
        private GroupBox groupBoxColumn3;
        private CheckBox checkBoxColum3Installed;
        private Label labelColum3DeviceName;
        private TextBox textBoxColum3DeviceName;
        private GroupBox groupBoxColumn4;
        private CheckBox checkBoxColum4Installed;
        private Label labelColum4DeviceName;
        private TextBox textBoxColum4DeviceName;
        private GroupBox groupBoxColumn5;
        private CheckBox checkBoxColum5Installed;
        private Label labelColum5DeviceName;
        private TextBox textBoxColum5DeviceName;
        private GroupBox groupBoxColumn6;
        private CheckBox checkBoxColum6Installed;
        private Label labelColum6DeviceName;
        private TextBox textBoxColum6DeviceName;
        /// <summary>
        /// Holds the sorted config list; Bind reads its items by position 0 to 5.
        /// </summary>
        private BindingSource m_BindingSource = new BindingSource();

        public ColumnControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list needs at least six entries, or indexing the binding source throws. Each call
        /// adds new bindings, so a second call on the same control would bind the same properties
        /// twice.
        /// </summary>
        internal void Bind(List<ColumnConfig> configList)
        {
            // The sort is done in place on the caller's list. The comparison subtracts indexes:
            // for indexes 3 and 1 it returns 2, so index 1 comes first and lands in slot 1.
            configList.Sort(delegate (ColumnConfig x, ColumnConfig y) { return x.ExtendedConfiguration.Index - y.ExtendedConfiguration.Index; });

            m_BindingSource.DataSource = configList;

            // OnPropertyChanged writes the check state back on every click. The name bindings
            // below use the default mode, so their text is written back on validation.
            checkBoxColum1Installed.DataBindings.Add("Checked", m_BindingSource[0], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum1DeviceName.DataBindings.Add("Text", m_BindingSource[0], "ExtendedConfiguration.DeviceName");

            checkBoxColum2Installed.DataBindings.Add("Checked", m_BindingSource[1], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum2DeviceName.DataBindings.Add("Text", m_BindingSource[1], "ExtendedConfiguration.DeviceName");

            checkBoxColum3Installed.DataBindings.Add("Checked", m_BindingSource[2], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum3DeviceName.DataBindings.Add("Text", m_BindingSource[2], "ExtendedConfiguration.DeviceName");

            checkBoxColum4Installed.DataBindings.Add("Checked", m_BindingSource[3], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum4DeviceName.DataBindings.Add("Text", m_BindingSource[3], "ExtendedConfiguration.DeviceName");

            checkBoxColum5Installed.DataBindings.Add("Checked", m_BindingSource[4], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum5DeviceName.DataBindings.Add("Text", m_BindingSource[4], "ExtendedConfiguration.DeviceName");

            checkBoxColum6Installed.DataBindings.Add("Checked", m_BindingSource[5], "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxColum6DeviceName.DataBindings.Add("Text", m_BindingSource[5], "ExtendedConfiguration.DeviceName");
        }

        /// <summary>
        /// All six slots are recomputed on every call, whichever box changed, so callers can also
        /// use it to sync the enabled state after binding.
        /// </summary>
        internal void UpdateEnabledProperties()
        {
            bool installed = checkBoxColum1Installed.Checked;
            labelColum1DeviceName.Enabled = installed;
            textBoxColum1DeviceName.Enabled = installed;

            installed = checkBoxColum2Installed.Checked;
            labelColum2DeviceName.Enabled = installed;
            textBoxColum2DeviceName.Enabled = installed;

            installed = checkBoxColum3Installed.Checked;
            labelColum3DeviceName.Enabled = installed;
            textBoxColum3DeviceName.Enabled = installed;

            installed = checkBoxColum4Installed.Checked;
            labelColum4DeviceName.Enabled = installed;
            textBoxColum4DeviceName.Enabled = installed;

            installed = checkBoxColum5Installed.Checked;
            labelColum5DeviceName.Enabled = installed;
            textBoxColum5DeviceName.Enabled = installed;

            installed = checkBoxColum6Installed.Checked;
            labelColum6DeviceName.Enabled = installed;
            textBoxColum6DeviceName.Enabled = installed;
        }

        private void OnDeviceNameValidating(object sender, CancelEventArgs e)
        {
            // Setting Cancel keeps focus in the text box until the validator accepts the name.
            e.Cancel = !GC7890Config.Tools.GC7890ConfigXml.IsValidChromeleonDeviceName(sender);
        }

        /// <summary>
        /// One handler is shared by all six check boxes.
        /// </summary>
        private void checkBoxColumInstalled_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledProperties();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The control's child controls are
            // disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text and layout come from the resource file. The six groups are added from 6 down to 1,
        /// so group 1 ends up first in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColumnControl));
            this.checkBoxColum1Installed = new CheckBox();
            this.labelColum1DeviceName = new Label();
            this.textBoxColum1DeviceName = new TextBox();
            this.groupBoxColumn1 = new GroupBox();
            this.groupBoxColumn2 = new GroupBox();
            this.checkBoxColum2Installed = new CheckBox();
            this.labelColum2DeviceName = new Label();
            this.textBoxColum2DeviceName = new TextBox();
            this.groupBoxColumn3 = new GroupBox();
            this.checkBoxColum3Installed = new CheckBox();
            this.labelColum3DeviceName = new Label();
            this.textBoxColum3DeviceName = new TextBox();
            this.groupBoxColumn4 = new GroupBox();
            this.checkBoxColum4Installed = new CheckBox();
            this.labelColum4DeviceName = new Label();
            this.textBoxColum4DeviceName = new TextBox();
            this.groupBoxColumn5 = new GroupBox();
            this.checkBoxColum5Installed = new CheckBox();
            this.labelColum5DeviceName = new Label();
            this.textBoxColum5DeviceName = new TextBox();
            this.groupBoxColumn6 = new GroupBox();
            this.checkBoxColum6Installed = new CheckBox();
            this.labelColum6DeviceName = new Label();
            this.textBoxColum6DeviceName = new TextBox();
            this.groupBoxColumn1.SuspendLayout();
            this.groupBoxColumn2.SuspendLayout();
            this.groupBoxColumn3.SuspendLayout();
            this.groupBoxColumn4.SuspendLayout();
            this.groupBoxColumn5.SuspendLayout();
            this.groupBoxColumn6.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxColum1Installed
            // 
            resources.ApplyResources(this.checkBoxColum1Installed, "checkBoxColum1Installed");
            this.checkBoxColum1Installed.Name = "checkBoxColum1Installed";
            this.checkBoxColum1Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum1Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum1DeviceName
            // 
            resources.ApplyResources(this.labelColum1DeviceName, "labelColum1DeviceName");
            this.labelColum1DeviceName.Name = "labelColum1DeviceName";
            // 
            // textBoxColum1DeviceName
            // 
            resources.ApplyResources(this.textBoxColum1DeviceName, "textBoxColum1DeviceName");
            this.textBoxColum1DeviceName.Name = "textBoxColum1DeviceName";
            this.textBoxColum1DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // groupBoxColumn1
            // 
            this.groupBoxColumn1.Controls.Add(this.checkBoxColum1Installed);
            this.groupBoxColumn1.Controls.Add(this.labelColum1DeviceName);
            this.groupBoxColumn1.Controls.Add(this.textBoxColum1DeviceName);
            resources.ApplyResources(this.groupBoxColumn1, "groupBoxColumn1");
            this.groupBoxColumn1.Name = "groupBoxColumn1";
            this.groupBoxColumn1.TabStop = false;
            // 
            // groupBoxColumn2
            // 
            this.groupBoxColumn2.Controls.Add(this.checkBoxColum2Installed);
            this.groupBoxColumn2.Controls.Add(this.labelColum2DeviceName);
            this.groupBoxColumn2.Controls.Add(this.textBoxColum2DeviceName);
            resources.ApplyResources(this.groupBoxColumn2, "groupBoxColumn2");
            this.groupBoxColumn2.Name = "groupBoxColumn2";
            this.groupBoxColumn2.TabStop = false;
            // 
            // checkBoxColum2Installed
            // 
            resources.ApplyResources(this.checkBoxColum2Installed, "checkBoxColum2Installed");
            this.checkBoxColum2Installed.Name = "checkBoxColum2Installed";
            this.checkBoxColum2Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum2Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum2DeviceName
            // 
            resources.ApplyResources(this.labelColum2DeviceName, "labelColum2DeviceName");
            this.labelColum2DeviceName.Name = "labelColum2DeviceName";
            // 
            // textBoxColum2DeviceName
            // 
            resources.ApplyResources(this.textBoxColum2DeviceName, "textBoxColum2DeviceName");
            this.textBoxColum2DeviceName.Name = "textBoxColum2DeviceName";
            this.textBoxColum2DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // groupBoxColumn3
            // 
            this.groupBoxColumn3.Controls.Add(this.checkBoxColum3Installed);
            this.groupBoxColumn3.Controls.Add(this.labelColum3DeviceName);
            this.groupBoxColumn3.Controls.Add(this.textBoxColum3DeviceName);
            resources.ApplyResources(this.groupBoxColumn3, "groupBoxColumn3");
            this.groupBoxColumn3.Name = "groupBoxColumn3";
            this.groupBoxColumn3.TabStop = false;
            // 
            // checkBoxColum3Installed
            // 
            resources.ApplyResources(this.checkBoxColum3Installed, "checkBoxColum3Installed");
            this.checkBoxColum3Installed.Name = "checkBoxColum3Installed";
            this.checkBoxColum3Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum3Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum3DeviceName
            // 
            resources.ApplyResources(this.labelColum3DeviceName, "labelColum3DeviceName");
            this.labelColum3DeviceName.Name = "labelColum3DeviceName";
            // 
            // textBoxColum3DeviceName
            // 
            resources.ApplyResources(this.textBoxColum3DeviceName, "textBoxColum3DeviceName");
            this.textBoxColum3DeviceName.Name = "textBoxColum3DeviceName";
            this.textBoxColum3DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // groupBoxColumn4
            // 
            this.groupBoxColumn4.Controls.Add(this.checkBoxColum4Installed);
            this.groupBoxColumn4.Controls.Add(this.labelColum4DeviceName);
            this.groupBoxColumn4.Controls.Add(this.textBoxColum4DeviceName);
            resources.ApplyResources(this.groupBoxColumn4, "groupBoxColumn4");
            this.groupBoxColumn4.Name = "groupBoxColumn4";
            this.groupBoxColumn4.TabStop = false;
            // 
            // checkBoxColum4Installed
            // 
            resources.ApplyResources(this.checkBoxColum4Installed, "checkBoxColum4Installed");
            this.checkBoxColum4Installed.Name = "checkBoxColum4Installed";
            this.checkBoxColum4Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum4Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum4DeviceName
            // 
            resources.ApplyResources(this.labelColum4DeviceName, "labelColum4DeviceName");
            this.labelColum4DeviceName.Name = "labelColum4DeviceName";
            // 
            // textBoxColum4DeviceName
            // 
            resources.ApplyResources(this.textBoxColum4DeviceName, "textBoxColum4DeviceName");
            this.textBoxColum4DeviceName.Name = "textBoxColum4DeviceName";
            this.textBoxColum4DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // groupBoxColumn5
            // 
            this.groupBoxColumn5.Controls.Add(this.checkBoxColum5Installed);
            this.groupBoxColumn5.Controls.Add(this.labelColum5DeviceName);
            this.groupBoxColumn5.Controls.Add(this.textBoxColum5DeviceName);
            resources.ApplyResources(this.groupBoxColumn5, "groupBoxColumn5");
            this.groupBoxColumn5.Name = "groupBoxColumn5";
            this.groupBoxColumn5.TabStop = false;
            // 
            // checkBoxColum5Installed
            // 
            resources.ApplyResources(this.checkBoxColum5Installed, "checkBoxColum5Installed");
            this.checkBoxColum5Installed.Name = "checkBoxColum5Installed";
            this.checkBoxColum5Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum5Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum5DeviceName
            // 
            resources.ApplyResources(this.labelColum5DeviceName, "labelColum5DeviceName");
            this.labelColum5DeviceName.Name = "labelColum5DeviceName";
            // 
            // textBoxColum5DeviceName
            // 
            resources.ApplyResources(this.textBoxColum5DeviceName, "textBoxColum5DeviceName");
            this.textBoxColum5DeviceName.Name = "textBoxColum5DeviceName";
            this.textBoxColum5DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // groupBoxColumn6
            // 
            this.groupBoxColumn6.Controls.Add(this.checkBoxColum6Installed);
            this.groupBoxColumn6.Controls.Add(this.labelColum6DeviceName);
            this.groupBoxColumn6.Controls.Add(this.textBoxColum6DeviceName);
            resources.ApplyResources(this.groupBoxColumn6, "groupBoxColumn6");
            this.groupBoxColumn6.Name = "groupBoxColumn6";
            this.groupBoxColumn6.TabStop = false;
            // 
            // checkBoxColum6Installed
            // 
            resources.ApplyResources(this.checkBoxColum6Installed, "checkBoxColum6Installed");
            this.checkBoxColum6Installed.Name = "checkBoxColum6Installed";
            this.checkBoxColum6Installed.UseVisualStyleBackColor = true;
            this.checkBoxColum6Installed.CheckedChanged += new EventHandler(this.checkBoxColumInstalled_CheckedChanged);
            // 
            // labelColum6DeviceName
            // 
            resources.ApplyResources(this.labelColum6DeviceName, "labelColum6DeviceName");
            this.labelColum6DeviceName.Name = "labelColum6DeviceName";
            // 
            // textBoxColum6DeviceName
            // 
            resources.ApplyResources(this.textBoxColum6DeviceName, "textBoxColum6DeviceName");
            this.textBoxColum6DeviceName.Name = "textBoxColum6DeviceName";
            this.textBoxColum6DeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // 
            // ColumnControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxColumn6);
            this.Controls.Add(this.groupBoxColumn5);
            this.Controls.Add(this.groupBoxColumn4);
            this.Controls.Add(this.groupBoxColumn3);
            this.Controls.Add(this.groupBoxColumn2);
            this.Controls.Add(this.groupBoxColumn1);
            this.Name = "ColumnControl";
            this.groupBoxColumn1.ResumeLayout(false);
            this.groupBoxColumn1.PerformLayout();
            this.groupBoxColumn2.ResumeLayout(false);
            this.groupBoxColumn2.PerformLayout();
            this.groupBoxColumn3.ResumeLayout(false);
            this.groupBoxColumn3.PerformLayout();
            this.groupBoxColumn4.ResumeLayout(false);
            this.groupBoxColumn4.PerformLayout();
            this.groupBoxColumn5.ResumeLayout(false);
            this.groupBoxColumn5.PerformLayout();
            this.groupBoxColumn6.ResumeLayout(false);
            this.groupBoxColumn6.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
