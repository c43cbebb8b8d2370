using System;
using System.IO;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// The folders of the product's data on this computer.
    /// </summary>
    public static class ApplicationFolders
    {
        /// <summary>
        /// The product's data folder: the common one for a system-level user, the user's own otherwise.
        /// </summary>
        public static string GetProductDataFolder(DataSourceUserLevel userLevel)
        {
            Environment.SpecialFolder root = userLevel >= DataSourceUserLevel.System ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData;
            return Path.Combine(Environment.GetFolderPath(root), "Mivotor", "Torrerix");
        }
    }
}
