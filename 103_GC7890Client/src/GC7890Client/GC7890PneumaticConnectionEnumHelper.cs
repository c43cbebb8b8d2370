/*
 * Supplies display names and integer values for lists of pneumatic connection points, with the
 * enum's first and last underlying values. The static constructor fills a name table once.
 * GetFriendlyNames passes each list element, together with a ConnectionType, to GetFriendlyName,
 * which replaces NONE's entry with a word that depends on whether the connection is an inlet.
 * GetValues casts elements to int, and GetMinValue and GetMaxValue scan its result.
 */
using System;
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Client
{
    public static class GC7890PneumaticConnectionEnumHelper
    {
        /// <summary>
        /// Minimum value
        /// </summary>
        public static readonly int MinValue;
        /// <summary>
        /// Maximum value
        /// </summary>
        public static readonly int MaxValue;
        /// <summary>
        /// Filled only by the static constructor. Display texts differ from member names in many
        /// places, so code that needs these names must read this table rather than ToString.
        /// </summary>
        private static Dictionary<PneumaticConnectionEnum, string> m_PneumaticConnectionEnumMapping = new Dictionary<PneumaticConnectionEnum, string>();

        static GC7890PneumaticConnectionEnumHelper()
        {
            // Bounds come from Enum.GetValues order, which sorts by unsigned underlying value; a
            // negative member would land last and skew MaxValue.
            Array values = Enum.GetValues(typeof(PneumaticConnectionEnum));
            MinValue = Convert.ToInt32(values.GetValue(0));
            MaxValue = Convert.ToInt32(values.GetValue(values.Length - 1));

            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.UNKNOWN, "Unknown");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.FRONT_INLET, "Front_Inlet");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.BACK_INLET, "Back_Inlet");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.FRONT_DETECTOR, "Front_Detector");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.BACK_DETECTOR, "Back_Detector");
            // THIRD_DETECTOR shows as "Aux1_Detector", each PCM channel B as an Aux_PCM name,
            // END_TO_END members as Union names, and VACUUM as "MSD".
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.THIRD_DETECTOR, "Aux1_Detector");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_A_CHANNEL_A, "PCM_A");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_A_CHANNEL_B, "Aux_PCM_A");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_B_CHANNEL_A, "PCM_B");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_B_CHANNEL_B, "Aux_PCM_B");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_C_CHANNEL_A, "PCM_C");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.PCM_C_CHANNEL_B, "Aux_PCM_C");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_1, "Aux_1");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_2, "Aux_2");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_3, "Aux_3");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_4, "Aux_4");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_5, "Aux_5");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_6, "Aux_6");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_7, "Aux_7");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_8, "Aux_8");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AUX_PRESSURE_9, "Aux_9");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.END_TO_END_1, "Union_1");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.END_TO_END_2, "Union_2");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.END_TO_END_3, "Union_3");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.END_TO_END_4, "Union_4");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.VACUUM, "MSD");
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.AED, "AED");
            // NONE is added so that it passes the ContainsKey check in GetFriendlyName, which then
            // swaps in a type-dependent word instead of this stored text.
            m_PneumaticConnectionEnumMapping.Add(PneumaticConnectionEnum.NONE, string.Empty);
        }
        private static string GetFriendlyName(PneumaticConnectionEnum key, ConnectionType type)
        {
            string str;
            if (m_PneumaticConnectionEnumMapping.ContainsKey(key))
            {
                // NONE reads "Unspecified" for INLET and "Other" for OUTLET or any other
                // ConnectionType value; every other key ignores type.
                if (key == PneumaticConnectionEnum.NONE)
                {
                    str = type == ConnectionType.INLET ? "Unspecified" : "Other";
                }
                else
                {
                    str = m_PneumaticConnectionEnumMapping[key];
                }
            }
            else
            {
                // Values with no entry, including undefined integers cast to the enum, show their
                // ToString text.
                str = key.ToString();
            }
            return str;
        }
        /// <summary>
        /// To get the PneumaticConnectionEnum friendly names.
        /// </summary>
        /// <param name="list">list of connections</param>
        /// <param name="type">ConnectionType</param>
        public static string[] GetFriendlyNames(List<PneumaticConnectionEnum> list, ConnectionType type)
        {
            string[] names;
            // The same type applies to every element, so a list mixing inlets and outlets needs
            // separate calls to get both words for NONE.
            if (list != null && list.Count >= 1)
            {
                names = new string[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    names[i] = GetFriendlyName(list[i], type);
                }
            }
            else
            {
                // Null, not an empty array, for a null or empty list.
                names = null;
            }
            return names;
        }
        /// <summary>
        /// To get the PneumaticConnectionEnum Values.
        /// </summary>
        /// <param name="list">list of PneumaticConnectionEnum</param>
        public static int[] GetValues(List<PneumaticConnectionEnum> list)
        {
            int[] values;
            if (list != null && list.Count >= 1)
            {
                values = new int[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    // Plain cast to the underlying integer in list order, so the array lines up
                    // index by index with GetFriendlyNames for the same list.
                    values[i] = (int)list[i];
                }
            }
            else
            {
                values = null;
            }
            return values;
        }
        /// <summary>
        /// To get the PneumaticConnectionEnum From Value.
        /// </summary>
        /// <param name="list">list of PneumaticConnectionEnum</param>
        public static int GetMinValue(List<PneumaticConnectionEnum> list)
        {
            // Lowest value in the list, starting from int.MaxValue: {22, 3, 9} gives 3. A null or
            // empty list makes Array.ForEach receive null and throw ArgumentNullException.
            int result = int.MaxValue;
            int[] values = GetValues(list);
            Array.ForEach(values, item =>
            {
                if (item < result)
                {
                    result = item;
                }
            });
            return result;
        }
        /// <summary>
        /// To get the PneumaticConnectionEnum To Value.
        /// </summary>
        /// <param name="list">list of PneumaticConnectionEnum</param>
        public static int GetMaxValue(List<PneumaticConnectionEnum> list)
        {
            // Highest value, starting from int.MinValue: {22, 3, 9} gives 22. A null or empty list
            // fails the same way.
            int result = int.MinValue;
            int[] values = GetValues(list);
            Array.ForEach(values, item =>
            {
                if (item > result)
                {
                    result = item;
                }
            });
            return result;
        }

        /// <summary>
        /// ConnectionType
        /// </summary>
        public enum ConnectionType
        {
            /// <summary>
            /// Inlet
            /// </summary>
            INLET = 0,
            /// <summary>
            /// Outlet
            /// </summary>
            OUTLET =1,
            // the spelling the driver (040) uses
            Inlet = INLET,
            /// <summary>
            /// Both spellings share a value, so Enum.Parse accepts either. However, ToString on
            /// value 0 or 1 may print either name, so comparing ToString output against one
            /// spelling is not dependable.
            /// </summary>
            Outlet = OUTLET,
        }
    }
}
