using System;
using System.Collections.Generic;
using System.IO;
using Mivotor.Torrerix.Data.Common.RawFileService;

namespace Mivotor.Torrerix.Data.Common
{
    /// <summary>
    /// The addresses of the services of a host.
    /// </summary>
    public static class Addressing
    {
        private const int RawFileServerPort = 8021;

        /// <summary>The raw-file service of <paramref name="host"/>.</summary>
        public static Uri RawFileServerServiceUri(string host)
        {
            return new UriBuilder("net.tcp", host, RawFileServerPort, "RawFileServer").Uri;
        }

        /// <summary>The host of a service address.</summary>
        /// <exception cref="UriFormatException">The address is no URI.</exception>
        public static string ExtractHost(string address)
        {
            return new Uri(address).Host;
        }
    }

    public enum ApplicationHint
    {
        Client,
        DataSetup
    }
}

namespace Mivotor.Torrerix.Data.Common.RawFileService
{
    public static class RawFileService
    {
        /// <summary>
        /// Whether a raw-file service may read and write a vault's raw-data folder, and why not.
        /// </summary>
        public sealed class AccessTestResult
        {
            public AccessTestResult(string error)
            {
                Error = error;
            }

            public AccessTestResult()
            {
                HasAccess = true;
            }

            public bool HasAccess { get; private set; }

            public string Error { get; private set; }
        }
    }

    public interface IRawFileClient
    {
        RawFileService.AccessTestResult TestAccess(string path);
    }

    /// <summary>
    /// Which file server serves a vault's raw data.
    /// </summary>
    public interface IDataVaultLoadBalancer
    {
        Uri DataVaultUrl { get; }
    }

    public static class DataVaultLoadBalancerManager
    {
        public static IDataVaultLoadBalancer GetDataVaultLoadBalancer(Uri dataVaultUrl, bool create)
        {
            return new LoadBalancer(dataVaultUrl);
        }

        private sealed class LoadBalancer : IDataVaultLoadBalancer
        {
            public LoadBalancer(Uri dataVaultUrl)
            {
                DataVaultUrl = dataVaultUrl;
            }

            public Uri DataVaultUrl { get; private set; }
        }
    }

    /// <summary>
    /// The span of raw-file operations of one job.
    /// </summary>
    public sealed class RawFileOperationScope : IDisposable
    {
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The raw-file client of a vault: here the raw-data folder is read by this computer itself.
    /// </summary>
    public sealed class RawFileServerClientManager
    {
        public RawFileServerClientManager(string dataVaultName, Guid dataVaultId, IDataVaultLoadBalancer loadBalancer, string fileRootPath,
            Version schemaVersion, Version serviceVersion, ApplicationHint hint)
        {
            Client = new FolderClient(fileRootPath);
        }

        public IRawFileClient Client { get; private set; }

        private sealed class FolderClient : IRawFileClient
        {
            private readonly string m_Root;

            public FolderClient(string root)
            {
                m_Root = root;
            }

            public RawFileService.AccessTestResult TestAccess(string path)
            {
                string folder = string.IsNullOrEmpty(path) ? m_Root : Path.Combine(m_Root, path);
                return Directory.Exists(folder)
                    ? new RawFileService.AccessTestResult()
                    : new RawFileService.AccessTestResult("The folder " + folder + " cannot be reached.");
            }
        }
    }
}
