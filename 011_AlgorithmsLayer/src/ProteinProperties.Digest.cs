using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BrimerelFisher.PepFindAlg.Control;
using BrimerelFisher.PepFindAlg.ProteinDigester;

namespace AlgorithmsLayer
{
    /// <summary>The digest by cleavage rule and the release of the engine document.</summary>
    public partial class ProteinProperties
    {
        // Monoisotopic masses of nucleotide residues in a chain (nucleoside monophosphate less water).
        private static readonly Dictionary<char, double> NucleotideMasses = new Dictionary<char, double>
        {
            { 'A', 329.0525 }, { 'C', 305.0413 }, { 'G', 345.0474 }, { 'U', 306.0253 }, { 'T', 304.0460 }
        };

        private const double Water = 18.0105646863;
        private const double Phosphate = 79.966331;

        /// <summary>
        /// Digests the sequence of parameters.Sequence (FASTA text or a bare sequence) by its
        /// cleavage sites and returns one line per fragment: "start,end,sequence,mass,missed
        /// cleavages" with 1-based positions. ProteinLength is set to the sequence length.
        /// Oligonucleotide fragments after the first start with "p" (the phosphate left by the
        /// cleavage) and their masses are nucleotide masses.
        /// </summary>
        public string CalculateDigestFragments(DigestParameters parameters)
        {
            string sequence = string.Concat((parameters.Sequence ?? "")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(line => !line.StartsWith(">") && !line.StartsWith("#"))
                .Select(line => line.Trim())).ToUpperInvariant();
            ProteinLength = sequence.Length;
            if (sequence.Length == 0)
                return "";

            var digester = new BrimerelFisher.PepFindAlg.ProteinDigester.ProteinDigester(MassType.Monoisotopic);
            foreach (char site in parameters.CleavageSites ?? "")
                digester.CleavageSites[site & 0xff] = true;
            foreach (char site in parameters.CleavageNoSites ?? "")
                digester.CleavageNoSites[site & 0xff] = true;
            digester.CleaveBefore = parameters.CleaveBeforeSites;
            digester.MissedCleavageSites = parameters.MissedCleavagesSites;
            digester.TypeOfEnzyme = (EnzymeSelectivity)parameters.SelectedEnzymeSelectivity;
            digester.LengthLimits.Low = parameters.MinimumLength;
            digester.LengthLimits.High = parameters.MaximumLength;
            if (!parameters.IsOligoNulceotide)
            {
                digester.MassLimits.Low = parameters.MinimumMass;
                digester.MassLimits.High = parameters.MaximumMass;
            }

            List<Peptide> peptides;
            if (parameters.IsOligoNulceotide)
            {
                // Nucleotide letters are not residues the digester can weigh, so only the cut
                // positions of its rule are used.
                var positions = CutPositions(sequence, digester);
                peptides = positions.Select(p => new Peptide { StartPos = p.Item1, EndPos = p.Item2, Sequence = sequence.Substring(p.Item1 - 1, p.Item2 - p.Item1 + 1), MissedCleavages = p.Item3 }).ToList();
            }
            else
            {
                digester.DigestProteins(new List<Target> { new Target { Sequence = sequence, Tag = parameters.Tag } });
                peptides = digester.Peptides;
            }

            var text = new StringBuilder();
            foreach (Peptide peptide in peptides)
            {
                string fragment = peptide.Sequence;
                double mass = peptide.Mass;
                if (parameters.IsOligoNulceotide)
                {
                    mass = fragment.Sum(n => NucleotideMasses.ContainsKey(n) ? NucleotideMasses[n] : 0.0) + Water - Phosphate;
                    if (peptide.StartPos > 1)
                    {
                        fragment = "p" + fragment;
                        mass += Phosphate;
                    }
                    if ((parameters.MinimumMass > 0 && mass < parameters.MinimumMass) || (parameters.MaximumMass > 0 && mass > parameters.MaximumMass))
                        continue;
                }
                text.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3:R},{4}\r\n", peptide.StartPos, peptide.EndPos, fragment, mass, peptide.MissedCleavages);
            }
            return text.ToString();
        }

        /// <summary>Fragments (1-based start, end, missed cleavages) of a chain by the digester's rule.</summary>
        private static List<Tuple<int, int, int>> CutPositions(string sequence, BrimerelFisher.PepFindAlg.ProteinDigester.ProteinDigester digester)
        {
            var boundaries = new List<int> { 0 };
            for (int ii = 0; ii < sequence.Length - 1; ++ii)
            {
                char before = sequence[ii], after = sequence[ii + 1];
                bool cut = digester.CleaveBefore
                    ? digester.CleavageSites[after & 0xff] && !digester.CleavageNoSites[before & 0xff]
                    : digester.CleavageSites[before & 0xff] && !digester.CleavageNoSites[after & 0xff];
                if (cut)
                    boundaries.Add(ii + 1);
            }
            boundaries.Add(sequence.Length);

            var fragments = new List<Tuple<int, int, int>>();
            for (int first = 0; first < boundaries.Count - 1; ++first)
            {
                for (int missed = 0; missed <= digester.MissedCleavageSites && first + missed + 1 < boundaries.Count; ++missed)
                {
                    int start = boundaries[first], end = boundaries[first + missed + 1];
                    if (digester.LengthLimits.Accepts(end - start))
                        fragments.Add(Tuple.Create(start + 1, end, missed));
                }
            }
            return fragments;
        }

        unsafe private void ReleaseAnalyzerDoc()
        {
            if (m_analyzerDoc != null)
            {
                NativeMethods.DeleteMassAnalyzerDoc(m_analyzerDoc);
                m_analyzerDoc = null;
            }
        }
    }
}
