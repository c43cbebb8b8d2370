using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.Help;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// A node of the administration console's navigator and the editor shown for it.
    /// </summary>
    public interface IAdminConsolePlugin
    {
        string Name { get; }

        Image Image { get; }

        /// <summary>
        /// Position among its siblings; lower comes first.
        /// </summary>
        int SortOrderIndex { get; }

        /// <summary>
        /// The plug-in above this one in the navigator, set by the console; null at the top.
        /// </summary>
        IAdminConsolePlugin Parent { get; set; }

        bool MayHaveSubPlugins { get; }

        IEnumerable<IAdminConsolePlugin> SubPlugins { get; }

        /// <summary>
        /// The editor shown while the plug-in is selected.
        /// </summary>
        Control EditControl { get; }

        /// <summary>
        /// True while the editor holds changes that are not saved.
        /// </summary>
        bool Modified { get; }

        HelpTopicId HelpTopic { get; }

        void OnActivate();

        /// <summary>
        /// False when the plug-in refuses to be left.
        /// </summary>
        bool OnDeactivate();

        SaveModificationsResult AskAndSaveModifications();

        /// <summary>
        /// False when no refresh took place.
        /// </summary>
        bool Refresh();

        /// <summary>
        /// True when the plug-in has shown the error itself.
        /// </summary>
        bool HandleError(Exception exception);

        void OnKeyDown(KeyEventArgs e);

        void OnKeyUp(KeyEventArgs e);

        void OnKeyPress(KeyPressEventArgs e);
    }
}
