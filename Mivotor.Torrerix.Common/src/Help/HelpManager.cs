using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.Help
{
    /// <summary>
    /// Opens the product help at a topic. The help file is "Help_XX.chm" beside the program, XX the
    /// two-letter language of the current culture, else of the installed culture, else EN.
    /// </summary>
    public class HelpManager
    {
        private const string HelpFileFormat = "Help_{0}.chm";
        private readonly string m_HelpFolder;

        public HelpManager()
        {
            m_HelpFolder = AppDomain.CurrentDomain.BaseDirectory;
        }

        [DllImport("hhctrl.ocx")]
        private static extern bool HtmlHelp(IntPtr owner, string file, int command, int data);

        /// <summary>
        /// Shows the topic <paramref name="topicId"/> for the window <paramref name="owner"/>.
        /// </summary>
        /// <returns>False for <see cref="HelpTopicId.None"/> and <see cref="HelpTopicId.Invalid"/>,
        /// which show nothing, and when the help viewer could not show the topic.</returns>
        public bool DisplayTopicId(IWin32Window owner, HelpTopicId topicId)
        {
            if (topicId == HelpTopicId.None || topicId == HelpTopicId.Invalid)
            {
                return false;
            }
            IntPtr handle = owner != null ? owner.Handle : IntPtr.Zero;
            return HtmlHelp(handle, GetHelpFile(), (int)HtmlHelpCommand.HH_HELP_CONTEXT, (int)topicId);
        }

        /// <summary>
        /// Opens the help at its index.
        /// </summary>
        public bool DisplayIndex(IWin32Window owner)
        {
            IntPtr handle = owner != null ? owner.Handle : IntPtr.Zero;
            return HtmlHelp(handle, GetHelpFile(), (int)HtmlHelpCommand.HH_DISPLAY_INDEX, 0);
        }

        private string GetHelpFile()
        {
            foreach (CultureInfo culture in new[] { CultureInfo.CurrentUICulture, CultureInfo.InstalledUICulture })
            {
                string path = Path.Combine(m_HelpFolder, string.Format(HelpFileFormat, culture.TwoLetterISOLanguageName.ToUpperInvariant()));
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return Path.Combine(m_HelpFolder, string.Format(HelpFileFormat, "EN"));
        }
    }
}
