/*
 * Builds mass-spectrometry target lists from parsed peptide and oligonucleotide features.
 * ParsePeptide and ParseNucleotide add PeptideInfo entries to _listPeptides, and
 * ExportPeptidesChromeleonFormat and PeptideTargets compute isotope m/z values for each entry with
 * the Simulation class, writing them as CSV rows or as per-isotope target objects. Modification
 * names, formulas and masses are resolved against _listAlternateModifications, an ordered table
 * built in the constructor and extended by AddModification, where the first match decides. The
 * sequence overload of CalculateIsotopeMasses leaves its derived formula in _formula, which the
 * Chromeleon export copies onto the entry straight afterwards, so those two steps must stay
 * adjacent. Dispose empties every list, including the modification table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrimerelFisher.CommonCore.Data;
using BrimerelFisher.CommonCore.Data.Business;
using BrimerelFisher.CommonCore.Data.Interfaces;
using BrimerelFisher.CommonCore.Data.FilterEnums;
using BrimerelFisher.CommonCore.Element;

namespace AlgorithmsLayer
{
    public partial class PinPointExport : IDisposable
    {
        private double _electronMass = 0.00054857990945;   // From NIST Database
        /// <summary>
        /// Per-residue element counts indexed by character code. The constructor leaves this null.
        /// InitializeAminoAcids returns an array of this shape with all 128 slots filled.
        /// </summary>
        private FormulaUnits[] _arrayAminoAcids;
        /// <summary>
        /// Parsed entries in insertion order. ParsePeptide and ParseNucleotide append to it
        /// whenever Parse returns non-null. Both exports and PeptideTargets walk it front to back,
        /// and an empty list makes each export return an empty string.
        /// </summary>
        private List<PeptideInfo> _listPeptides;
        /// <summary>
        /// Lookup table behind every name, formula and mass search in this class.
        /// AddAlternativeModifications creates it and AddModification appends to it. Every search
        /// runs front to back and stops at the first hit, so entry order decides which of two
        /// matching entries wins.
        /// </summary>
        private List<ModificationInfo> _listAlternateModifications;
        /// <summary>
        /// Modifications registered through AddStaticModification. AddModificationToBaseUnits
        /// applies each one to the residue at its 1-based Position.
        /// </summary>
        private List<ModificationInfo> _listFoundModifications;
        /// <summary>
        /// Residue units for the sequence being processed. A modification at position p maps to
        /// index p - 1 in this list.
        /// </summary>
        private List<PeptideBaseUnit> _listAminoAcids;
        /// <summary>
        /// Formula from the most recent sequence-based CalculateIsotopeMasses call, combining the
        /// sequence formula with the adduct. The Formula property exposes it, and
        /// ExportPeptidesChromeleonFormat copies it onto an entry right after that call.
        /// </summary>
        private string _formula;
        /// <summary>
        /// Mass bounds stored as given by MassRange; both start at 0.0.
        /// </summary>
        private double _lowMass;
        private double _highMass;
        /// <summary>
        /// Charge bounds stored as given by ChargeRange; both start at 0.
        /// </summary>
        private int _lowCharge;
        private int _highCharge;
        /// <summary>
        /// Defaults to 1. Each export takes the smaller of this value and the number of simulated
        /// peaks.
        /// </summary>
        private int _numberIsotopes;             // Number of isotopes the export functions should calculate
        /// <summary>
        /// Set through ReportUnspecifiedModifications; false by default.
        /// </summary>
        private bool _reportUnspecifiedModifications;

        /// <summary>
        /// Starts with empty lists, zero ranges, one isotope per target and an empty formula, then
        /// builds the modification table last. That call is what creates
        /// _listAlternateModifications, so it must run before any lookup or AddModification call.
        /// </summary>
        public PinPointExport()
        {
            _listPeptides = new List<PeptideInfo>();
            _listAminoAcids = new List<PeptideBaseUnit>();
            _listFoundModifications = new List<ModificationInfo>();
            _arrayAminoAcids = null;
            _lowMass = 0.0;
            _highMass = 0.0;
            _lowCharge = 0;
            _highCharge = 0;
            _numberIsotopes = 1;
            _reportUnspecifiedModifications = false;
            _formula = "";
            AddAlternativeModifications();         // Add modifications missing from the standard modification list.
        }

        /// <summary>
        /// Add alternative modifications to compensate for a standard modification 
        /// table that does not match names in experimental files
        /// </summary>
        public void AddAlternativeModifications()
        {
            // A new list is created on every call. Calling this again therefore restores the
            // built-in table and drops any entries added through AddModification.
            _listAlternateModifications = new List<ModificationInfo>();

            // Entries give two names, then a formula and a mass where known. Exact lookups compare
            // text against both names and stop at the first hit, so when a name or alternate name
            // repeats, the earlier entry is returned.
            _listAlternateModifications.Add(new ModificationInfo("Acetylation",         "Acetylation",         "C2H2O",                  42.010565));
            // This formula carries '+' and '-' signs. The positive-charge branch of
            // CalculateIsotopeMasses therefore adds its mass divided by the charge as an offset
            // instead of merging the formula into the adduct. At charge 1 it lowers each peak by
            // 0.984016.
            _listAlternateModifications.Add(new ModificationInfo("Amidation",           "Amide",               "+NH-O",                  -0.984016));
            // A formula without signs, such as CHNO, is merged into the simulated adduct for
            // positive charges. Its atoms are then simulated with the molecule rather than added
            // as a fixed offset.
            _listAlternateModifications.Add(new ModificationInfo("Carbamylation",       "Carbamylation",       "CHNO",                   43.005814));
            _listAlternateModifications.Add(new ModificationInfo("Carboxymethylation",  "Carboxymethylation",  "C2H2O2",                 58.005479));
            _listAlternateModifications.Add(new ModificationInfo("Carboxyamidomethylation", "Carbamidomethylation", "C2H3NO",               57.021464));
            _listAlternateModifications.Add(new ModificationInfo("Cysteaminylation",    "Cysteaminylation",    "C2H5NS",                 75.01427));
            _listAlternateModifications.Add(new ModificationInfo("Cysteinylation",      "Cysteinylation",      "C3H5NO2S",              119.004099));
            // Deamidation and Deamination share formula and mass. They differ only in the names
            // the lookups accept.
            _listAlternateModifications.Add(new ModificationInfo("Deamidation",         "Deamidation",         "+O-NH",                   0.984016));
            _listAlternateModifications.Add(new ModificationInfo("Deamination",         "Deamination",         "+O-NH",                   0.984016));
            // This formula starts with '-', so for a positive charge its -43.989829 is divided by
            // the charge. At charge 2 each peak moves down by 21.9949145.
            _listAlternateModifications.Add(new ModificationInfo("Decarboxylation",     "Decarboxylation",     "-CO2",                  -43.989829));
            // DiMethylation and N-di-Methylation both have the alternate name di-Methyl, so an
            // exact lookup of di-Methyl stops at this earlier entry. Both entries give C2H4 and
            // 28.0313, so the result is the same either way.
            _listAlternateModifications.Add(new ModificationInfo("DiMethylation",       "di-Methyl",           "C2H4",                   28.0313));
            _listAlternateModifications.Add(new ModificationInfo("Formylation",         "Formylation",         "CO",                     27.994915));
            _listAlternateModifications.Add(new ModificationInfo("Glutathionylation",   "Glutathionylation",   "C10H15N3O6S",           305.06816));
            _listAlternateModifications.Add(new ModificationInfo("Glycation",           "Glycation",           "C6H10O5",               162.052824));
            // Hydroxylation and Oxidation each carry the other's name as alternate name.
            // ConvertModificationName therefore turns Hydroxylation into Oxidation and Oxidation
            // into Hydroxylation.
            _listAlternateModifications.Add(new ModificationInfo("Hydroxylation",       "Oxidation",           "O",                      15.994915));
            _listAlternateModifications.Add(new ModificationInfo("Methylation",         "Methyl",              "CH2",                    14.01565));
            _listAlternateModifications.Add(new ModificationInfo("Oxidation",           "Hydroxylation",       "O",                      15.994915));
            // PO3H has no sign. At a positive charge, the sequence overload of
            // CalculateIsotopeMasses passes the starting adduct H and PO3H to AddFormulas and
            // hands the result to the simulation as its adduct.
            _listAlternateModifications.Add(new ModificationInfo("Phosphorylation",     "Phosphorylation",     "PO3H",                   79.966331));
            _listAlternateModifications.Add(new ModificationInfo("Phosphorothiolation", "Phosphorothiolation", "PO3HS",                  95.94349));
            _listAlternateModifications.Add(new ModificationInfo("Propionamide",        "Propionamide",        "C3H5NO",                 71.037114));
            _listAlternateModifications.Add(new ModificationInfo("Trimethylation",      "tri-Methyl",          "C3H6",                   42.04695));
            // The alternate name Pyroglutamate is also used as a name further down. Exact lookups
            // of Pyroglutamate in FindMassForModification and FindFormulaForModification stop here
            // first, returning -17.026549 and -NH3 rather than anything from the later entry.
            _listAlternateModifications.Add(new ModificationInfo("Gln->Pyro-Glu",       "Pyroglutamate",       "-NH3",                  -17.026549));
            // Double Oxidation contains Oxidation. The exact pass of FindMassForModification
            // returns 31.989829 for it. The substring pass alone would stop at the Hydroxylation
            // entry above, whose alternate name Oxidation occurs in this text, and return
            // 15.994915.
            _listAlternateModifications.Add(new ModificationInfo("Double Oxidation",    "Double Oxidation",    "O2",                     31.989829));
            _listAlternateModifications.Add(new ModificationInfo("Glu",                 "Glu",                 "C5H7NO3",               129.042593));
            // At charge 2 this signed formula lowers each peak by 9.00528234315.
            _listAlternateModifications.Add(new ModificationInfo("H2O loss",            "H2O loss",            "-H2O",                  -18.0105646863));
            _listAlternateModifications.Add(new ModificationInfo("Sulphation",          "Sulph",               "O3S",                    79.956815));
            _listAlternateModifications.Add(new ModificationInfo("NH3 loss",            "NH3 loss",            "-NH3",                  -17.0265491015));
            // Acetyl contains Ac, but FindFormulaForModification finds this entry by its alternate
            // name in the exact pass, before any acetyl-count parsing starts. Acetyl therefore
            // returns C2H2O.
            _listAlternateModifications.Add(new ModificationInfo("N-Acetylation",       "Acetyl",              "C2H2O",                  42.010565));
            _listAlternateModifications.Add(new ModificationInfo("N-Carbamylation",     "Carbamyl",            "CHNO",                   43.005814));
            _listAlternateModifications.Add(new ModificationInfo("N-di-Methylation",    "di-Methyl",           "C2H4",                   28.0313));
            _listAlternateModifications.Add(new ModificationInfo("N-Formylation",       "Formyl",              "CO",                     27.994915));
            _listAlternateModifications.Add(new ModificationInfo("N-Methylation",       "Methyl",              "CH2",                    14.01565));
            _listAlternateModifications.Add(new ModificationInfo("Lys",                 "Lys",                 "C6H12N2O",              128.094963));
            // These entries are given as two names and a mass, with no formula text. If the stored
            // Formula is empty, the positive-charge branch of CalculateIsotopeMasses adds Mass
            // divided by the charge; for Na+ at charge 2 that is 10.9909715.
            _listAlternateModifications.Add(new ModificationInfo("Ca2+",                "Ca2+",                         37.946941));
            _listAlternateModifications.Add(new ModificationInfo("Fe3+",                "Fe3+",                         52.911464));
            _listAlternateModifications.Add(new ModificationInfo("Fe2+",                "Fe2+",                         53.919289));
            _listAlternateModifications.Add(new ModificationInfo("Al3+",                "Al3+",                         23.958063));
            _listAlternateModifications.Add(new ModificationInfo("K+",                  "K+",                           37.955882));
            _listAlternateModifications.Add(new ModificationInfo("2Na+",                "2Na+",                         43.963886));
            _listAlternateModifications.Add(new ModificationInfo("Na+",                 "Na+",                          21.981943));
            // The ITRAQ4plex masses differ only slightly, and the entries for 116 and 117 share
            // 145.1021. Lookups still tell them apart by exact name.
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ4plex Reagent 114", "Itraq4plex_114",            145.1059));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ4plex Reagent 115", "Itraq4plex_115",            145.0996));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ4plex Reagent 116", "Itraq4plex_116",            145.1021));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ4plex Reagent 117", "Itraq4plex_117",            145.1021));
            // Several ITRAQ8plex entries share 305.2054 or 305.199. Exact lookups tell them apart
            // by name, but the substring pass of FindMassForModification returns whichever listed
            // name it finds first in the text.
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 113", "Itraq8plex_113",            305.2054));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 114", "Itraq8plex_114",            305.2054));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 115", "Itraq8plex_115",            305.199));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 116", "Itraq8plex_116",            305.2054));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 117", "Itraq8plex_117",            305.2054));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 118", "Itraq8plex_118",            305.199));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 119", "Itraq8plex_119",            305.199));
            _listAlternateModifications.Add(new ModificationInfo("ITRAQ8plex Reagent 121", "Itraq8plex_121",            305.199));
            // Each TMT entry uses the same text for both names, so ConvertModificationName returns
            // the name unchanged apart from trimming.
            _listAlternateModifications.Add(new ModificationInfo("TMT0_126",            "TMT0_126",          224.1525));
            _listAlternateModifications.Add(new ModificationInfo("TMT2_126",            "TMT2_126",          225.1525));
            _listAlternateModifications.Add(new ModificationInfo("TMT2_127",            "TMT2_127",          225.1525));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_126",            "TMT6_126",          229.1629));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_127",            "TMT6_127",          229.1629));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_128",            "TMT6_128",          229.1629));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_129",            "TMT6_129",          229.1629));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_130",            "TMT6_130",          229.1629));
            _listAlternateModifications.Add(new ModificationInfo("TMT6_131",            "TMT6_131",          229.1629));

            // These entries have short alternate names such as HeavyA, which
            // ConvertModificationName returns for them. Heavy Isoleucine and Heavy Leucine share
            // 7.017163994, as do Heavy Proline and Heavy Valine.
            _listAlternateModifications.Add(new ModificationInfo("Heavy Alanine",       "HeavyA",            4.00709948));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Argenine",      "HeavyR",           10.008268892));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Isoleucine",    "HeavyI",            7.017163994));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Leucine",       "HeavyL",            7.017163994));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Lysine",        "HeavyK",            8.01419896));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Phenylalanine", "HeavyF",           10.027228508));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Proline",       "HeavyP",            6.013809156));
            _listAlternateModifications.Add(new ModificationInfo("Heavy Valine",        "HeavyV",            6.013809156));

            // These two entries give a formula and no mass. The bracketed number before an element
            // uses the same notation as the ICAT heavy formula below, and
            // FindFormulaForModification returns the text as stored.
            _listAlternateModifications.Add(new ModificationInfo("13C enriched",        "13C",               "[13]C"));
            _listAlternateModifications.Add(new ModificationInfo("N15 enriched",        "N15",               "[15]N"));

            // ICAT light and ICAT heavy are given as formulas only. Neither formula contains '+'
            // or '-', so for positive charges CalculateIsotopeMasses merges them into the adduct.
            _listAlternateModifications.Add(new ModificationInfo("ICAT light",          "ICAT_1",         "C10H17N3O3"));
            _listAlternateModifications.Add(new ModificationInfo("ICAT heavy",          "ICAT_2",         "C9C[13]H17N3O3"));

            // These three entries store an empty formula. FindFormulaForModification returns an
            // empty string for them, the same result it gives when nothing matches.
            _listAlternateModifications.Add(new ModificationInfo("Deglycosylation",     "Deglyco",         ""));
            _listAlternateModifications.Add(new ModificationInfo("diSulphide",          "diSulphide",      ""));
            _listAlternateModifications.Add(new ModificationInfo("Pyroglutamate",       "Pyroglutamate",   ""));

            // Isomerization gets an explicit mass of 0.0, which CalculateIsotopeMass treats as no
            // shift.
            _listAlternateModifications.Add(new ModificationInfo("Isomerization",       "Isomerization",   "", 0.0));

            // From here on, glycan entries use the name wrapped in square brackets as alternate
            // name. ConvertModificationName strips the brackets, so for these entries it returns
            // the name itself: Gn gives [Gn], then Gn.
            _listAlternateModifications.Add(new ModificationInfo("Gn", "[Gn]", "C8H13N1O5", 203.079));
            // Masses in this block are given to three decimals or fewer, against six or more in
            // the entries above, so results built from them carry that rounding.
            _listAlternateModifications.Add(new ModificationInfo("GnF", "[GnF]", "C14H23N1O9", 349.137));
            _listAlternateModifications.Add(new ModificationInfo("M0", "[M0]", "C16H26N2O10", 406.159));
            _listAlternateModifications.Add(new ModificationInfo("M0F", "[M0F]", "C22H36N2O14", 552.217));
            _listAlternateModifications.Add(new ModificationInfo("M1", "[M1]", "C22H36N2O15", 568.212));
            // Take text that is not an exact entry, such as M1F-x. The substring pass of
            // FindMassForModification reaches the shorter M1 entry above before this one and
            // returns 568.212 instead of 714.269.
            _listAlternateModifications.Add(new ModificationInfo("M1F", "[M1F]", "C28H46N2O19", 714.269));
            _listAlternateModifications.Add(new ModificationInfo("M2", "[M2]", "C28H46N2O20", 730.264));
            _listAlternateModifications.Add(new ModificationInfo("M1B", "[M1B]", "C30H49N3O20", 771.291));
            _listAlternateModifications.Add(new ModificationInfo("M2F", "[M2F]", "C34H56N2O24", 876.322));
            // M3 is listed early, so any non-exact text containing M3, such as A2S2M3x, is
            // resolved by the substring pass to 892.317 before longer names further down are
            // tried.
            _listAlternateModifications.Add(new ModificationInfo("M3", "[M3]", "C34H56N2O25", 892.317));
            _listAlternateModifications.Add(new ModificationInfo("M1FB", "[M1FB]", "C36H59N3O24", 917.349));
            // M2B and A1G0M2 share formula and mass, and many entries below do the same. Formula
            // or mass alone therefore cannot tell which name was given.
            _listAlternateModifications.Add(new ModificationInfo("M2B", "[M2B]", "C36H59N3O25", 933.344));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M2", "[A1G0M2]", "C36H59N3O25", 933.344));
            _listAlternateModifications.Add(new ModificationInfo("M3F", "[M3F]", "C40H66N2O29", 1038.38));
            _listAlternateModifications.Add(new ModificationInfo("M4", "[M4]", "C40H66N2O30", 1054.37));
            _listAlternateModifications.Add(new ModificationInfo("M2FB", "[M2FB]", "C42H69N3O29", 1079.4));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M2F", "[A1G0M2F]", "C42H69N3O29", 1079.4));
            _listAlternateModifications.Add(new ModificationInfo("M3B", "[M3B]", "C42H69N3O30", 1095.4));
            // FindFormulaForModification on A1G0Ac2 finds no exact entry and reads 2 after Ac. It
            // strips Ac2 to get A1G0, then applies AddFormulas twice to C42H69N3O30 with C2H2O.
            _listAlternateModifications.Add(new ModificationInfo("A1G0", "[A1G0]", "C42H69N3O30", 1095.4));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M2", "[A1G1M2]", "C42H69N3O30", 1095.4));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M2B", "[A1G0M2B]", "C44H72N4O30", 1136.42));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M2", "[A2G0M2]", "C44H72N4O30", 1136.42));
            _listAlternateModifications.Add(new ModificationInfo("M4F", "[M4F]", "C46H76N2O34", 1200.43));
            _listAlternateModifications.Add(new ModificationInfo("M5", "[M5]", "C46H76N2O35", 1216.42));
            _listAlternateModifications.Add(new ModificationInfo("M3FB", "[M3FB]", "C48H79N3O34", 1241.45));
            _listAlternateModifications.Add(new ModificationInfo("A1G0F", "[A1G0F]", "C48H79N3O34", 1241.45));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M2F", "[A1G1M2F]", "C48H79N3O34", 1241.45));
            _listAlternateModifications.Add(new ModificationInfo("M4B", "[M4B]", "C48H79N3O35", 1257.45));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M4", "[A1G0M4]", "C48H79N3O35", 1257.45));
            _listAlternateModifications.Add(new ModificationInfo("A1G1", "[A1G1]", "C48H79N3O35", 1257.45));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M2", "[A1Ga1M2]", "C48H79N3O35", 1257.45));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M2FB", "[A1G0M2FB]", "C50H82N4O34", 1282.48));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M2F", "[A2G0M2F]", "C50H82N4O34", 1282.48));
            _listAlternateModifications.Add(new ModificationInfo("A1G0B", "[A1G0B]", "C50H82N4O35", 1298.48));
            _listAlternateModifications.Add(new ModificationInfo("A2G0", "[A2G0]", "C50H82N4O35", 1298.48));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M3", "[A2G0M3]", "C50H82N4O35", 1298.48));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M2B", "[A1G1M2B]", "C50H82N4O35", 1298.48));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M2", "[A2G1M2]", "C50H82N4O35", 1298.48));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M2B", "[A2G0M2B]", "C52H85N5O35", 1339.5));
            _listAlternateModifications.Add(new ModificationInfo("M5F", "[M5F]", "C52H86N2O39", 1362.48));
            _listAlternateModifications.Add(new ModificationInfo("M6", "[M6]", "C52H86N2O40", 1378.48));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M2", "[A1S1M2]", "C53H86N4O38", 1386.49));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M2", "[A1Sg1M2]", "C53H86N4O39", 1402.49));
            _listAlternateModifications.Add(new ModificationInfo("M4FB", "[M4FB]", "C54H89N3O39", 1403.51));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M4F", "[A1G0M4F]", "C54H89N3O39", 1403.51));
            _listAlternateModifications.Add(new ModificationInfo("A1G1F", "[A1G1F]", "C54H89N3O39", 1403.51));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M2F", "[A1Ga1M2F]", "C54H89N3O39", 1403.51));
            _listAlternateModifications.Add(new ModificationInfo("M5B", "[M5B]", "C54H89N3O40", 1419.5));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M5", "[A1G0M5]", "C54H89N3O40", 1419.5));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M4", "[A1G1M4]", "C54H89N3O40", 1419.5));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1", "[A1Ga1]", "C54H89N3O40", 1419.5));
            _listAlternateModifications.Add(new ModificationInfo("A1G0FB", "[A1G0FB]", "C56H92N4O39", 1444.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G0F", "[A2G0F]", "C56H92N4O39", 1444.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M3F", "[A2G0M3F]", "C56H92N4O39", 1444.53));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M2FB", "[A1G1M2FB]", "C56H92N4O39", 1444.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M2F", "[A2G1M2F]", "C56H92N4O39", 1444.53));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M4B", "[A1G0M4B]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M4", "[A2G0M4]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A1G1B", "[A1G1B]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G1", "[A2G1]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M3", "[A2G1M3]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M2", "[A2G2M2]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M2B", "[A1Ga1M2B]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M2", "[A2Ga1G0M2]", "C56H92N4O40", 1460.53));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M2FB", "[A2G0M2FB]", "C58H95N5O39", 1485.56));
            _listAlternateModifications.Add(new ModificationInfo("A2G0B", "[A2G0B]", "C58H95N5O40", 1501.56));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M3B", "[A2G0M3B]", "C58H95N5O40", 1501.56));
            _listAlternateModifications.Add(new ModificationInfo("A3G0", "[A3G0]", "C58H95N5O40", 1501.56));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M2B", "[A2G1M2B]", "C58H95N5O40", 1501.56));
            _listAlternateModifications.Add(new ModificationInfo("M6F", "[M6F]", "C58H96N2O44", 1524.53));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M2F", "[A1S1M2F]", "C59H96N4O42", 1532.55));
            _listAlternateModifications.Add(new ModificationInfo("M7", "[M7]", "C58H96N2O45", 1540.53));
            _listAlternateModifications.Add(new ModificationInfo("A1S1", "[A1S1]", "C59H96N4O43", 1548.54));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M2F", "[A1Sg1M2F]", "C59H96N4O43", 1548.54));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1", "[A1Sg1]", "C59H96N4O44", 1564.54));
            _listAlternateModifications.Add(new ModificationInfo("M5FB", "[M5FB]", "C60H99N3O44", 1565.56));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M5F", "[A1G0M5F]", "C60H99N3O44", 1565.56));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M4F", "[A1G1M4F]", "C60H99N3O44", 1565.56));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1F", "[A1Ga1F]", "C60H99N3O44", 1565.56));
            _listAlternateModifications.Add(new ModificationInfo("M6B", "[M6B]", "C60H99N3O45", 1581.56));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M5", "[A1G1M5]", "C60H99N3O45", 1581.56));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M4", "[A1Ga1M4]", "C60H99N3O45", 1581.56));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M2B", "[A1S1M2B]", "C61H99N5O43", 1589.57));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M2", "[A2S1G0M2]", "C61H99N5O43", 1589.57));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M2B", "[A1Sg1M2B]", "C61H99N5O44", 1605.57));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M2", "[A2Sg1G0M2]", "C61H99N5O44", 1605.57));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M4FB", "[A1G0M4FB]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M4F", "[A2G0M4F]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A1G1FB", "[A1G1FB]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A2G1F", "[A2G1F]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M3F", "[A2G1M3F]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M2F", "[A2G2M2F]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M2FB", "[A1Ga1M2FB]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M2F", "[A2Ga1G0M2F]", "C62H102N4O44", 1606.59));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M5B", "[A1G0M5B]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M5", "[A2G0M5]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M4B", "[A1G1M4B]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2G2", "[A2G2]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M4", "[A2G1M4]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M3", "[A2G2M3]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1B", "[A1Ga1B]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0", "[A2Ga1G0]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M3", "[A2Ga1G0M3]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M2", "[A2Ga1G1M2]", "C62H102N4O45", 1622.58));
            _listAlternateModifications.Add(new ModificationInfo("A2G0FB", "[A2G0FB]", "C64H105N5O44", 1647.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M3FB", "[A2G0M3FB]", "C64H105N5O44", 1647.61));
            _listAlternateModifications.Add(new ModificationInfo("A3G0F", "[A3G0F]", "C64H105N5O44", 1647.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M2FB", "[A2G1M2FB]", "C64H105N5O44", 1647.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M4B", "[A2G0M4B]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G1B", "[A2G1B]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M3B", "[A2G1M3B]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("A3G1", "[A3G1]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M2B", "[A2G2M2B]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M2B", "[A2Ga1G0M2B]", "C64H105N5O45", 1663.61));
            _listAlternateModifications.Add(new ModificationInfo("M7F", "[M7F]", "C64H106N2O49", 1686.59));
            _listAlternateModifications.Add(new ModificationInfo("A1S1F", "[A1S1F]", "C65H106N4O47", 1694.6));
            _listAlternateModifications.Add(new ModificationInfo("M8", "[M8]", "C64H106N2O50", 1702.58));
            _listAlternateModifications.Add(new ModificationInfo("A3G0B", "[A3G0B]", "C66H108N6O45", 1704.63));
            _listAlternateModifications.Add(new ModificationInfo("A4G0", "[A4G0]", "C66H108N6O45", 1704.63));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M4", "[A1S1M4]", "C65H106N4O48", 1710.6));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1F", "[A1Sg1F]", "C65H106N4O48", 1710.6));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M4", "[A1Sg1M4]", "C65H106N4O49", 1726.59));
            _listAlternateModifications.Add(new ModificationInfo("M6FB", "[M6FB]", "C66H109N3O49", 1727.61));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M5F", "[A1G1M5F]", "C66H109N3O49", 1727.61));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M4F", "[A1Ga1M4F]", "C66H109N3O49", 1727.61));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M2FB", "[A1S1M2FB]", "C67H109N5O47", 1735.63));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M2F", "[A2S1G0M2F]", "C67H109N5O47", 1735.63));
            _listAlternateModifications.Add(new ModificationInfo("M7B", "[M7B]", "C66H109N3O50", 1743.61));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M5", "[A1Ga1M5]", "C66H109N3O50", 1743.61));
            _listAlternateModifications.Add(new ModificationInfo("A1S1B", "[A1S1B]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0", "[A2S1G0]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M3", "[A2S1G0M3]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M2", "[A2S1G1M2]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M2FB", "[A1Sg1M2FB]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M2F", "[A2Sg1G0M2F]", "C67H109N5O48", 1751.62));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1B", "[A1Sg1B]", "C67H109N5O49", 1767.62));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0", "[A2Sg1G0]", "C67H109N5O49", 1767.62));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M3", "[A2Sg1G0M3]", "C67H109N5O49", 1767.62));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M2", "[A2Sg1G1M2]", "C67H109N5O49", 1767.62));
            _listAlternateModifications.Add(new ModificationInfo("A1G0M5FB", "[A1G0M5FB]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M5F", "[A2G0M5F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M4FB", "[A1G1M4FB]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2G2F", "[A2G2F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M4F", "[A2G1M4F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M3F", "[A2G2M3F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1FB", "[A1Ga1FB]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0F", "[A2Ga1G0F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M3F", "[A2Ga1G0M3F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M2F", "[A2Ga1G1M2F]", "C68H112N4O49", 1768.64));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M5B", "[A1G1M5B]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M5", "[A2G1M5]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M4", "[A2G2M4]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M4B", "[A1Ga1M4B]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1", "[A2Ga1G1]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M4", "[A2Ga1G0M4]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M3", "[A2Ga1G1M3]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M2", "[A2Ga2M2]", "C68H112N4O50", 1784.63));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M2B", "[A2S1G0M2B]", "C69H112N6O48", 1792.65));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M2B", "[A2Sg1G0M2B]", "C69H112N6O49", 1808.65));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M4FB", "[A2G0M4FB]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A2G1FB", "[A2G1FB]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M3FB", "[A2G1M3FB]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A3G1F", "[A3G1F]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M2FB", "[A2G2M2FB]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M2FB", "[A2Ga1G0M2FB]", "C70H115N5O49", 1809.67));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M5B", "[A2G0M5B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2G2B", "[A2G2B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M4B", "[A2G1M4B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M3B", "[A2G2M3B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A3G2", "[A3G2]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0B", "[A2Ga1G0B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M3B", "[A2Ga1G0M3B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G0", "[A3Ga1G0]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M2B", "[A2Ga1G1M2B]", "C70H115N5O50", 1825.66));
            _listAlternateModifications.Add(new ModificationInfo("M8F", "[M8F]", "C70H116N2O54", 1848.64));
            _listAlternateModifications.Add(new ModificationInfo("A3G0FB", "[A3G0FB]", "C72H118N6O49", 1850.69));
            _listAlternateModifications.Add(new ModificationInfo("A4G0F", "[A4G0F]", "C72H118N6O49", 1850.69));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M4F", "[A1S1M4F]", "C71H116N4O52", 1856.66));
            _listAlternateModifications.Add(new ModificationInfo("M9", "[M9]", "C70H116N2O55", 1864.63));
            _listAlternateModifications.Add(new ModificationInfo("A3G1B", "[A3G1B]", "C72H118N6O50", 1866.69));
            _listAlternateModifications.Add(new ModificationInfo("A4G1", "[A4G1]", "C72H118N6O50", 1866.69));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M5", "[A1S1M5]", "C71H116N4O53", 1872.65));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M4F", "[A1Sg1M4F]", "C71H116N4O53", 1872.65));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M5", "[A1Sg1M5]", "C71H116N4O54", 1888.65));
            _listAlternateModifications.Add(new ModificationInfo("M7FB", "[M7FB]", "C72H119N3O54", 1889.67));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M5F", "[A1Ga1M5F]", "C72H119N3O54", 1889.67));
            _listAlternateModifications.Add(new ModificationInfo("A1S1FB", "[A1S1FB]", "C73H119N5O52", 1897.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0F", "[A2S1G0F]", "C73H119N5O52", 1897.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M3F", "[A2S1G0M3F]", "C73H119N5O52", 1897.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M2F", "[A2S1G1M2F]", "C73H119N5O52", 1897.68));
            _listAlternateModifications.Add(new ModificationInfo("M8B", "[M8B]", "C72H119N3O55", 1905.66));
            _listAlternateModifications.Add(new ModificationInfo("A4G0B", "[A4G0B]", "C74H121N7O50", 1907.71));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M4B", "[A1S1M4B]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1", "[A2S1G1]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M4", "[A2S1G0M4]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M3", "[A2S1G1M3]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1FB", "[A1Sg1FB]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0F", "[A2Sg1G0F]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M3F", "[A2Sg1G0M3F]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M2F", "[A2Sg1G1M2F]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M2", "[A2S1Ga1M2]", "C73H119N5O53", 1913.68));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M4B", "[A1Sg1M4B]", "C73H119N5O54", 1929.67));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1", "[A2Sg1G1]", "C73H119N5O54", 1929.67));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M4", "[A2Sg1G0M4]", "C73H119N5O54", 1929.67));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M3", "[A2Sg1G1M3]", "C73H119N5O54", 1929.67));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M2", "[A2Sg1Ga1M2]", "C73H119N5O54", 1929.67));
            _listAlternateModifications.Add(new ModificationInfo("A1G1M5FB", "[A1G1M5FB]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M5F", "[A2G1M5F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M4F", "[A2G2M4F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M4FB", "[A1Ga1M4FB]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1F", "[A2Ga1G1F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M4F", "[A2Ga1G0M4F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M3F", "[A2Ga1G1M3F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M2F", "[A2Ga2M2F]", "C74H122N4O54", 1930.69));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M2FB", "[A2S1G0M2FB]", "C75H122N6O52", 1938.71));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M5", "[A2G2M5]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M5B", "[A1Ga1M5B]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2", "[A2Ga2]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M5", "[A2Ga1G0M5]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M4", "[A2Ga1G1M4]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M3", "[A2Ga2M3]", "C74H122N4O55", 1946.69));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0B", "[A2S1G0B]", "C75H122N6O53", 1954.7));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M3B", "[A2S1G0M3B]", "C75H122N6O53", 1954.7));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G0", "[A3S1G0]", "C75H122N6O53", 1954.7));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M2B", "[A2S1G1M2B]", "C75H122N6O53", 1954.7));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M2FB", "[A2Sg1G0M2FB]", "C75H122N6O53", 1954.7));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0B", "[A2Sg1G0B]", "C75H122N6O54", 1970.7));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M3B", "[A2Sg1G0M3B]", "C75H122N6O54", 1970.7));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G0", "[A3Sg1G0]", "C75H122N6O54", 1970.7));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M2B", "[A2Sg1G1M2B]", "C75H122N6O54", 1970.7));
            _listAlternateModifications.Add(new ModificationInfo("A2G0M5FB", "[A2G0M5FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2G2FB", "[A2G2FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M4FB", "[A2G1M4FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M3FB", "[A2G2M3FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A3G2F", "[A3G2F]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0FB", "[A2Ga1G0FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M3FB", "[A2Ga1G0M3FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G0F", "[A3Ga1G0F]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M2FB", "[A2Ga1G1M2FB]", "C76H125N5O54", 1971.72));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M5B", "[A2G1M5B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M4B", "[A2G2M4B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A3G3", "[A3G3]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1B", "[A2Ga1G1B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M4B", "[A2Ga1G0M4B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M3B", "[A2Ga1G1M3B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G1", "[A3Ga1G1]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M2B", "[A2Ga2M2B]", "C76H125N5O55", 1987.71));
            _listAlternateModifications.Add(new ModificationInfo("M9F", "[M9F]", "C76H126N2O59", 2010.69));
            _listAlternateModifications.Add(new ModificationInfo("A3G1FB", "[A3G1FB]", "C78H128N6O54", 2012.75));
            _listAlternateModifications.Add(new ModificationInfo("A4G1F", "[A4G1F]", "C78H128N6O54", 2012.75));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M5F", "[A1S1M5F]", "C77H126N4O57", 2018.71));
            _listAlternateModifications.Add(new ModificationInfo("A3G2B", "[A3G2B]", "C78H128N6O55", 2028.74));
            _listAlternateModifications.Add(new ModificationInfo("A4G2", "[A4G2]", "C78H128N6O55", 2028.74));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G0B", "[A3Ga1G0B]", "C78H128N6O55", 2028.74));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G0", "[A4Ga1G0]", "C78H128N6O55", 2028.74));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M5F", "[A1Sg1M5F]", "C77H126N4O58", 2034.7));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M2", "[A2S2M2]", "C78H126N6O56", 2042.72));
            _listAlternateModifications.Add(new ModificationInfo("M8FB", "[M8FB]", "C78H129N3O59", 2051.72));
            _listAlternateModifications.Add(new ModificationInfo("A4G0FB", "[A4G0FB]", "C80H131N7O54", 2053.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M2", "[A2Sg1S1M2]", "C78H126N6O57", 2058.71));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M4FB", "[A1S1M4FB]", "C79H129N5O57", 2059.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1F", "[A2S1G1F]", "C79H129N5O57", 2059.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M4F", "[A2S1G0M4F]", "C79H129N5O57", 2059.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M3F", "[A2S1G1M3F]", "C79H129N5O57", 2059.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M2F", "[A2S1Ga1M2F]", "C79H129N5O57", 2059.73));
            _listAlternateModifications.Add(new ModificationInfo("M9B", "[M9B]", "C78H129N3O60", 2067.71));
            _listAlternateModifications.Add(new ModificationInfo("A4G1B", "[A4G1B]", "C80H131N7O55", 2069.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M2", "[A2Sg2M2]", "C78H126N6O58", 2074.71));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M5B", "[A1S1M5B]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M5", "[A2S1G0M5]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M4", "[A2S1G1M4]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M4FB", "[A1Sg1M4FB]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1F", "[A2Sg1G1F]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M4F", "[A2Sg1G0M4F]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M3F", "[A2Sg1G1M3F]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1", "[A2S1Ga1]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M3", "[A2S1Ga1M3]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M2F", "[A2Sg1Ga1M2F]", "C79H129N5O58", 2075.73));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M5B", "[A1Sg1M5B]", "C79H129N5O59", 2091.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M5", "[A2Sg1G0M5]", "C79H129N5O59", 2091.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M4", "[A2Sg1G1M4]", "C79H129N5O59", 2091.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1", "[A2Sg1Ga1]", "C79H129N5O59", 2091.72));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M3", "[A2Sg1Ga1M3]", "C79H129N5O59", 2091.72));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M5F", "[A2G2M5F]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A1Ga1M5FB", "[A1Ga1M5FB]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2F", "[A2Ga2F]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M5F", "[A2Ga1G0M5F]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M4F", "[A2Ga1G1M4F]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M3F", "[A2Ga2M3F]", "C80H132N4O59", 2092.75));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0FB", "[A2S1G0FB]", "C81H132N6O57", 2100.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M3FB", "[A2S1G0M3FB]", "C81H132N6O57", 2100.76));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G0F", "[A3S1G0F]", "C81H132N6O57", 2100.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M2FB", "[A2S1G1M2FB]", "C81H132N6O57", 2100.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M5", "[A2Ga1G1M5]", "C80H132N4O60", 2108.74));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M4", "[A2Ga2M4]", "C80H132N4O60", 2108.74));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1B", "[A2S1G1B]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M4B", "[A2S1G0M4B]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M3B", "[A2S1G1M3B]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G1", "[A3S1G1]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0FB", "[A2Sg1G0FB]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M3FB", "[A2Sg1G0M3FB]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G0F", "[A3Sg1G0F]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M2FB", "[A2Sg1G1M2FB]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M2B", "[A2S1Ga1M2B]", "C81H132N6O58", 2116.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1B", "[A2Sg1G1B]", "C81H132N6O59", 2132.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M4B", "[A2Sg1G0M4B]", "C81H132N6O59", 2132.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M3B", "[A2Sg1G1M3B]", "C81H132N6O59", 2132.75));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G1", "[A3Sg1G1]", "C81H132N6O59", 2132.75));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M2B", "[A2Sg1Ga1M2B]", "C81H132N6O59", 2132.75));
            _listAlternateModifications.Add(new ModificationInfo("A2G1M5FB", "[A2G1M5FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M4FB", "[A2G2M4FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A3G3F", "[A3G3F]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1FB", "[A2Ga1G1FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M4FB", "[A2Ga1G0M4FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M3FB", "[A2Ga1G1M3FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G1F", "[A3Ga1G1F]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M2FB", "[A2Ga2M2FB]", "C82H135N5O59", 2133.77));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M5B", "[A2G2M5B]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2B", "[A2Ga2B]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M5B", "[A2Ga1G0M5B]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M4B", "[A2Ga1G1M4B]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G2", "[A3Ga1G2]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M3B", "[A2Ga2M3B]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G0", "[A3Ga2G0]", "C82H135N5O60", 2149.77));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G0B", "[A3S1G0B]", "C83H135N7O58", 2157.78));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G0", "[A4S1G0]", "C83H135N7O58", 2157.78));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G0B", "[A3Sg1G0B]", "C83H135N7O59", 2173.78));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G0", "[A4Sg1G0]", "C83H135N7O59", 2173.78));
            _listAlternateModifications.Add(new ModificationInfo("A3G2FB", "[A3G2FB]", "C84H138N6O59", 2174.8));
            _listAlternateModifications.Add(new ModificationInfo("A4G2F", "[A4G2F]", "C84H138N6O59", 2174.8));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G0FB", "[A3Ga1G0FB]", "C84H138N6O59", 2174.8));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G0F", "[A4Ga1G0F]", "C84H138N6O59", 2174.8));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M2F", "[A2S2M2F]", "C84H136N6O60", 2188.78));
            _listAlternateModifications.Add(new ModificationInfo("A3G3B", "[A3G3B]", "C84H138N6O60", 2190.79));
            _listAlternateModifications.Add(new ModificationInfo("A4G3", "[A4G3]", "C84H138N6O60", 2190.79));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G1B", "[A3Ga1G1B]", "C84H138N6O60", 2190.79));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G1", "[A4Ga1G1]", "C84H138N6O60", 2190.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S2", "[A2S2]", "C84H136N6O61", 2204.77));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M3", "[A2S2M3]", "C84H136N6O61", 2204.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M2F", "[A2Sg1S1M2F]", "C84H136N6O61", 2204.77));
            _listAlternateModifications.Add(new ModificationInfo("M9FB", "[M9FB]", "C84H139N3O64", 2213.77));
            _listAlternateModifications.Add(new ModificationInfo("A4G1FB", "[A4G1FB]", "C86H141N7O59", 2215.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1", "[A2Sg1S1]", "C84H136N6O62", 2220.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M3", "[A2Sg1S1M3]", "C84H136N6O62", 2220.77));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M2F", "[A2Sg2M2F]", "C84H136N6O62", 2220.77));
            _listAlternateModifications.Add(new ModificationInfo("A1S1M5FB", "[A1S1M5FB]", "C85H139N5O62", 2221.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M5F", "[A2S1G0M5F]", "C85H139N5O62", 2221.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M4F", "[A2S1G1M4F]", "C85H139N5O62", 2221.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1F", "[A2S1Ga1F]", "C85H139N5O62", 2221.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M3F", "[A2S1Ga1M3F]", "C85H139N5O62", 2221.79));
            _listAlternateModifications.Add(new ModificationInfo("A4G2B", "[A4G2B]", "C86H141N7O60", 2231.82));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G0B", "[A4Ga1G0B]", "C86H141N7O60", 2231.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2", "[A2Sg2]", "C84H136N6O63", 2236.76));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M3", "[A2Sg2M3]", "C84H136N6O63", 2236.76));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M5", "[A2S1G1M5]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A1Sg1M5FB", "[A1Sg1M5FB]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M5F", "[A2Sg1G0M5F]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M4F", "[A2Sg1G1M4F]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1F", "[A2Sg1Ga1F]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M4", "[A2S1Ga1M4]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M3F", "[A2Sg1Ga1M3F]", "C85H139N5O63", 2237.78));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M2B", "[A2S2M2B]", "C86H139N7O61", 2245.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M5", "[A2Sg1G1M5]", "C85H139N5O64", 2253.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M4", "[A2Sg1Ga1M4]", "C85H139N5O64", 2253.78));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M5F", "[A2Ga1G1M5F]", "C86H142N4O64", 2254.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M4F", "[A2Ga2M4F]", "C86H142N4O64", 2254.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M2B", "[A2Sg1S1M2B]", "C86H139N7O62", 2261.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1FB", "[A2S1G1FB]", "C87H142N6O62", 2262.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M4FB", "[A2S1G0M4FB]", "C87H142N6O62", 2262.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M3FB", "[A2S1G1M3FB]", "C87H142N6O62", 2262.81));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G1F", "[A3S1G1F]", "C87H142N6O62", 2262.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M2FB", "[A2S1Ga1M2FB]", "C87H142N6O62", 2262.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M5", "[A2Ga2M5]", "C86H142N4O65", 2270.79));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M2B", "[A2Sg2M2B]", "C86H139N7O63", 2277.79));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M5B", "[A2S1G0M5B]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M4B", "[A2S1G1M4B]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G2", "[A3S1G2]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1FB", "[A2Sg1G1FB]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M4FB", "[A2Sg1G0M4FB]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M3FB", "[A2Sg1G1M3FB]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G1F", "[A3Sg1G1F]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1B", "[A2S1Ga1B]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M3B", "[A2S1Ga1M3B]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G0", "[A3S1Ga1G0]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M2FB", "[A2Sg1Ga1M2FB]", "C87H142N6O63", 2278.81));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M5B", "[A2Sg1G0M5B]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M4B", "[A2Sg1G1M4B]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G2", "[A3Sg1G2]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1B", "[A2Sg1Ga1B]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M3B", "[A2Sg1Ga1M3B]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G0", "[A3Sg1Ga1G0]", "C87H142N6O64", 2294.8));
            _listAlternateModifications.Add(new ModificationInfo("A2G2M5FB", "[A2G2M5FB]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2FB", "[A2Ga2FB]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G0M5FB", "[A2Ga1G0M5FB]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M4FB", "[A2Ga1G1M4FB]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G2F", "[A3Ga1G2F]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M3FB", "[A2Ga2M3FB]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G0F", "[A3Ga2G0F]", "C88H145N5O64", 2295.82));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G0FB", "[A3S1G0FB]", "C89H145N7O62", 2303.84));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G0F", "[A4S1G0F]", "C89H145N7O62", 2303.84));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M5B", "[A2Ga1G1M5B]", "C88H145N5O65", 2311.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M4B", "[A2Ga2M4B]", "C88H145N5O65", 2311.82));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G1", "[A3Ga2G1]", "C88H145N5O65", 2311.82));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G1B", "[A3S1G1B]", "C89H145N7O63", 2319.84));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G1", "[A4S1G1]", "C89H145N7O63", 2319.84));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G0FB", "[A3Sg1G0FB]", "C89H145N7O63", 2319.84));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G0F", "[A4Sg1G0F]", "C89H145N7O63", 2319.84));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G1B", "[A3Sg1G1B]", "C89H145N7O64", 2335.83));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G1", "[A4Sg1G1]", "C89H145N7O64", 2335.83));
            _listAlternateModifications.Add(new ModificationInfo("A3G3FB", "[A3G3FB]", "C90H148N6O64", 2336.85));
            _listAlternateModifications.Add(new ModificationInfo("A4G3F", "[A4G3F]", "C90H148N6O64", 2336.85));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G1FB", "[A3Ga1G1FB]", "C90H148N6O64", 2336.85));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G1F", "[A4Ga1G1F]", "C90H148N6O64", 2336.85));
            _listAlternateModifications.Add(new ModificationInfo("A2S2F", "[A2S2F]", "C90H146N6O65", 2350.83));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M3F", "[A2S2M3F]", "C90H146N6O65", 2350.83));
            _listAlternateModifications.Add(new ModificationInfo("A4G4", "[A4G4]", "C90H148N6O65", 2352.85));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G2B", "[A3Ga1G2B]", "C90H148N6O65", 2352.85));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G2", "[A4Ga1G2]", "C90H148N6O65", 2352.85));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G0B", "[A3Ga2G0B]", "C90H148N6O65", 2352.85));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G0", "[A4Ga2G0]", "C90H148N6O65", 2352.85));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G0B", "[A4S1G0B]", "C91H148N8O63", 2360.86));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M4", "[A2S2M4]", "C90H146N6O66", 2366.83));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1F", "[A2Sg1S1F]", "C90H146N6O66", 2366.83));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M3F", "[A2Sg1S1M3F]", "C90H146N6O66", 2366.83));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G0B", "[A4Sg1G0B]", "C91H148N8O64", 2376.86));
            _listAlternateModifications.Add(new ModificationInfo("A4G2FB", "[A4G2FB]", "C92H151N7O64", 2377.88));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G0FB", "[A4Ga1G0FB]", "C92H151N7O64", 2377.88));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2F", "[A2Sg2F]", "C90H146N6O67", 2382.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M4", "[A2Sg1S1M4]", "C90H146N6O67", 2382.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M3F", "[A2Sg2M3F]", "C90H146N6O67", 2382.82));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M5F", "[A2S1G1M5F]", "C91H149N5O67", 2383.84));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M4F", "[A2S1Ga1M4F]", "C91H149N5O67", 2383.84));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M2FB", "[A2S2M2FB]", "C92H149N7O65", 2391.86));
            _listAlternateModifications.Add(new ModificationInfo("A4G3B", "[A4G3B]", "C92H151N7O65", 2393.87));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G1B", "[A4Ga1G1B]", "C92H151N7O65", 2393.87));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M4", "[A2Sg2M4]", "C90H146N6O68", 2398.82));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M5F", "[A2Sg1G1M5F]", "C91H149N5O68", 2399.84));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M5", "[A2S1Ga1M5]", "C91H149N5O68", 2399.84));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M4F", "[A2Sg1Ga1M4F]", "C91H149N5O68", 2399.84));
            _listAlternateModifications.Add(new ModificationInfo("A2S2B", "[A2S2B]", "C92H149N7O66", 2407.85));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M3B", "[A2S2M3B]", "C92H149N7O66", 2407.85));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G0", "[A3S2G0]", "C92H149N7O66", 2407.85));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M2FB", "[A2Sg1S1M2FB]", "C92H149N7O66", 2407.85));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M5", "[A2Sg1Ga1M5]", "C91H149N5O69", 2415.83));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M5F", "[A2Ga2M5F]", "C92H152N4O69", 2416.85));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1B", "[A2Sg1S1B]", "C92H149N7O67", 2423.85));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M3B", "[A2Sg1S1M3B]", "C92H149N7O67", 2423.85));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G0", "[A3Sg1S1G0]", "C92H149N7O67", 2423.85));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M2FB", "[A2Sg2M2FB]", "C92H149N7O67", 2423.85));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G0M5FB", "[A2S1G0M5FB]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M4FB", "[A2S1G1M4FB]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G2F", "[A3S1G2F]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1FB", "[A2S1Ga1FB]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M3FB", "[A2S1Ga1M3FB]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G0F", "[A3S1Ga1G0F]", "C93H152N6O67", 2424.87));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2B", "[A2Sg2B]", "C92H149N7O68", 2439.84));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M3B", "[A2Sg2M3B]", "C92H149N7O68", 2439.84));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G0", "[A3Sg2G0]", "C92H149N7O68", 2439.84));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M5B", "[A2S1G1M5B]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G0M5FB", "[A2Sg1G0M5FB]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M4FB", "[A2Sg1G1M4FB]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G2F", "[A3Sg1G2F]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1FB", "[A2Sg1Ga1FB]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M4B", "[A2S1Ga1M4B]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G1", "[A3S1Ga1G1]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M3FB", "[A2Sg1Ga1M3FB]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G0F", "[A3Sg1Ga1G0F]", "C93H152N6O68", 2440.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M5B", "[A2Sg1G1M5B]", "C93H152N6O69", 2456.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M4B", "[A2Sg1Ga1M4B]", "C93H152N6O69", 2456.86));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G1", "[A3Sg1Ga1G1]", "C93H152N6O69", 2456.86));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga1G1M5FB", "[A2Ga1G1M5FB]", "C94H155N5O69", 2457.88));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M4FB", "[A2Ga2M4FB]", "C94H155N5O69", 2457.88));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G1F", "[A3Ga2G1F]", "C94H155N5O69", 2457.88));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G1FB", "[A3S1G1FB]", "C95H155N7O67", 2465.89));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G1F", "[A4S1G1F]", "C95H155N7O67", 2465.89));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M5B", "[A2Ga2M5B]", "C94H155N5O70", 2473.87));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga3", "[A3Ga3]", "C94H155N5O70", 2473.87));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G2B", "[A3S1G2B]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G2", "[A4S1G2]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G1FB", "[A3Sg1G1FB]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G1F", "[A4Sg1G1F]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G0B", "[A3S1Ga1G0B]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G0", "[A4S1Ga1G0]", "C95H155N7O68", 2481.89));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G2B", "[A3Sg1G2B]", "C95H155N7O69", 2497.88));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G2", "[A4Sg1G2]", "C95H155N7O69", 2497.88));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G0B", "[A3Sg1Ga1G0B]", "C95H155N7O69", 2497.88));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G0", "[A4Sg1Ga1G0]", "C95H155N7O69", 2497.88));
            _listAlternateModifications.Add(new ModificationInfo("A4G4F", "[A4G4F]", "C96H158N6O69", 2498.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga1G2FB", "[A3Ga1G2FB]", "C96H158N6O69", 2498.9));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G2F", "[A4Ga1G2F]", "C96H158N6O69", 2498.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G0FB", "[A3Ga2G0FB]", "C96H158N6O69", 2498.9));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G0F", "[A4Ga2G0F]", "C96H158N6O69", 2498.9));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G0FB", "[A4S1G0FB]", "C97H158N8O67", 2506.92));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M4F", "[A2S2M4F]", "C96H156N6O70", 2512.88));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G3", "[A4Ga1G3]", "C96H158N6O70", 2514.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G1B", "[A3Ga2G1B]", "C96H158N6O70", 2514.9));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G1", "[A4Ga2G1]", "C96H158N6O70", 2514.9));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G1B", "[A4S1G1B]", "C97H158N8O68", 2522.92));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G0FB", "[A4Sg1G0FB]", "C97H158N8O68", 2522.92));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M5", "[A2S2M5]", "C96H156N6O71", 2528.88));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M4F", "[A2Sg1S1M4F]", "C96H156N6O71", 2528.88));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G1B", "[A4Sg1G1B]", "C97H158N8O69", 2538.91));
            _listAlternateModifications.Add(new ModificationInfo("A4G3FB", "[A4G3FB]", "C98H161N7O69", 2539.93));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G1FB", "[A4Ga1G1FB]", "C98H161N7O69", 2539.93));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M5", "[A2Sg1S1M5]", "C96H156N6O72", 2544.87));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M4F", "[A2Sg2M4F]", "C96H156N6O72", 2544.87));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M5F", "[A2S1Ga1M5F]", "C97H159N5O72", 2545.89));
            _listAlternateModifications.Add(new ModificationInfo("A2S2FB", "[A2S2FB]", "C98H159N7O70", 2553.91));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M3FB", "[A2S2M3FB]", "C98H159N7O70", 2553.91));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G0F", "[A3S2G0F]", "C98H159N7O70", 2553.91));
            _listAlternateModifications.Add(new ModificationInfo("A4G4B", "[A4G4B]", "C98H161N7O70", 2555.93));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G2B", "[A4Ga1G2B]", "C98H161N7O70", 2555.93));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G0B", "[A4Ga2G0B]", "C98H161N7O70", 2555.93));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M5", "[A2Sg2M5]", "C96H156N6O73", 2560.87));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M5F", "[A2Sg1Ga1M5F]", "C97H159N5O73", 2561.89));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M4B", "[A2S2M4B]", "C98H159N7O71", 2569.9));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G1", "[A3S2G1]", "C98H159N7O71", 2569.9));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1FB", "[A2Sg1S1FB]", "C98H159N7O71", 2569.9));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M3FB", "[A2Sg1S1M3FB]", "C98H159N7O71", 2569.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G0F", "[A3Sg1S1G0F]", "C98H159N7O71", 2569.9));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2FB", "[A2Sg2FB]", "C98H159N7O72", 2585.9));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M4B", "[A2Sg1S1M4B]", "C98H159N7O72", 2585.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G1", "[A3Sg1S1G1]", "C98H159N7O72", 2585.9));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M3FB", "[A2Sg2M3FB]", "C98H159N7O72", 2585.9));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G0F", "[A3Sg2G0F]", "C98H159N7O72", 2585.9));
            _listAlternateModifications.Add(new ModificationInfo("A2S1G1M5FB", "[A2S1G1M5FB]", "C99H162N6O72", 2586.92));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M4FB", "[A2S1Ga1M4FB]", "C99H162N6O72", 2586.92));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G1F", "[A3S1Ga1G1F]", "C99H162N6O72", 2586.92));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M4B", "[A2Sg2M4B]", "C98H159N7O73", 2601.89));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G1", "[A3Sg2G1]", "C98H159N7O73", 2601.89));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1G1M5FB", "[A2Sg1G1M5FB]", "C99H162N6O73", 2602.91));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M5B", "[A2S1Ga1M5B]", "C99H162N6O73", 2602.91));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M4FB", "[A2Sg1Ga1M4FB]", "C99H162N6O73", 2602.91));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G1F", "[A3Sg1Ga1G1F]", "C99H162N6O73", 2602.91));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga2", "[A3S1Ga2]", "C99H162N6O73", 2602.91));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G0B", "[A3S2G0B]", "C100H162N8O71", 2610.93));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G0", "[A4S2G0]", "C100H162N8O71", 2610.93));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M5B", "[A2Sg1Ga1M5B]", "C99H162N6O74", 2618.91));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga2", "[A3Sg1Ga2]", "C99H162N6O74", 2618.91));
            _listAlternateModifications.Add(new ModificationInfo("A2Ga2M5FB", "[A2Ga2M5FB]", "C100H165N5O74", 2619.93));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga3F", "[A3Ga3F]", "C100H165N5O74", 2619.93));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G0B", "[A3Sg1S1G0B]", "C100H162N8O72", 2626.93));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G0", "[A4Sg1S1G0]", "C100H162N8O72", 2626.93));
            _listAlternateModifications.Add(new ModificationInfo("A3S1G2FB", "[A3S1G2FB]", "C101H165N7O72", 2627.95));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G2F", "[A4S1G2F]", "C101H165N7O72", 2627.95));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G0FB", "[A3S1Ga1G0FB]", "C101H165N7O72", 2627.95));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G0F", "[A4S1Ga1G0F]", "C101H165N7O72", 2627.95));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G0B", "[A3Sg2G0B]", "C100H162N8O73", 2642.92));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G0", "[A4Sg2G0]", "C100H162N8O73", 2642.92));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G3", "[A4S1G3]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1G2FB", "[A3Sg1G2FB]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G2F", "[A4Sg1G2F]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G1B", "[A3S1Ga1G1B]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G1", "[A4S1Ga1G1]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G0FB", "[A3Sg1Ga1G0FB]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G0F", "[A4Sg1Ga1G0F]", "C101H165N7O73", 2643.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G3", "[A4Sg1G3]", "C101H165N7O74", 2659.94));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G1B", "[A3Sg1Ga1G1B]", "C101H165N7O74", 2659.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G1", "[A4Sg1Ga1G1]", "C101H165N7O74", 2659.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G3F", "[A4Ga1G3F]", "C102H168N6O74", 2660.96));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga2G1FB", "[A3Ga2G1FB]", "C102H168N6O74", 2660.96));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G1F", "[A4Ga2G1F]", "C102H168N6O74", 2660.96));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G1FB", "[A4S1G1FB]", "C103H168N8O72", 2668.97));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M5F", "[A2S2M5F]", "C102H166N6O75", 2674.94));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G2", "[A4Ga2G2]", "C102H168N6O75", 2676.95));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga3B", "[A3Ga3B]", "C102H168N6O75", 2676.95));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G0", "[A4Ga3G0]", "C102H168N6O75", 2676.95));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G2B", "[A4S1G2B]", "C103H168N8O73", 2684.97));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G1FB", "[A4Sg1G1FB]", "C103H168N8O73", 2684.97));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G0B", "[A4S1Ga1G0B]", "C103H168N8O73", 2684.97));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M5F", "[A2Sg1S1M5F]", "C102H166N6O76", 2690.93));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G2B", "[A4Sg1G2B]", "C103H168N8O74", 2700.96));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G0B", "[A4Sg1Ga1G0B]", "C103H168N8O74", 2700.96));
            _listAlternateModifications.Add(new ModificationInfo("A4G4FB", "[A4G4FB]", "C104H171N7O74", 2701.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G2FB", "[A4Ga1G2FB]", "C104H171N7O74", 2701.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G0FB", "[A4Ga2G0FB]", "C104H171N7O74", 2701.98));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M5F", "[A2Sg2M5F]", "C102H166N6O77", 2706.93));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M4FB", "[A2S2M4FB]", "C104H169N7O75", 2715.96));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G1F", "[A3S2G1F]", "C104H169N7O75", 2715.96));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G3B", "[A4Ga1G3B]", "C104H171N7O75", 2717.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G1B", "[A4Ga2G1B]", "C104H171N7O75", 2717.98));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M5B", "[A2S2M5B]", "C104H169N7O76", 2731.96));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M4FB", "[A2Sg1S1M4FB]", "C104H169N7O76", 2731.96));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G1F", "[A3Sg1S1G1F]", "C104H169N7O76", 2731.96));
            _listAlternateModifications.Add(new ModificationInfo("A3S2Ga1", "[A3S2Ga1]", "C104H169N7O76", 2731.96));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M5B", "[A2Sg1S1M5B]", "C104H169N7O77", 2747.95));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M4FB", "[A2Sg2M4FB]", "C104H169N7O77", 2747.95));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G1F", "[A3Sg2G1F]", "C104H169N7O77", 2747.95));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1Ga1", "[A3Sg1S1Ga1]", "C104H169N7O77", 2747.95));
            _listAlternateModifications.Add(new ModificationInfo("A2S1Ga1M5FB", "[A2S1Ga1M5FB]", "C105H172N6O77", 2748.97));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga2F", "[A3S1Ga2F]", "C105H172N6O77", 2748.97));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G0FB", "[A3S2G0FB]", "C106H172N8O75", 2756.99));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G0F", "[A4S2G0F]", "C106H172N8O75", 2756.99));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M5B", "[A2Sg2M5B]", "C104H169N7O78", 2763.95));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2Ga1", "[A3Sg2Ga1]", "C104H169N7O78", 2763.95));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1Ga1M5FB", "[A2Sg1Ga1M5FB]", "C105H172N6O78", 2764.97));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga2F", "[A3Sg1Ga2F]", "C105H172N6O78", 2764.97));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G1B", "[A3S2G1B]", "C106H172N8O76", 2772.98));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G1", "[A4S2G1]", "C106H172N8O76", 2772.98));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G0FB", "[A3Sg1S1G0FB]", "C106H172N8O76", 2772.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G0F", "[A4Sg1S1G0F]", "C106H172N8O76", 2772.98));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G1B", "[A3Sg1S1G1B]", "C106H172N8O77", 2788.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G1", "[A4Sg1S1G1]", "C106H172N8O77", 2788.98));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G0FB", "[A3Sg2G0FB]", "C106H172N8O77", 2788.98));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G0F", "[A4Sg2G0F]", "C106H172N8O77", 2788.98));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G3F", "[A4S1G3F]", "C107H175N7O77", 2790));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga1G1FB", "[A3S1Ga1G1FB]", "C107H175N7O77", 2790));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G1F", "[A4S1Ga1G1F]", "C107H175N7O77", 2790));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G1B", "[A3Sg2G1B]", "C106H172N8O78", 2804.97));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G1", "[A4Sg2G1]", "C106H172N8O78", 2804.97));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G3F", "[A4Sg1G3F]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G2", "[A4S1Ga1G2]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga1G1FB", "[A3Sg1Ga1G1FB]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G1F", "[A4Sg1Ga1G1F]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga2B", "[A3S1Ga2B]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G0", "[A4S1Ga2G0]", "C107H175N7O78", 2805.99));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G0B", "[A4S2G0B]", "C108H175N9O76", 2814.01));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G2", "[A4Sg1Ga1G2]", "C107H175N7O79", 2821.99));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga2B", "[A3Sg1Ga2B]", "C107H175N7O79", 2821.99));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G0", "[A4Sg1Ga2G0]", "C107H175N7O79", 2821.99));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G2F", "[A4Ga2G2F]", "C108H178N6O79", 2823.01));
            _listAlternateModifications.Add(new ModificationInfo("A3Ga3FB", "[A3Ga3FB]", "C108H178N6O79", 2823.01));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G0F", "[A4Ga3G0F]", "C108H178N6O79", 2823.01));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G0B", "[A4Sg1S1G0B]", "C108H175N9O77", 2830.01));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G2FB", "[A4S1G2FB]", "C109H178N8O77", 2831.03));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G0FB", "[A4S1Ga1G0FB]", "C109H178N8O77", 2831.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G1", "[A4Ga3G1]", "C108H178N6O80", 2839));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G0B", "[A4Sg2G0B]", "C108H175N9O78", 2846));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G3B", "[A4S1G3B]", "C109H178N8O78", 2847.02));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G2FB", "[A4Sg1G2FB]", "C109H178N8O78", 2847.02));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G1B", "[A4S1Ga1G1B]", "C109H178N8O78", 2847.02));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G0FB", "[A4Sg1Ga1G0FB]", "C109H178N8O78", 2847.02));
            _listAlternateModifications.Add(new ModificationInfo("A3S3", "[A3S3]", "C109H176N8O79", 2861));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G3B", "[A4Sg1G3B]", "C109H178N8O79", 2863.02));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G1B", "[A4Sg1Ga1G1B]", "C109H178N8O79", 2863.02));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga1G3FB", "[A4Ga1G3FB]", "C110H181N7O79", 2864.04));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G1FB", "[A4Ga2G1FB]", "C110H181N7O79", 2864.04));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S2", "[A3Sg1S2]", "C109H176N8O80", 2876.99));
            _listAlternateModifications.Add(new ModificationInfo("A2S2M5FB", "[A2S2M5FB]", "C110H179N7O80", 2878.02));
            _listAlternateModifications.Add(new ModificationInfo("A3S2Ga1F", "[A3S2Ga1F]", "C110H179N7O80", 2878.02));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G2B", "[A4Ga2G2B]", "C110H181N7O80", 2880.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G0B", "[A4Ga3G0B]", "C110H181N7O80", 2880.03));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2S1", "[A3Sg2S1]", "C109H176N8O81", 2892.99));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg1S1M5FB", "[A2Sg1S1M5FB]", "C110H179N7O81", 2894.01));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1Ga1F", "[A3Sg1S1Ga1F]", "C110H179N7O81", 2894.01));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg3", "[A3Sg3]", "C109H176N8O82", 2908.98));
            _listAlternateModifications.Add(new ModificationInfo("A2Sg2M5FB", "[A2Sg2M5FB]", "C110H179N7O82", 2910.01));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2Ga1F", "[A3Sg2Ga1F]", "C110H179N7O82", 2910.01));
            _listAlternateModifications.Add(new ModificationInfo("A3S2G1FB", "[A3S2G1FB]", "C112H182N8O80", 2919.04));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G1F", "[A4S2G1F]", "C112H182N8O80", 2919.04));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G2", "[A4S2G2]", "C112H182N8O81", 2935.04));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1G1FB", "[A3Sg1S1G1FB]", "C112H182N8O81", 2935.04));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G1F", "[A4Sg1S1G1F]", "C112H182N8O81", 2935.04));
            _listAlternateModifications.Add(new ModificationInfo("A3S2Ga1B", "[A3S2Ga1B]", "C112H182N8O81", 2935.04));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G0", "[A4S2Ga1G0]", "C112H182N8O81", 2935.04));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G2", "[A4Sg1S1G2]", "C112H182N8O82", 2951.03));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2G1FB", "[A3Sg2G1FB]", "C112H182N8O82", 2951.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G1F", "[A4Sg2G1F]", "C112H182N8O82", 2951.03));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1Ga1B", "[A3Sg1S1Ga1B]", "C112H182N8O82", 2951.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G0", "[A4Sg1S1Ga1G0]", "C112H182N8O82", 2951.03));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G2F", "[A4S1Ga1G2F]", "C113H185N7O82", 2952.05));
            _listAlternateModifications.Add(new ModificationInfo("A3S1Ga2FB", "[A3S1Ga2FB]", "C113H185N7O82", 2952.05));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G0F", "[A4S1Ga2G0F]", "C113H185N7O82", 2952.05));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G0FB", "[A4S2G0FB]", "C114H185N9O80", 2960.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G2", "[A4Sg2G2]", "C112H182N8O83", 2967.03));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2Ga1B", "[A3Sg2Ga1B]", "C112H182N8O83", 2967.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G0", "[A4Sg2Ga1G0]", "C112H182N8O83", 2967.03));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G2F", "[A4Sg1Ga1G2F]", "C113H185N7O83", 2968.05));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G1", "[A4S1Ga2G1]", "C113H185N7O83", 2968.05));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1Ga2FB", "[A3Sg1Ga2FB]", "C113H185N7O83", 2968.05));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G0F", "[A4Sg1Ga2G0F]", "C113H185N7O83", 2968.05));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G1B", "[A4S2G1B]", "C114H185N9O81", 2976.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G0FB", "[A4Sg1S1G0FB]", "C114H185N9O81", 2976.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G1", "[A4Sg1Ga2G1]", "C113H185N7O84", 2984.04));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G1F", "[A4Ga3G1F]", "C114H188N6O84", 2985.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G1B", "[A4Sg1S1G1B]", "C114H185N9O82", 2992.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G0FB", "[A4Sg2G0FB]", "C114H185N9O82", 2992.06));
            _listAlternateModifications.Add(new ModificationInfo("A4S1G3FB", "[A4S1G3FB]", "C115H188N8O82", 2993.08));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G1FB", "[A4S1Ga1G1FB]", "C115H188N8O82", 2993.08));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga4", "[A4Ga4]", "C114H188N6O85", 3001.06));
            _listAlternateModifications.Add(new ModificationInfo("A3S3F", "[A3S3F]", "C115H186N8O83", 3007.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G1B", "[A4Sg2G1B]", "C114H185N9O83", 3008.05));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1G3FB", "[A4Sg1G3FB]", "C115H188N8O83", 3009.07));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G2B", "[A4S1Ga1G2B]", "C115H188N8O83", 3009.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G1FB", "[A4Sg1Ga1G1FB]", "C115H188N8O83", 3009.07));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G0B", "[A4S1Ga2G0B]", "C115H188N8O83", 3009.07));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S2F", "[A3Sg1S2F]", "C115H186N8O84", 3023.05));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G2B", "[A4Sg1Ga1G2B]", "C115H188N8O84", 3025.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G0B", "[A4Sg1Ga2G0B]", "C115H188N8O84", 3025.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga2G2FB", "[A4Ga2G2FB]", "C116H191N7O84", 3026.09));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G0FB", "[A4Ga3G0FB]", "C116H191N7O84", 3026.09));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2S1F", "[A3Sg2S1F]", "C115H186N8O85", 3039.05));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G1B", "[A4Ga3G1B]", "C116H191N7O85", 3042.08));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg3F", "[A3Sg3F]", "C115H186N8O86", 3055.04));
            _listAlternateModifications.Add(new ModificationInfo("A3S3B", "[A3S3B]", "C117H189N9O84", 3064.08));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G0", "[A4S3G0]", "C117H189N9O84", 3064.08));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S2B", "[A3Sg1S2B]", "C117H189N9O85", 3080.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G0", "[A4Sg1S2G0]", "C117H189N9O85", 3080.07));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G2F", "[A4S2G2F]", "C118H192N8O85", 3081.09));
            _listAlternateModifications.Add(new ModificationInfo("A3S2Ga1FB", "[A3S2Ga1FB]", "C118H192N8O85", 3081.09));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G0F", "[A4S2Ga1G0F]", "C118H192N8O85", 3081.09));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2S1B", "[A3Sg2S1B]", "C117H189N9O86", 3096.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G0", "[A4Sg2S1G0]", "C117H189N9O86", 3096.07));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G2F", "[A4Sg1S1G2F]", "C118H192N8O86", 3097.09));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G1", "[A4S2Ga1G1]", "C118H192N8O86", 3097.09));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S1Ga1FB", "[A3Sg1S1Ga1FB]", "C118H192N8O86", 3097.09));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G0F", "[A4Sg1S1Ga1G0F]", "C118H192N8O86", 3097.09));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg3B", "[A3Sg3B]", "C117H189N9O87", 3112.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G0", "[A4Sg3G0]", "C117H189N9O87", 3112.06));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G2F", "[A4Sg2G2F]", "C118H192N8O87", 3113.08));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G1", "[A4Sg1S1Ga1G1]", "C118H192N8O87", 3113.08));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2Ga1FB", "[A3Sg2Ga1FB]", "C118H192N8O87", 3113.08));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G0F", "[A4Sg2Ga1G0F]", "C118H192N8O87", 3113.08));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G1F", "[A4S1Ga2G1F]", "C119H195N7O87", 3114.1));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G1FB", "[A4S2G1FB]", "C120H195N9O85", 3122.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G1", "[A4Sg2Ga1G1]", "C118H192N8O88", 3129.08));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G1F", "[A4Sg1Ga2G1F]", "C119H195N7O88", 3130.1));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga3", "[A4S1Ga3]", "C119H195N7O88", 3130.1));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G2B", "[A4S2G2B]", "C120H195N9O86", 3138.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G1FB", "[A4Sg1S1G1FB]", "C120H195N9O86", 3138.12));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G0B", "[A4S2Ga1G0B]", "C120H195N9O86", 3138.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga3", "[A4Sg1Ga3]", "C119H195N7O89", 3146.09));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga4F", "[A4Ga4F]", "C120H198N6O89", 3147.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G2B", "[A4Sg1S1G2B]", "C120H195N9O87", 3154.11));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G1FB", "[A4Sg2G1FB]", "C120H195N9O87", 3154.11));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G0B", "[A4Sg1S1Ga1G0B]", "C120H195N9O87", 3154.11));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga1G2FB", "[A4S1Ga1G2FB]", "C121H198N8O87", 3155.13));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G0FB", "[A4S1Ga2G0FB]", "C121H198N8O87", 3155.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G2B", "[A4Sg2G2B]", "C120H195N9O88", 3170.11));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G0B", "[A4Sg2Ga1G0B]", "C120H195N9O88", 3170.11));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga1G2FB", "[A4Sg1Ga1G2FB]", "C121H198N8O88", 3171.13));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G1B", "[A4S1Ga2G1B]", "C121H198N8O88", 3171.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G0FB", "[A4Sg1Ga2G0FB]", "C121H198N8O88", 3171.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G1B", "[A4Sg1Ga2G1B]", "C121H198N8O89", 3187.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga3G1FB", "[A4Ga3G1FB]", "C122H201N7O89", 3188.14));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga4B", "[A4Ga4B]", "C122H201N7O90", 3204.14));
            _listAlternateModifications.Add(new ModificationInfo("A3S3FB", "[A3S3FB]", "C123H199N9O88", 3210.14));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G0F", "[A4S3G0F]", "C123H199N9O88", 3210.14));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G1", "[A4S3G1]", "C123H199N9O89", 3226.13));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg1S2FB", "[A3Sg1S2FB]", "C123H199N9O89", 3226.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G0F", "[A4Sg1S2G0F]", "C123H199N9O89", 3226.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G1", "[A4Sg1S2G1]", "C123H199N9O90", 3242.13));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg2S1FB", "[A3Sg2S1FB]", "C123H199N9O90", 3242.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G0F", "[A4Sg2S1G0F]", "C123H199N9O90", 3242.13));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G1F", "[A4S2Ga1G1F]", "C124H202N8O90", 3243.15));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G1", "[A4Sg2S1G1]", "C123H199N9O91", 3258.12));
            _listAlternateModifications.Add(new ModificationInfo("A3Sg3FB", "[A3Sg3FB]", "C123H199N9O91", 3258.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G0F", "[A4Sg3G0F]", "C123H199N9O91", 3258.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G1F", "[A4Sg1S1Ga1G1F]", "C124H202N8O91", 3259.14));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga2", "[A4S2Ga2]", "C124H202N8O91", 3259.14));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G0B", "[A4S3G0B]", "C125H202N10O89", 3267.16));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G1", "[A4Sg3G1]", "C123H199N9O92", 3274.12));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G1F", "[A4Sg2Ga1G1F]", "C124H202N8O92", 3275.14));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga2", "[A4Sg1S1Ga2]", "C124H202N8O92", 3275.14));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga3F", "[A4S1Ga3F]", "C125H205N7O92", 3276.16));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G0B", "[A4Sg1S2G0B]", "C125H202N10O90", 3283.15));
            _listAlternateModifications.Add(new ModificationInfo("A4S2G2FB", "[A4S2G2FB]", "C126H205N9O90", 3284.17));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G0FB", "[A4S2Ga1G0FB]", "C126H205N9O90", 3284.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga2", "[A4Sg2Ga2]", "C124H202N8O93", 3291.13));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga3F", "[A4Sg1Ga3F]", "C125H205N7O93", 3292.15));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G0B", "[A4Sg2S1G0B]", "C125H202N10O91", 3299.15));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1G2FB", "[A4Sg1S1G2FB]", "C126H205N9O91", 3300.17));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G1B", "[A4S2Ga1G1B]", "C126H205N9O91", 3300.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G0FB", "[A4Sg1S1Ga1G0FB]", "C126H205N9O91", 3300.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G0B", "[A4Sg3G0B]", "C125H202N10O92", 3315.14));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2G2FB", "[A4Sg2G2FB]", "C126H205N9O92", 3316.16));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G1B", "[A4Sg1S1Ga1G1B]", "C126H205N9O92", 3316.16));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G0FB", "[A4Sg2Ga1G0FB]", "C126H205N9O92", 3316.16));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga2G1FB", "[A4S1Ga2G1FB]", "C127H208N8O92", 3317.18));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G1B", "[A4Sg2Ga1G1B]", "C126H205N9O93", 3332.16));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga2G1FB", "[A4Sg1Ga2G1FB]", "C127H208N8O93", 3333.18));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga3B", "[A4S1Ga3B]", "C127H208N8O93", 3333.18));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga3B", "[A4Sg1Ga3B]", "C127H208N8O94", 3349.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Ga4FB", "[A4Ga4FB]", "C128H211N7O94", 3350.19));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G1F", "[A4S3G1F]", "C129H209N9O93", 3372.19));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G1F", "[A4Sg1S2G1F]", "C129H209N9O94", 3388.19));
            _listAlternateModifications.Add(new ModificationInfo("A4S3Ga1", "[A4S3Ga1]", "C129H209N9O94", 3388.19));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G1F", "[A4Sg2S1G1F]", "C129H209N9O95", 3404.18));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2Ga1", "[A4Sg1S2Ga1]", "C129H209N9O95", 3404.18));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga2F", "[A4S2Ga2F]", "C130H212N8O95", 3405.2));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G0FB", "[A4S3G0FB]", "C131H212N10O93", 3413.22));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G1F", "[A4Sg3G1F]", "C129H209N9O96", 3420.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1Ga1", "[A4Sg2S1Ga1]", "C129H209N9O96", 3420.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga2F", "[A4Sg1S1Ga2F]", "C130H212N8O96", 3421.2));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G1B", "[A4S3G1B]", "C131H212N10O94", 3429.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G0FB", "[A4Sg1S2G0FB]", "C131H212N10O94", 3429.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3Ga1", "[A4Sg3Ga1]", "C129H209N9O97", 3436.17));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga2F", "[A4Sg2Ga2F]", "C130H212N8O97", 3437.19));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G1B", "[A4Sg1S2G1B]", "C131H212N10O95", 3445.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G0FB", "[A4Sg2S1G0FB]", "C131H212N10O95", 3445.21));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga1G1FB", "[A4S2Ga1G1FB]", "C132H215N9O95", 3446.23));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G1B", "[A4Sg2S1G1B]", "C131H212N10O96", 3461.2));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G0FB", "[A4Sg3G0FB]", "C131H212N10O96", 3461.2));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga1G1FB", "[A4Sg1S1Ga1G1FB]", "C132H215N9O96", 3462.22));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga2B", "[A4S2Ga2B]", "C132H215N9O96", 3462.22));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G1B", "[A4Sg3G1B]", "C131H212N10O97", 3477.2));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga1G1FB", "[A4Sg2Ga1G1FB]", "C132H215N9O97", 3478.22));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga2B", "[A4Sg1S1Ga2B]", "C132H215N9O97", 3478.22));
            _listAlternateModifications.Add(new ModificationInfo("A4S1Ga3FB", "[A4S1Ga3FB]", "C133H218N8O97", 3479.24));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga2B", "[A4Sg2Ga2B]", "C132H215N9O98", 3494.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1Ga3FB", "[A4Sg1Ga3FB]", "C133H218N8O98", 3495.23));
            _listAlternateModifications.Add(new ModificationInfo("A4S4", "[A4S4]", "C134H216N10O97", 3517.23));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S3", "[A4Sg1S3]", "C134H216N10O98", 3533.22));
            _listAlternateModifications.Add(new ModificationInfo("A4S3Ga1F", "[A4S3Ga1F]", "C135H219N9O98", 3534.24));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S2", "[A4Sg2S2]", "C134H216N10O99", 3549.22));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2Ga1F", "[A4Sg1S2Ga1F]", "C135H219N9O99", 3550.24));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3S1", "[A4Sg3S1]", "C134H216N10O100", 3565.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1Ga1F", "[A4Sg2S1Ga1F]", "C135H219N9O100", 3566.23));
            _listAlternateModifications.Add(new ModificationInfo("A4S3G1FB", "[A4S3G1FB]", "C137H222N10O98", 3575.27));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg4", "[A4Sg4]", "C134H216N10O101", 3581.21));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3Ga1F", "[A4Sg3Ga1F]", "C135H219N9O101", 3582.23));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2G1FB", "[A4Sg1S2G1FB]", "C137H222N10O99", 3591.26));
            _listAlternateModifications.Add(new ModificationInfo("A4S3Ga1B", "[A4S3Ga1B]", "C137H222N10O99", 3591.26));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1G1FB", "[A4Sg2S1G1FB]", "C137H222N10O100", 3607.26));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2Ga1B", "[A4Sg1S2Ga1B]", "C137H222N10O100", 3607.26));
            _listAlternateModifications.Add(new ModificationInfo("A4S2Ga2FB", "[A4S2Ga2FB]", "C138H225N9O100", 3608.28));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3G1FB", "[A4Sg3G1FB]", "C137H222N10O101", 3623.25));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1Ga1B", "[A4Sg2S1Ga1B]", "C137H222N10O101", 3623.25));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S1Ga2FB", "[A4Sg1S1Ga2FB]", "C138H225N9O101", 3624.27));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3Ga1B", "[A4Sg3Ga1B]", "C137H222N10O102", 3639.25));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2Ga2FB", "[A4Sg2Ga2FB]", "C138H225N9O102", 3640.27));
            _listAlternateModifications.Add(new ModificationInfo("A4S4F", "[A4S4F]", "C140H226N10O101", 3663.29));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S3F", "[A4Sg1S3F]", "C140H226N10O102", 3679.28));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S2F", "[A4Sg2S2F]", "C140H226N10O103", 3695.28));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3S1F", "[A4Sg3S1F]", "C140H226N10O104", 3711.27));
            _listAlternateModifications.Add(new ModificationInfo("A4S4B", "[A4S4B]", "C142H229N11O102", 3720.31));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg4F", "[A4Sg4F]", "C140H226N10O105", 3727.27));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S3B", "[A4Sg1S3B]", "C142H229N11O103", 3736.3));
            _listAlternateModifications.Add(new ModificationInfo("A4S3Ga1FB", "[A4S3Ga1FB]", "C143H232N10O103", 3737.32));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S2B", "[A4Sg2S2B]", "C142H229N11O104", 3752.3));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S2Ga1FB", "[A4Sg1S2Ga1FB]", "C143H232N10O104", 3753.32));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3S1B", "[A4Sg3S1B]", "C142H229N11O105", 3768.29));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S1Ga1FB", "[A4Sg2S1Ga1FB]", "C143H232N10O105", 3769.31));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg4B", "[A4Sg4B]", "C142H229N11O106", 3784.29));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3Ga1FB", "[A4Sg3Ga1FB]", "C143H232N10O106", 3785.31));
            _listAlternateModifications.Add(new ModificationInfo("A4S4FB", "[A4S4FB]", "C148H239N11O106", 3866.36));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg1S3FB", "[A4Sg1S3FB]", "C148H239N11O107", 3882.36));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg2S2FB", "[A4Sg2S2FB]", "C148H239N11O108", 3898.35));
            _listAlternateModifications.Add(new ModificationInfo("A4Sg3S1FB", "[A4Sg3S1FB]", "C148H239N11O109", 3914.35));
            // Being last, this entry is the final candidate in every scan of the table. The
            // substring pass returns it only when no earlier name or alternate name occurs in the
            // text.
            _listAlternateModifications.Add(new ModificationInfo("A4Sg4FB", "[A4Sg4FB]", "C148H239N11O110", 3930.34));
        }
        
        /// <summary>
        /// Convert a modification name to its alternate name, without brackets and surrounding spaces
        /// </summary>
        private string ConvertModificationName(string modification)
        {
            // Empty text is returned at once, without a table scan. Null text has no guard and
            // throws on the Length read.
            if (modification.Length == 0)
            {
                return modification;
            }

            ModificationInfo info = new ModificationInfo(modification);
            string converted = modification;
            // Only Name is compared, not AlternateName, and the first matching entry wins. Text
            // with no match is kept as given and only trimmed.
            foreach (ModificationInfo mod in _listAlternateModifications)
            {
                if (mod.Name == modification)
                {
                    converted = mod.AlternateName;
                    break;
                }
            }
            // Brackets are trimmed before spaces, so [Gn] becomes Gn. Text with a space outside
            // the bracket, such as ' [Gn]', keeps its bracket because TrimStart('[') sees the
            // space first.
            return converted.TrimStart('[').TrimEnd(']').TrimStart(' ').TrimEnd(' ');
        }

        /// <summary>
        /// Builds a 128-slot table indexed by ASCII character code, so units['A'] is the slot for
        /// A. Every slot gets an empty FormulaUnits first, so a character not set below returns a
        /// default unit rather than null. A character code of 128 or above falls outside the array.
        /// </summary>
        private FormulaUnits[] InitializeAminoAcids()
        {
            FormulaUnits[] units = new FormulaUnits[128];
            int index = 0;
            do
            {
                units[index] = new FormulaUnits();
                ++index;
            }
            while (index < 128);

            //                            C H N O S 
            units['A'].SetValues(3, 5, 1, 1, 0, (sbyte)'A');   // Alanine
            // Each row gives the C, H, N, O and S counts for one residue, then its letter cast to
            // sbyte. The counts are those of a residue inside a chain, one water short of the free
            // amino acid: glycine below is C2H3NO, and adding H2O gives C2H5NO2.
            units['R'].SetValues(6, 12, 4, 1, 0, (sbyte)'R');  // Arginine
            units['N'].SetValues(4, 6, 2, 2, 0, (sbyte)'N');   // Asparagine
            units['D'].SetValues(4, 5, 1, 3, 0, (sbyte)'D');   // Aspartic Acid
            units['C'].SetValues(3, 5, 1, 1, 1, (sbyte)'C');   // Cysteine
            units['Q'].SetValues(5, 8, 2, 2, 0, (sbyte)'Q');   // Glutamine
            units['E'].SetValues(5, 7, 1, 3, 0, (sbyte)'E');   // Glutamic Acid
            units['G'].SetValues(2, 3, 1, 1, 0, (sbyte)'G');   // Glycine
            units['H'].SetValues(6, 7, 3, 1, 0, (sbyte)'H');   // Histidine
            units['I'].SetValues(6, 11, 1, 1, 0, (sbyte)'I');  // Isoleucine
            // Leucine and isoleucine get identical counts, so units built from this table cannot
            // be told apart by formula.
            units['L'].SetValues(6, 11, 1, 1, 0, (sbyte)'L');  // Leucine
            units['K'].SetValues(6, 12, 2, 1, 0, (sbyte)'K');  // Lysine
            units['M'].SetValues(5, 9, 1, 1, 1, (sbyte)'M');   // Methionine
            units['F'].SetValues(9, 9, 1, 1, 0, (sbyte)'F');   // Phenylalanine
            units['P'].SetValues(5, 7, 1, 1, 0, (sbyte)'P');   // Proline
            units['S'].SetValues(3, 5, 1, 2, 0, (sbyte)'S');   // Serine
            units['T'].SetValues(4, 7, 1, 2, 0, (sbyte)'T');   // Threonine
            units['W'].SetValues(11, 10, 2, 1, 0, (sbyte)'W'); // Tryptophan
            units['Y'].SetValues(9, 9, 1, 2, 0, (sbyte)'Y');   // Tyrosine
            units['V'].SetValues(5, 9, 1, 1, 0, (sbyte)'V');   // Valine
            // The O slot is filled the same way, with 5 C, 10 H, 2 N, 1 O and no S.
            units['O'].SetValues(5, 10, 2, 1, 0, (sbyte)'O');
            
            // Lowercase letters keep the default unit, so lookups through this table are case
            // sensitive.
            return units;
        }

        /// <summary>
        /// Stores both ends as given. No ordering between them is enforced here.
        /// </summary>
        public void ChargeRange(int lowCharge, int highCharge)
        {
            _lowCharge = lowCharge;
            _highCharge = highCharge;
        }

        /// <summary>
        /// Stores both ends as given. No ordering between them is enforced here.
        /// </summary>
        public void MassRange(double lowMass, double highMass)
        {
            _lowMass = lowMass;
            _highMass = highMass;
        }

        /// <summary>
        /// Caps how many isotope peaks are used per entry. ExportPeptidesChromeleonFormat and
        /// PeptideTargets take the smaller of this and the simulated peak count, so 0 or a negative
        /// value produces no rows or targets.
        /// </summary>
        public void NumberOfIsotopes(int numberIsotopes)
        {
            _numberIsotopes = numberIsotopes;
        }

        /// <summary>
        /// Stores the flag; the constructor starts it at false.
        /// </summary>
        public void ReportUnspecifiedModifications(bool value)
        {
            _reportUnspecifiedModifications = value;
        }

        /// <summary>
        /// Returns the mass of the entry whose Name or AlternateName equals the text exactly; failing
        /// that, of the first table entry whose Name or AlternateName occurs anywhere in the given
        /// text, or 0.0 when none does. The fallback is an ordinal substring match, so the order of
        /// _listAlternateModifications decides its result. A shorter name listed before a longer
        /// name that contains it is returned for longer text that has no exact match. A 0.0
        /// result looks the same as an entry given a mass of 0.0, such as Isomerization.
        /// </summary>
        private double FindMassForModification(string modification)
        {
            // Both passes compare ordinally and case sensitively through == and Contains. Null
            // text gets through the first loop without a match and throws in the second.
            foreach(ModificationInfo info in  _listAlternateModifications)
            {
                if (modification == info.Name || modification == info.AlternateName)
                {
                    return info.Mass;
                }
            }
            // Text such as A1G0Ac2 has no exact entry and reaches this pass, which returns the
            // A1G0 mass 1095.4 with nothing added for the Ac2 part. FindFormulaForModification is
            // the lookup that handles that suffix.
            foreach(ModificationInfo info in  _listAlternateModifications)
            {
                if (modification.Contains(info.Name) || modification.Contains(info.AlternateName))
                {
                    return info.Mass;
                }
            }
            // CalculateIsotopeMass treats this fallback 0.0 as no shift and returns the mass
            // unchanged.
            return 0.0;
        }

        /// <summary>
        /// Reads a disulfide count written as one digit followed by ss in square brackets:
        /// PEPC[2ss]TIDE gives 2. Only the first such marker counts and only one digit fits the
        /// pattern, so [12ss] does not match and the result stays 0. A sequence without a marker
        /// also gives 0.
        /// </summary>
        private int NumberDisulfideBonds(string sequence)
        {
            int n = 0;
            // The Contains check skips the regular expression for text without ss].
            if (sequence.Contains("ss]"))
            {
                // Value is empty when the pattern is absent, for example when ss] appears without
                // a single bracketed digit before it.
                string dsb = new Regex(@"\[\dss\]").Match(sequence).Value;
                if (dsb.Length > 0)
                {
                    // Subtracting '0' turns the digit character into its value; '3' - '0' is 3.
                    n = dsb[1] - '0';
                }
            }
            return n;
        }

        /// <summary>
        /// Each sequence-based CalculateIsotopeMasses call overwrites the value, so reads reflect
        /// the most recent such call unless a caller has set it since.
        /// </summary>
        public string Formula
        {
            get { return _formula; }
            set { _formula = value; }
        }

        /// <summary>
        /// The entry goes to the end of the table. An earlier entry with the same name wins exact
        /// lookups, and the new entry is checked last in the substring pass. A later call to
        /// AddAlternativeModifications discards it.
        /// </summary>
        public void AddModification(ModificationInfo modification)
        {
            _listAlternateModifications.Add(modification);
        }

        /// <summary>
        /// The amino acid arrives as sbyte and is stored as a char. AddModificationToBaseUnits
        /// handles entries whose StaticModification flag is set on a separate path.
        /// </summary>
        public void AddStaticModification(string name, sbyte aminoAcid)
        {
            _listFoundModifications.Add(new ModificationInfo(name, (char)aminoAcid, true));
        }

        /// <summary>
        /// Returns the formula of the first entry whose name or alternate name equals the text.
        /// Failing that, text containing Ac, other than Acetylation, is read as a base name plus an
        /// acetyl count, and the base formula gets one C2H2O per count. Anything else gives an
        /// empty string.
        /// </summary>
        public string FindFormulaForModification(string modification)
        {
            foreach(ModificationInfo info in _listAlternateModifications)
            {
                // Entries with an empty name are skipped entirely, so the exact pass can never
                // return one of them.
                if (string.IsNullOrEmpty(info.Name))
                {
                    continue;
                }
                if (modification == info.Name || modification == info.AlternateName)
                {
                    return info.Formula;
                }
            }
            // The test is ordinal and case sensitive, so ac or AC is not read as an acetyl suffix.
            // Acetylation is excluded by name, though the exact pass above already returns C2H2O
            // for it.
            if (modification.Contains("Ac") && modification != "Acetylation")
            {
                int n = 0;
                string acetyl;
                // A trailing Ac means one acetyl: GnAc gives n = 1 and base name Gn.
                if (modification.EndsWith("Ac"))
                {
                    n = 1;
                    acetyl = "Ac";
                }
                else
                {
                    // The count is the first ASCII digit directly after "Ac", so digits in the
                    // base name are not read. Only one digit is read, so counts above 9 cannot be
                    // expressed.
                    string z = new Regex(@"Ac([0-9])").Match(modification).Groups[1].Value;
                    // When no digit follows Ac, n stays 0 and the base formula below comes back
                    // without any C2H2O added.
                    if (!string.IsNullOrEmpty(z))
                    {
                        n = Convert.ToInt32(z);
                        // A count of 1 maps back to plain Ac for stripping. GnAc1 therefore strips
                        // to Gn1, which must itself be a table name for a formula to come back.
                        acetyl = (n > 1) ? string.Format("Ac{0}", n) : "Ac";
                    }
                    else
                    {
                        acetyl = "Ac";
                    }
                }
                // Replace removes every occurrence of the acetyl text, not only the trailing one.
                string baseName = modification.Replace(acetyl, "");
                string formula = "";
                // The base name is matched against Name only, not AlternateName, and the first
                // match wins. With no match, the empty formula is returned even though Ac was
                // found.
                for (int i = 0; i < _listAlternateModifications.Count; ++i)
                {
                    ModificationInfo m = _listAlternateModifications[i];
                    if (m.Name == baseName)
                    {
                        formula = m.Formula;
                        if (n > 0)
                        {
                            for(int j = n;j > 0; --j)
                            {
                                // Each pass adds one C2H2O through AddFormulas, so n = 2 adds two.
                                formula = AddFormulas(formula, "C2H2O", false);
                            }
                        }
                        break;
                    }
                }
                return formula;
            }

            return "";
        }

        /// <summary>
        /// Shifts an m/z value by a modification mass spread over the charge: 500.0 with 42.010565
        /// at charge 2 gives 521.0052825. The division uses the charge magnitude, so at charge -2 the
        /// same modification also gives 521.0052825. A zero modification returns the mass unchanged.
        /// </summary>
        public double CalculateIsotopeMass(double mass, double modification, int charge, int isotopeNumber)
        {
            if (modification != 0.0)
            {
                // A modification of exactly -999.99 is handled like zero, and the mass comes back
                // unshifted.
                if (modification == -999.99)
                {
                    return mass;
                }
                // With charge 0 and a nonzero modification, the double division by zero gives an
                // infinite result rather than an exception.
                return  modification / Math.Abs(charge) + mass;
            }
            return mass;
        }

        /// <summary>
        /// Simulates the centroided isotope peaks of a complete formula at the given charge and
        /// returns their masses. Each mass is shifted by the summed offsets of modifications that
        /// were not merged into the adduct. In this file it is always called with no modifications
        /// and an empty adduct, so results are the plain simulated peaks.
        /// </summary>
        public List<double> CalculateIsotopeMasses(string formula, List<ModificationInfo> modifications, int charge, string adduct)
        {
            double modsMass = 0.0;
            // A null or empty modification list leaves modsMass at 0 and the adduct as passed.
            if (modifications != null && modifications.Count > 0)
            {
                foreach (ModificationInfo mod in modifications)
                {
                    // For negative charges every modification becomes an offset of Mass /
                    // |charge|, whatever its formula. A 79.966331 modification at charge -2 raises
                    // each peak by 39.9831655. The sign of the offset follows the modification
                    // mass, not the charge, as in CalculateIsotopeMass, which also divides by the
                    // charge magnitude.
                    if (charge < 0)
                    {
                        modsMass +=  mod.Mass / Math.Abs(charge);
                    }
                    else if (!string.IsNullOrEmpty(mod.Formula))
                    {
                        // An unsigned formula is merged into the adduct so its atoms join the
                        // simulation. A signed formula such as -H2O, or an empty one, falls back
                        // to Mass divided by the charge magnitude.
                        if (!mod.Formula.Contains("+") && !mod.Formula.Contains("-"))
                        {
                            adduct = AddFormulas(adduct, mod.Formula, false);
                        }
                        else
                        {
                            // At charge 0 these offsets divide by zero. A nonzero mass gives an
                            // infinite offset and a zero mass gives NaN, which then carries into
                            // every returned peak.
                            modsMass += mod.Mass / Math.Abs(charge);
                        }
                    }
                    else
                    {
                        modsMass += mod.Mass / Math.Abs(charge);
                    }
                }
            }
            // Settings: representative element abundances, wavelet-packet centroiding, resolving
            // power 60000, Lorentzian peaks with 12 samples each, centroid output and ChargeWidth
            // 0. AddWater is off here, while the sequence overload turns it on.
            Simulation oSim = new Simulation();
            oSim.AbundanceData = new RepresentativeElements();
            oSim.CentroidAlgorithm = CentroidAlgorithm.WaveletPacket;
            oSim.ResolvingPower = 60000;
            oSim.AddWater = false;
            oSim.Charge = charge;
            oSim.ChargeWidth = 0;
            oSim.FastCentroidMode = true;
            oSim.FormulaToSimulate = formula;
            oSim.IsPeptide = false;
            oSim.PeakShape = PeakShape.Lorentzian;
            oSim.SamplesPerPeak = 12;
            oSim.Style = Simulation.OutputStyle.Centroid;

            // The adduct is set only when non-empty, and then at low concentration. An empty
            // adduct leaves Adduct unassigned.
            if (adduct.Length > 0)
            {
                oSim.Adduct = adduct;
                oSim.AdductConcentration = Simulation.Concentration.Low;
            }

            // Returned masses keep the order of the simulation results. Callers take the first
            // ones as isotope index 0, 1 and so on.
            SimulationResult[] oResults = oSim.Simulate();

            List<double> theoreticalMasses = new List<double>();
            // A null result yields an empty list, so callers produce no rows or targets for that
            // entry.
            if (oResults != null)
            {
                int nMasses = oResults.Length;
                if (nMasses > 0)
                {
                    for (int i = 0; i < oResults.Length; ++i)
                    {
                        // modsMass is added to every peak: a -18.0105646863 offset at charge 2
                        // moves 501.25 to 492.24471765685.
                        theoreticalMasses.Add(oResults[i].Mass + modsMass);
                    }
                }
            }
            return theoreticalMasses;
        }

        /// <summary>
        /// Builds a formula from the sequence, stores it in _formula and simulates isotope peaks. A
        /// sequence containing '/' is simulated from that formula as a non-peptide. Any other
        /// sequence is simulated from its own text with IsPeptide set.
        /// </summary>
        public List<double> CalculateIsotopeMasses(string sequence, List<ModificationInfo> modifications, int charge, int numberDisulfides)
        {
            // Cleared before any work, so if CreateFormula or AddFormulas throws, a formula from
            // an earlier call is not left for ExportPeptidesChromeleonFormat to copy.
            _formula = "";
            double modsMass = 0.0;
            // The adduct starts as one H. For positive charges it collects the unsigned
            // modification formulas.
            string adduct = "H";
            if (modifications != null && modifications.Count > 0)
            {
                foreach (ModificationInfo mod in modifications)
                {
                    // Modifications are classified exactly as in the formula overload: negative
                    // charges turn each into a Mass/|charge| offset.
                    if (charge < 0)
                    {
                        modsMass += mod.Mass / Math.Abs(charge);
                    }
                    else if (!string.IsNullOrEmpty(mod.Formula))
                    {
                        if (!mod.Formula.Contains("+") && !mod.Formula.Contains("-"))
                        {
                            adduct = AddFormulas(adduct, mod.Formula, false);
                        }
                        else
                        {
                            modsMass += mod.Mass / Math.Abs(charge);
                        }
                    }
                    else
                    {
                        modsMass += mod.Mass / Math.Abs(charge);
                    }
                }
            }

            // _formula holds the sequence formula combined with the final adduct, including any
            // merged modification formulas. For peptides this formula is reported, but the
            // sequence text is what gets simulated.
            _formula = AddFormulas(CreateFormula(sequence, numberDisulfides, modifications), adduct, false);

            // A '/' anywhere in the sequence text marks it as a nucleotide sequence.
            bool nucleotideSequence = sequence.Contains("/");

            Simulation oSim = new Simulation();
            oSim.AbundanceData = new RepresentativeElements();
            oSim.CentroidAlgorithm = CentroidAlgorithm.WaveletPacket;
            oSim.ResolvingPower = 60000;
            oSim.AddWater = true;
            oSim.Charge = charge;
            oSim.ChargeWidth = 0;
            oSim.FastCentroidMode = true;
            // Nucleotides are simulated from the derived formula with IsPeptide off. Peptides are
            // simulated from the raw sequence with IsPeptide on, so the simulation builds their
            // composition itself.
            oSim.FormulaToSimulate = (nucleotideSequence) ? _formula : sequence;
            oSim.IsPeptide = (nucleotideSequence) ? false : true;
            oSim.PeakShape = PeakShape.Lorentzian;
            oSim.SamplesPerPeak = 12;
            oSim.Style = Simulation.OutputStyle.Centroid;

            if (adduct.Length > 0)
            {
                oSim.Adduct = adduct;
                oSim.AdductConcentration = Simulation.Concentration.Low;
            }

            SimulationResult[] oResults = oSim.Simulate();

            List<double> theoreticalMasses = new List<double>();
            if (oResults != null)
            {
                int nMasses = oResults.Length;
                if (nMasses > 0)
                {
                    for (int i = 0; i < oResults.Length; ++i)
                    {
                        // The same modsMass offset is added to each peak, as in the formula
                        // overload.
                        theoreticalMasses.Add(oResults[i].Mass + modsMass);
                    }
                }
            }
            return theoreticalMasses;
        }
 
        /// <summary>
        /// Converts a neutral mass to m/z by adding 1.007276466 per charge and dividing by the
        /// charge; the absolute value keeps negative charges positive. Mass 1000 at charge 2 gives
        /// 501.007276466. At charge -2 it gives -498.992723534, returned as 498.992723534. Charge 0
        /// gives infinity, or NaN for mass 0.
        /// </summary>
        public double CalculateTargetMass(double mass, int charge)
        {
            double z = (double)charge;
            double targetMass = Math.Abs((z * 1.007276466 + mass) / z);
            return targetMass;
        }

        /// <summary>
        /// Writes a CSV target list with one row per entry and isotope, computing isotope m/z
        /// values along the way and copying derived formulas onto the entries. Rows end with CRLF,
        /// and the first line is the column header.
        /// </summary>
        public string ExportPeptidesChromeleonFormat()
        {
            // An empty peptide list gives an empty string with no header.
            if (_listPeptides.Count == 0)
            {
                return "";
            }

            // Check if target file is oligonucleotide or peptide
            bool nucleotideList = false;
            // A single oligonucleotide anywhere in the list switches the species text of every row
            // to '- H'; otherwise every row gets '+ H'.
            foreach(PeptideInfo info in _listPeptides)
            {
                if (info.IsOligoNucleotide())
                {
                    nucleotideList = true;
                    break;
                }
            }

            string targetList = "";
            string polarity = "";
            if (nucleotideList)
            {
                // Both branches write the same header; only the polarity text set next differs.
                targetList = string.Format("Mass [m/z],Formula [M],Formula type,Species,CS [z],Polarity,Start [min],End [min],NCE,Comment,Formula\r\n");
                polarity = "- H";
            }
            else
            {
                targetList = string.Format("Mass [m/z],Formula [M],Formula type,Species,CS [z],Polarity,Start [min],End [min],NCE,Comment,Formula\r\n");
                polarity = "+ H";
            }

            // Isotope masses are recomputed for every entry and stored on it through Isotopes,
            // replacing any earlier list.
            foreach (PeptideInfo info in _listPeptides)
            {
                string comment = info.Comment();
                // The Polarity column follows each entry's own charge sign, independently of the
                // species text chosen above. Charge 0 counts as Positive.
                string p = (info.Charge() < 0) ? "Negative" : "Positive";
                List<ModificationInfo> sequenceMods = info.Modifications;

                // Calculate isotope masses to be used in report
                if (info.Formula().Length > 0)
                {
                    // Entries that already have a formula are simulated from it, with no
                    // modifications and no adduct.
                    info.Isotopes = CalculateIsotopeMasses(info.Formula(), null, info.Charge(), "");
                }
                else
                {
                    // Entries without a formula get a disulfide count from the Peptide text and
                    // are simulated from Sequence with no modifications. PeptideTargets, by
                    // contrast, passes the entry's modifications.
                    int dsb = NumberDisulfideBonds(info.Peptide());
                    info.Isotopes = CalculateIsotopeMasses(info.Sequence(), null, info.Charge(), dsb);
                    // The call above has just written _formula, so this copies the formula for
                    // this entry before any other calculation can overwrite it. An empty result
                    // leaves the entry's formula untouched.
                    if (!string.IsNullOrEmpty(_formula))
                    {
                        info.SetFormula(_formula);
                    }
                }
                // At most _numberIsotopes rows are written per entry; with the default of 1, only
                // the first simulated peak appears.
                int n = Math.Min(_numberIsotopes, info.Isotopes.Count);
                if (info.Isotopes.Count > 0)
                {
                    for (int i = 0; i < n; ++i)
                    {
                        if (info.IsOligoNucleotide())
                        {
                            // Oligonucleotide rows use Sequence with spaces removed in the comment
                            // token and the charge magnitude in the CS column; peptide rows use
                            // the Peptide text and the signed charge. For the first peak of
                            // sequence ACGU the token is N=ACGU;IsoN=0.
                            string token = String.Format("N={0};IsoN={1}", info.Sequence().Replace(" ", ""), i);
                            // Columns: mass to five decimals, Peptide text, the literal peptide,
                            // species text, charge, polarity, start and end to three decimals, the
                            // fixed value 35 under NCE, the token, then the formula.
                            targetList += String.Format("{0:F5},{1},{2},{3},{4},{5},{6:F3},{7:F3},{8},{9},{10}\r\n", info.Isotopes[i], info.Peptide(), "peptide", polarity, Math.Abs(info.Charge()), p, info.StartTime(), info.EndTime(), 35, token, info.Formula());
                        }
                        else
                        {
                            string token = String.Format("N={0};IsoN={1}", info.Peptide(), i);
                            targetList += String.Format("{0:F5},{1},{2},{3},{4},{5},{6:F3},{7:F3},{8},{9},{10}\r\n", info.Isotopes[i], info.Peptide(), "peptide", polarity, info.Charge(), p, info.StartTime(), info.EndTime(), 35, token, info.Formula());
                        }
                    }
                }
            }

            return targetList;
        }

        /// <summary>
        /// Produces the target list as comma-separated text.
        /// </summary>
        /// <returns>Target list compatible with Pin Point 5 input.</returns>
        public string ExportPeptidesPinPointFormat()
        {
            if (_listPeptides.Count == 0)
            {
                return "";
            }

            string targetList = "";
            // Entries are written in insertion order, one line each with no header. No isotope
            // masses are computed here.
            for (int i = 0; i < _listPeptides.Count; ++i)
            {
                PeptideInfo info = _listPeptides[i];
                // Each line holds the Peptide text, the charge, the retention time rounded to
                // three decimals, and the protein id.
                targetList += String.Format(
                    "{0},{1},{2:F3},{3}\r\n",
                    info.Peptide(),
                    info.Charge(),
                    info.RetentionTime(),
                    info.ProteinId());
            }
            return targetList;
        }

        /// <summary>
        /// Applies each registered modification to the residue unit at its 1-based position. Static
        /// and positioned modifications attach their converted, bracketed name to the unit at index
        /// Position - 1 when its amino acid matches. Position -1 attaches the name to the last
        /// unit.
        /// </summary>
        private void AddModificationToBaseUnits(string sequence, string modifications)
        {
            // Modifications are processed in registration order, so several modifications on one
            // residue are attached in that order.
            foreach (ModificationInfo modification in _listFoundModifications)
            {
                int p = modification.Position;
                if (modification.StaticModification)
                {
                    // Positions outside 1 to the sequence length are skipped. A position beyond
                    // the end of the residue list finds no unit, so nothing changes.
                    if (p > 0 && p <= sequence.Length)
                    {
                        for (int i = 0; i < _listAminoAcids.Count; ++i)
                        {
                            PeptideBaseUnit unit = _listAminoAcids[i];
                            // Only the unit at index p - 1 can pass this test, and only when its
                            // amino acid equals the modification's; a mismatch leaves the residue
                            // unchanged.
                            if (modification.AminoAcid == unit.AminoAcid() && p == i + 1)
                            {
                                // For a static Carboxyamidomethylation, ConvertModificationName
                                // gives Carbamidomethylation, so the bracketed name attached below
                                // is [Carbamidomethylation].
                                modifications += "(" + unit.AminoAcid() + p + "+" + ConvertModificationName(modification.Name) + ")";
                                string modName = "[" + ConvertModificationName(modification.Name) + "]";
                                // A bracketed name longer than two characters means the converted
                                // name is not empty. An empty name would give [] and is not
                                // attached.
                                if (modName.Length > 2)
                                {
                                    unit.AddModification(modName);
                                }
                                // The unit is stored back at index i after the change.
                                _listAminoAcids[i] = unit;
                            }
                        }
                    }
                }
                else if (p > 0 && p <= sequence.Length)
                {
                    for(int i = 0; i < _listAminoAcids.Count; ++i)
                    {
                        PeptideBaseUnit unit = _listAminoAcids[i];
                        if (modification.AminoAcid == unit.AminoAcid() && p == i + 1)
                        {
                            // Since i equals p - 1 at this point, n is the same list element as
                            // unit.
                            PeptideBaseUnit n = _listAminoAcids[p - 1];
                            string mod = "[" + ConvertModificationName(modification.Name) + "]";
                            if (mod.Length > 2)
                            {
                                n.AddModification(mod);
                            }
                            _listAminoAcids[i] = n;                            
                        }
                    }
                }
                else if (p == -1)
                {
                    // Position -1 targets the last unit with neither the amino-acid check nor the
                    // empty-name check. With no units the index is -1, and the list access throws
                    // ArgumentOutOfRangeException.
                    int index = _listAminoAcids.Count - 1;
                    PeptideBaseUnit unit = _listAminoAcids[index];
                    string mod = "[" + ConvertModificationName(modification.Name) + "]";
                    unit.AddModification(mod);
                    _listAminoAcids[index] = unit;
                }
            }
        }

        /// <summary>
        /// Parses a feature that has a top peptide id and keeps the result. It returns true
        /// whenever the id is present, even if Parse gives null and nothing is added, and false
        /// when the id is null or empty. This overload passes its time as the fifth Parse argument
        /// and 0.0 for mass, start and end.
        /// </summary>
        public bool ParsePeptide(Feature feature, List<string> proteins, double time)
        {
            string emptyString = "";
            if (feature.TopPeptideId != null && feature.TopPeptideId.Length > 0)
            {
                PeptideInfo info = Parse(feature, emptyString, proteins, 0.0, time, 0.0, 0.0, false, emptyString, null);
                if (info != null)
                {
                    _listPeptides.Add(info);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same top-peptide-id rule as the first overload. It passes the formula, mass,
        /// start and end times and known modifications through to Parse, with 0.0 in the slot the
        /// first overload fills with its time.
        /// </summary>
        public bool ParsePeptide(Feature feature, string formula, List<string> proteins, double mass, double startTime, double endTime, List<ModificationInfo> knownMods)
        {
            if (feature.TopPeptideId != null && feature.TopPeptideId.Length > 0)
            {
                PeptideInfo info = Parse(feature, formula, proteins, mass, 0.0, startTime, endTime, false, "", knownMods);
                if (info != null)
                {
                    _listPeptides.Add(info);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nucleotides depend on a non-empty formula rather than a top peptide id. Parse gets true
        /// and the phosphate group text where the peptide overloads pass false and an empty string.
        /// Returns true whenever the formula is non-empty, even if nothing is added.
        /// </summary>
        public bool ParseNucleotide(Feature feature, string formula, string phosphateGroup, List<string> proteins, double mass, double startTime, double endTime, List<ModificationInfo> knownMods)
        {
            if (formula != null && formula.Length > 0)
            {
                PeptideInfo info = Parse(feature, formula, proteins, mass, 0.0, startTime, endTime, true, phosphateGroup, knownMods);
                if (info != null)
                {
                    _listPeptides.Add(info);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Produce list of targets to be kept for export
        /// </summary>
        public List<PeptideInfo> PeptideTargets()
        {
            // For each entry, computes isotope masses and emits one target per peak, up to
            // _numberIsotopes. Each target is built from the entry, the peak mass, the midpoint
            // time and the peak index.
            List<PeptideInfo> listInfo = new List<PeptideInfo>();
            foreach (PeptideInfo info in _listPeptides)
            {
                List<ModificationInfo> sequenceMods = info.Modifications;
                List<double> theoreticalMasses = null;
                // Formula entries are simulated without modifications. Sequence entries pass their
                // modifications and disulfide count, and that call also overwrites _formula.
                if (info.Formula().Length > 0)
                {
                    theoreticalMasses = CalculateIsotopeMasses(info.Formula(), null, info.Charge(), "");
                }
                else
                {
                    int dsb = NumberDisulfideBonds(info.Peptide());
                    theoreticalMasses = CalculateIsotopeMasses(info.Sequence(), sequenceMods, info.Charge(), dsb);
                }

                // With _numberIsotopes at 3 and five simulated peaks, targets are made for peaks
                // 0, 1 and 2.
                int n = Math.Min(_numberIsotopes, theoreticalMasses.Count);
                if (theoreticalMasses.Count > 0)
                {
                    for (int i = 0; i < n; ++i )
                    {
                        // Target time is the average of the start and end times.
                        double time = (info.StartTime() + info.EndTime()) * 0.5;
                        // With start 10.0 and end 12.0 the target time is 11.0, the same for every
                        // peak of one entry.
                        PeptideInfo target = new PeptideInfo(info, theoreticalMasses[i], time, i);
                        listInfo.Add(target);
                    }
                }
            }
            // Targets come out grouped by entry in list order, then by peak index.
            return listInfo;
        }

        /// <summary>
        /// With disposing true, all four lists are cleared, and disposing false does nothing. After
        /// clearing, the modification table is empty, so lookups return 0.0 or an empty string
        /// until AddAlternativeModifications rebuilds it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearLists();
            }
        }

        /// <summary>
        /// Calling this twice does no harm, since clearing lists that are already empty changes
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reads a run of digits starting at position and moves position past them: in C12H with
        /// position 1 it returns 12 and leaves position at 3. With no digits, or with position at
        /// or past the end, it returns 1 and position stays put.
        /// </summary>
        private static int GetDigits(string text, ref int position)
        {
            string digits = "";
            if (position < text.Length)
            {
                while (char.IsDigit(text[position]))
                {
                    digits += text[position];
                    ++position;
                    // Stopping at the end keeps the next IsDigit check from indexing past the
                    // text.
                    if (position >= text.Length)
                    {
                        break;
                    }
                }
            }
            if (digits == string.Empty)
            {
                return 1;
            }
            // A digit run too large for int makes Convert.ToInt32 throw OverflowException.
            return Convert.ToInt32(digits);
        }

        /// <summary>
        /// The lists are emptied, not replaced with null, so later calls still find valid list
        /// objects. _arrayAminoAcids and _formula keep their values.
        /// </summary>
        private void ClearLists()
        {
            _listPeptides.Clear();
            _listAminoAcids.Clear();
            _listAlternateModifications.Clear();
            _listFoundModifications.Clear();
        }
    }
}
