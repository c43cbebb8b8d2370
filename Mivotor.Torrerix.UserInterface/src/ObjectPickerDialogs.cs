using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker
{
    /// <summary>
    /// The object picker as its callers set it up and read it.
    /// </summary>
    public interface IObjectPickerDialog : IDisposable
    {
        Uri InitialUrl { get; set; }

        PickMode PickMode { get; set; }

        bool CheckObjectExists { get; set; }

        bool MultiSelect { get; set; }

        bool HideLegacyDataVaults { get; set; }

        bool HideLockedObjects { get; set; }

        bool HideReadOnlyDataVaults { get; set; }

        string Title { get; set; }

        IList<Uri> SelectedUrls { get; }

        void AddFilter(ItemTypeId itemType);

        DialogResult ShowDialog();
    }

    public partial class ObjectPickerDialog
    {
        /// <summary>Picks only items that exist (the picker offers no others).</summary>
        public bool CheckObjectExists { get; set; }

        IList<Uri> IObjectPickerDialog.SelectedUrls
        {
            get { return SelectedUrls.ToList(); }
        }
    }
}
