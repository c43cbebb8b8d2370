/*
 * Maps each eluent cartridge enum value to its display text and converts between the two in both
 * directions. AllCartridges is the only table that either lookup reads. AnalyticalCartridges and
 * CapillaryCartridges are separate subsets, and neither lookup uses them. The class also holds
 * fixed key names, valve type texts and a default timer interval as shared read-only values.
 */
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    public static class CommonConstantsV2
    {
        /// <summary>
        /// Holds every known cartridge with its display text, and equals the union of
        /// AnalyticalCartridges and CapillaryCartridges plus KOH_400, MSA_400 and KMSA. Each text
        /// is distinct, so the reverse lookup in TryGetCartridgeType can match at most one key.
        /// </summary>
        public static readonly Dictionary<Cartridge, string> AllCartridges
            = new Dictionary<Cartridge, string>()
            {
                {Cartridge.KOH,"EGC KOH"},
                {Cartridge.MSA,"EGC MSA"},
                {Cartridge.CO3,"EGC K2CO3"},
                {Cartridge.NaOH,"EGC NaOH"},
                {Cartridge.LiOH,"EGC LiOH"},
                {Cartridge.pHModifier,"EGC pHMod"},
                {Cartridge.KOH_500,"EGC 500 KOH"},
                {Cartridge.MSA_500,"EGC 500 MSA"},
                {Cartridge.CO3_500,"EGC 500 K2CO3"},
                {Cartridge.NaOH_500,"EGC 500 NaOH"},
                {Cartridge.LiOH_500,"EGC 500 LiOH"},
                {Cartridge.pHModifier_500,"EPM 500"},
                {Cartridge.KOH_400,"EGC 400 KOH"},
                {Cartridge.MSA_400,"EGC 400 MSA"},
                {Cartridge.CapillaryKOH,"EGC KOH (Capillary)"},
                {Cartridge.CapillaryMSA,"EGC MSA (Capillary)"},
                {Cartridge.KMSA,"KMSA"},
            };

        /// <summary>
        /// Has the same entries and texts as the first twelve of AllCartridges, leaving out the
        /// 400, capillary and KMSA cartridges. Nothing keeps the three tables in step, so a new
        /// cartridge must be added to each table it belongs to.
        /// </summary>
        public static readonly Dictionary<Cartridge, string> AnalyticalCartridges
            = new Dictionary<Cartridge, string>()
            {
                {Cartridge.KOH,"EGC KOH"},
                {Cartridge.MSA,"EGC MSA"},
                {Cartridge.CO3,"EGC K2CO3"},
                {Cartridge.NaOH,"EGC NaOH"},
                {Cartridge.LiOH,"EGC LiOH"},
                {Cartridge.pHModifier,"EGC pHMod"},
                {Cartridge.KOH_500,"EGC 500 KOH"},
                {Cartridge.MSA_500,"EGC 500 MSA"},
                {Cartridge.CO3_500,"EGC 500 K2CO3"},
                {Cartridge.NaOH_500,"EGC 500 NaOH"},
                {Cartridge.LiOH_500,"EGC 500 LiOH"},
                {Cartridge.pHModifier_500,"EPM 500"},
            };

        /// <summary>
        /// Holds only the two capillary cartridges, with texts identical to their AllCartridges
        /// entries.
        /// </summary>
        public static readonly Dictionary<Cartridge, string> CapillaryCartridges
            = new Dictionary<Cartridge, string>()
            {
                {Cartridge.CapillaryKOH,"EGC KOH (Capillary)"},
                {Cartridge.CapillaryMSA,"EGC MSA (Capillary)"},
            };

        public static readonly int DefaultTimerInterval = 500;

        public static readonly string Option = "option" ;
        public static readonly string Major = "major" ;
        public static readonly string Version = "version" ;
        public static readonly string[] ValveTypeText = new string[] { "Rotary_cranker", "Titan" };
        public static readonly string ActivationDate = "ActivationDate";
        public static readonly string Connector = "Connector";
        public const int ActivationDateSize = 0x20;

        /// <summary>
        /// Looks up the display text in AllCartridges. On a miss, for example Cartridge.Invalid,
        /// which has no entry, it returns false and leaves displayName null.
        /// </summary>
        public static bool TryGetCartridgeTypeDisplayName(Cartridge cartridgeType, out string displayName)
        {
            displayName = null;
            var result = AllCartridges.ContainsKey(cartridgeType);
            if (result)
            {
                displayName = AllCartridges[cartridgeType];
            }
            return result;
        }

        /// <summary>
        /// Does a reverse lookup by scanning AllCartridges for an entry whose text equals
        /// displayName exactly. The string comparison is ordinal and case-sensitive, so "egc koh"
        /// does not match "EGC KOH".
        /// </summary>
        public static bool TryGetCartridgeType(string displayName, out Cartridge cartridgeType)
        {
            cartridgeType = Cartridge.Invalid;
            var result = false;
            // Null or empty input returns false at once, with cartridgeType left as Invalid and no
            // scan done.
            if (string.IsNullOrEmpty(displayName))
            {
                return result;
            }
            foreach (var pair in AllCartridges)
            {
                // result is overwritten on each entry, so it is true after the loop only when the
                // break was taken. Otherwise it ends false and cartridgeType stays Invalid.
                result = pair.Value == displayName;
                if (result)
                {
                    cartridgeType = pair.Key;
                    break;
                }
            }
            return result;
        }
    }
}
