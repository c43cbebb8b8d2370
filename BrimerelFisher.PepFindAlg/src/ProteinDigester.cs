using System;
using System.Collections.Generic;
using System.Linq;
using BrimerelFisher.PepFindAlg.Control;

namespace BrimerelFisher.PepFindAlg.Control
{
    /// <summary>
    /// How strictly peptides follow the cleavage rule: both ends (FullEnzyme), one end
    /// (SemiEnzyme) or neither (NonSpecific). The order matches the selectivity of the
    /// algorithms layer.
    /// </summary>
    public enum EnzymeSelectivity
    {
        FullEnzyme = 0,
        SemiEnzyme = 1,
        NonSpecific = 2
    }
}

namespace BrimerelFisher.PepFindAlg.ProteinDigester
{
    /// <summary>Which masses the digester computes.</summary>
    public enum MassType
    {
        Monoisotopic = 0,
        Average = 1
    }

    /// <summary>A lower and an upper limit; an upper limit of 0 or less means none.</summary>
    public class Limits<T> where T : IComparable<T>
    {
        public T Low { get; set; }

        public T High { get; set; }

        public bool Accepts(T value)
        {
            bool noUpper = High.CompareTo(default(T)) <= 0;
            return value.CompareTo(Low) >= 0 && (noUpper || value.CompareTo(High) <= 0);
        }
    }

    /// <summary>A protein sequence to digest, with a tag carried over to its peptides.</summary>
    public class Target
    {
        public Target()
        {
            Sequence = string.Empty;
            Tag = string.Empty;
        }

        public string Sequence { get; set; }

        public string Tag { get; set; }
    }

    /// <summary>
    /// A peptide of a digest: its sequence, 1-based start and end in its protein, the protein's
    /// number (1-based, in target order) and length, mass, missed cleavages, and the repeat and
    /// isomer traits the caller assigns.
    /// </summary>
    public class Peptide
    {
        public Peptide()
        {
            Sequence = string.Empty;
            Tag = string.Empty;
        }

        public string Sequence { get; set; }

        public string Tag { get; set; }

        public int StartPos { get; set; }

        public int EndPos { get; set; }

        public int ProteinNumber { get; set; }

        public int ProteinLength { get; set; }

        public double Mass { get; set; }

        public int MissedCleavages { get; set; }

        public int RepeatCount { get; set; }

        public int IsomerCount { get; set; }

        public int IsomerGroup { get; set; }

        public int Length
        {
            get { return Sequence.Length; }
        }
    }

    /// <summary>
    /// Digests proteins by a cleavage rule. A site is a residue flagged in CleavageSites; the
    /// chain is cut after it (or before it with CleaveBefore) unless the residue on the other side
    /// of the cut is flagged in CleavageNoSites. Peptides span up to MissedCleavageSites uncut
    /// sites and must fall within LengthLimits and MassLimits (neutral mass: residues plus water).
    /// </summary>
    public class ProteinDigester
    {
        private const double WaterMonoisotopic = 18.0105646863;
        private const double WaterAverage = 18.01528;

        private static readonly Dictionary<char, double[]> ResidueMasses = new Dictionary<char, double[]>
        {
            { 'G', new[] { 57.02146372, 57.05132 } }, { 'A', new[] { 71.03711379, 71.0779 } },
            { 'S', new[] { 87.03202841, 87.0773 } }, { 'P', new[] { 97.05276385, 97.11518 } },
            { 'V', new[] { 99.06841391, 99.13106 } }, { 'T', new[] { 101.0476785, 101.10388 } },
            { 'C', new[] { 103.0091845, 103.1429 } }, { 'L', new[] { 113.084064, 113.15764 } },
            { 'I', new[] { 113.084064, 113.15764 } }, { 'N', new[] { 114.0429275, 114.10264 } },
            { 'D', new[] { 115.0269431, 115.0874 } }, { 'Q', new[] { 128.0585775, 128.12922 } },
            { 'K', new[] { 128.0949630, 128.17228 } }, { 'E', new[] { 129.0425931, 129.11398 } },
            { 'M', new[] { 131.0404846, 131.19606 } }, { 'H', new[] { 137.0589119, 137.13928 } },
            { 'F', new[] { 147.0684139, 147.17386 } }, { 'U', new[] { 150.9536334, 150.0379 } },
            { 'R', new[] { 156.1011111, 156.18568 } }, { 'Y', new[] { 163.0633285, 163.17326 } },
            { 'W', new[] { 186.0793130, 186.2099 } }, { 'O', new[] { 237.1477269, 237.29816 } }
        };

        private readonly MassType _massType;

