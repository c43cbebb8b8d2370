/*
 * Parses loose version strings into a System.Version plus an optional one-letter postfix, and
 * orders them. Parse keeps up to four numeric parts, and the first letter ends parsing and becomes
 * the postfix. Comparison first compares the versions, with missing build and revision treated as
 * 0, and then the postfix. Because char.MaxValue marks a released version, 2.4 ranks above 2.4:a.
 */
using System;
using System.Linq;
using System.Text;

namespace Telbezo.Palplus.PalPlusApi
{
    public class PalVersion : IComparable
    {
        /// <summary>
        /// char.MaxValue means no postfix. Any letter sorts below it.
        /// </summary>
        internal char PostFix;
        internal Version Version { get; set; }

        #region operator overloads

        /// <summary>
        /// All four operators call CompareTo on the left operand, so a null left operand throws. A
        /// null right operand makes CompareTo return -1.
        /// </summary>
        public static bool operator > (PalVersion v1, PalVersion v2)
        {
            return v1.CompareTo(v2) > 0;
        }

        public static bool operator <(PalVersion v1, PalVersion v2)
        {
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator <=(PalVersion v1, PalVersion v2)
        {
            return v1.CompareTo(v2) <= 0;
        }

        public static bool operator >=(PalVersion v1, PalVersion v2)
        {
            return v1.CompareTo(v2) >= 0;
        }
        #endregion

        internal PalVersion()
            : this(new Version(0,0))
        {
        }

        internal PalVersion(Version version)
        {
            Version = version;
            PostFix = char.MaxValue;
        }

        /// <summary>
        /// without any postfix
        /// </summary>
        internal bool IsReleasedVersion
        {
            get { return PostFix == char.MaxValue; }
        }

        /// <summary>
        /// Returns Always a valid instance.
        /// Input could be "2.2,sdsdsd","2.2" or "2",99.99:Qa,"2",99.99.29.29.1 or no valid Version number (then result is "0.0") 
        /// </summary>
        /// <param name="version"></param>
        /// <returns>valide instance will never be null</returns>
        public static PalVersion Parse(string version)
        {
            // Starts as 0.0 with no postfix, which is what a null input returns.
            var pv = new PalVersion();
            if (version == null)
            {
                return pv;
            }
            // The four slots default to 0, and parts beyond the fourth are dropped.
            var ints = new int[4];
            int intsIndex = 0;
            var readNumber = new StringBuilder();
            foreach (char c in version)
            {
                if (char.IsDigit(c))
                {
                    readNumber.Append(c);
                }
                else if (char.IsPunctuation(c))
                {
                    // next int
                    if (intsIndex < ints.Length)
                    {
                        ints[intsIndex] = int.Parse(readNumber.ToString());
                    }
                    intsIndex++;
                    readNumber = new StringBuilder(); //clear
                }
                else if (char.IsLetter(c))
                {
                    pv.PostFix = c;
                    break;
                }
            }
            // if readNumber not empty last int is not parsedso far
            if (readNumber.Length > 0 && intsIndex < ints.Length)
            {
                // Stores the number that ends the string without a following separator, for
                // example the 4 in "2.4".
                ints[intsIndex] = int.Parse(readNumber.ToString());
            }
            // Always builds a four-part version, so "2" becomes 2.0.0.0.
            pv.Version = new Version(ints[0], ints[1], ints[2], ints[3]);
            return pv;
        }

        public int CompareTo(object obj)
        {
            var other = obj as PalVersion;
            if (other == null)
            {
                return -1;
            }
            int compareValue = Normalize(Version).CompareTo(Normalize(other.Version));
            if (compareValue != 0)
            {
                return compareValue;
            }
            compareValue = PostFix.CompareTo(other.PostFix);
            if (compareValue != 0)
            {
                return compareValue;
            }
            return 0;
        }

        private static Version Normalize(Version v)
        {
            if (v == null)
            {
                return null;
            }
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }


        public override bool Equals(object obj)
        {
            var other = obj as PalVersion;
            if (other == null)
            {
                return false;
            }

            if (!Version.Equals(other.Version))
            {
                return false;
            }
            if (!PostFix.Equals(other.PostFix))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Combines the same two parts that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return Version.GetHashCode() ^ PostFix.GetHashCode();
        }

        public override string ToString()
        {
            if (IsReleasedVersion)
            {
                return Version.ToString();
            }
            return string.Format("{0}:{1}", Version, PostFix);
        }
    }
}
