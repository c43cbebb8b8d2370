using System.IO;
using System.Windows.Forms;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// An injection of a sequence in the sequence arrangement dialog: one file. GroupingIndex numbers the runs of
    /// injections of one date and vial.
    /// </summary>
    internal class InjectionTreeNodeAdv : SequenceArrangementKeyedTreeNodeAdv
    {
        private const string Key = "Injection";

        public InjectionTreeNodeAdv(FileInfoTreeNodeAdv fileNode, ImageList imageList)
            : this(fileNode.FileInfo, imageList)
        {
        }

        public InjectionTreeNodeAdv(FileInfo fileInfo, ImageList imageList)
            : base(imageList, Key)
        {
            FileInfo = fileInfo;
            Text = fileInfo.Name;
        }

        public FileInfo FileInfo { get; private set; }

        public int GroupingIndex { get; set; }
    }
}
