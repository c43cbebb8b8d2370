using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Brimerel.Torrerix.Discovery.Common.Auth
{
    /// <summary>
    /// What a call to the discovery server carries: who calls, the client's authentication, and the server
    /// certificate errors the client accepts.
    /// </summary>
    public static class DiscoveryHttpMessageHandler
    {
        public const string CallerHeaderName = "X-Discovery-Caller";
        public const string AuthHeaderName = "X-Discovery-Auth";

        /// <summary>
        /// The chain errors of a server certificate that are accepted when certificate errors are ignored: a
        /// self-signed or unknown root and a revocation state that cannot be checked.
        /// </summary>
        public const X509ChainStatusFlags DefaultCertIgnorredErrors = X509ChainStatusFlags.UntrustedRoot
            | X509ChainStatusFlags.PartialChain | X509ChainStatusFlags.RevocationStatusUnknown
            | X509ChainStatusFlags.OfflineRevocation;

        /// <summary>
        /// The caller: this program and the machine and user it runs for.
        /// </summary>
        public static KeyValuePair<string, string> GetCallerHeader()
        {
            return new KeyValuePair<string, string>(CallerHeaderName, string.Format("{0}@{1}/{2}",
                Process.GetCurrentProcess().ProcessName, Environment.MachineName, Environment.UserName));
        }

        /// <summary>
        /// The client's authentication: its key, signed with the private key of the client certificate when
        /// one is given (SHA-256, PKCS#1), else the key's UTF-8 bytes.
        /// </summary>
        public static KeyValuePair<string, byte[]> GetAuthHeader(string key, string certPath, string certPassword)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key ?? string.Empty);
            if (string.IsNullOrEmpty(certPath))
            {
                return new KeyValuePair<string, byte[]>(AuthHeaderName, keyBytes);
            }
            using (var certificate = new X509Certificate2(certPath, certPassword))
            {
                RSA rsa = certificate.GetRSAPrivateKey();
                if (rsa == null)
                {
                    throw new CryptographicException("The client certificate has no RSA private key: " + certPath);
                }
                return new KeyValuePair<string, byte[]>(AuthHeaderName,
                    rsa.SignData(keyBytes, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
            }
        }

        /// <summary>
        /// The handler for calls to the server: a server certificate is accepted when its only errors are chain
        /// errors within <paramref name="ignoredErrors"/>.
        /// </summary>
        public static HttpMessageHandler MessageHandler(HttpMessageHandler handler, X509ChainStatusFlags ignoredErrors)
        {
            var clientHandler = handler as HttpClientHandler;
            if (clientHandler != null && ignoredErrors != X509ChainStatusFlags.NoError)
            {
                clientHandler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                {
                    if (errors == System.Net.Security.SslPolicyErrors.None)
                    {
                        return true;
                    }
                    if (errors != System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
                    {
                        return false;
                    }
                    foreach (X509ChainStatus status in chain.ChainStatus)
                    {
                        if ((status.Status & ~ignoredErrors) != X509ChainStatusFlags.NoError)
                        {
                            return false;
                        }
                    }
                    return true;
                };
            }
            return handler;
        }
    }
}
