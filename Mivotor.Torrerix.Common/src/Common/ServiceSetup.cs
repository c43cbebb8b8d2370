using System;

namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// Describes the services of a <see cref="ServiceLocatorScope"/>: the registration method that
    /// the scope runs before its first service is requested.
    /// </summary>
    public class ServiceSetup
    {
        private readonly Action<IServiceRegistration> m_Registration;

        public ServiceSetup(Action<IServiceRegistration> registration)
        {
            if (registration == null)
            {
                throw new ArgumentNullException("registration");
            }
            m_Registration = registration;
        }

        /// <summary>
        /// Raised once all services of the scope are registered.
        /// </summary>
        public event EventHandler OnRegistrationComplete;

        internal void Register(IServiceRegistration registration)
        {
            m_Registration(registration);
            EventHandler handler = OnRegistrationComplete;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
