/*
 * Holds the mass, m/z, intensity, retention time, area, height and charge values that peak types
 * share; Feature derives from it and adds its own fields. Every member is a plain field-backed
 * property, with no validation and no derived value.
 */
namespace AlgorithmsLayer
{
    /// <summary>
    /// Marked [Serializable], so a serialized Feature carries these fields too; with no
    /// constructor, every field starts at 0.
    /// </summary>
    [global::System.Serializable]
    public class PeakBase
    {
        private double _abundance;

        /// <summary>
        /// _avgMass, _monoMass and _theoreticalMass are independent values, and _deltaMass is
        /// stored rather than computed from them, so setting a mass leaves DeltaMass as it was.
        /// </summary>
        private double _avgMass;

        private double _deltaMass;

        private double _monoMass;

        private double _theoreticalMass;

        private double _mz;

        /// <summary>
        /// _intensity, _peakArea, _peakHeight and _abundance are separate stores; none is derived
        /// from another.
        /// </summary>
        private double _intensity;

        /// <summary>
        /// RetentionTime here is a double, while PeptideInformation keeps its retention time as a
        /// float, so copying this value there narrows it to float precision.
        /// </summary>
        private double _retentionTime;

        private double _peakArea;

        private double _peakHeight;

        /// <summary>
        /// _chargeState is a plain int with no sign or zero check, and Mz is not derived from a
        /// mass and charge.
        /// </summary>
        private int _chargeState;

        /// <summary>
        /// _peakCheck is an int whose values this class never interprets.
        /// </summary>
        private int _peakCheck;

        public double Abundance
        {
            get
            {
                return this._abundance;
            }
            set
            {
                this._abundance = value;
            }
        }

        public double AvgMass
        {
            get
            {
                return this._avgMass;
            }
            set
            {
                this._avgMass = value;
            }
        }

        public double DeltaMass
        {
            get
            {
                return this._deltaMass;
            }
            set
            {
                this._deltaMass = value;
            }
        }

        public double MonoMass
        {
            get
            {
                return this._monoMass;
            }
            set
            {
                this._monoMass = value;
            }
        }

        public double TheoreticalMass
        {
            get
            {
                return this._theoreticalMass;
            }
            set
            {
                this._theoreticalMass = value;
            }
        }

        public double Mz
        {
            get
            {
                return this._mz;
            }
            set
            {
                this._mz = value;
            }
        }

        public double Intensity
        {
            get
            {
                return this._intensity;
            }
            set
            {
                this._intensity = value;
            }
        }

        public double RetentionTime
        {
            get
            {
                return this._retentionTime;
            }
            set
            {
                this._retentionTime = value;
            }
        }

        public double PeakArea
        {
            get
            {
                return this._peakArea;
            }
            set
            {
                this._peakArea = value;
            }
        }

        public double PeakHeight
        {
            get
            {
                return this._peakHeight;
            }
            set
            {
                this._peakHeight = value;
            }
        }

        public int ChargeState
        {
            get
            {
                return this._chargeState;
            }
            set
            {
                this._chargeState = value;
            }
        }

        public int PeakCheck
        {
            get
            {
                return this._peakCheck;
            }
            set
            {
                this._peakCheck = value;
            }
        }
    }
}
