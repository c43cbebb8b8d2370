using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AlgorithmsLayer
{
    /// <summary>Formula arithmetic, peptide compositions and the parsing of features into targets.</summary>
    public partial class PinPointExport
    {
        // Nucleotide residues in a chain (nucleoside monophosphate less water); "p" is a phosphate.
        private static readonly Dictionary<char, string> NucleotideFormulas = new Dictionary<char, string>
        {
            { 'A', "C10H12N5O6P" }, { 'C', "C9H12N3O7P" }, { 'G', "C10H12N5O7P" }, { 'U', "C9H11N2O8P" }, { 'T', "C10H13N2O7P" }, { 'p', "HPO3" }
        };

        /// <summary>
        /// Adds formula b to formula a (or subtracts it) and writes the sum with C and H first and
        /// the other elements in alphabetical order; a count of 1 is written as the symbol alone
        /// and elements that sum to 0 are left out. A '+' or '-' in a formula applies to the
        /// elements after it, so "+O-NH" adds O and removes N and H. Example: "C2H2O" plus "H"
        /// gives "C2H3O".
        /// </summary>
        public string AddFormulas(string a, string b, bool subtract)
        {
            var counts = new Dictionary<string, int>();
            AddElements(counts, a, 1);
            AddElements(counts, b, subtract ? -1 : 1);

            var order = counts.Keys.Where(k => counts[k] != 0)
                .OrderBy(k => k == "C" ? 0 : k == "H" ? 1 : 2)
                .ThenBy(k => k, StringComparer.Ordinal);
            var text = new StringBuilder();
            foreach (string element in order)
            {
                text.Append(element);
                if (counts[element] != 1)
                    text.Append(counts[element].ToString(CultureInfo.InvariantCulture));
            }
            return text.ToString();
        }

        private static void AddElements(Dictionary<string, int> counts, string formula, int factor)
        {
            if (string.IsNullOrEmpty(formula))
                return;

            int sign = 1;
            int position = 0;
            while (position < formula.Length)
            {
                char c = formula[position];
                if (c == '+' || c == '-')
                {
                    sign = c == '-' ? -1 : 1;
                    ++position;
                    continue;
                }
                if (!char.IsUpper(c))
                {
                    ++position;
                    continue;
                }
                int start = position++;
                while (position < formula.Length && char.IsLower(formula[position]))
                    ++position;
                string element = formula.Substring(start, position - start);
                int count = GetDigits(formula, ref position);
                int current;
                counts.TryGetValue(element, out current);
                counts[element] = current + factor * sign * count;
            }
        }

        /// <summary>
        /// The composition of a sequence. A peptide is the sum of its residues plus water; a
        /// nucleotide sequence (tokens separated by "/") the sum of its nucleotide residues, to
        /// which the simulation adds the water. Each disulfide bond removes two hydrogens, and
        /// modifications with a signed formula ("+O-NH") are applied; unsigned ones travel in the
        /// adduct.
        /// </summary>
        private string CreateFormula(string sequence, int numberDisulfides, List<ModificationInfo> modifications)
        {
            string formula;
            if (sequence.Contains("/"))
            {
                formula = "";
                foreach (char unit in sequence.Where(ch => NucleotideFormulas.ContainsKey(ch)))
                    formula = AddFormulas(formula, NucleotideFormulas[unit], false);
            }
            else
            {
                if (_arrayAminoAcids == null)
                    _arrayAminoAcids = InitializeAminoAcids();

                var units = new FormulaUnits();
                foreach (char residue in sequence)
                {
                    if (residue < 128)
                        units.Add(_arrayAminoAcids[residue]);
                }
                formula = AddFormulas(units.ChemicalFormula(), "H2O", false);
            }

            for (int ii = 0; ii < numberDisulfides; ++ii)
                formula = AddFormulas(formula, "H2", true);

            if (modifications != null)
            {
                foreach (ModificationInfo modification in modifications)
                {
                    if (!string.IsNullOrEmpty(modification.Formula) && (modification.Formula.Contains("+") || modification.Formula.Contains("-")))
                        formula = AddFormulas(formula, modification.Formula, false);
                }
            }
            return formula;
        }

        /// <summary>
        /// The targets of one component at its charge: one per simulated isotope, up to
        /// NumberOfIsotopes, inside the mass range when one is set, at the middle of its time
        /// range.
        /// </summary>
        public List<PeptideInfo> UpdatePeptideTargets(PeptideInfo component)
        {
            List<double> masses = component.Formula().Length > 0
                ? CalculateIsotopeMasses(component.Formula(), null, component.Charge(), "")
                : CalculateIsotopeMasses(component.Sequence(), component.Modifications, component.Charge(), NumberDisulfideBonds(component.Peptide()));

            var targets = new List<PeptideInfo>();
            double time = (component.StartTime() + component.EndTime()) * 0.5;
            int n = Math.Min(_numberIsotopes, masses.Count);
            for (int ii = 0; ii < n; ++ii)
            {
                if (_highMass > _lowMass && (masses[ii] < _lowMass || masses[ii] > _highMass))
                    continue;
                targets.Add(new PeptideInfo(component, masses[ii], time, ii));
            }
            return targets;
        }

        /// <summary>
        /// Builds the target of a feature. The sequence is the feature's Sequence, or its
        /// TopPeptideId without flanking residues ("K.PEPTIDE.R") and non-letters. Modifications
        /// come from the feature's Modification text, entries such as "M4+Oxidation" (residue,
        /// 1-based position, name) or a bare name (on the last residue), separated by ';', ',' or
        /// parentheses, and from knownMods; their names are written into the peptide text
        /// ("PEPM[Oxidation]TIDE"). Returns null when a modification is unknown (unless
        /// unspecified modifications are reported) or the m/z or charge lies outside the ranges set.
        /// </summary>
        private PeptideInfo Parse(Feature feature, string formula, List<string> proteins, double mass, double time, double startTime, double endTime,
            bool isNucleotide, string phosphateGroup, List<ModificationInfo> knownMods)
        {
            string sequence = feature.Sequence;
            if (string.IsNullOrEmpty(sequence))
            {
                string id = feature.TopPeptideId ?? "";
                Match flanked = Regex.Match(id, @"^[A-Z-]\.(.+)\.[A-Z-]$");
                if (flanked.Success)
                    id = flanked.Groups[1].Value;
                sequence = isNucleotide ? id.Trim() : new string(id.Where(char.IsLetter).ToArray()).ToUpperInvariant();
            }
            if (string.IsNullOrEmpty(sequence))
                return null;

            int charge = feature.ChargeState;
            if (charge == 0)
                charge = 1;
            if (isNucleotide)
                charge = -Math.Abs(charge);
            if (mass == 0.0)
                mass = feature.MonoMass;

            // Modifications of this feature replace those of the previous one; static ones stay.
            _listFoundModifications.RemoveAll(m => !m.StaticModification);
            var modifications = new List<ModificationInfo>();
            foreach (string entry in (feature.Modification ?? "").Split(new[] { ';', ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string text = entry.Trim();
                if (text.Length == 0)
                    continue;
                Match positional = Regex.Match(text, @"^([A-Za-z])(\d+)\+(.+)$");
                string name = positional.Success ? positional.Groups[3].Value.Trim() : text;
                int position = positional.Success ? Convert.ToInt32(positional.Groups[2].Value, CultureInfo.InvariantCulture) : -1;
                char residue = positional.Success ? char.ToUpperInvariant(positional.Groups[1].Value[0]) : '\0';
                double modificationMass = FindMassForModification(name);
                string modificationFormula = FindFormulaForModification(name);
                if (modificationMass == 0.0 && modificationFormula.Length == 0 && !_reportUnspecifiedModifications)
                    return null;
                modifications.Add(new ModificationInfo(name, "", modificationFormula, modificationMass, position, residue));
            }
            if (knownMods != null)
                modifications.AddRange(knownMods);
            _listFoundModifications.AddRange(modifications);

            string peptide;
            string modificationText = "";
            if (isNucleotide)
            {
                peptide = sequence + (phosphateGroup ?? "");
            }
            else
            {
                _listAminoAcids = sequence.Select(residue => new PeptideBaseUnit(residue)).ToList();
                AddModificationToBaseUnits(sequence, modificationText);
                peptide = string.Concat(_listAminoAcids.Select(unit => unit.AminoAcid() + unit.Modifications()));
                modificationText = string.Join(";", modifications.Select(m => (m.Position > 0 ? m.AminoAcid.ToString() + m.Position + "+" : "") + m.Name));
            }

            if (_highMass > _lowMass)
            {
                double mz = CalculateTargetMass(mass, charge);
                if (mz < _lowMass || mz > _highMass)
                    return null;
            }
            if (_lowCharge > 0 && _highCharge >= _lowCharge && (Math.Abs(charge) < _lowCharge || Math.Abs(charge) > _highCharge))
                return null;

            if (time != 0.0 && startTime == 0.0 && endTime == 0.0)
            {
                startTime = time;
                endTime = time;
            }
            int proteinId = proteins == null ? 0 : proteins.IndexOf(feature.ProteinId) + 1;
            var info = new PeptideInfo(peptide, sequence, modificationText, formula ?? "", "", mass, startTime, endTime, charge, feature.Index, 0, proteinId,
                isNucleotide, feature.Comment ?? "", modifications);
            if (time == 0.0)
                return info;

            // Only the copy constructor takes a retention time; it leaves the lists to be set.
            return new PeptideInfo(info, mass, time, 0) { Modifications = modifications, Isotopes = new List<double>() };
        }
    }
}
