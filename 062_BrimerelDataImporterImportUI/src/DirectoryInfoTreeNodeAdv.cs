/*
 * Tree node that wraps a DirectoryInfo, shows the folder's name as its text, and hands the image
 * list and the fixed key "Folder" to its base class. The DirectoryInfo must not be null, because
 * its Name is read in the constructor.
 */
using System.IO;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal class DirectoryInfoTreeNodeAdv : SequenceArrangementKeyedTreeNodeAdv
    {
        private const string Key = "Folder";
        public DirectoryInfoTreeNodeAdv(DirectoryInfo directoryInfo, ImageList imageList)
            : base(imageList, Key)
        {
            m_DirectoryInfo = directoryInfo;
            Text = directoryInfo.Name;
        }

        private readonly DirectoryInfo m_DirectoryInfo;

        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return m_DirectoryInfo;
            }
        }
    }
}
