using System;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// One entry of the module list: the id and name of a module and the class that implements it.
    /// </summary>
    public sealed class AdminConsolePluginClassInfo
    {
        public AdminConsolePluginClassInfo(string id, string name, string className)
        {
            Id = id;
            Name = name;
            Class = className;
        }

        public string Id { get; private set; }

        /// <summary>
        /// The name of the module, shown when it cannot be loaded.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The assembly-qualified name of the class.
        /// </summary>
        public string Class { get; private set; }

        /// <summary>
        /// Creates the module: an <see cref="IAdminConsolePlugin"/> or <see cref="IAdminConsolePluginRoot"/>.
        /// </summary>
        /// <exception cref="Exception">The class cannot be found or created.</exception>
        public object CreateInstance()
        {
            Type type = Type.GetType(Class, true);
            object module = Activator.CreateInstance(type);
            AdminConsoleServices.AddModule(module);
            return module;
        }
    }
}
