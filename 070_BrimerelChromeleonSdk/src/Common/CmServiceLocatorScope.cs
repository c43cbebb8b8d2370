/*
 * Creates and owns a Torrerix service locator scope for the SDK. The constructor builds a
 * StandaloneServiceRegistrationModule from the given setup and passes its Register method to a
 * ServiceSetup. It then creates the scope and calls EnsureRegistration on it at once. GetService
 * resolves services through that scope, and Dispose releases it. A shared lock object guards the
 * scope field, so GetService cannot read it while Dispose is releasing it.
 */
using System;
using log4net;

namespace Brimerel.Torrerix.Sdk.Common
{
    internal class CmServiceLocatorScope : ICmServiceLocatorScope
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(CmServiceLocatorScope));
        private readonly object m_Sync = new object();

        private Mivotor.Torrerix.Common.ServiceLocatorScope m_TorrerixScope;
        private bool m_Disposed;
        
        public CmServiceLocatorScope(CmServiceSetup cmServiceSetup)
        {
            // If a scope is already registered, none is created and m_TorrerixScope stays null.
            // GetService then returns null, and Dispose leaves the existing scope untouched.
            if (Mivotor.Torrerix.Common.ServiceLocator.ScopeStatus == Mivotor.Torrerix.Common.ServiceLocatorStatus.Scoped)
            {
                s_Logger.Info("We have already a Torrerix scope registered");
                return;
            }

            var registrationModule = new StandaloneServiceRegistrationModule(cmServiceSetup);

            var torrerixServiceSetup =
                new Mivotor.Torrerix.Common.ServiceSetup(registrationModule.Register);

            s_Logger.Info("Create new Torrerix service scope");
            m_TorrerixScope = new Mivotor.Torrerix.Common.ServiceLocatorScope(torrerixServiceSetup);
            m_TorrerixScope.EnsureRegistration();
        }

        /// <summary>
        /// Releases the scope only when disposing is true; m_Disposed turns any later call into a
        /// no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    lock (m_Sync)
                    {
                        if (m_TorrerixScope != null)
                        {
                            m_TorrerixScope.Dispose();
                            // Clearing the field makes any later GetService call return null
                            // instead of reaching a disposed scope.
                            m_TorrerixScope = null;
                        }
                    }
                }

                m_Disposed = true;
            }
        }

        /// <summary>
        /// Releases all resource used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public T GetService<T>() where T : class
        {
            lock (m_Sync)
            {
                // Null both when no scope was created here and after Dispose.
                if (m_TorrerixScope == null)
                    return default(T);

                return m_TorrerixScope.GetService<T>();
            }
        }
    }
}
