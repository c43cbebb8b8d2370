/*
 * Classifies suppressor product types as anion or cation and maps eluent type codes to display
 * names. A product type is read by its first character and a three-character family code starting
 * at index 2. Eluent codes are looked up first in a fixed table of non-RFIC eluent names and then
 * in the shared RFIC cartridge table. GetEluentTypeNamedValues merges both tables into one
 * integer-keyed map of underscore-joined names.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    public class SuppressorHelper
    {
        internal static readonly string AndromedaErsFamily = "003";
        internal static readonly string ErsFamily = "004";
        internal static readonly string ScErsFamily = "009";
        internal static readonly string ErdFamily = "008";
        internal static readonly char AnionPrefix = '1';
        internal static readonly char CationPrefix = '2';

        // product id index and length
        internal static readonly int FamilyStartIndex = 2;
        /// <summary>
        /// Derived from ErsFamily, so every family code compared must have this same length; with
        /// index 2 the compare covers characters 2 to 4 of a six-character product type.
        /// </summary>
        internal static readonly int FamilyLength = SuppressorHelper.ErsFamily.Length;

        /// <summary>
        /// Non-RFIC eluent names; GetEluentTypeString checks this table before the cartridge table,
        /// so a code present in both resolves to the name here.
        /// </summary>
        private static readonly IDictionary<EluentType, string> s_NonRficEluentTypes = new Dictionary<EluentType, string>
        {
            { EluentType.EluentTypeStart, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentCarbonate },
            { EluentType.Bicarbonate, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentBicarbonate },
            { EluentType.Hydroxide, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentHydroxide },
            { EluentType.Tetraborate, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentTetraborate },
            { EluentType.AnionOther, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentAnionOther },
            { EluentType.CarbonateBicarbonate, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentCarbonateBicarbonate },
            { EluentType.CarbonateHydroxide, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentCarbonateHydroxide },
            { EluentType.HydroxideTetraborate, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentHydroxideTetraborate },
            { EluentType.H2SO4, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentH2SO4 },
            { EluentType.MSA, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentMSA },
            { EluentType.CationOther, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentCationOther },
            { EluentType.H2SO4MSA, Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.EluentH2SO4MSA }
        };

        // Check if the product id indicates an anion, cation, or neither type suppressor.
        public static EluentCategory GetEluentCategory(string productType)
        {
            // productType must not be null since Length is read directly; any length other than 6
            // gives NotApplicable. Example: a six-character value starting with '1' whose
            // characters 2 to 4 equal ErsFamily returns Anion.
            if (productType.Length == 6)
            {
                // anion suppressors
                if (productType[0] == SuppressorHelper.AnionPrefix)
                {
                    // Comparisons ignore case; anion types accept the Ers, Andromeda Ers and Erd
                    // families, while cation types below accept Ers, Andromeda Ers and ScErs
                    // instead.
                    if (string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.ErsFamily, 0, SuppressorHelper.FamilyLength, true) == 0
                        || string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.AndromedaErsFamily, 0, SuppressorHelper.FamilyLength, true) == 0
                        || string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.ErdFamily, 0, SuppressorHelper.FamilyLength, true) == 0)
                    {
                        return EluentCategory.Anion;
                    }
                }

                // cation suppressors
                if (productType[0] == SuppressorHelper.CationPrefix)
                {
                    if (string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.ErsFamily, 0, SuppressorHelper.FamilyLength, true) == 0
                        || string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.AndromedaErsFamily, 0, SuppressorHelper.FamilyLength, true) == 0
                        || string.Compare(productType, SuppressorHelper.FamilyStartIndex, SuppressorHelper.ScErsFamily, 0, SuppressorHelper.FamilyLength, true) == 0)
                    {
                        return EluentCategory.Cation;
                    }
                }
            }

            return EluentCategory.NotApplicable;
        }

        internal static string GetEluentTypeString(short eluentType)
        {
            string eluentTypeString = string.Empty;

            // The short code is cast to both EluentType and Cartridge, so the same number is tried
            // against each table in turn.
            if (s_NonRficEluentTypes.ContainsKey((EluentType)eluentType))
            {
                eluentTypeString = s_NonRficEluentTypes[(EluentType)eluentType];
            }
            else if (CommonConstantsV2.AllCartridges.ContainsKey((Cartridge)eluentType))
            {
                // Found in RFIC cartridge tag data.
                eluentTypeString = CommonConstantsV2.AllCartridges[(Cartridge)eluentType];
            }
            else if (eluentType != (short)EluentType.None)
            {
                // A code found in neither table yields Unknown, except EluentType.None, which
                // keeps the empty string.
                eluentTypeString = Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.Unknown;
            }

            return eluentTypeString;
        }

        internal static IDictionary<int, string> GetEluentTypeNamedValues(IDictionary<Cartridge, string> cartridges)
        {
            Dictionary<int, string> namedValues = new Dictionary<int, string>();

            // Key 0 is seeded with Unknown first, so a later table entry with key 0 overwrites it.
            namedValues[0] = Mivotor.Torrerix.DDK.IC.Common.Properties.Resources.Unknown;

            foreach (var cartridge in cartridges.Keys)
            {
                var cartridgeName = cartridges[cartridge];
                var processedCartridgeName = cartridgeName.Replace(' ', '_');
                // Spaces become underscores first, then the regex drops any remaining whitespace
                // and all parentheses; for example "A B (C)" turns into "A_B_(C)" and then
                // "A_B_C".
                namedValues[(int)cartridge] = Regex.Replace(processedCartridgeName, @"(\s+|\(|\))", "");
            }

            foreach (var eluentType in s_NonRficEluentTypes.Keys)
            {
                // Non-RFIC names are written last and only have spaces replaced; they overwrite
                // any cartridge entry with the same integer key.
                namedValues[(int)eluentType] = s_NonRficEluentTypes[eluentType].Replace(' ', '_');
            }

            return namedValues;
        }
    }
}
