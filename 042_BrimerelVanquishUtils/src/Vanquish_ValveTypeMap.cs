/*
 * Describes valve cartridge types. Predicates group each type by family and by position and port
 * layout, and NoOfPositions gives a position count. The static constructor builds two lookup
 * tables once before first use: the internal string, which is the enum name sent to the cartridge,
 * and the friendly string shown in the UI, taken from resources with a fallback to the enum name.
 * GetTypeFromFriendly maps a UI string back to a type, and GetSupportedValveTypes lists the types
 * offered for a model number.
 */
using System;
using Brimerel.Vanquish.Utils.Properties;
using System.Collections.Generic;
using System.Resources;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Can use this instead of passing the valve type around with friendly string.
    /// </summary>
    public static class Vanquish_ValveTypeMap
    {
        /// <summary>
        /// Both tables hold one entry for every enum value and are written only by the static
        /// constructor.
        /// </summary>
        private static Dictionary<Vanquish_ValveType, string> m_mapInternal;
        private static Dictionary<Vanquish_ValveType, string> m_mapFriendly;

        /// <summary>
        /// True only for the six DHPV variants; the MPV variants of the same layouts are matched by
        /// IsBrimerelMPV.
        /// </summary>
        public static bool IsDHPV(Vanquish_ValveType valveType)
        {
            switch (valveType)
            {
                case Vanquish_ValveType.BrimerelDHPV_03Pos_05Port:
                case Vanquish_ValveType.BrimerelDHPV_04Pos_05Port:
                case Vanquish_ValveType.BrimerelDHPV_02Pos_06Port:
                case Vanquish_ValveType.BrimerelDHPV_02Pos_10Port:
                case Vanquish_ValveType.BrimerelDHPV_06Pos_07Port:
                case Vanquish_ValveType.BrimerelDHPV_10Pos_11Port:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsBrimerelMPV(Vanquish_ValveType valveType)
        {
            switch (valveType)
            {
                case Vanquish_ValveType.BrimerelMPV_03Pos_05Port:
                case Vanquish_ValveType.BrimerelMPV_04Pos_05Port:
                case Vanquish_ValveType.BrimerelMPV_02Pos_06Port:
                case Vanquish_ValveType.BrimerelMPV_02Pos_10Port:
                case Vanquish_ValveType.BrimerelMPV_06Pos_07Port:
                case Vanquish_ValveType.BrimerelMPV_10Pos_11Port:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsValco(Vanquish_ValveType valveType)
        {
            switch (valveType)
            {
                case Vanquish_ValveType.ValcoHP_02Pos_06Port:
                case Vanquish_ValveType.ValcoHP_02Pos_08Port:
                case Vanquish_ValveType.ValcoHP_02Pos_10Port:
                case Vanquish_ValveType.ValcoHP_06Pos_07Port:

                // ValcoHP_Unknown counts as Valco although it has no layout, so NoOfPositions
                // gives 0 for it.
                case Vanquish_ValveType.ValcoHP_Unknown:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the 3-position 5-port types of both Brimerel families; the purge check below covers
        /// the 4-position 5-port layout.
        /// </summary>
        public static bool IsInjectionValve(Vanquish_ValveType valveType)
        {
            return valveType == Vanquish_ValveType.BrimerelDHPV_03Pos_05Port ||
                   valveType == Vanquish_ValveType.BrimerelMPV_03Pos_05Port;
        }

        public static bool IsInjectionPurgeValve(Vanquish_ValveType valveType)
        {
            return valveType == Vanquish_ValveType.BrimerelDHPV_04Pos_05Port ||
                   valveType == Vanquish_ValveType.BrimerelMPV_04Pos_05Port;
        }

        /// <summary>
        /// The two-position 6-port types of all three families: Valco, DHPV and MPV.
        /// </summary>
        public static bool Is2Positions6Port(Vanquish_ValveType valveType)
        {
            return valveType == Vanquish_ValveType.ValcoHP_02Pos_06Port ||
                   valveType == Vanquish_ValveType.BrimerelDHPV_02Pos_06Port ||
                   valveType == Vanquish_ValveType.BrimerelMPV_02Pos_06Port;
        }

        /// <summary>
        /// Only a Valco variant exists with this layout.
        /// </summary>
        public static bool Is2Positions8Port(Vanquish_ValveType valveType)
        {
            return valveType == Vanquish_ValveType.ValcoHP_02Pos_08Port;
        }

        /// <summary>
        /// The same three families as the 6-port check, with the 10-port layout.
        /// </summary>
        public static bool Is2Positions10Port(Vanquish_ValveType valveType)
        {
            return valveType == Vanquish_ValveType.ValcoHP_02Pos_10Port ||
                valveType == Vanquish_ValveType.BrimerelDHPV_02Pos_10Port ||
                valveType == Vanquish_ValveType.BrimerelMPV_02Pos_10Port;
        }

        /// <summary>
        /// Types not listed give 0, including None, ValcoHP_Unknown and the injection and purge
        /// types. For example, BrimerelDHPV_03Pos_05Port gives 0, not 3.
        /// </summary>
        public static int NoOfPositions(Vanquish_ValveType valveType)
        {
            int noOfPos = 0;
            switch (valveType)
            {
                case Vanquish_ValveType.ValcoHP_06Pos_07Port:
                case Vanquish_ValveType.BrimerelDHPV_06Pos_07Port:
                case Vanquish_ValveType.BrimerelMPV_06Pos_07Port:
                    noOfPos = 6;
                    break;
                case Vanquish_ValveType.ValcoHP_02Pos_06Port:
                case Vanquish_ValveType.ValcoHP_02Pos_08Port:
                case Vanquish_ValveType.ValcoHP_02Pos_10Port:
                case Vanquish_ValveType.BrimerelDHPV_02Pos_06Port:
                case Vanquish_ValveType.BrimerelDHPV_02Pos_10Port:
                case Vanquish_ValveType.BrimerelMPV_02Pos_06Port:
                case Vanquish_ValveType.BrimerelMPV_02Pos_10Port:
                    noOfPos = 2;
                    break;
                case Vanquish_ValveType.BrimerelDHPV_10Pos_11Port:
                case Vanquish_ValveType.BrimerelMPV_10Pos_11Port:
                    noOfPos = 10;
                    break;
                default:
                    break;
            }
            return noOfPos;
        }

        public static bool IsMultPos(Vanquish_ValveType valveType)
        {
            // True only for the 6- and 10-position types. The 3- and 4-position injection types
            // count as 0 and so give false.
            return (NoOfPositions(valveType) > 2);
        }

        /// <summary>
        /// Builds the internal and friendly name maps for all valve types.
        /// </summary>
        static Vanquish_ValveTypeMap()
        {
            // The base name resolves to the resource set in the assembly that holds Resources.
            // GetString returns null for a missing key, which the fallback below covers.
            ResourceManager m_StringManager = new ResourceManager(
                    "Brimerel.Vanquish.Utils.Properties.Resources",
                    typeof(Resources).Assembly);

            m_mapInternal = new Dictionary<Vanquish_ValveType, string>();
            m_mapFriendly = new Dictionary<Vanquish_ValveType, string>();
            // Add throws on a duplicate key, so two enum names with the same value would make the
            // type initializer fail.
            foreach (Vanquish_ValveType valveType in Enum.GetValues(typeof(Vanquish_ValveType)))
            {
                string toStr = valveType.ToString();
                m_mapInternal.Add(valveType, toStr);
                // Example: ValcoHP_02Pos_06Port is looked up under the key
                // "VTYPE_ValcoHP_02Pos_06Port".
                string friendlyStr = m_StringManager.GetString("VTYPE_" + toStr);
                if (String.IsNullOrEmpty(friendlyStr))
                {
                    friendlyStr = toStr; //pass internal string instead
                }
                m_mapFriendly.Add(valveType, friendlyStr);
            }
        }

        /// <summary>
        /// Converts the Vanquish_ValveType to string that will then be sent to the valve cartridge.
        /// </summary>
        public static String GetInternalString(Vanquish_ValveType type)
        {
            // The fallback is reached only for integers cast to the enum that match no member, and
            // then yields that value's ToString text.
            return m_mapInternal.ContainsKey(type) ? m_mapInternal[type] : type.ToString();
        }

        /// <summary>
        /// Converts the Vanquish_ValveType to string that will be displayed in the valve cartridge selection UI.
        /// </summary>
        public static String GetFriendlyString(Vanquish_ValveType type)
        {
            return m_mapFriendly.ContainsKey(type) ? m_mapFriendly[type] : type.ToString();
        }

        /// <summary>
        /// Converts the string that will be displayed in the valve cartridge selection UI to Vanquish_ValveType.
        /// </summary>
        /// <param name="friendlyName"></param>
        /// <returns></returns>
        public static Vanquish_ValveType GetTypeFromFriendly(string friendlyName)
        {
            // The comparison is ordinal and case-sensitive; an unknown or null name gives None.
            if (m_mapFriendly.ContainsValue(friendlyName))
            {
                // When several types share a friendly name, the first in Enum.GetValues order,
                // which is ascending by value, is returned.
                foreach (Vanquish_ValveType valveType in Enum.GetValues(typeof(Vanquish_ValveType)))
                {
                    if (m_mapFriendly[valveType] == friendlyName)
                    {
                        return valveType;
                    }
                }
            }
            return Vanquish_ValveType.None;
        }

        /// <summary>
        /// The list is produced lazily. None is always yielded first, and StartsWith runs only when
        /// enumeration goes past it, so a null model number throws then rather than at the call.
        /// </summary>
        public static IEnumerable<Vanquish_ValveType> GetSupportedValveTypes(string modelNo)
        {
            yield return Vanquish_ValveType.None;

            // The prefix match ignores case, so "vh-c" also qualifies; these four types are the
            // same as for "VC-C".
            if (modelNo.StartsWith("VH-C", StringComparison.InvariantCultureIgnoreCase))
            {
                yield return Vanquish_ValveType.BrimerelDHPV_02Pos_06Port;
                yield return Vanquish_ValveType.BrimerelDHPV_06Pos_07Port;
                yield return Vanquish_ValveType.BrimerelMPV_02Pos_06Port;
                yield return Vanquish_ValveType.BrimerelMPV_06Pos_07Port;
                yield break;
            }

            if (modelNo.StartsWith("VC-C", StringComparison.InvariantCultureIgnoreCase))
            {
                yield return Vanquish_ValveType.BrimerelDHPV_02Pos_06Port;
                yield return Vanquish_ValveType.BrimerelDHPV_06Pos_07Port;
                yield return Vanquish_ValveType.BrimerelMPV_02Pos_06Port;
                yield return Vanquish_ValveType.BrimerelMPV_06Pos_07Port;
                yield break;
            }

            // This branch adds three Valco types and is the last check, so a model matching none
            // of the prefixes yields only None.
            if (modelNo.StartsWith("VN-C", StringComparison.InvariantCultureIgnoreCase))
            {
                yield return Vanquish_ValveType.BrimerelDHPV_02Pos_06Port;
                yield return Vanquish_ValveType.BrimerelDHPV_06Pos_07Port;
                yield return Vanquish_ValveType.ValcoHP_02Pos_06Port;
                yield return Vanquish_ValveType.ValcoHP_06Pos_07Port;
                yield return Vanquish_ValveType.ValcoHP_02Pos_10Port;
            }
        }
        
    }
}
