/*
 * Tree node that wraps a FileInfo, shows the file's name, and gives its base class the image list
 * and the fixed key "FileInfo". The FileInfo must not be null, because its Name is read here.
 */
using System.IO;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal class FileInfoTreeNodeAdv : SequenceArrangementKeyedTreeNodeAdv
    {
        private const string Key = "FileInfo";

        public FileInfoTreeNodeAdv(FileInfo fileInfo, ImageList imageList)
            : base(imageList, Key)
        {
            m_FileInfo = fileInfo;
            Text = fileInfo.Name;
        }

        private readonly FileInfo m_FileInfo;

        public FileInfo FileInfo
        {
            get
            {
                return m_FileInfo;
            }
        }
    }
}
