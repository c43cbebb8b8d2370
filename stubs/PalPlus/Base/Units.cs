// Stand-in for Telbezo.Palplus.Base.Units of the robot vendor's base library (not available here).
// Written from its callers in part 013: a Unit converts between its own scale and the SI unit of
// its dimension; UnitPool hands out units by symbol; a Quantity is a value with a unit.
namespace Telbezo.Palplus.Base.Units
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    [Serializable]
    public sealed class Unit
    {
        private readonly double factor;
        private readonly double offset;

        internal Unit(string symbol, string siSymbol, double factor, double offset, int precision)
        {
            this.UnitSymbol = symbol;
            this.SISymbol = siSymbol;
            this.factor = factor;
            this.offset = offset;
            this.Precision = precision;
        }

        public string UnitSymbol { get; private set; }

        public int Precision { get; private set; }

        internal string SISymbol { get; private set; }

        /// <summary>
        /// The SI unit of this unit's dimension (metre for millimetre, kelvin for degree Celsius).
        /// </summary>
        public Unit SIUnit
        {
            get { return UnitPool.GetUnit(this.SISymbol); }
        }

        public double ConvertToSI(double value)
        {
            return (value * this.factor) + this.offset;
        }

        public double ConvertFromSI(double value)
        {
            return (value - this.offset) / this.factor;
        }

        public override string ToString()
        {
            return this.UnitSymbol;
        }
    }

    public static class UnitPool
    {
        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<string, Unit> Units = new Dictionary<string, Unit>();

        static UnitPool()
        {
            Add("", "", 1, 0);
            Add("m", "m", 1, 0);
            Add("dm", "m", 1e-1, 0);
            Add("cm", "m", 1e-2, 0);
            Add("mm", "m", 1e-3, 0);
            Add("um", "m", 1e-6, 0);
            Add("\u00b5m", "m", 1e-6, 0);
            Add("m3", "m3", 1, 0);
            Add("L", "m3", 1e-3, 0);
            Add("mL", "m3", 1e-6, 0);
            Add("uL", "m3", 1e-9, 0);
            Add("\u00b5L", "m3", 1e-9, 0);
            Add("nL", "m3", 1e-12, 0);
            Add("s", "s", 1, 0);
            Add("ms", "s", 1e-3, 0);
            Add("min", "s", 60, 0);
            Add("h", "s", 3600, 0);
            Add("K", "K", 1, 0);
            Add("\u00b0C", "K", 1, 273.15);
            Add("m/s", "m/s", 1, 0);
            Add("mm/s", "m/s", 1e-3, 0);
            Add("m3/s", "m3/s", 1, 0);
            Add("uL/s", "m3/s", 1e-9, 0);
            Add("\u00b5L/s", "m3/s", 1e-9, 0);
            Add("mL/min", "m3/s", 1e-6 / 60, 0);
            Add("Hz", "Hz", 1, 0);
            Add("rpm", "Hz", 1.0 / 60, 0);
            Add("Pa", "Pa", 1, 0);
            Add("kPa", "Pa", 1e3, 0);
            Add("bar", "Pa", 1e5, 0);
            Add("%", "%", 1, 0);
        }

        /// <summary>
        /// The dimensionless unit.
        /// </summary>
        public static Unit NoUnit
        {
            get { return GetUnit(string.Empty); }
        }

        public static Unit GetUnit(string symbol)
        {
            symbol = symbol ?? string.Empty;
            lock (SyncRoot)
            {
                Unit unit;
                if (!Units.TryGetValue(symbol, out unit))
                {
                    // A symbol not in the table is its own SI unit.
                    unit = new Unit(symbol, symbol, 1, 0, 3);
                    Units.Add(symbol, unit);
                }

                return unit;
            }
        }

        public static Unit GetUnit(string symbol, int precision)
        {
            var unit = GetUnit(symbol);
            if (unit.Precision == precision)
            {
                return unit;
            }

            return new Unit(unit.UnitSymbol, unit.SISymbol, unit.ConvertToSI(1) - unit.ConvertToSI(0), unit.ConvertToSI(0), precision);
        }

        private static void Add(string symbol, string siSymbol, double factor, double offset)
        {
            Units.Add(symbol, new Unit(symbol, siSymbol, factor, offset, 3));
        }
    }

    /// <summary>
    /// A value in a unit.
    /// </summary>
    [Serializable]
    public struct Quantity : IComparable<Quantity>, IEquatable<Quantity>
    {
        private readonly double value;
        private readonly Unit unit;

        public Quantity(double value, Unit unit)
        {
            this.value = value;
            this.unit = unit ?? UnitPool.NoUnit;
        }

        public Quantity(double value, string unitSymbol)
            : this(value, UnitPool.GetUnit(unitSymbol))
        {
        }

        /// <summary>
        /// The value in <see cref="Unit"/>.
        /// </summary>
        public double Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// The value in <see cref="Unit"/>; the same as <see cref="Value"/>.
        /// </summary>
        public double ValueUnit
        {
            get { return this.value; }
        }

        public double ValueSI
        {
            get { return this.Unit.ConvertToSI(this.value); }
        }

        public Unit Unit
        {
            get { return this.unit ?? UnitPool.NoUnit; }
        }

        public int CompareTo(Quantity other)
        {
            return this.ValueSI.CompareTo(other.ValueSI);
        }

        public bool Equals(Quantity other)
        {
            return this.ValueSI.Equals(other.ValueSI) && this.Unit.SIUnit == other.Unit.SIUnit;
        }

        public override bool Equals(object obj)
        {
            return obj is Quantity && this.Equals((Quantity)obj);
        }

        public override int GetHashCode()
        {
            return this.ValueSI.GetHashCode();
        }

        public static Quantity operator +(Quantity left, Quantity right)
        {
            // The right side counts as a difference (1 K added to 20 °C gives 21 °C).
            var difference = right.ValueSI - right.Unit.ConvertToSI(0);
            return new Quantity(left.Unit.ConvertFromSI(left.ValueSI + difference), left.Unit);
        }

        public static Quantity operator *(double factor, Quantity quantity)
        {
            return new Quantity(factor * quantity.Value, quantity.Unit);
        }

        public static bool operator >(Quantity left, Quantity right)
        {
            return left.ValueSI > right.ValueSI;
        }

        public static bool operator <(Quantity left, Quantity right)
        {
            return left.ValueSI < right.ValueSI;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.value, this.Unit.UnitSymbol).TrimEnd();
        }
    }
}
