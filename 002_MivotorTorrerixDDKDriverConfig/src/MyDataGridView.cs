using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.DriverConfig
{
    ///<summary>
    /// Overrides DataGridView to provide custom behavior on ProcessEscapeKey
    ///</summary>
    internal class MyDataGridView : DataGridView
    {

        /// <summary>
        /// Overrides ProcessDiaglogKey method to check if the cell is in edit mode and perform the ESC behavior
        /// </summary>
        /// <param name="keyData">Key value</param>
        /// <returns>Returns true or false Indicating if the key is processed or not</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData == Keys.Escape) && (CurrentCell != null) && (CurrentCell.IsInEditMode))
            {
                // Escape cancels the edit in the current cell and is consumed, so it does not
                // reach the form and close the dialog.
                ProcessEscapeKey(Keys.Escape);
                return true;
            }
            // Outside edit mode Escape goes on through normal dialog-key handling.
            return base.ProcessDialogKey(keyData);
        }
    }
}
