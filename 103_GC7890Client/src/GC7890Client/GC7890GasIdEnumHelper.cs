/*
 * Turns lists of GasID values into display names and integers. The static constructor builds the
 * name lookup once and records the enum's first and last underlying values. GetFriendlyNames and
 * GetValues return arrays parallel to the input list, or null for a null or empty list.
 * GetMinValue and GetMaxValue scan what GetValues returns.
 */
using System;
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Client
{
    public static class GC7890GasIdEnumHelper
    {
        /// <summary>
        /// Minimum value
        /// </summary>
        public static readonly int MinValue;
        /// <summary>
        /// Maximum value
        /// </summary>
        public static readonly int MaxValue;
        private static Dictionary<GasID, string> m_GasIDEnumMapping = new Dictionary<GasID, string>();

        static GC7890GasIdEnumHelper()
        {
            // Bounds follow Enum.GetValues order, which sorts by unsigned underlying value.
            Array values = Enum.GetValues(typeof(GasID));
            MinValue = Convert.ToInt32(values.GetValue(0));
            MaxValue = Convert.ToInt32(values.GetValue(values.Length - 1));

            m_GasIDEnumMapping.Add(GasID.Air, "Air");
            m_GasIDEnumMapping.Add(GasID.Ar, "Ar");
            m_GasIDEnumMapping.Add(GasID.ArMe, "ArMe");
            m_GasIDEnumMapping.Add(GasID.H2, "H2");
            m_GasIDEnumMapping.Add(GasID.He, "He");
            m_GasIDEnumMapping.Add(GasID.N2, "N2");
            m_GasIDEnumMapping.Add(GasID.O2, "O2");
            m_GasIDEnumMapping.Add(GasID.UNKNOWN, "Unknown");
        }

        /// <summary>
        /// Falls back to the enum's ToString, so an unmapped or undefined value still yields text
        /// rather than an exception.
        /// </summary>
        private static string GetFriendlyName(GasID key)
        {
            string str;
            if (m_GasIDEnumMapping.ContainsKey(key))
            {
                str = m_GasIDEnumMapping[key];
            }
            else
            {
                str = key.ToString();
            }
            return str;
        }
        /// <summary>
        /// To get the GasID friendly names.
        /// </summary>
        /// <param name="list">list of gases</param>
        public static string[] GetFriendlyNames(List<GasID> list)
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
                // Null rather than an empty array for a null or empty list; callers that index or
                // iterate the result must check for it.
                names = null;
            }
            return names;
        }
        /// <summary>
        /// To get the GasID Values.
        /// </summary>
        /// <param name="list">list of GasIDs</param>
        public static int[] GetValues(List<GasID> list)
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
        /// To get the GasID min value.
        /// </summary>
        /// <param name="list">list of GasIDs</param>
        public static int GetMinValue(List<GasID> list)
        {
            // Starting from int.MaxValue lets the first item set the result, so it ends as the
            // smallest: for values {4, 2, 7} it goes 4, then 2. A null or empty list makes
            // GetValues return null, and Array.ForEach then throws ArgumentNullException.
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
        /// To get the GasID max value.
        /// </summary>
        /// <param name="list">list of GasIDs</param>
        public static int GetMaxValue(List<GasID> list)
        {
            // Mirror of GetMinValue starting from int.MinValue; with the same {4, 2, 7} the result
            // is 7.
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
