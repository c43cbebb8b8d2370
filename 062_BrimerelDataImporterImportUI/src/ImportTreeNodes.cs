using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// A node of the import list: its image is the one of its key in the tree's state image list (an extension
    /// such as ".cdf", "Folder", "Group", "Database"), and its settings, shown in the settings grid, report their
    /// changes by name.
    /// </summary>
    internal abstract class ImportFormKeyedTreeNodeAdv : TreeNodeAdv, INotifyPropertyChanged
    {
        public const string PropertyNameSource = "Source";
        public const string PropertyNameDestination = "Destination";
        public const string PropertyNameName = "Name";
        public const string PropertyNamePlugin = "Plugin";
        public const string PropertyNameSearchSubfolders = "SearchSubfolders";

        protected ImportFormKeyedTreeNodeAdv(string key)
        {
            Key = key;
            StateImageKey = key;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        public string Key { get; private set; }

        [Browsable(false)]
        public abstract bool IsDraggable { get; }

        public abstract ImportPluginWrapper PluginWrapper { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A node of the sequence arrangement dialog's trees, shown with the image of its key in the dialog's image list.
    /// </summary>
    internal abstract class SequenceArrangementKeyedTreeNodeAdv : TreeNodeAdv
    {
        protected SequenceArrangementKeyedTreeNodeAdv(ImageList imageList, string key)
        {
            Key = key;
            StateImageKey = key;
            StateImageIndex = imageList != null ? imageList.Images.IndexOfKey(key) : -1;
        }

        public string Key { get; private set; }
    }

    /// <summary>
    /// A sequence to be made by an import: its children are its injections. IsGrouped tells that the injections
    /// carry valid grouping indices (same date and vial), which the dialog shades.
    /// </summary>
    internal class SequenceTreeNodeAdv : SequenceArrangementKeyedTreeNodeAdv
    {
        public const string SequenceKey = "Sequence";

        public SequenceTreeNodeAdv(string name, ImageList imageList)
            : base(imageList, SequenceKey)
        {
            Text = name;
        }

        public bool IsGrouped { get; set; }
    }
}
