/*
 * Keeps one process-wide ImageList for the import tree. It holds four fixed images keyed by the
 * Group, File, Folder and Database constants, plus one small icon per file extension that AddIcon
 * adds on demand. Instance exposes that list. Icons records which extension keys have already been
 * added, so each extension is drawn only once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brimerel.DataImporter.ImportUI
{
    internal static class ImportControlImageList
    {
        #region Constants 

        public const string GroupKey = "Group";
        public const string FileKey = "File";
        public const string FolderKey = "Folder";
        public const string DatabaseKey = "Database";
        #endregion Constants

        #region Fields 
        
        private static readonly ImageList ImageList;
        private static readonly List<string> Icons;

        static ImportControlImageList()
        {
            Icons = new List<string>();

            // Fixed images go in a set order: File at index 0, Folder 1, Group 2, Database 3.
            ImageList = new ImageList();
            //icons should match the following indices

            ImageList.Images.Add(FileKey, Properties.Resources.File16);
            ImageList.Images.Add(FolderKey, Properties.Resources.Directory16);
            ImageList.Images.Add(GroupKey, Properties.Resources.Sequence16);
            ImageList.Images.Add(DatabaseKey, Properties.Resources.Database16);
        }

        #endregion Fields
        
        #region Methods (2)

        // Public Methods (2)

        public static ImageList Instance
        {
            get { return ImageList; }
        }

        public static void AddIcon(string path)
        {
            var extension = System.IO.Path.GetExtension(path);
            if (extension != null)
            {
                // Upper-casing makes a.png and B.PNG share the key .PNG, so the second path adds
                // nothing.
                extension = extension.ToUpperInvariant();
                if (!Icons.Contains(extension))
                {
                    // The icon is disposed after it is drawn onto the bitmap; the bitmap itself
                    // stays in the image list.
                    using (var icon = NativeMethods.GetSmallIcon(path))
                    {
                        var bitmap =
                            new Bitmap(icon.Size.Width, icon.Size.Height);

                        using (var graphics = Graphics.FromImage(bitmap))
                        {
                            graphics.DrawIcon(icon, 0, 0);
                        }

                        // Recorded together with the image so the Contains check skips this
                        // extension from now on.
                        Icons.Add(extension);
                        ImageList.Images.Add(extension, bitmap);
                    }
                }
            }            
        }

        #endregion Methods
    }
}
