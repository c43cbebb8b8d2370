using System.Collections.Generic;

namespace GC7890Client
{
    /// <summary>
    /// Instrument limits class.
    /// </summary>
    public class GC7890LimitsAndValues
    {
        /// <summary>
        /// SpeedType
        /// </summary>
        public enum SpeedType
        {
            /// <summary>
            /// Draw
            /// </summary>
            DRAW = 0,
            /// <summary>
            /// Dispense
            /// </summary>
            DISPENSE = 1,
            // the spelling the driver (040) uses
            Dispense = DISPENSE,
        }

        /// <summary>
        /// Keys are "type_subType"; each array is copied before it is handed out so callers cannot
        /// alter the shared table.
        /// </summary>
        private static Dictionary<string, double[]> m_Presets = new Dictionary<string, double[]>();
        private static Dictionary<SpeedType, double[]> m_InjectSpeedLookup = new Dictionary<SpeedType, double[]>();

        /// <summary>
        /// Syringe size unit
        /// </summary>
        public const string SyringeUnit = "µl";
        /// <summary>
        /// Injector speed units
        /// </summary>        
        public const string InjectorSpeedUnit = "µl/min";
        /// <summary>
        /// Maximum injector dispense speed for 100 µl syringe
        /// </summary>
        /// <remarks>
        /// The maximum speed is: 60 ml/min / 100 µl
        /// </remarks>
        public const double MaxDispenseSpeed_100ul = 60000;
        /// <summary>
        /// Maximum injector draw speed for 100 µl syringe
        /// </summary>
        /// <remarks>
        /// The maximum speed is: 6 ml/min / 100 µl
        /// </remarks>
        public const double MaxDrawSpeed_100ul = 6000;
        /// <summary>
        /// Minimum injector dispense speed
        /// </summary>
        /// <remarks>
        /// The minimum speed is: 0.1 µl/min
        /// </remarks>
        public const double MinDispenseSpeed = 0.1;
        /// <summary>
        /// Minimum injector draw speed
        /// </summary>
        /// <remarks>
        /// The minimum speed is: 0.3 µl/min
        /// </remarks>
        public const double MinDrawSpeed = 0.3;

        static GC7890LimitsAndValues()
        {
            m_Presets.Add("Syringe_G2913A", new double[] { 0.5, 1, 5, 10, 25, 50, 100 });
            m_Presets.Add("Syringe_G4513A", new double[] { 0.5, 1, 5, 10, 25, 50, 100, 250, 500 });
            m_Presets.Add("Syringe_G4567A", new double[] { 0.5, 1, 5, 10, 25, 50, 100, 250, 500 });
            m_Presets.Add("Syringe_default", new double[] { 0.5, 1, 5, 10, 25, 50, 100, 250, 500 });
            // Injector presets are negative values, unlike the syringe sizes.
            m_Presets.Add("Injector_dispense", new double[] { -200, -10 });
            m_Presets.Add("Injector_draw", new double[] { -10000, -200 });

            // Per-microlitre limits: draw becomes {0.6, 60} and dispense {0.2, 600};
            // GetInjectSpeedLimit scales both by syringe size.
            m_InjectSpeedLookup.Add(SpeedType.DRAW, new double[] { MinDrawSpeed * 2, MaxDrawSpeed_100ul / 100 });
            m_InjectSpeedLookup.Add(SpeedType.DISPENSE, new double[] { MinDispenseSpeed * 2, MaxDispenseSpeed_100ul / 100 });
        }
        /// <summary>
        /// To get the preset options.
        /// </summary>
        /// <param name="type">Preset type: syringe or injector </param>
        /// <param name="subType">Preset subtyper: Syringe: 2913A,4513,4567; Injector: dispense, draw</param>
        /// <returns>The presets</returns>
        public static double[] GetPresets(string type, string subType)
        {
            double[] result;
            // An unknown subType falls back to "type_default", so only "Syringe" has a fallback;
            // other types throw when the subType is not listed.
            string key = $"{type}_{subType}";
            if (m_Presets.ContainsKey(key))
            {
                double[] tmp = new double[m_Presets[key].Length];
                m_Presets[key].CopyTo(tmp, 0);
                result = tmp;
            }
            else
            {
                string defaultKey = $"{type}_default";
                if (m_Presets.ContainsKey(defaultKey))
                {
                    double[] tmp = new double[m_Presets[defaultKey].Length];
                    m_Presets[defaultKey].CopyTo(tmp, 0);
                    result = tmp;
                }
                else
                {
                    throw new System.Exception("No default key present");
                }
            }
            return result;
        }

        /// <summary>
        /// To get the injector speed limits.
        /// </summary>
        /// <param name="syringeSize">syringeSize</param>
        /// <param name="type">SpeedType</param>
        /// <returns>Array of limits</returns>
        public static double[] GetInjectSpeedLimit(double syringeSize, GC7890LimitsAndValues.SpeedType type)
        {
            // An undefined SpeedType value throws KeyNotFoundException here.
            double[] result = new double[m_InjectSpeedLookup[type].Length];
            m_InjectSpeedLookup[type].CopyTo(result, 0);
            // Set correct minimum/maximum limits corresponding the syringe size.
            result[0] *= syringeSize;
            // Example: a 10 µl syringe on DISPENSE gives {2, 6000} µl/min.
            result[1] *= syringeSize;
            return result;
        }
    }
}
