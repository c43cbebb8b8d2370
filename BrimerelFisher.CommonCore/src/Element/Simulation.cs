using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrimerelFisher.CommonCore.Element
{
    /// <summary>One isotope of an element: exact mass and natural abundance (fraction).</summary>
    public class Isotope
    {
        public Isotope(double mass, double abundance)
        {
            Mass = mass;
            Abundance = abundance;
        }

        public double Mass { get; private set; }

        public double Abundance { get; private set; }
    }

    /// <summary>
    /// The isotopes of the elements found in peptides, nucleotides and their modifications, with
    /// representative natural abundances.
    /// </summary>
    public class RepresentativeElements
    {
        private readonly Dictionary<string, Isotope[]> _elements = new Dictionary<string, Isotope[]>
        {
            { "H", new[] { new Isotope(1.00782503207, 0.999885), new Isotope(2.0141017778, 0.000115) } },
            { "C", new[] { new Isotope(12.0, 0.9893), new Isotope(13.0033548378, 0.0107) } },
            { "N", new[] { new Isotope(14.0030740048, 0.99636), new Isotope(15.0001088982, 0.00364) } },
            { "O", new[] { new Isotope(15.99491461956, 0.99757), new Isotope(16.99913170, 0.00038), new Isotope(17.9991610, 0.00205) } },
            { "S", new[] { new Isotope(31.97207100, 0.9499), new Isotope(32.97145876, 0.0075), new Isotope(33.96786690, 0.0425), new Isotope(35.96708076, 0.0001) } },
            { "P", new[] { new Isotope(30.97376163, 1.0) } },
            { "F", new[] { new Isotope(18.99840322, 1.0) } },
            { "Na", new[] { new Isotope(22.9897692809, 1.0) } },
            { "K", new[] { new Isotope(38.96370668, 0.932581), new Isotope(40.96182576, 0.067302) } },
            { "Cl", new[] { new Isotope(34.96885268, 0.7576), new Isotope(36.96590259, 0.2424) } },
            { "Br", new[] { new Isotope(78.9183371, 0.5069), new Isotope(80.9162906, 0.4931) } },
            { "I", new[] { new Isotope(126.904473, 1.0) } },
            { "Se", new[] { new Isotope(73.9224764, 0.0089), new Isotope(75.9192136, 0.0937), new Isotope(76.9199140, 0.0763), new Isotope(77.9173091, 0.2377), new Isotope(79.9165213, 0.4961), new Isotope(81.9166994, 0.0873) } },
            { "Fe", new[] { new Isotope(53.9396105, 0.05845), new Isotope(55.9349375, 0.91754), new Isotope(56.9353940, 0.02119), new Isotope(57.9332756, 0.00282) } },
            { "Si", new[] { new Isotope(27.9769265325, 0.92223), new Isotope(28.976494700, 0.04685), new Isotope(29.97377017, 0.03092) } }
        };

        /// <summary>The isotopes of an element symbol; throws for an element not in the table.</summary>
        public Isotope[] this[string symbol]
        {
            get
            {
                Isotope[] isotopes;
                if (!_elements.TryGetValue(symbol, out isotopes))
                {
                    throw new ArgumentException("Unknown element: " + symbol);
                }
                return isotopes;
            }
        }
    }

    /// <summary>Algorithm used to centroid a simulated profile.</summary>
    public enum CentroidAlgorithm
    {
        WaveletPacket = 0,
        Gravity = 1
    }

    /// <summary>Shape of a simulated profile peak.</summary>
    public enum PeakShape
    {
        Gaussian = 0,
        Lorentzian = 1
    }

    /// <summary>One simulated centroid: m/z and intensity relative to the largest (100).</summary>
    public class SimulationResult
    {
        public double Mass { get; set; }

        public double Intensity { get; set; }
    }

    /// <summary>
    /// Simulates the isotope pattern of a formula or peptide. The composition is FormulaToSimulate
    /// (element symbols with counts, e.g. "C6H12O6"; with IsPeptide, one-letter amino acids) plus
    /// water when AddWater is set and, for positive charges, the Adduct once. A positive charge z
    /// then takes one electron from the adduct and adds z-1 protons ([M+zH]z+ for adduct "H"), a
    /// negative charge removes |z| protons, charge 0 gives neutral masses. Fine isotopes closer than m/ResolvingPower are
    /// merged into one centroid; centroids below 0.01 % of the largest are dropped. Results are in
    /// increasing m/z.
    /// </summary>
    public class Simulation
    {
        private const double ProtonMass = 1.007276466812;
        private const double ElectronMass = 0.00054857990946;

        private static readonly Dictionary<char, string> Residues = new Dictionary<char, string>
        {
            { 'G', "C2H3NO" }, { 'A', "C3H5NO" }, { 'S', "C3H5NO2" }, { 'P', "C5H7NO" }, { 'V', "C5H9NO" },
            { 'T', "C4H7NO2" }, { 'C', "C3H5NOS" }, { 'L', "C6H11NO" }, { 'I', "C6H11NO" }, { 'N', "C4H6N2O2" },
            { 'D', "C4H5NO3" }, { 'Q', "C5H8N2O2" }, { 'K', "C6H12N2O" }, { 'E', "C5H7NO3" }, { 'M', "C5H9NOS" },
            { 'H', "C6H7N3O" }, { 'F', "C9H9NO" }, { 'R', "C6H12N4O" }, { 'Y', "C9H9NO2" }, { 'W', "C11H10N2O" },
            { 'U', "C3H5NOSe" }, { 'O', "C12H19N3O2" }
        };

        public enum OutputStyle
        {
            Centroid = 0
        }

        public enum Concentration
        {
            Low = 0,
            Medium = 1,
            High = 2
        }

        public Simulation()
        {
            AbundanceData = new RepresentativeElements();
            ResolvingPower = 60000;
            Charge = 1;
            Adduct = "H";
            SamplesPerPeak = 12;
            Style = OutputStyle.Centroid;
        }

        public RepresentativeElements AbundanceData { get; set; }

        public CentroidAlgorithm CentroidAlgorithm { get; set; }

        public double ResolvingPower { get; set; }

        public bool AddWater { get; set; }

        public int Charge { get; set; }

        public int ChargeWidth { get; set; }

        public bool FastCentroidMode { get; set; }

        public string FormulaToSimulate { get; set; }

        public bool IsPeptide { get; set; }

        public PeakShape PeakShape { get; set; }

        public int SamplesPerPeak { get; set; }

        public OutputStyle Style { get; set; }

        public string Adduct { get; set; }

        public Concentration AdductConcentration { get; set; }

        public SimulationResult[] Simulate()
        {
            if (string.IsNullOrEmpty(FormulaToSimulate))
            {
                return new SimulationResult[0];
            }

            var composition = new Dictionary<string, int>();
            if (IsPeptide)
            {
                foreach (char letter in FormulaToSimulate)
                {
                    string residue;
                    if (!Residues.TryGetValue(char.ToUpperInvariant(letter), out residue))
                    {
                        throw new ArgumentException("Not an amino acid: " + letter);
                    }
                    AddFormula(composition, residue, 1);
                }
            }
            else
            {
                AddFormula(composition, FormulaToSimulate, 1);
            }
            if (AddWater)
            {
                AddFormula(composition, "H2O", 1);
            }
            if (Charge > 0 && !string.IsNullOrEmpty(Adduct))
            {
                AddFormula(composition, Adduct, 1);
            }

            // Fine isotope distribution by successive convolution, pruned at 1e-9.
            var distribution = new List<KeyValuePair<double, double>> { new KeyValuePair<double, double>(0.0, 1.0) };
            foreach (var element in composition)
            {
                if (element.Value < 0)
                {
                    throw new ArgumentException("Negative count of " + element.Key + " in the composition");
                }
                Isotope[] isotopes = AbundanceData[element.Key];
                for (int n = 0; n < element.Value; n++)
                {
                    distribution = Convolve(distribution, isotopes);
                }
            }

            double shift;
            int z = Math.Abs(Charge);
            if (Charge > 0)
            {
                // The adduct gives up one electron, each further charge is a proton.
                shift = (Charge - 1) * ProtonMass - ElectronMass;
            }
            else if (Charge < 0)
            {
                shift = -z * ProtonMass;
            }
            else
            {
                shift = 0;
                z = 1;
            }

            var ions = distribution.Select(p => new KeyValuePair<double, double>((p.Key + shift) / z, p.Value)).OrderBy(p => p.Key).ToList();

            // Centroid: merge neighbours within the resolution of the instrument.
            var centroids = new List<SimulationResult>();
            int i = 0;
            while (i < ions.Count)
            {
                double width = ResolvingPower > 0 ? ions[i].Key / ResolvingPower : 0;
                double sum = 0, weighted = 0;
                int j = i;
                while (j < ions.Count && ions[j].Key - ions[i].Key <= width)
                {
                    sum += ions[j].Value;
                    weighted += ions[j].Key * ions[j].Value;
                    j++;
                }
                centroids.Add(new SimulationResult { Mass = weighted / sum, Intensity = sum });
                i = j;
            }

            double largest = centroids.Max(c => c.Intensity);
            return centroids.Where(c => c.Intensity >= largest * 1e-4)
                .Select(c => new SimulationResult { Mass = c.Mass, Intensity = 100.0 * c.Intensity / largest })
                .ToArray();
        }

        private static List<KeyValuePair<double, double>> Convolve(List<KeyValuePair<double, double>> distribution, Isotope[] isotopes)
        {
            var merged = new Dictionary<long, KeyValuePair<double, double>>();
            foreach (var peak in distribution)
            {
                foreach (var isotope in isotopes)
                {
                    double probability = peak.Value * isotope.Abundance;
                    if (probability < 1e-9)
                    {
                        continue;
                    }
                    double mass = peak.Key + isotope.Mass;
                    // Isotopologues whose masses agree within 1e-6 Da are one peak.
                    long key = (long)Math.Round(mass * 1e6);
                    KeyValuePair<double, double> existing;
                    if (merged.TryGetValue(key, out existing))
                    {
                        merged[key] = new KeyValuePair<double, double>(mass, existing.Value + probability);
                    }
                    else
                    {
                        merged[key] = new KeyValuePair<double, double>(mass, probability);
                    }
                }
            }
            return merged.Values.ToList();
        }

        /// <summary>
        /// Adds factor times the elements of a formula such as "C6H12O6" or "HPO3" (element symbols
        /// with optional counts; a leading '-' before a symbol subtracts it).
        /// </summary>
        private static void AddFormula(Dictionary<string, int> composition, string formula, int factor)
        {
            int position = 0;
            int sign = 1;
            while (position < formula.Length)
            {
                if (formula[position] == '-' || formula[position] == '+')
                {
                    sign = formula[position] == '-' ? -1 : 1;
                    position++;
                    continue;
                }
                if (char.IsWhiteSpace(formula[position]))
                {
                    position++;
                    continue;
                }
                if (!char.IsUpper(formula[position]))
                {
                    throw new ArgumentException("Not a formula: " + formula);
                }
                int start = position++;
                while (position < formula.Length && char.IsLower(formula[position]))
                {
                    position++;
                }
                string symbol = formula.Substring(start, position - start);
                int digitsStart = position;
                while (position < formula.Length && char.IsDigit(formula[position]))
                {
                    position++;
                }
                int count = position > digitsStart ? int.Parse(formula.Substring(digitsStart, position - digitsStart), CultureInfo.InvariantCulture) : 1;
                int current;
                composition.TryGetValue(symbol, out current);
                composition[symbol] = current + sign * factor * count;
                sign = 1;
            }
        }
    }
}
