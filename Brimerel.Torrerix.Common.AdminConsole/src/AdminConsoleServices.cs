using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.Torrerix.Common.AdminConsole
{
    /// <summary>
    /// Keeps the modules created from the module list for the console's run.
    /// </summary>
    public static class AdminConsoleServices
    {
        private static readonly List<object> s_Modules = new List<object>();

        internal static void AddModule(object module)
        {
            lock (s_Modules)
            {
                s_Modules.Add(module);
            }
        }

        /// <summary>The console's module of type <typeparamref name="T"/>, or null.</summary>
        public static T GetService<T>() where T : class
        {
            lock (s_Modules)
            {
                return s_Modules.OfType<T>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Ends the console's run: disposes the plug-in roots (the console disposes its plug-ins itself) and
        /// forgets the console.
        /// </summary>
        public static void ShutDown()
        {
            List<object> modules;
            lock (s_Modules)
            {
                modules = new List<object>(s_Modules);
                s_Modules.Clear();
            }
            foreach (object module in modules)
            {
                var disposable = module as IDisposable;
                if (disposable != null && !(module is IAdminConsolePlugin))
                {
                    disposable.Dispose();
                }
            }
            AdminConsoleCommands.Register(null);
        }
    }
}
