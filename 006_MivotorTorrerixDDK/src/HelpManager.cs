using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;

using Microsoft.Win32;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// This class provides a helper class to access the context help system
    /// of the configuration user interfaces.
    /// </summary>
    public class HelpManager
    {
        private string m_ChromelBinPath;
        /// <summary>
        /// Added to every topic ID before the help call, so the context numbers in the CHM files
        /// start at this base. Example: topic 0x05 is sent as 0x2000005.
        /// </summary>
        private const int HELP_OFFSET_DDK = 0x2000000;
        private bool m_DebugMode;

        /// <summary>
        /// The default constructor reads some classes from the current process.
        /// </summary>
        public HelpManager()
        {
            // The help files are looked up next to the executable of the host process, not next to
            // this assembly, so the CHM files must be installed in that folder.
            m_ChromelBinPath = System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // The debug switch is read once per instance; changing the registry value has no
            // effect until a new HelpManager is created.
            m_DebugMode = GetDebugMode();
        }

        [DllImport("hhctrl.ocx")]
        private static extern bool HtmlHelp(IntPtr handle, string file, int command, Int32 data);


        /// <summary>
        /// Returns the full path of the help file which corresponds to the actual locale.
        /// If no localized help file exists, the path of the English help file is returned.
        /// </summary>
        /// <remarks>
        /// This method evaluates first the CurrentCulture. If no help file exists for this culture,
        /// the InstalledUICulture is used instead as in MUI environments.
        /// The English help file is used as a fall-back solution.
        /// </remarks>
        private string GetHelpFile()
        {
            string helpFilePath = string.Empty;
            // First culture that is tried: the actual culture
            CultureInfo.CurrentCulture.ClearCachedData();
            CultureInfo actCulture = CultureInfo.CurrentCulture;
            // MakeHelpFilePath always sets the out path, so after a failed test helpFilePath holds
            // the missing file's path until the next step overwrites it.
            if (!MakeHelpFilePath(actCulture, out helpFilePath))
            {
                // Fall-back: Culture of the operating system. In MUI environments, for
                // example, this will differ from the actual culture:
                actCulture = CultureInfo.InstalledUICulture;
                if (!MakeHelpFilePath(actCulture, out helpFilePath))
                {
                    // Hard fall-back: English:
                    // For example, Turkish culture has English help strings, so it will fall back to
                    // English strings, not Russian ones (if there are any in the location).
                    helpFilePath = Path.Combine(m_ChromelBinPath, "InstrumentConfiguration_EN.CHM");
                }
            }
            return (helpFilePath);
        }

        /// <summary>
        /// Constructs a path from culture and help file, checks if path exists
        /// </summary>
        private bool MakeHelpFilePath(System.Globalization.CultureInfo actCulture, out string helpFilePath)
        {
            // Help file language is based on the two-letter ISO language code
            string helpFile = string.Format("InstrumentConfiguration_{0}.{1}", actCulture.TwoLetterISOLanguageName.ToUpper(), "CHM");
            // Example: a German culture gives InstrumentConfiguration_DE.CHM in the bin folder.
            helpFilePath = Path.Combine(m_ChromelBinPath, helpFile);
            return (File.Exists(helpFilePath));
        }

        /// <summary>
        /// Tries to open the context help which is associated with a particular topic ID.
        /// </summary>
        /// <param name="windowHandle">A handle to the window that calls CallHelpSystem method.</param>
        /// <param name="actID">Number of the help topic. Must be taken from the HelpTopics class</param>
        /// <returns>The result of the help system call; false if the topic ID is out of range or the help was not opened.</returns>
        public bool CallHelpSystem(IntPtr windowHandle, HelpTopics.TopicId actID)
        {
            int command;
            string commandName = string.Empty;
            string helpFilePath = string.Empty;

            // Only IDs from 0 to 0xFFFFFF are accepted; negative or larger values return false
            // without opening anything. With the offset added, the largest ID sent is 0x2FFFFFF.
            if ((int)actID >= 0 && (int)actID <= 0xFFFFFF)
            {
                int actTopicID = ((int)actID + HELP_OFFSET_DDK);

                helpFilePath = GetHelpFile();
                // GetHelpFile always builds a full path, so this test passes whenever the bin path
                // is known; an English file that does not exist is still handed to the help call.
                if (helpFilePath.Length != 0)
                {
                    commandName = "HH_HELP_CONTEXT";
                    command = (int)(HtmlHelpCommand.HH_HELP_CONTEXT);
                    

                    // In debug mode the topic number and name are shown first, and answering No
                    // cancels the call with false.
                    if (m_DebugMode && MessageBox.Show("Command: " + commandName + "\nTopic ID: " +
                        actTopicID.ToString() + "\nTopic name: " + actID.ToString() +
                            "\n\nOpen Help?", "Help System Debug", MessageBoxButtons.YesNo) ==
                                DialogResult.No)
                        return false;

                    // The help window is opened for the given owner handle; the return value of
                    // the native call is passed through unchanged.
                    return HtmlHelp(windowHandle, helpFilePath, command, actTopicID);
                }
            }
            // No help file or wrong parameter
            return false;
        }

        /// <summary>
        /// Reads the debug mode from the registry.
        /// </summary>
        /// <returns>True, if the debug mode is active.</returns>
        private bool GetDebugMode()
        {
            // No error handling. Standard operation for productive system.
            string whatsthisHelp = "Show Help IDs";
            // A missing key or value means debug mode is off; only a DWORD equal to 1 turns it on.
            RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
                @"SOFTWARE\Mivotor\Chromeleon Instrument Configuration\Debug7");
            if (regKey != null)
            {
                object openObject = regKey.GetValue(whatsthisHelp);
                if (openObject != null)
                {
                    // Any other value type throws here, so a wrongly typed value makes the
                    // constructor fail.
                    if (regKey.GetValueKind(whatsthisHelp) != RegistryValueKind.DWord)
                        throw new ArgumentException("Registry value \"" + whatsthisHelp + "\" is not a DWORD!");

                    if ((int)openObject == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
