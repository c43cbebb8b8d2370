/*
 * Modal property editor that opens an object picker so the user can choose one destination
 * container, starting at the current Uri when the value is one. The picker allows only existing
 * containers and a single selection, adds a ChromatographyStudy filter, and hides legacy, locked
 * and read-only data vaults. Pressing OK returns the first selected Url. Cancelling, or any
 * exception, falls through to the base editor's result.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker;
using Brimerel.DataImporter.Properties;

namespace Brimerel.DataImporter.ImportUI
{
    internal class DestinationEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            var currentLocation = value as Uri;
            try
            {
                using (IObjectPickerDialog dlg = new ObjectPickerDialog())
                {
                    if (currentLocation != null)
                    {
                        dlg.InitialUrl = currentLocation;
                    }
                    dlg.PickMode = PickMode.PickContainer;
                    dlg.CheckObjectExists = true;
                    dlg.AddFilter(ItemTypeId.ChromatographyStudy);
                    dlg.MultiSelect = false;
                    dlg.HideLegacyDataVaults = true;
                    dlg.HideLockedObjects = true;
                    dlg.HideReadOnlyDataVaults = true;
                    dlg.Title = Resources.Select_Destination_Parent;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // MultiSelect is off, so the first entry is the only selection.
                        return dlg.SelectedUrls[0];
                    }
                }
            }
            catch (Exception)
            {
            }
            // The base UITypeEditor returns the incoming value, so the destination stays
            // unchanged.
            return base.EditValue(context, provider, value);
        }
    }
}
