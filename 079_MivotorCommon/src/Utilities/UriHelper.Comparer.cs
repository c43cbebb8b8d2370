using System;
using System.Collections.Generic;

namespace Mivotor.Common.Utilities
{
    public static partial class UriHelper
    {
        /// <summary>
        /// Compares URIs as <see cref="IsUriMatch"/> does.
        /// </summary>
        public static IEqualityComparer<Uri> UriComparer { get; } = new UriMatchComparer();

        private sealed class UriMatchComparer : IEqualityComparer<Uri>
        {
            public bool Equals(Uri x, Uri y)
            {
                return IsUriMatch(x, y);
            }

            public int GetHashCode(Uri uri)
            {
                // Hosts match by more than their text (short names, local names), so only the path counts.
                if (uri == null || !uri.IsAbsoluteUri)
                {
                    return 0;
                }
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Uri.UnescapeDataString(uri.AbsolutePath).TrimEnd('/'));
            }
        }
    }
}
