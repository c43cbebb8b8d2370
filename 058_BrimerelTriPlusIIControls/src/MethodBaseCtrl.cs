/*
 * Base user control for method-editing panels. It holds the shared method data and a reentrancy
 * flag, offers helpers that fill combo boxes and select items by text or by module address, and
 * declares virtual hooks whose base versions do nothing or return a neutral result. UpdateData
 * ties the hooks together: it pulls values into m_dataInfo through GetData, then calls
 * SetupUIOnDataChanged, with m_Init blocking reentry. ValidateUI checks only the focused
 * AutoCompleteComboBox and either reports the error or, on override, resets the box.
 */
using System;
using Brimerel.TriPlusII.DataObjects;
using Brimerel.TriPlusII.Utilities;

namespace Brimerel.TriPlusII.Controls
{
    public class MethodBaseCtrl :  System.Windows.Forms.UserControl
	{		
        /// <summary>
        /// Method data shared with subclasses; UpdateData passes it by ref to GetData, and
        /// ValidateUI reads its Configuration to title the error box.
        /// </summary>
        protected TriPlusIIMethodData m_dataInfo;
        /// <summary>
        /// True only while UpdateData runs, so any UpdateData call made from code run by GetData or
        /// SetupUIOnDataChanged returns at once instead of recursing.
        /// </summary>
        protected bool            m_Init;


        #region utility methods

        /// <summary>
        /// Appends each string in list order without clearing existing items, so calling it twice
        /// duplicates every entry.
        /// </summary>
        protected void AddItemsToComboBox(ref System.Windows.Forms.ComboBox comboBox, System.Collections.Generic.List<string> volumeList)
        {
            foreach (string s in volumeList)
            {
                comboBox.Items.Add(s);
            }
        }

        protected void AddItemsToComboBox(ref AutoCompleteComboBox comboBox, System.Collections.Generic.List<string> volumeList)
        {
            // A ref argument must be a variable of the exact parameter type, hence the local of
            // type ComboBox; it refers to the same control, so the items land in comboBox.
            System.Windows.Forms.ComboBox box = (System.Windows.Forms.ComboBox)comboBox;
            this.AddItemsToComboBox(ref box, volumeList);
        }

        /// <summary>
        /// Selects the item equal to value, or else the first item; Items must not be empty, since
        /// setting SelectedIndex to 0 on an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        protected void SetSelectedIndex(ref System.Windows.Forms.ComboBox comboBox, string value)
        {
            // IndexOf matches with Equals, so string items match case-sensitively, unlike the
            // case-insensitive ColoredComboBox overload.
            if (comboBox.Items.IndexOf(value) >= 0)
            {
                comboBox.SelectedItem = value;
            }
            else
            {
                comboBox.SelectedIndex = 0;
            }

            // Places the caret at the start with no text highlighted.
            comboBox.Select(0, 0);
        }

        protected void SetSelectedIndex(ref AutoCompleteComboBox comboBox, string value)
        {
            System.Windows.Forms.ComboBox box = (System.Windows.Forms.ComboBox)comboBox;
            this.SetSelectedIndex(ref box, value);
        }

        protected void SetSelectedIndex(ref Brimerel.GCMS.Controls.ColoredComboBox comboBox, string value)
        {
            // Starts at -1 so the first item makes it 0. If nothing matches, the loop ends on the
            // last item, and the first item (none) is selected instead. It stays -1 only when the
            // list is empty, and the selection is then left unchanged.
            int selectedIndex = -1;
            bool found = false;
            foreach (var item in comboBox.Items)
            {
                selectedIndex++;
                if (string.Compare(item.Text, value, true) == 0)
                {
                    found = true;
                    break;
                }
            }

            if (selectedIndex >= 0)
            {
                comboBox.SelectedIndex = found ? selectedIndex : 0;
            }
            
        }

        protected void SetSelectedIndexByAddress(ref Brimerel.GCMS.Controls.ColoredComboBox comboBox, Module module)
        {
            // Same scan as the text version, but it compares the Address of each item's Tag,
            // ignoring case. With no match the first item (none) is selected. Every Tag must be a
            // Module, or the cast throws.
            int selectedIndex = -1;
            bool found = false;
            foreach (var item in comboBox.Items)
            {
                selectedIndex++;
                if (string.Compare(((Module)item.Tag).Address, module.Address, true) == 0)
                {
                    found = true;
                    break;
                }
            }

            if (selectedIndex >= 0)
            {
                comboBox.SelectedIndex = found ? selectedIndex : 0;
            }
            
        }

