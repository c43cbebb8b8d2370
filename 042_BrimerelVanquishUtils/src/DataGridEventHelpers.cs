using System;
using Mivotor.CmDDK;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// This class provides event handlers for datagridview and databinding
/// </summary>
namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Static handlers for grids whose DataSource is a BindingList&lt;PropertyRepository&gt;. Any
    /// other data source leads to a NullReferenceException.
    /// </summary>
    public class DataGridEventHelpers
    {
        public static void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells report negative indices and carry no property.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            DataGridView ctrl = sender as DataGridView;

            //Retrieve the data displayed in the current column
            // if this is a masked edit control setup the mask
            string propName = ctrl.Columns[e.ColumnIndex].Name;

            // The column Name must match a property name in the row. If FindProperty returns null,
            // the next line throws.
            PropertyData prop = (ctrl.DataSource as System.ComponentModel.BindingList<PropertyRepository>)[e.RowIndex].FindProperty(propName);

            //Set the cell's read-only property to match the column defintion
            ctrl[e.ColumnIndex, e.RowIndex].ReadOnly = prop.ReadOnly;

            // Render all readonly fields in grey
            if (prop.ReadOnly)
            {
                // LightGray is 211,211,211. Adding 20 per channel gives 231,231,231, a lighter
                // grey.
                Color bgcolor = Color.FromArgb(Color.LightGray.R+20, Color.LightGray.G+20, Color.LightGray.B+20);
                e.CellStyle.BackColor = bgcolor;
            }

            // Set formating
            if ((prop.Format != null) && (prop.Format.Length > 0))
            {
                e.CellStyle.Format = prop.Format;
            }
        }

        public static void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Remove any error from the row
            DataGridView ctrl = sender as DataGridView;
            // Clears any error text left by the validating handlers once the edit ends.
            ctrl.CurrentRow.ErrorText = "";
        }

        public static void DataGridView_NameValidating(object sender, DataGridViewCellValidatingEventArgs e, OnTriggerValidateDeviceName validateCB)
        {
            if (validateCB == null) return;
            string errMsg;

            // The entering name can be rejected, causing the cell edit not to be done (Cancel = true)
            DataGridView ctrl = sender as DataGridView;
            
            if (ctrl != null)
            {
                // Only edited cells are validated. Merely leaving an unchanged cell is never
                // rejected.
                if ( !ctrl.IsCurrentCellDirty)
                {
                    return;
                }

                // databinding instance of propertyrepository
                System.ComponentModel.BindingList<PropertyRepository> bl =
                                    ctrl.DataSource as System.ComponentModel.BindingList<PropertyRepository>;

                // PropertyData instances, e.g. for "Name" and "Enabled" properties;
                PropertyData editData = bl[e.RowIndex].FindProperty(ctrl.Columns[e.ColumnIndex].DataPropertyName);
                PropertyData nameData = bl[e.RowIndex].FindProperty( "Name");
                PropertyData enabledData = bl[e.RowIndex].FindProperty( "Enabled");

                // A name is checked only for enabled rows. An unchanged name is accepted even if
                // the callback rejects it.
                if ((ctrl.Columns[e.ColumnIndex].DataPropertyName == "Name") && (enabledData != null) && (Convert.ToBoolean(enabledData.Value)))
                {
                    if (!validateCB(e.FormattedValue.ToString(), out errMsg))
                    {
                        if (editData.Value.ToString() != e.FormattedValue.ToString())
                        {
                            // Cancel edit. Show error text
                            ctrl.CurrentRow.ErrorText = errMsg;
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                // check if enabled flag has been manipulated in a way that a zone component will be used that is untypcal
                // determine type
                else if ((ctrl.Columns[e.ColumnIndex].DataPropertyName == "Enabled") && (nameData != null))
                {
                    // Enabling a row requires its current name to pass the callback. Disabling is
                    // never rejected.
                    if (Convert.ToBoolean(e.FormattedValue) && (!validateCB(nameData.Value.ToString(), out errMsg)))
                    {
                        ctrl.CurrentRow.ErrorText = errMsg;
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }
    }
}
