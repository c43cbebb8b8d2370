/*
 * Assembles an instrument method from oven, inlet, detector, aux and event parts and keeps it
 * consistent with a HermesConfig. AdjustToConfig swaps in a default part wherever a position's
 * part class does not fit the configured type. MatchesConfig applies the same test but only
 * reports it as flags, without changing anything. The whole object graph is written and read as
 * one BinaryFormatter blob. GetMethodChanges walks two methods by reflection into path-to-text
 * tables and lists their differences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>
    /// The instrument method of a Hermes GC: oven, one part per inlet and detector position,
    /// auxiliary modules and run-time events. Stored as a binary blob.
    /// </summary>
    [Serializable]
    public class HermesMethod
    {
        /// <summary>
        /// Builds against a default configuration, so positions get whatever parts the default
        /// inlet and detector types select.
        /// </summary>
        public HermesMethod()
            : this(new HermesConfig())
        {
        }

        /// <summary>A default method for the configuration: each position gets the part of its inlet or detector type.</summary>
        public HermesMethod(HermesConfig config)
        {
            Oven = new OvenMethod();
            Inlet = new InletMethod[HermesConfig.NumInlets];
            Detector = new DetectorMethod[HermesConfig.NumDetectors];
            // Aux must exist before AdjustToConfig runs, because that call copies the
            // configuration's module flags into it.
            Aux = new AuxMethod();
            Events = new EventsMethod();
            // With these defaults DataAcqTime follows the oven program, which is one minute for a
            // new OvenMethod.
            UseOvenRunTime = true;
            CustomDataAcqTime = TimeSpan.FromMinutes(10);
            AdjustToConfig(config);
        }

        public OvenMethod Oven { get; set; }
        public InletMethod[] Inlet { get; set; }
        public DetectorMethod[] Detector { get; set; }
        public AuxMethod Aux { get; set; }
        public EventsMethod Events { get; set; }

        /// <summary>True: data are acquired for the oven's run time; false: for <see cref="CustomDataAcqTime"/>.</summary>
        public bool UseOvenRunTime { get; set; }
        public TimeSpan CustomDataAcqTime { get; set; }

        public TimeSpan DataAcqTime
        {
            // E.g. UseOvenRunTime false and CustomDataAcqTime of 10 min give 10 min, whatever the
            // oven program.
            get { return UseOvenRunTime ? Oven.RunTime : CustomDataAcqTime; }
        }

        public static double ToUserPressure(Pressure pressure, PressureUnits units)
        {
            switch (units)
            {
                case PressureUnits.BAR:
                    return pressure.Bar;
                case PressureUnits.PSI:
                    return pressure.PSI;
                // KPA and any other unit fall through to kilopascals, matching FromUserPressure,
                // so a value survives a round trip.
                default:
                    return pressure.KPA;
            }
        }

        public static Pressure FromUserPressure(double value, PressureUnits units)
        {
            switch (units)
            {
                case PressureUnits.BAR:
                    return Pressure.FromBar(value);
                case PressureUnits.PSI:
                    return Pressure.FromPSI(value);
                default:
                    return Pressure.FromKPA(value);
            }
        }

        public byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                // Serializes the whole graph, including Events and the parts' lists; every type
                // reached must be Serializable, or BinaryFormatter throws.
                new BinaryFormatter().Serialize(stream, this);
                return stream.ToArray();
            }
        }

        /// <summary>The method of a blob; null for no blob or one that is no method.</summary>
        public static HermesMethod Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            try
            {
                using (var stream = new MemoryStream(data))
                {
                    // A blob holding another type gives null through the as cast.
                    return new BinaryFormatter().Deserialize(stream) as HermesMethod;
                }
            }
            catch (Exception e) when (e is System.Runtime.Serialization.SerializationException || e is InvalidCastException || e is ArgumentException)
            {
                // Only these three exception kinds become null; any other failure still propagates
                // to the caller.
                return null;
            }
        }

        /// <summary>Checks the rules of the whole method.</summary>
        public ValidateError Validate()
        {
            // Checks run in order and only the first failure is returned, so a program that is too
            // long hides a missing acquisition time.
            if (Oven.RunTime > DeviceInfo.Oven.AcquisitionTime_Max)
            {
                return ValidateError.RunTimeTooLong;
            }
            // Null detector entries are skipped. Empty positions hold a DetectorMethod with
            // AcquireData false from NewDetector, so they never trigger this error.
            if (Array.Exists(Detector, d => d != null && d.AcquireData) && DataAcqTime <= TimeSpan.Zero)
            {
                return ValidateError.NoDataAcquisitionTime;
            }
            return ValidateError.None;
        }

        public static string GetValidateMessage(ValidateError error)
        {
            switch (error)
            {
                case ValidateError.RunTimeTooLong:
                    return string.Format(CultureInfo.CurrentCulture, "The oven program is longer than {0} min.", DeviceInfo.Oven.AcquisitionTime_Max.TotalMinutes);
                case ValidateError.NoDataAcquisitionTime:
                    return "A detector acquires data, but the data acquisition time is zero.";
                default:
                    return string.Empty;
            }
        }

        /// <summary>True when every inlet and detector part is of the configured type and the aux modules agree.</summary>
        public bool MatchesConfig(HermesConfig config, out ConfigMismatch mismatch)
        {
            // Flags accumulate with |=, so a method whose inlets and aux modules both differ
            // reports both, not just the first.
            mismatch = ConfigMismatch.None;
            // Runs to the longer of the two lengths, so an extra or a missing position also counts
            // as an inlet mismatch.
            for (int i = 0; i < Inlet.Length || i < config.Inlet.Length; i++)
            {
                if (i >= Inlet.Length || i >= config.Inlet.Length || !IsInletOf(Inlet[i], config.Inlet[i].InletType))
                {
                    mismatch |= ConfigMismatch.Inlet;
                }
            }
            for (int i = 0; i < Detector.Length || i < config.Detector.Length; i++)
            {
                if (i >= Detector.Length || i >= config.Detector.Length || !IsDetectorOf(Detector[i], config.Detector[i].DetectorType))
                {
                    mismatch |= ConfigMismatch.Detector;
                }
            }
            // Compares the same four flags that AdjustToConfig copies, so right after
            // AdjustToConfig with the same configuration this test passes.
            if (Aux.HasAuxControlHeater != config.HasAuxControlHeater || Aux.HasValveOvenHeater != config.HasValveOvenHeater
                || Aux.HasAuxCarrier1 != config.HasAuxCarrierModule1 || Aux.HasAuxCarrier2 != config.HasAuxCarrierModule2)
            {
                mismatch |= ConfigMismatch.AuxModules;
            }
            return mismatch == ConfigMismatch.None;
        }

        /// <summary>Replaces each part that does not fit the configuration by the default part of the configured type.</summary>
        public void AdjustToConfig(HermesConfig config)
        {
            // The arrays are rebuilt at the configuration's lengths. A part whose class fits its
            // position is kept with all its settings, and any other is replaced by a fresh
            // default, e.g. an SSLMethod at a position now configured as PTV becomes a new
            // PTVMethod.
            var inlets = new InletMethod[config.Inlet.Length];
            for (int i = 0; i < inlets.Length; i++)
            {
                // A null array, or one shorter than the configuration, reads as no part, which
                // then gets a default.
                InletMethod current = Inlet != null && i < Inlet.Length ? Inlet[i] : null;
                inlets[i] = IsInletOf(current, config.Inlet[i].InletType) ? current : NewInlet(config.Inlet[i].InletType);
            }
            Inlet = inlets;

            var detectors = new DetectorMethod[config.Detector.Length];
            for (int i = 0; i < detectors.Length; i++)
            {
                DetectorMethod current = Detector != null && i < Detector.Length ? Detector[i] : null;
                detectors[i] = IsDetectorOf(current, config.Detector[i].DetectorType) ? current : NewDetector(config.Detector[i].DetectorType);
            }
            Detector = detectors;

            // Only the flags mirror the configuration; the zone and carrier arrays of Aux keep
            // their sizes and settings.
            Aux.HasAuxControlHeater = config.HasAuxControlHeater;
            Aux.HasValveOvenHeater = config.HasValveOvenHeater;
            Aux.HasAuxCarrier1 = config.HasAuxCarrierModule1;
            Aux.HasAuxCarrier2 = config.HasAuxCarrierModule2;
        }

        /// <summary>The settings that differ from another method ("path: old -> new"); all of them when there is none.</summary>
        public List<string> GetMethodChanges(HermesMethod other)
        {
            // Both sides are flattened under the same root name so that their paths line up;
            // SortedDictionary orders the output by path.
            var mine = new SortedDictionary<string, string>();
            Flatten("Method", this, mine);
            var theirs = new SortedDictionary<string, string>();
            if (other != null)
            {
                Flatten("Method", other, theirs);
            }
            var changes = new List<string>();
            foreach (var pair in mine)
            {
                string old;
                // A missing key leaves old null, which prints as empty. With no other method,
                // every line reads like "Method.UseOvenRunTime:  -> True".
                if (!theirs.TryGetValue(pair.Key, out old) || old != pair.Value)
                {
                    changes.Add(string.Format("{0}: {1} -> {2}", pair.Key, old, pair.Value));
                }
            }
            // Paths that only the other method has, such as a list entry that is no longer here,
            // come after the rest with an empty new value.
            foreach (var key in theirs.Keys)
            {
                if (!mine.ContainsKey(key))
                {
                    changes.Add(string.Format("{0}: {1} -> ", key, theirs[key]));
                }
            }
            return changes;
        }

        private static void Flatten(string path, object value, IDictionary<string, string> into)
        {
            // Leaves are null, text, primitives, enums, TimeSpan and any type from the namespace
            // of Temperature; everything else is walked further.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is TimeSpan
                || value.GetType().Namespace == typeof(Temperature).Namespace)
            {
                // Value types from that namespace get Describe's suffix after their text, so the
                // entry carries the stored number as well as the printed form.
                into[path] = value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture) + (value is ValueType && !value.GetType().IsPrimitive && !value.GetType().IsEnum && !(value is TimeSpan) ? Describe(value) : "");
                return;
            }
            // Arrays and lists record a Count entry and one path per index, e.g.
            // Method.Inlet[0].Temperature. A changed length therefore shows as a Count change plus
            // added or removed paths.
            var list = value as IList;
            if (list != null)
            {
                into[path + ".Count"] = list.Count.ToString(CultureInfo.InvariantCulture);
                for (int i = 0; i < list.Count; i++)
                {
                    Flatten(path + "[" + i + "]", list[i], into);
                }
                return;
            }
            into[path + ".Type"] = value.GetType().Name;
            // The Type entry written above makes a swapped part class show as a change. Only
            // public, read-write, non-indexed properties are walked, so computed ones such as
            // DataAcqTime or RunTime are left out.
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    Flatten(path + "." + property.Name, property.GetValue(value, null), into);
                }
            }
        }

        /// <summary>
        /// Returns "=" and the value of the first public property with a setter, or an empty string
        /// when there is none.
        /// </summary>
        private static string Describe(object quantity)
        {
            // the stored number of a physical quantity, at full precision
            foreach (PropertyInfo property in quantity.GetType().GetProperties())
            {
                if (property.CanWrite)
                {
                    return "=" + Convert.ToString(property.GetValue(quantity, null), CultureInfo.InvariantCulture);
                }
            }
            return string.Empty;
        }

        private static bool IsInletOf(InletMethod inlet, InletType type)
        {
            if (inlet == null)
            {
                return false;
            }
            switch (type)
            {
                case InletType.SSL:
                    // Uses is, so a subclass of SSLMethod or PTVMethod also fits.
                    return inlet is SSLMethod;
                case InletType.PTV:
                    return inlet is PTVMethod;
                default:
                    // Any other type requires exactly the base InletMethod, so an SSLMethod left
                    // at such a position does not fit.
                    return inlet.GetType() == typeof(InletMethod);
            }
        }

        private static InletMethod NewInlet(InletType type)
        {
            switch (type)
            {
                case InletType.SSL:
                    return new SSLMethod();
                case InletType.PTV:
                    return new PTVMethod();
                default:
                    return new InletMethod();
            }
        }

        private static bool IsDetectorOf(DetectorMethod detector, DetectorType type)
        {
            // Builds a throwaway default only to compare exact classes, so a subclass of a
            // detector part does not fit.
            return detector != null && detector.GetType() == NewDetector(type).GetType();
        }

        private static DetectorMethod NewDetector(DetectorType type)
        {
            switch (type)
            {
                case DetectorType.FID:
                    return new FIDMethod();
                case DetectorType.TCD:
                    return new TCDMethod();
                case DetectorType.ECD:
                    return new ECDMethod();
                case DetectorType.NPD:
                    return new NPDMethod();
                case DetectorType.FPD:
                    return new FPDMethod();
                default:
                    // Empty or unknown positions get a base part with acquisition and heating off.
                    return new DetectorMethod { AcquireData = false, TemperatureEnable = false };
            }
        }
    }
}
