using System.Windows.Forms;
using Mivotor.Torrerix.Help;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// The administration console, as its plug-ins use it.
    /// </summary>
    public interface IAdminConsole
    {
        IAdminConsolePlugin ActivePlugin { get; set; }

        string StatusBarText { get; set; }

        string StatusBarUserInfoText { get; set; }

        HelpManager HelpManager { get; }

        void AddTopLevelPlugin(string id, IAdminConsolePlugin plugin, IAdminConsolePluginRoot pluginRoot);

        void AddTopLevelPluginRoot(string id, IAdminConsolePluginRoot pluginRoot);

        /// <summary>
        /// Selects the plug-in given by its path from the top (or alone, when its parents are set).
        /// </summary>
        bool SelectPlugin(bool delayLoadEditor, params IAdminConsolePlugin[] pluginPath);

        void ExpandPlugin(params IAdminConsolePlugin[] pluginPath);

        /// <summary>
        /// Brings the navigator's nodes below <paramref name="plugin"/> in line with its sub-plug-ins.
        /// </summary>
        void ResynchronizePluginChildren(IAdminConsolePlugin plugin);

        void ShowEditorView(Control view);
    }
}
