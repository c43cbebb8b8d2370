using System;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// A module that gives the console several top-level plug-ins, and says when they change.
    /// </summary>
    public interface IAdminConsolePluginRoot
    {
        IEnumerable<IAdminConsolePlugin> RootPlugins { get; }

        event EventHandler RootPluginsChanged;
    }
}
