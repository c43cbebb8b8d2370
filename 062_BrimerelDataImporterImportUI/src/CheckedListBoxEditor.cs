/*
 * Provides a drop-down property editor that lets the user tick tags from a list fetched from a
 * user-access service, and stores the choice as one comma-separated string. EditValue builds the
 * list box through SetupCheckedListBox, which pre-checks the tags named in the current value. It
 * then shows the box through the editor service and joins the checked items' text back together
 * with commas. Without an editor service the value comes back unchanged, and any exception falls
 * back to the base editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms.Design;
using Mivotor.Torrerix.Common.UserManagement.Service;
using Mivotor.Common.Controls;
using Brimerel.Torrerix.Common.AdminConsole;

namespace Brimerel.DataImporter.ImportUI
{
    internal class CheckedListBoxEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            try
            {
                var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (editorService != null)
                {
                    var checkedListBox = new CheckedListBox();
                    SetupCheckedListBox(checkedListBox, value as String);
                    editorService.DropDownControl(checkedListBox);

                    var result = new StringBuilder();
                    // Each checked item is followed by a comma and the last comma is then removed,
                    // e.g. checked "A" and "C" build "A,C," and return "A,C". With nothing checked
                    // the result is an empty string, not null.
                    foreach (var item in checkedListBox.Items.Where(item => item.IsChecked))
                    {
                        result.Append(item.Text);
                        result.Append(',');
                    }
                    if (result.Length > 0)
                    {
                        result.Remove(result.Length - 1, 1);
                    }

                    return result.ToString();
                }
                // No editor service means no drop-down can be shown, so the incoming value is kept
                // as is.
                return value;
            }
            catch (Exception)
            {
            }
            // Reached only after an exception was swallowed above.
            return base.EditValue(context, provider, value);
        }

        private static void SetupCheckedListBox(CheckedListBox control, string tagString)
        {
            control.Items.Clear();
            var cmUserAccess = AdminConsoleServices.GetService<CmUserAccess>();
            IList<string> tags = new List<string>();
            if (cmUserAccess != null)
            {
                // If the service is not found, tags stays empty and the list box gets no items.
                tags = cmUserAccess.GetUserTags("eWorkflow").ToList();
            }
            if (tags.Count > 0)
            {
                // The value is split on commas with no trimming, so "A, B" matches only tags named
                // exactly "A" and " B".
                var selectedTags = tagString == null ? null : tagString.Split(',');
                foreach (var tag in tags)
                {
                    var item = new CheckedListBoxItem(tag);
                    control.Items.Add(item);
                    // With no selection string, IsChecked keeps its default of false.
                    if (selectedTags != null && selectedTags.Length > 0)
                    {
                        item.IsChecked = selectedTags.Contains(tag);
                    }
                }
            }
            // Sizes the box to show every item without scrolling. With no items the height is
            // zero.
            control.Height = control.ItemHeight * control.Items.Count;
        }

        /// <summary>
        /// Item wrapper for the list box. ImageIndex stays 0 unless set, and no tooltip is given.
        /// </summary>
        internal class CheckedListBoxItem : ICheckedListBoxItem
        {
            public CheckedListBoxItem(string text)
            {
                Text = text;
            }

            public bool IsChecked { get; set; }
            public int ImageIndex { get; set; }
            public string Text { get; private set; }
            public string ToolTipText { get { return null; } }
        }
    }
}
