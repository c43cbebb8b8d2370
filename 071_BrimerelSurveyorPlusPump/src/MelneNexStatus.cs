/*
 * Holds static fields for the latest pump run time, flow, eluent A–D shares, pressure and error
 * code. Every user in the process shares a single copy.
 */
namespace Brimerel.SurveyorPlus.Pump
{
    using Brimerel.SurveyorPlus.Pump.Properties;

    internal static class MelneNexStatus
    {
        public static double m_RunTime;
        public static double m_FlowMlPerMin;
        public static double m_EluentA;
        public static double m_EluentB;
        public static double m_EluentC;
        public static double m_EluentD;
        public static double m_Pressure;
        public static byte m_Error;
    }
}
