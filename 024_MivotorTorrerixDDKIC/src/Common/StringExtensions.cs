using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// Compare 2 strings.
        /// </summary>
        /// <param name="psz1"></param>
        /// <param name="psz2"></param>
        /// <returns></returns>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string psz1, string psz2);


        /// <summary>
        /// Compare 2 strings.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int NaturalCompare(this string x, string y)
        {
            // Null is treated as empty, so nulls sort together with empty strings. Runs of digits
            // compare by numeric value, so "file2" comes before "file10".
            return StrCmpLogicalW(x ?? string.Empty, y ?? string.Empty);
        }
    }


    /// <summary>
    /// Natural-order comparer for sorting.
    /// </summary>
    public class StringNaturalComparer : IComparer<string>
    {

        /// <summary>
        /// Compare 2 strings.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(string x, string y)
        {
            // A null x is allowed, because the extension call does not dereference it.
            return x.NaturalCompare(y);
        }
    }
}
