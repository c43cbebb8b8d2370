using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// How computers are named in URIs: by their short or their fully qualified names.
    /// </summary>
    public enum NetworkNamePolicy
    {
        ShortNames,
        FullyQualifiedNames,
    }

    /// <summary>
    /// Item URIs ("chrom://host/vault/folder/item?query") as the programs compare and take them apart.
    /// </summary>
    public static partial class UriHelper
    {
        private static readonly HashSet<string> s_FixedHostNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static NetworkNamePolicy NamePolicy { get; set; }

        /// <summary>
        /// Whether item lookups may fill caches in the background.
        /// </summary>
        public static bool AsyncCaching { get; set; }

        /// <summary>
        /// The name of this computer as URIs on the network carry it under <see cref="NamePolicy"/>.
        /// </summary>
        public static string NetworkAppropriateLocalHostName
        {
            get
            {
                if (NamePolicy == NetworkNamePolicy.FullyQualifiedNames)
                {
                    try
                    {
                        return System.Net.Dns.GetHostEntry(LocalHostName).HostName;
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                    }
                }
                return LocalHostName;
            }
        }

        /// <summary>
        /// Host names that name no computer but a store of the programs (they are never looked up on the network).
        /// </summary>
        public static void AddFixedHostNames(IEnumerable<string> hostNames)
        {
            lock (s_FixedHostNames)
            {
                s_FixedHostNames.UnionWith(hostNames.Where(name => !string.IsNullOrEmpty(name)));
            }
        }

        public static bool IsHostLocal(Uri uri)
        {
            return uri != null && uri.IsAbsoluteUri && IsHostLocal(uri.Host);
        }

        public static bool IsFixedHostName(string hostName)
        {
            lock (s_FixedHostNames)
            {
                return hostName != null && s_FixedHostNames.Contains(hostName);
            }
        }

        /// <summary>
        /// True when both name the same computer: equal names (case ignored), the short name of a fully qualified
        /// one, or both this computer.
        /// </summary>
        public static bool IsHostMatch(string first, string second)
        {
            if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
            {
                return false;
            }
            if (string.Equals(first, second, StringComparison.OrdinalIgnoreCase)
                || string.Equals(first.Split('.')[0], second.Split('.')[0], StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return IsHostLocal(first) && IsHostLocal(second);
        }

        /// <summary>
        /// True when both URIs name the same item: same scheme, matching hosts and the same path (case and a
        /// trailing slash ignored); the query is not compared.
        /// </summary>
        public static bool IsUriMatch(Uri first, Uri second)
        {
            if (first == null || second == null || !first.IsAbsoluteUri || !second.IsAbsoluteUri)
            {
                return first == null && second == null;
            }
            return string.Equals(first.Scheme, second.Scheme, StringComparison.OrdinalIgnoreCase)
                && IsHostMatch(first.Host, second.Host)
                && string.Equals(Uri.UnescapeDataString(first.AbsolutePath).TrimEnd('/'), Uri.UnescapeDataString(second.AbsolutePath).TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The elements of the URI's query ("a=1&amp;b=2" gives "a=1", "b=2").
        /// </summary>
        public static string[] ExpandQuery(Uri uri)
        {
            return uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The URI with <paramref name="queryElements"/> as its query (none: without query).
        /// </summary>
        public static Uri ApplyQuery(Uri uri, IEnumerable<string> queryElements)
        {
            var builder = new UriBuilder(uri) { Query = string.Join("&", queryElements) };
            return builder.Uri;
        }

        /// <summary>
        /// The data vault of an item URI: its host and first path segment.
        /// </summary>
        public static Uri GetDataVaultUrl(this Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || uri.Segments.Length < 2)
            {
                return null;
            }
            return new Uri(uri.GetLeftPart(UriPartial.Authority) + "/" + uri.Segments[1].TrimEnd('/'));
        }

        /// <summary>
        /// The URI one path segment up; null for a URI without path.
        /// </summary>
        public static Uri ParentUri(this Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || uri.Segments.Length < 2)
            {
                return null;
            }
            string path = string.Concat(uri.Segments.Take(uri.Segments.Length - 1)).TrimEnd('/');
            return new Uri(uri.GetLeftPart(UriPartial.Authority) + path);
        }
    }
}
