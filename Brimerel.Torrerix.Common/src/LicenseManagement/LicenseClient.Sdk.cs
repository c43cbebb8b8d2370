using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// A set of licences with their counts.
    /// </summary>
    public interface IFeatureSet
    {
        IEnumerable<string> LicenseIds { get; }

        int this[string licenseId] { get; }
    }

    /// <summary>
    /// The licences a request assigns to its user, by licence ID.
    /// </summary>
    [Serializable]
    public sealed class LicenseFlagAssignments : IEnumerable<string>
    {
        private readonly List<string> m_LicenseIds;

        public LicenseFlagAssignments(IEnumerable<string> licenseIds)
        {
            m_LicenseIds = (licenseIds ?? Enumerable.Empty<string>()).ToList();
        }

        public IEnumerator<string> GetEnumerator()
        {
            return m_LicenseIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// In whose name licences are requested: a user name or, without user mode, the computer's name.
    /// </summary>
    [Serializable]
    public sealed class LicenseUserIdentification
    {
        public LicenseUserIdentification(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static implicit operator LicenseUserIdentification(string name)
        {
            return name == null ? null : new LicenseUserIdentification(name);
        }

        public static implicit operator string(LicenseUserIdentification identification)
        {
            return identification == null ? null : identification.Name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The licences of a client after they changed.
    /// </summary>
    public class LicenseChangedEventArgs : EventArgs
    {
        public LicenseChangedEventArgs(ILicenseInfo licenseInfo)
        {
            LicenseInfo = licenseInfo;
        }

        public ILicenseInfo LicenseInfo { get; private set; }
    }

    public partial interface ILicenseInfo
    {
        /// <summary>The licence server that answered.</summary>
        string LicenseServer { get; }

        long SerialNumber { get; }

        /// <summary>The serial numbers of all licence files of the server.</summary>
        string SerialNumbers { get; }

        /// <summary>True when the licence can expire and its expiration date has passed.</summary>
        bool Expired { get; }

        /// <summary>The part of <see cref="GrantedLicense"/> taken from the floating (shared) licences.</summary>
        FeatureSet GrantedFloatingLicense { get; }

        /// <summary>The part of <see cref="GrantedLicense"/> bound to this computer.</summary>
        FeatureSet GrantedFixedLicense { get; }
    }

    public sealed partial class LicenseInfo
    {
        public string LicenseServer { get; set; }

        public long SerialNumber { get; set; }

        public string SerialNumbers { get; set; }

        public bool Expired
        {
            get { return CanExpire && ExpirationDate.HasValue && ExpirationDate.Value <= DateTimeOffset.Now; }
        }

        public FeatureSet GrantedFloatingLicense { get; set; } = new FeatureSet(new string[0]);

        public FeatureSet GrantedFixedLicense { get; set; } = new FeatureSet(new string[0]);
    }

    public partial class LicenseClient
    {
        /// <summary>
        /// Gives the licences back. The licence server here keeps no record of what it granted, so nothing is
        /// sent.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
