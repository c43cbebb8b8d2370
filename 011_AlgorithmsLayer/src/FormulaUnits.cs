/*
 * Holds element counts for carbon, hydrogen, nitrogen, oxygen and sulfur, together with a signed
 * byte named Symbol, and turns the counts into a formula string. Counts can be set through either
 * constructor or through SetValues. Add folds another instance's counts into this one in place, so
 * a running total is built by repeated Add calls on one accumulator. ChemicalFormula then writes
 * the elements in the fixed order C, H, N, O, S.
 */
namespace AlgorithmsLayer
{
    public class FormulaUnits
    {
        private int _numberCarbon;

        private int _numberHydrogen;

        private int _numberNitrogen;

        private int _numberOxygen;

        private int _numberSulfur;

        /// <summary>
        /// Unlike the counts, _symbol is replaced only by the six-argument constructor, SetValues
        /// and its own setter; Add keeps this instance's value, and ChemicalFormula does not read
        /// it.
        /// </summary>
        private sbyte _symbol;

        public int Carbon
        {
            get
            {
                return this._numberCarbon;
            }
            set
            {
                this._numberCarbon = value;
            }
        }

        public int Hydrogen
        {
            get
            {
                return this._numberHydrogen;
            }
            set
            {
                this._numberHydrogen = value;
            }
        }

        public int Nitrogen
        {
            get
            {
                return this._numberNitrogen;
            }
            set
            {
                this._numberNitrogen = value;
            }
        }

        public int Oxygen
        {
            get
            {
                return this._numberOxygen;
            }
            set
            {
                this._numberOxygen = value;
            }
        }

        public int Sulfur
        {
            get
            {
                return this._numberSulfur;
            }
            set
            {
                this._numberSulfur = value;
            }
        }

        public sbyte Symbol
        {
            get
            {
                return this._symbol;
            }
            set
            {
                this._symbol = value;
            }
        }

        /// <summary>
        /// Sets all five counts and Symbol as given; negative counts are accepted, and
        /// ChemicalFormula later leaves any such element out.
        /// </summary>
        public FormulaUnits(int carbon, int hydrogen, int nitrogen, int oxygen, int sulfur, sbyte symbol)
        {
            this._numberCarbon = carbon;
            this._numberHydrogen = hydrogen;
            this._numberNitrogen = nitrogen;
            this._numberOxygen = oxygen;
            this._numberSulfur = sulfur;
            this._symbol = symbol;
        }

        /// <summary>
        /// Gives an all-zero instance, a neutral starting point for Add: adding any formula to it
        /// yields that formula's counts.
        /// </summary>
        public FormulaUnits()
        {
            this._numberCarbon = 0;
            this._numberHydrogen = 0;
            this._numberNitrogen = 0;
            this._numberOxygen = 0;
            this._numberSulfur = 0;
            this._symbol = 0;
        }

        /// <summary>
        /// Adds each of other's five counts to this instance's counts and writes the sums back,
        /// changing only this object; other is not modified. A null other throws
        /// NullReferenceException at the first field read. Example: C2H4O plus H2O leaves this at
        /// C2H6O2.
        /// </summary>
        public void Add(FormulaUnits other)
        {
            this._numberCarbon = other._numberCarbon + this._numberCarbon;
            this._numberHydrogen = other._numberHydrogen + this._numberHydrogen;
            this._numberNitrogen = other._numberNitrogen + this._numberNitrogen;
            this._numberOxygen = other._numberOxygen + this._numberOxygen;
            this._numberSulfur = other._numberSulfur + this._numberSulfur;
        }

        /// <summary>
        /// Builds the formula by appending each element symbol whose count is above zero, followed
        /// by the count only when it exceeds 1. Example: carbon 6, hydrogen 12, oxygen 6 gives
        /// "C6H12O6", and carbon 1, hydrogen 4 gives "CH4". With every count at zero or below, the
        /// result is the empty string.
        /// </summary>
        public string ChemicalFormula()
        {
            string str = "";
            if (this._numberCarbon > 0)
            {
                str += "C";
                int numberCarbon = this._numberCarbon;
                // A count of exactly 1 writes the symbol alone, as in standard formula notation;
                // the same rule repeats for each element below.
                if (numberCarbon > 1)
                {
                    int numberC = numberCarbon;
                    str += numberC;
                }
            }
            if (this._numberHydrogen > 0)
            {
                str += "H";
                int numberOrder = this._numberHydrogen;
                if (numberOrder > 1)
                {
                    int numberH = numberOrder;
                    str += numberH;
                }
            }
            if (this._numberNitrogen > 0)
            {
                str += "N";
                int numberCount = this._numberNitrogen;
                if (numberCount > 1)
                {
                    int numberN = numberCount;
                    str += numberN;
                }
            }
            if (this._numberOxygen > 0)
            {
                str += "O";
                int numberExponent = this._numberOxygen;
                if (numberExponent > 1)
                {
                    int numberO = numberExponent;
                    str += numberO;
                }
            }
            if (this._numberSulfur > 0)
            {
                str += "S";
                int numberOrdering = this._numberSulfur;
                if (numberOrdering > 1)
                {
                    int numberS = numberOrdering;
                    str += numberS;
                }
            }
            return str;
        }

        /// <summary>
        /// Overwrites every count and Symbol at once, making the same assignments as the
        /// six-argument constructor, so an existing instance can be reset without creating a new
        /// one.
        /// </summary>
        public void SetValues(int carbon, int hydrogen, int nitrogen, int oxygen, int sulfur, sbyte symbol)
        {
            this._numberCarbon = carbon;
            this._numberHydrogen = hydrogen;
            this._numberNitrogen = nitrogen;
            this._numberOxygen = oxygen;
            this._numberSulfur = sulfur;
            this._symbol = symbol;
        }
    }
}
