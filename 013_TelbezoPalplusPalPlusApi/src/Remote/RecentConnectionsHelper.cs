/*
 * Stores and finds per-host configuration files in a folder under the machine-wide application
 * data folder. File names are built from a connection address by turning every character other
 * than a letter, digit or dot into '_'. The listing and lookup methods take the second
 * '_'-separated piece of an entry's name as the host name. Each read of FileLocation creates the
 * folder if it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class RecentConnectionsHelper
    {
        internal static string FileLocation
        {
            get
            {
                var fileLocation =
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"PAL3 System\Integration\RecentConfigurations");
                // Runs on every access, so callers never see a missing folder.
                if (!Directory.Exists(fileLocation))
                {
                    Directory.CreateDirectory(fileLocation);
                }
                return fileLocation;
            }
        }

        internal static String GetRecentConfigurationsFilePath(string address)
        {
            var sb = new StringBuilder();
            foreach (var c in address)
            {
                if (Char.IsLetterOrDigit(c) || c.Equals('.'))
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('_');
                }
            }
            return Path.Combine(FileLocation, sb.ToString());
        }

        /// <summary>
        /// Runs lazily as an iterator, so the folder is read only when enumeration starts. The
        /// HashSet drops host names already returned.
        /// </summary>
        internal static IEnumerable<string> GetRecentlyConnectedHosts()
        {
            var existingNames = new HashSet<string>();
            foreach (string f in Directory.GetFileSystemEntries(FileLocation))
            {
                var splitted = f.Split('_');
                if (splitted.Length <= 1) continue;
                var name = splitted[1];
                if (!existingNames.Add(name)) continue;
                yield return name;
            }
        }

        internal static Stream GetRecentlyConnectedHostConfiguration(string instrumentHost)
        {
            DirectoryInfo fileLocation = new DirectoryInfo(FileLocation);
            // Files are tried newest first by LastWriteTime, so the most recently written file for
            // a host wins. For a file named "cfg_myhost_1", the host is "myhost". The caller must
            // dispose the returned stream.
            foreach (var f in fileLocation.GetFiles().OrderByDescending(f => f.LastWriteTime))
            {
                var splitted = f.Name.Split('_');
                if (splitted.Length <= 1) continue;
                var name = splitted[1];
                
                if (instrumentHost.Equals(name))
                {
                    return f.OpenRead();
                }
            }
            // Reached only when no file name carries this host name.
            throw new FileNotFoundException("No configuration found for " + instrumentHost);
            
        }
       
    }
}
