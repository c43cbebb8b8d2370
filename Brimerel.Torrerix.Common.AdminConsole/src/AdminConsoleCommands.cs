using System.Windows.Forms;
using Mivotor.Torrerix.Help;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// Commands of the administration console that its plug-ins share.
    /// </summary>
    public static class AdminConsoleCommands
    {
        private static IAdminConsole s_Console;

        /// <summary>
        /// Makes <paramref name="console"/> the console the commands act on.
        /// </summary>
        public static void Register(IAdminConsole console)
        {
            s_Console = console;
        }

        /// <summary>
        /// Shows the help topic in the console's help.
        /// </summary>
        public static bool ShowHelp(IWin32Window owner, HelpTopicId topicId)
        {
            HelpManager helpManager = s_Console != null ? s_Console.HelpManager : new HelpManager();
            return helpManager.DisplayTopicId(owner, topicId);
        }
    }
}