        public ProteinDigester(MassType massType)
        {
            _massType = massType;
            LengthLimits = new Limits<int>();
            MassLimits = new Limits<double>();
            CleavageSites = new bool[256];
            CleavageNoSites = new bool[256];
            Peptides = new List<Peptide>();
        }

        public Limits<int> LengthLimits { get; private set; }

        public Limits<double> MassLimits { get; private set; }

        public bool CleaveBefore { get; set; }

        /// <summary>Indexed by residue character code.</summary>
        public bool[] CleavageSites { get; set; }

        /// <summary>Indexed by residue character code.</summary>
        public bool[] CleavageNoSites { get; set; }

        public int MissedCleavageSites { get; set; }

        public EnzymeSelectivity TypeOfEnzyme { get; set; }

        /// <summary>The peptides of the last DigestProteins call, in protein and position order.</summary>
        public List<Peptide> Peptides { get; private set; }

        public void DigestProteins(List<Target> targets)
        {
            Peptides = new List<Peptide>();
            for (int number = 0; number < targets.Count; number++)
            {
                string sequence = (targets[number].Sequence ?? string.Empty).Trim().ToUpperInvariant();
                DigestProtein(sequence, targets[number].Tag, number + 1);
            }
        }

        /// <summary>The neutral mass of a sequence: residues plus one water.</summary>
        private double PeptideMass(string sequence)
        {
            int column = _massType == MassType.Monoisotopic ? 0 : 1;
            double mass = _massType == MassType.Monoisotopic ? WaterMonoisotopic : WaterAverage;
            foreach (char residue in sequence)
            {
                double[] masses;
                if (!ResidueMasses.TryGetValue(residue, out masses))
                {
                    throw new ArgumentException("Unknown residue '" + residue + "' in " + sequence);
                }
                mass += masses[column];
            }
            return mass;
        }

        private void DigestProtein(string sequence, string tag, int proteinNumber)
        {
            int length = sequence.Length;
            if (length == 0)
            {
                return;
            }

            // Boundaries: 0, every cut (index after which the chain is cut), length.
            var boundaries = new List<int> { 0 };
            for (int i = 0; i < length - 1; i++)
            {
                if (IsCut(sequence[i], sequence[i + 1]))
                {
                    boundaries.Add(i + 1);
                }
            }
            boundaries.Add(length);

            var spans = new HashSet<Tuple<int, int>>();
            for (int first = 0; first < boundaries.Count - 1; first++)
            {
                for (int missed = 0; missed <= MissedCleavageSites && first + missed + 1 < boundaries.Count; missed++)
                {
                    int start = boundaries[first];
                    int end = boundaries[first + missed + 1];
                    switch (TypeOfEnzyme)
                    {
                        case EnzymeSelectivity.FullEnzyme:
                            spans.Add(Tuple.Create(start, end));
                            break;
                        case EnzymeSelectivity.SemiEnzyme:
                            for (int cut = start + 1; cut <= end; cut++)
                            {
                                spans.Add(Tuple.Create(start, cut));
                            }
                            for (int cut = start; cut < end; cut++)
                            {
                                spans.Add(Tuple.Create(cut, end));
                            }
                            break;
                    }
                }
            }
            if (TypeOfEnzyme == EnzymeSelectivity.NonSpecific)
            {
                for (int start = 0; start < length; start++)
                {
                    for (int end = start + 1; end <= length; end++)
                    {
                        spans.Add(Tuple.Create(start, end));
                    }
                }
            }

            foreach (var span in spans.OrderBy(s => s.Item1).ThenBy(s => s.Item2))
            {
                string text = sequence.Substring(span.Item1, span.Item2 - span.Item1);
                if (!LengthLimits.Accepts(text.Length))
                {
                    continue;
                }
                double mass = PeptideMass(text);
                if (!MassLimits.Accepts(mass))
                {
                    continue;
                }
                Peptides.Add(new Peptide
                {
                    Sequence = text,
                    Tag = tag,
                    StartPos = span.Item1 + 1,
                    EndPos = span.Item2,
                    ProteinNumber = proteinNumber,
                    ProteinLength = length,
                    Mass = mass,
                    MissedCleavages = boundaries.Count(b => b > span.Item1 && b < span.Item2)
                });
            }
        }

        private bool IsCut(char before, char after)
        {
            if (CleaveBefore)
            {
                return Flag(CleavageSites, after) && !Flag(CleavageNoSites, before);
            }
            return Flag(CleavageSites, before) && !Flag(CleavageNoSites, after);
        }

        private static bool Flag(bool[] flags, char residue)
        {
            return flags != null && residue < flags.Length && flags[residue];
        }
    }
}
