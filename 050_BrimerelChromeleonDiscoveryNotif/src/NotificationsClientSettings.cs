/*
 * Settings read by NotificationsClient: the server URL, the auth key and certificate, whether to
 * tolerate certificate errors, and RetryMaxCount, where null means no limit.
 */
using System.Security.Cryptography.X509Certificates;

namespace Brimerel.Chromeleon.Discovery.Notifications.Client
{
    public class NotificationsClientSettings
    {
        public string CertPassword { get; set; }
        public string CertPath { get; set; }
        public string ClientAuthKey { get; set; }
        public bool IgnoreCertificateErrors { get; set; }
        public string NotificationsServerUrl { get; set; }
        public int? RetryMaxCount { get; set; }
    }
}