        /// <summary>
        /// Like SetSelectedIndex, but lands on the second item whenever the result is the first and
        /// another exists. For items none, A, B and value X, the scan picks 0 and this moves it to
        /// 1; a value matching the first item is moved too.
        /// </summary>
        protected void SetSelectedIndex2(ref Brimerel.GCMS.Controls.ColoredComboBox comboBox, string value)
        {
            SetSelectedIndex(ref comboBox, value);
            if (comboBox.SelectedIndex == 0 && System.Linq.Enumerable.Count(comboBox.Items) > 1)
            {
                comboBox.SelectedIndex = 1;
            }
        }
        

        protected void AddItemsToComboBox(ref System.Windows.Forms.ComboBox comboBox, ItemValue item)
        {
            // A null item or null Children adds nothing; otherwise each child's Data is appended
            // in order.
            if (item != null && item.Children != null)
            {
                foreach (ItemValue value in item.Children.Items)
                {
                    comboBox.Items.Add(value.Data);
                }
            }
        }

        protected void AddItemsToComboBox(ref AutoCompleteComboBox comboBox, ItemValue item)
        {
            System.Windows.Forms.ComboBox box = (System.Windows.Forms.ComboBox)comboBox;
            this.AddItemsToComboBox(ref box, item);
        }


        /// <summary>
        /// Pulls current control values into m_dataInfo, then lets the subclass refresh dependent
        /// UI. Exceptions are logged and not rethrown.
        /// </summary>
        protected void UpdateData()
        {
            if (m_Init)
            {
                return;
            }

            try
            {
                // Set before GetData so calls triggered by it or by SetupUIOnDataChanged are
                // ignored; the finally clears it even when either throws.
                m_Init = true;

                GetData(ref m_dataInfo);
                SetupUIOnDataChanged();
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
            finally
            {
                m_Init = false;
            }
        }

        /// <summary>
        /// Walks the whole control tree depth-first, clearing text selection in every
        /// AutoCompleteComboBox. An exception is logged and ends the walk at that level.
        /// </summary>
        protected void UnselectText(System.Windows.Forms.Control.ControlCollection controls)
        {
            try
            {
                if (controls != null)
                {
                    foreach (System.Windows.Forms.Control control in controls)
                    {
                        AutoCompleteComboBox box = control as AutoCompleteComboBox;
                        if (box != null)
                        {
                            box.Select(0, 0);
                        }
                        this.UnselectText(control.Controls);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogError(ex);
            }
        }

        #endregion

        #region event handlers

        protected virtual void SetupUIOnDataChanged()
        {
        }

        public virtual void GetData(ref TriPlusIIMethodData dataInfo)
        {
        }

        public virtual void SetData(TriPlusIIMethodData dataInfo)
        {
        }

        /// <summary>
        /// Base panels report no changes.
        /// </summary>
        public virtual bool IsModified(TriPlusIIMethodData dataInfo)
        {
            return false;
        }

        public virtual void SetupUI(TriPlusIIMethodData dataInfo)
        {
        }

        /// <summary>
        /// Base panels always pass data validation.
        /// </summary>
        public virtual bool ValidateData(bool isOverride, ref string errMsg)
        {
            return true;
        }

		/// <summary>
		/// errMsg selects the reporting mode: null shows a message box, while a non-null string is
		/// cleared and then receives the message. Returns false only when the focused
		/// AutoCompleteComboBox's ValidateData gives -1 and isOverride is false. Any exception is
		/// logged and the result is true.
		/// </summary>
		public virtual bool ValidateUI(bool isOverride, ref string errMsg)
        {
            try
            {
                if (errMsg != null)
                {
                    errMsg = "";
                }

                if (this.ActiveControl != null && this.ActiveControl.Focused)
                {
                    AutoCompleteComboBox comboBox = this.ActiveControl as AutoCompleteComboBox;		    
                    if (comboBox != null && comboBox.ValidateData(comboBox, comboBox.Text) == -1)
                    {
                        //is override
                        if (isOverride)
                        {
                            //Change selection to the first one
                            if (comboBox.Items != null && comboBox.Items.Count > 0)
                            {
                                comboBox.SelectedIndex = 0; 
                            }

                            return true;
                        }

                        string errInfo = ResourceUtility.GetString("MethodBaseCtrl_ErrorMessage_SelectValidValue");

                        if(errMsg == null)
                        {
                            // The box title is the device name derived from the configured
                            // TriPlusType.
                            System.Windows.Forms.MessageBox.Show(this, errInfo, GenericUtilities.GetDeviceName(m_dataInfo.Configuration.TriPlusType),                                                                   
                                                                 System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        }
                        else
                        {
                            errMsg = errInfo;                            
                        }

                        return false;
                    }
                }
            }
            catch(Exception ex)
            {
                LogUtility.LogError(ex);
            }
            return true;
        }

		#endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MethodBaseCtrl
            // 
            this.Name = "MethodBaseCtrl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
