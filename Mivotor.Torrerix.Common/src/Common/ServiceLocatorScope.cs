/*
 * Keeps a table from service type to a lazily made instance. On construction it becomes the scope
 * ServiceLocator serves, and it keeps the scope that Enter hands back so that Dispose can pass it
 * to Leave. The setup's registration runs once, on the first GetService or EnsureRegistration,
 * through a Registration object whose methods fill the table. Each entry is a Lazy whose factory
 * returns a given instance or builds the implementation type by reflection, so each service is
 * created at most once per scope, on first request.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// A set of services in force from construction until disposal; the services of the scope that
    /// was in force before come back when it ends. The setup's registration runs once, before the
    /// first service is requested (or at <see cref="EnsureRegistration"/>).
    /// </summary>
    public sealed class ServiceLocatorScope : IDisposable
    {
        private readonly object m_Sync = new object();
        private readonly ServiceSetup m_Setup;
        /// <summary>
        /// Keyed by the requested type. One Lazy may sit under two keys, so that both keys resolve
        /// to the same instance.
        /// </summary>
        private readonly Dictionary<Type, Lazy<object>> m_Services = new Dictionary<Type, Lazy<object>>();
        private readonly ServiceLocatorScope m_PreviousScope;
        private bool m_Registered;
        /// <summary>
        /// Set only while the setup runs. A lock lets the same thread back in, so this flag stops a
        /// GetService made from inside the registration from starting the registration again.
        /// </summary>
        private bool m_Registering;
        private bool m_Disposed;

        public ServiceLocatorScope(ServiceSetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException("setup");
            }
            m_Setup = setup;
            m_PreviousScope = ServiceLocator.Enter(this);
        }

        public ServiceLocatorScope(Action<IServiceRegistration> registration)
            : this(new ServiceSetup(registration))
        {
        }

        /// <summary>
        /// Runs the setup's registration now, if it has not run yet.
        /// </summary>
        public void EnsureRegistration()
        {
            lock (m_Sync)
            {
                // Another thread blocks at the lock until a running registration ends, then
                // returns here because m_Registered is set. If Register throws, m_Registered stays
                // false and the next call runs the setup again.
                if (m_Registered || m_Registering)
                {
                    return;
                }
                m_Registering = true;
                try
                {
                    m_Setup.Register(new Registration(this));
                    m_Registered = true;
                }
                finally
                {
                    m_Registering = false;
                }
            }
        }

        public T GetService<T>()
        {
            if (m_Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // Called from inside the registration, this returns at once, so a lookup at that point
            // sees only the entries added so far.
            EnsureRegistration();
            Lazy<object> service;
            lock (m_Sync)
            {
                if (!m_Services.TryGetValue(typeof(T), out service))
                {
                    throw new InvalidOperationException("No service is registered for " + typeof(T).FullName + ".");
                }
            }
            // Value is read outside the lock. Lazy's default mode makes one factory call across
            // threads, and it keeps and rethrows any exception that factory threw.
            return (T)service.Value;
        }

        /// <summary>
        /// A second Dispose does nothing, so Leave is called only once.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            ServiceLocator.Leave(this, m_PreviousScope);
        }

        private void Add(Type serviceType, Lazy<object> service)
        {
            lock (m_Sync)
            {
                // Assigning through the indexer means registering a type again replaces the
                // earlier entry instead of throwing.
                m_Services[serviceType] = service;
            }
        }

        private static object Create(Type implementationType)
        {
            // Passing true lets a non-public parameterless constructor be used.
            return Activator.CreateInstance(implementationType, true);
        }

        private static object Create<TArg>(Type implementationType, TArg argument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // The constructor is matched on the static type TArg, not on the argument's runtime
            // type, so TImpl needs a constructor taking exactly TArg.
            ConstructorInfo constructor = implementationType.GetConstructor(flags, null, new[] { typeof(TArg) }, null);
            if (constructor == null)
            {
                throw new MissingMethodException(implementationType.FullName, ".ctor(" + typeof(TArg).Name + ")");
            }
            return constructor.Invoke(new object[] { argument });
        }

        /// <summary>
        /// The registration handed to the setup: every entry goes into the scope.
        /// </summary>
        private sealed class Registration : IServiceRegistration
        {
            private readonly ServiceLocatorScope m_Scope;

            public Registration(ServiceLocatorScope scope)
            {
                m_Scope = scope;
            }

            public void RegisterDefaultServices()
            {
                // DiscoveryAccess.Instance is read now, during registration, not at the first
                // request.
                RegisterSingleton<IDiscoveryAccess>(DiscoveryAccess.Instance);
            }

            public void RegisterSingleton<T>(T instance)
            {
                // The caller already made the instance; the Lazy just returns it, so the scope
                // never creates one.
                m_Scope.Add(typeof(T), new Lazy<object>(() => instance));
            }

            public void RegisterSingleton<T>()
            {
                m_Scope.Add(typeof(T), new Lazy<object>(() => Create(typeof(T))));
            }

            public void RegisterSingleton<TService, TImpl>() where TImpl : TService
            {
                m_Scope.Add(typeof(TService), new Lazy<object>(() => Create(typeof(TImpl))));
            }

            public void RegisterSingleton<T1, T2, TImpl>() where TImpl : T1, T2
            {
                // One Lazy under both keys: asking for T1 or T2 yields the same object, created by
                // whichever request comes first.
                var shared = new Lazy<object>(() => Create(typeof(TImpl)));
                m_Scope.Add(typeof(T1), shared);
                m_Scope.Add(typeof(T2), shared);
            }

            public void RegisterSingleton<TService, TImpl, TArg>(TArg argument) where TImpl : TService
            {
                m_Scope.Add(typeof(TService), new Lazy<object>(() => Create(typeof(TImpl), argument)));
            }
        }
    }
}
