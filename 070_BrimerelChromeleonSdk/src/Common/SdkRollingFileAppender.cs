/*
 * A log4net rolling file appender that puts relative log file names under the machine-wide common
 * application data folder. It also publishes the process name and id as the global properties
 * "procname" and "pid", which layout patterns can reference.
 */
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Appender;

namespace Brimerel.Torrerix.Sdk.Common
{
    internal class SdkRollingFileAppender : RollingFileAppender
    {
        /// <summary>
        /// The static constructor runs once per process, before the first instance is created, so
        /// both properties exist before this appender writes.
        /// </summary>
        static SdkRollingFileAppender()
        {
            GlobalContext.Properties["procname"] = Process.GetCurrentProcess().ProcessName;
            GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
        }

        public SdkRollingFileAppender()
        {
        }

        public override string File
        {
            get
            {
                return base.File;
            }
            set
            {
                string file;
                // A relative name goes under <CommonApplicationData>\Mivotor\Torrerix\Log. For
                // example, "sdk.log" becomes
                // <CommonApplicationData>\Mivotor\Torrerix\Log\sdk.log.
                if (!Path.IsPathRooted(value))
                {
                    var specialFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                    // If the folder path is empty or does not exist, the relative name is passed
                    // to log4net unchanged.
                    if (!string.IsNullOrEmpty(specialFolderPath) && Directory.Exists(specialFolderPath))
                    {
                        specialFolderPath = Path.Combine(specialFolderPath, "Mivotor");
                        specialFolderPath = Path.Combine(specialFolderPath, "Torrerix");
                        specialFolderPath = Path.Combine(specialFolderPath, "Log");
                        file = Path.Combine(specialFolderPath, value);
                    }
                    else
                    {
                        file = value;
                    }
                }
                else
                {
                    file = value;
                }

                base.File = file;
            }
        }
    }
}
