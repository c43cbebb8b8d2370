using System;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.UserManagement;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Represents the implementation of the <see cref="IRedirectInfo">IRedirectInfo</see> interface.
    /// </summary>
    internal class RedirectInfo : AdapterItem<Mivotor.Torrerix.Data.IRedirectInfo>, Interfaces.Data.IRedirectInfo
    {
        /// <summary>
        /// Stays null while the adaptee has no user.
        /// </summary>
        private IIdentity m_IdentityAdapter;

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="RedirectInfo"/> class.
        /// </summary>
        public RedirectInfo(Mivotor.Torrerix.Data.IRedirectInfo adaptee) : base(adaptee) { }

        #region IRedirectInfo members

        /// <summary>
        /// Gets the redirect url.
        /// </summary>
        public Uri RedirectUrl
        {
            // Read through on every access; nothing is cached.
            get { return Adaptee.RedirectUrl; } 
        }

        /// <summary>
        /// Gets the original url.
        /// </summary>
        public Uri OriginalUrl
        {
            get { return Adaptee.OriginalUrl; } 
        }

        /// <summary>
        /// Gets the identity of the user which has changed the redirect info
        /// </summary>
        public IIdentity User
        {
            get
            { 
                // While the adaptee has no user, this is re-checked on every read. Once wrapped,
                // the identity is kept even if the adaptee's user changes later.
                if (m_IdentityAdapter == null && Adaptee.User != null)
                {
                    m_IdentityAdapter = new Identity(Adaptee.User);
                }
                return m_IdentityAdapter;
            }
        }

        /// <summary>
        /// Gets the original data vault schema version.
        /// </summary>
        /// <value>
        /// The original data vault schema version.
        /// </value>
        public Version OriginalDataVaultSchemaVersion
        {
            get { return Adaptee.OriginalDataVaultSchemaVersion; }
        }

        #endregion
    }
}
