/*
 * Adapts the license-management client for the SDK. The underlying client is created lazily under
 * a lock on first use and subscribed to its LicenseChanged event. TryReleaseLicense or Dispose
 * tears it down, after which the next use creates a fresh one. ConsumeLicense requests a feature
 * set for the given license ids on behalf of the logged-on user and wraps the returned info in
 * LicenseInfo. Library change events are rewrapped and re-raised as the SDK's LicenseChanged
 * event, and LicenseInfo caches each granted feature set on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

using CmUserIdentification = Brimerel.Torrerix.Common.LicenseManagement.LicenseUserIdentification;

using CmLicenseClient = Brimerel.Torrerix.Common.LicenseManagement.LicenseClient;
using CmLicenseChangedEventArgs = Brimerel.Torrerix.Common.LicenseManagement.LicenseChangedEventArgs;
using CmILicenseInfo = Brimerel.Torrerix.Common.LicenseManagement.ILicenseInfo;
using CmFeatureSet = Brimerel.Torrerix.Common.LicenseManagement.FeatureSet;
using CmLicenseFlagAssignments = Brimerel.Torrerix.Common.LicenseManagement.LicenseFlagAssignments;

using CmILicenseClient = Brimerel.Torrerix.Common.LicenseManagement.ILicenseClient;

using CmLoggedInUser = Mivotor.Torrerix.Common.UserManagement.Interfaces.ILogonUser;
using CmAuthentication = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData;

namespace Brimerel.Torrerix.Sdk.Licensing
{
    /// <summary>
    /// Wrapper class to adapt license client.
    /// </summary>
    internal class LicenseClient : Interfaces.Licensing.ILicenseClient, IDisposable
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(LicenseClient));

        /// <summary>
        /// Null until InternalLicenseClient first runs and again after release; every read and
        /// write of it happens under m_SyncLicenseClientLock.
        /// </summary>
        private CmILicenseClient m_LicenseClient;
        private readonly Object m_SyncLicenseClientLock = new Object();

        public LicenseClient()
        {
        }

        private CmILicenseClient InternalLicenseClient
        {
            get
            {
                lock (this.m_SyncLicenseClientLock)
                {
                    if (this.m_LicenseClient == null)
                    {
                        this.m_LicenseClient = new CmLicenseClient(false);
                        // Subscribing once at creation pairs with the unsubscribe in
                        // TryReleaseLicense and Dispose.
                        this.m_LicenseClient.LicenseChanged += this.OnLicenseChanged;
                    }

                    return this.m_LicenseClient;
                }
            }
        }

        /// <summary>
        /// Raised with SDK-typed arguments, synchronously, from within the underlying client's own
        /// change notification.
        /// </summary>
        public event EventHandler<Interfaces.Licensing.LicenseChangedEventArgs> LicenseChanged;

        public Interfaces.Licensing.ILicenseInfo ConsumeLicense(IList<string> licenseIdList)
        {
            try
            {
                // The requested ids are wrapped as flag assignments in a single feature set for
                // one GetLicense call.
                CmFeatureSet toRequest =
                    new CmFeatureSet(new CmLicenseFlagAssignments(licenseIdList));

                // Licenses are requested for the identity held by the logon data, not one supplied
                // by the caller.
                CmUserIdentification user = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.LicenseUserIdentification;

                // GetLicense runs outside the lock; only fetching or creating the client is
                // synchronized.
                return new LicenseInfo(this.InternalLicenseClient.GetLicense(user, toRequest));
            }
            catch (Exception ex)
            {
                // Builds a comma-separated id list for the log; for example, ids "A" and "B" give
                // "A, B", and an empty list logs empty brackets. The exception is then rethrown
                // with its stack intact.
                string licenses = licenseIdList.Any() ?
                    string.Format("{0}", string.Join(", ", licenseIdList.ToArray())) : "";

                s_Logger.Error(string.Format("Could not request any license of given [{0}].", licenses), ex);

                throw;
            }
        }

        /// <summary>
        /// Returns false only when detaching or disposing the client throws; when no client exists
        /// yet it returns true.
        /// </summary>
        public bool TryReleaseLicense()
        {
            try
            {
                lock (this.m_SyncLicenseClientLock)
                {
                    if (this.m_LicenseClient != null)
                    {
                        this.m_LicenseClient.LicenseChanged -= this.OnLicenseChanged;
                        this.m_LicenseClient.Dispose();

                        this.m_LicenseClient = null;
                    }
                }
            }
            catch (Exception ex)
            {
                s_Logger.Error("Failed to release licenses.", ex);

                return false;
            }

            return true;

        }

        private void OnLicenseChanged(object sender, CmLicenseChangedEventArgs e)
        {
            // Wraps the library's license info so subscribers receive SDK types only.
            this.OnLicChanged(new Interfaces.Licensing.LicenseChangedEventArgs(new LicenseInfo(e.LicenseInfo)));
        }

        private void OnLicChanged(Interfaces.Licensing.LicenseChangedEventArgs e)
        {
            // Copying the handler to a local avoids a race with unsubscription between the null
            // check and the call.
            var handler = this.LicenseChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Same teardown as TryReleaseLicense but without catching exceptions; the instance stays
        /// usable because a later call recreates the client.
        /// </summary>
        public void Dispose()
        {
            lock (this.m_SyncLicenseClientLock)
            {
                if (this.m_LicenseClient != null)
                {
                    this.m_LicenseClient.LicenseChanged -= this.OnLicenseChanged;
                    this.m_LicenseClient.Dispose();

                    this.m_LicenseClient = null;
                }
            }
        }
    }

    /// <summary>
    /// Implement <see cref="Interfaces.Licensing.ILicenseInfo"/> as adapter
    /// for <see cref="CmILicenseInfo"/>.
    /// </summary>
    internal class LicenseInfo : Interfaces.Licensing.ILicenseInfo
    {
        /// <summary>
        /// Wrappers for the three granted feature sets, each built on first read and reused
        /// afterwards.
        /// </summary>
        private Interfaces.Licensing.IFeatureSet m_GrantedLicense;
        private Interfaces.Licensing.IFeatureSet m_GrantedFloatingLicense;
        private Interfaces.Licensing.IFeatureSet m_GrantedFixedLicense;

        private readonly CmILicenseInfo m_LicInfo;

        /// <summary>
        /// Create LicenseInfo instance.
        /// </summary>
        /// <param name="licenseInfo">Acquired license info.</param>
        public LicenseInfo(CmILicenseInfo licenseInfo)
        {
            this.m_LicInfo = licenseInfo;
        }

        /// <inheritdoc/>
        public string LicenseServer
        {
            get
            {
                // Scalar details are read from the wrapped info on every access, unlike the cached
                // feature sets.
                return this.m_LicInfo.LicenseServer;
            }
        }

        /// <inheritdoc/>
        public long SerialNumber
        {
            get
            {
                return this.m_LicInfo.SerialNumber;
            }
        }

        /// <inheritdoc/>
        public string SerialNumbers
        {
            get
            {
                return this.m_LicInfo.SerialNumbers;
            }
        }

        /// <inheritdoc/>
        public DateTimeOffset? ExpirationDate
        {
            get
            {
                return this.m_LicInfo.ExpirationDate;
            }
        }

        /// <inheritdoc/>
        public bool CanExpire
        {
            get
            {
                return this.m_LicInfo.CanExpire;
            }
        }

        /// <inheritdoc/>
        public bool Expired
        {
            get
            {
                return this.m_LicInfo.Expired;
            }
        }

        /// <inheritdoc/>
        public Interfaces.Licensing.IFeatureSet GrantedLicense
        {
            get
            {
                // Created once per LicenseInfo; later reads return the same FeatureSet wrapper.
                if (this.m_GrantedLicense == null)
                {
                    this.m_GrantedLicense = new FeatureSet(this.m_LicInfo.GrantedLicense);
                }

                return this.m_GrantedLicense;
            }
        }

        /// <inheritdoc/>
        public Interfaces.Licensing.IFeatureSet GrantedFloatingLicense
        {
            get
            {
                if (this.m_GrantedFloatingLicense == null)
                {
                    this.m_GrantedFloatingLicense = new FeatureSet(this.m_LicInfo.GrantedFloatingLicense);
                }

                return this.m_GrantedFloatingLicense;
            }
        }

        /// <inheritdoc/>
        public Interfaces.Licensing.IFeatureSet GrantedFixedLicense
        {
            get
            {
                if (this.m_GrantedFixedLicense == null)
                {
                    this.m_GrantedFixedLicense = new FeatureSet(this.m_LicInfo.GrantedFixedLicense);
                }

                return this.m_GrantedFixedLicense;
            }
        }
    }
}
