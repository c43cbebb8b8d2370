/*
 * Shows a preferences dialog where the user picks a drag-and-drop option and toggles tooltips,
 * writing each change straight into UserProfiles as soon as the control changes. On load, outside
 * design mode, it fills the combo box with descriptions of DragDropOption values, selects the
 * stored option, and sets the checkbox from the stored tooltip flag. Handlers are detached while
 * controls are filled, so that loading does not write back to the profile.
 */
using System;
using Mivotor.Torrerix.Common.UserProfiles;
using Mivotor.Common.Utilities;
using System.Windows.Forms;
using System.ComponentModel;

namespace Mivotor.Torrerix.Shell
{
    internal partial class PreferencesForm : Form
    {
        public PreferencesForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                InitializeDragDropOptions();
                InitializeToolTip();
            }
            base.OnLoad(e);
        }

        #region DragDrop
        private void InitializeDragDropOptions()
        {
            // Detached so that clearing, filling and setting Text do not fire OnDragOptionChanged.
            m_DragOptions.SelectedIndexChanged -= OnDragOptionChanged;
            m_DragOptions.Items.Clear();
            foreach (Enum enumVal in Enum.GetValues(typeof(DragDropOption)))
            {
                object enumAttributes = EnumHelper.GetEnumAttribute(enumVal, typeof(BrowsableAttribute));
                BrowsableAttribute browsableAttr = enumAttributes as BrowsableAttribute;
                // Values without a BrowsableAttribute are listed; only those marked
                // Browsable(false) are skipped.
                if ( browsableAttr == null || browsableAttr.Browsable == true) 
                {
                    string value = EnumHelper.GetEnumDescription(enumVal);
                    if (!string.IsNullOrEmpty(value))
                    {
                        m_DragOptions.Items.Add(value);
                    }
                }
            }
            // Setting Text selects the list item whose text equals the stored option's
            // description.
            m_DragOptions.Text = EnumHelper.GetEnumDescription(UserProfiles.DragDropOption);

            m_DragOptions.SelectedIndexChanged += OnDragOptionChanged;
        }
        #endregion
        
        #region Tooltip options.
        private void InitializeToolTip()
        {
            m_CheckBoxTooltip.CheckedChanged -= OnTooltipCheckedChanged;
            m_CheckBoxTooltip.Checked = UserProfiles.ShowTooltipsOption;
            m_CheckBoxTooltip.CheckedChanged += OnTooltipCheckedChanged;
        }
        #endregion

        #region event handlers
        
        private void OnDragOptionChanged(object sender, EventArgs e)
        {
            // The combo box holds descriptions, so the selected text is mapped back to its enum
            // value.
            UserProfiles.DragDropOption = (DragDropOption)EnumHelper.GetEnumValue(m_DragOptions.Text, typeof(DragDropOption));
        }

        private void OnTooltipCheckedChanged(object sender, EventArgs e)
        {
            UserProfiles.ShowTooltipsOption = m_CheckBoxTooltip.Checked;
        }
        #endregion
    }
}
