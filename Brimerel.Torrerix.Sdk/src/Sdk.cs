using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;

namespace Brimerel.Torrerix.Sdk
{
    /// <summary>
    /// The time in which SDK calls of this process work: the SDK's assemblies are found in <see cref="SdkFolder"/>.
    /// </summary>
    public sealed partial class CmSdkScope : IDisposable
    {
        public CmSdkScope(string sdkFolder, bool standalone, bool requireLogon)
        {
            SdkFolder = sdkFolder;
            Standalone = standalone;
            RequireLogon = requireLogon;
            Current = this;
        }

        public static CmSdkScope Current { get; private set; }

        public string SdkFolder { get; private set; }

        public bool Standalone { get; private set; }

        public bool RequireLogon { get; private set; }

        public void Dispose()
        {
            DisposeServices();
            if (ReferenceEquals(Current, this))
            {
                Current = null;
            }
        }
    }
}

namespace Brimerel.Torrerix.Sdk.Addins
{
    /// <summary>
    /// What a command of an add-in sees of the program it runs in.
    /// </summary>
    public interface ICommandContext
    {
        /// <summary>The data items the user selected (their URIs).</summary>
        IEnumerable<Uri> SelectedItems { get; }
    }

    /// <summary>
    /// A command an add-in puts into the console's Tools menu.
    /// </summary>
    public interface IConsoleToolsCommand
    {
        string Name { get; }

        string Description { get; }

        Image Image { get; }

        ICommandContext CommandContext { get; set; }

        bool IsEnabled(out string reason);

        void Execute(IEnumerable<Uri> items);
    }

    /// <summary>
    /// A Tools menu command of an add-in as the console lists it.
    /// </summary>
    public interface IMenuCommandInfo
    {
        string Name { get; }

        string Description { get; }

        Image Image { get; }

        IConsoleToolsCommand Instance { get; }

        bool IsEnabled(out string reason);

        void AssignCommandContext(ICommandContext context);
    }

    /// <summary>
    /// The commands of the add-ins loaded into this program.
    /// </summary>
    public interface IThirdPartyManager
    {
        IEnumerable<IMenuCommandInfo> GetConsoleToolsCommands();
    }

    /// <summary>
    /// Finds the Tools menu commands among the loaded assemblies: every public class with a parameterless
    /// constructor that implements <see cref="IConsoleToolsCommand"/>.
    /// </summary>
    public class ThirdPartyManager : IThirdPartyManager
    {
        public IEnumerable<IMenuCommandInfo> GetConsoleToolsCommands()
        {
            var commands = new List<IMenuCommandInfo>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types.Where(type => type.IsClass && !type.IsAbstract && typeof(IConsoleToolsCommand).IsAssignableFrom(type)
                                                          && type.GetConstructor(Type.EmptyTypes) != null))
                {
                    commands.Add(new MenuCommandInfo((IConsoleToolsCommand)Activator.CreateInstance(type)));
                }
            }
            return commands;
        }

        private sealed class MenuCommandInfo : IMenuCommandInfo
        {
            public MenuCommandInfo(IConsoleToolsCommand instance)
            {
                Instance = instance;
            }

            public IConsoleToolsCommand Instance { get; private set; }

            public string Name
            {
                get { return Instance.Name; }
            }

            public string Description
            {
                get { return Instance.Description; }
            }

            public Image Image
            {
                get { return Instance.Image; }
            }

            public bool IsEnabled(out string reason)
            {
                return Instance.IsEnabled(out reason);
            }

            public void AssignCommandContext(ICommandContext context)
            {
                Instance.CommandContext = context;
            }
        }
    }

    /// <summary>
    /// The command context of the console: the selected data item of its environment.
    /// </summary>
    public class SimpleCommandContext : ICommandContext
    {
        public SimpleCommandContext(IConsoleEnvironment consoleEnvironment)
        {
            ConsoleEnvironment = consoleEnvironment;
        }

        public IConsoleEnvironment ConsoleEnvironment { get; set; }

        public IEnumerable<Uri> SelectedItems
        {
            get
            {
                IDataItem item = ConsoleEnvironment == null ? null : ConsoleEnvironment.SelectedDataItem;
                return item == null ? new Uri[0] : new[] { item.Url };
            }
        }
    }
}
