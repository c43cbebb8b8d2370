/*
 * Gives display names and integer values for lists of pressure control modes, together with the
 * enum's first and last underlying values. A dictionary filled once in the static constructor
 * supplies names for the four listed modes; any other value shows its enum ToString text. The list
 * methods return arrays in the input's order, or null when the list is null or empty. The min and
 * max methods reduce the integers from GetValues.
 */
using System;
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Client
{
    public static class GC7890ModeEnumHelper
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
        /// Holds exactly four entries after the static constructor runs. Add throws on a repeated
        /// key, which would make the class unusable through TypeInitializationException.
        /// </summary>
        private static Dictionary<PressureControlModeID, string> m_ModeEnumMapping = new Dictionary<PressureControlModeID, string>();

        static GC7890ModeEnumHelper()
        {
            Array values = Enum.GetValues(typeof(PressureControlModeID));
            MinValue = Convert.ToInt32(values.GetValue(0));
            MaxValue = Convert.ToInt32(values.GetValue(values.Length - 1));

            m_ModeEnumMapping.Add(PressureControlModeID.UNKNOWN, "Unknown");
            // Display texts drop the underscores of the member names, e.g. FORWARD_FLOW shows as
            // "ForwardFlow", so ToString output differs from these names.
            m_ModeEnumMapping.Add(PressureControlModeID.FORWARD_FLOW, "ForwardFlow");
            m_ModeEnumMapping.Add(PressureControlModeID.FORWARD_PRESSURE, "ForwardPressure");
            m_ModeEnumMapping.Add(PressureControlModeID.BACK_PRESSURE, "BackPressure");
        }

        private static string GetFriendlyName(PressureControlModeID key)
        {
            string str;
            if (m_ModeEnumMapping.ContainsKey(key))
            {
                str = m_ModeEnumMapping[key];
            }
            else
            {
                // Fallback for a value without an entry, such as an undefined integer cast to the
                // enum, which prints as its digits.
                str = key.ToString();
            }
            return str;
        }
        /// <summary>
        /// To get the PressureControlModeID friendly names.
        /// </summary>
        /// <param name="list">list of modes</param>
        public static string[] GetFriendlyNames(List<PressureControlModeID> list)
        {
            string[] names;
            if (list != null && list.Count >= 1)
            {
                names = new string[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    names[i] = GetFriendlyName(list[i]);
                }
            }
            else
            {
                // An empty list yields null, not an empty array.
                names = null;
            }
            return names;
        }
        /// <summary>
        /// To get the PressureControlModeID Values.
        /// </summary>
        /// <param name="list">list of PressureControlModeIDs</param>
        public static int[] GetValues(List<PressureControlModeID> list)
        {
            int[] values;
            if (list != null && list.Count >= 1)
            {
                values = new int[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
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
        /// To get the PressureControlModeID min value.
        /// </summary>
        /// <param name="list">list of PressureControlModeIDs</param>
        public static int GetMinValue(List<PressureControlModeID> list)
        {
            int result = int.MaxValue;
            int[] values = GetValues(list);
            // Starting at int.MaxValue lets the first item set the result; values {3, 1, 2} leave
            // 1. A null or empty list reaches Array.ForEach as null and throws
            // ArgumentNullException.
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
        /// To get the PressureControlModeID max value.
        /// </summary>
        /// <param name="list">list of PressureControlModeIDs</param>
        public static int GetMaxValue(List<PressureControlModeID> list)
        {
            // Starts at int.MinValue for the opposite scan; {3, 1, 2} leaves 3.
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
    }
}
