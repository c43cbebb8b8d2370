using System;
using Mivotor.Common.Controls;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The recycle bin of a data vault: its folder "Recycle Bin" right below the vault.
    /// </summary>
    public static class RecycleBin
    {
        public const string FolderName = "Recycle Bin";

        public static string DisplayName
        {
            get { return FolderName; }
        }

        public static bool IsRecycleBin(IDataItem item)
        {
            return item is IFolder && item.Parent is IDataSource && item.Name == FolderName;
        }

        public static bool IsRecycleBin(Uri url)
        {
            return url != null && url.Segments.Length == 3 && Uri.UnescapeDataString(url.Segments[2]).TrimEnd('/') == FolderName;
        }
    }
}

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// How full a data vault's database is, as its size monitor reports it.
    /// </summary>
    public class DatabaseCapacityInfo
    {
        public Guid Id { get; set; }
        public string DatabaseName { get; set; }
        public string HostName { get; set; }
        public bool IsLocal { get; set; }
        public double UsedSpacePercent { get; set; }
        public string PossibleAction { get; set; }
        public MessageImportance MessageImportance { get; set; }

        public string MessageImportanceText
        {
            get { return MessageImportance.ToString(); }
        }
    }
}
