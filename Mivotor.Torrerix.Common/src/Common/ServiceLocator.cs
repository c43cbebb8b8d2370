using System;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// Gives the services of the innermost <see cref="ServiceLocatorScope"/> in force.
    /// </summary>
    public static class ServiceLocator
    {
        private static readonly object s_Sync = new object();
        private static ServiceLocatorScope s_CurrentScope;

        public static ServiceLocatorStatus ScopeStatus
        {
            get { return CurrentScope == null ? ServiceLocatorStatus.NotScoped : ServiceLocatorStatus.Scoped; }
        }

        /// <summary>
        /// The service registered as <typeparamref name="T"/> in the current scope.
        /// </summary>
        /// <exception cref="InvalidOperationException">No scope is in force, or it has no such service.</exception>
        public static T GetService<T>()
        {
            ServiceLocatorScope scope = CurrentScope;
            if (scope == null)
            {
                throw new InvalidOperationException("No service scope is in force to provide " + typeof(T).FullName + ".");
            }
            return scope.GetService<T>();
        }

        internal static ServiceLocatorScope CurrentScope
        {
            get
            {
                lock (s_Sync)
                {
                    return s_CurrentScope;
                }
            }
        }

        /// <summary>
        /// Makes <paramref name="scope"/> current and returns the scope it replaces.
        /// </summary>
        internal static ServiceLocatorScope Enter(ServiceLocatorScope scope)
        {
            lock (s_Sync)
            {
                ServiceLocatorScope previous = s_CurrentScope;
                s_CurrentScope = scope;
                return previous;
            }
        }

        /// <summary>
        /// Ends <paramref name="scope"/>: the scope that was current before it is current again.
        /// </summary>
        internal static void Leave(ServiceLocatorScope scope, ServiceLocatorScope previous)
        {
            lock (s_Sync)
            {
                if (ReferenceEquals(s_CurrentScope, scope))
                {
                    s_CurrentScope = previous;
                }
            }
        }
    }
}
