/*
 * Looks up a display name for each listed DeviceTypeID from the project's resource strings and
 * exposes the enum's first and last underlying values. The static constructor runs once before the
 * class is first used, filling the lookup and computing the bounds. GetFriendlyName only reads the
 * lookup; for an ID that has no entry, it formats a not-found resource message around the enum's
 * name rather than throwing.
 */
using System;
using System.Collections.Generic;
using GC7890Client.Properties;

namespace GC7890Client
{
    public static class GC7890DeviceTypeIDHelper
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
        /// Filled only in the static constructor. Keys are enum values, so a lookup needs no string
        /// parsing.
        /// </summary>
        private static Dictionary<Agilent.Analytical.WS7890.Client.DeviceTypeID, string> m_DeviceTypeIDMapping = new Dictionary<Agilent.Analytical.WS7890.Client.DeviceTypeID, string>();
        private static Dictionary<Agilent.Analytical.WS7890.Client.PneumaticConnectionEnum, string> m_PneumaticConnectionEnumMapping = new Dictionary<Agilent.Analytical.WS7890.Client.PneumaticConnectionEnum, string>();

        static GC7890DeviceTypeIDHelper()
        {
            // Enum.GetValues sorts by the unsigned magnitude of the underlying values, so the
            // first and last elements are the smallest and largest only when no value is negative.
            Array values = Enum.GetValues(typeof(Agilent.Analytical.WS7890.Client.DeviceTypeID));
            MinValue = Convert.ToInt32(values.GetValue(0));
            MaxValue = Convert.ToInt32(values.GetValue(values.Length - 1));

            // Add throws on a repeated key, and an exception here makes every later use of the
            // class fail with TypeInitializationException, so each enum value may appear only
            // once.
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.UNKNOWN, Resources.HID_UNKNOWN);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.OTHER, Resources.HID_OTHER);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.FID, Resources.HID_FID);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.FID_EPC, Resources.HID_FID_EPC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.FPD, Resources.HID_FPD);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.FPD_EPC, Resources.HID_FPD_EPC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.NPD, Resources.HID_NPD);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.NPD_EPC, Resources.HID_NPD_EPC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.TCD, Resources.HID_TCD);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.TCD_EPC, Resources.HID_TCD_EPC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.ECD, Resources.HID_ECD);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.ECD_EPC, Resources.HID_ECD_EPC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.COC, Resources.HID_COC);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.SS, Resources.HID_SS);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.SS_100, Resources.HID_SS_100);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.SS_150, Resources.HID_SS_150);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.PP, Resources.HID_PP);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.PTV, Resources.HID_PTV);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.VI, Resources.HID_VI);
            // PTV2 takes the HID_MMI resource, not a resource named after itself.
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.PTV2, Resources.HID_MMI);
            m_DeviceTypeIDMapping.Add(Agilent.Analytical.WS7890.Client.DeviceTypeID.PCM, Resources.HID_PCM);
        }

        /// <summary>
        /// To get the DeviceTypeID friendly name.
        /// </summary>
        /// <param name="deviceTypeID">device type</param>
        public static string GetFriendlyName(Agilent.Analytical.WS7890.Client.DeviceTypeID deviceTypeID)
        {
            string str;
            // Enum values not added above, such as undefined integers cast to DeviceTypeID, take
            // the else branch.
            if (m_DeviceTypeIDMapping.ContainsKey(deviceTypeID))
            {
                str = m_DeviceTypeIDMapping[deviceTypeID];
            }
            else
            {
                // ERR_NOT_FOUND is used as a format string: its {0} receives the enum's ToString
                // text, which is a digit string for an undefined value, e.g. "99". A placeholder
                // index above 0 in the resource would make string.Format throw FormatException.
                str = string.Format(Resources.ERR_NOT_FOUND, deviceTypeID.ToString());
            }
            return str;
        }
    }
}
