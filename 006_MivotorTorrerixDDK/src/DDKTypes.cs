using System;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// The values of the Connected property of a driver.
    /// </summary>
    public enum VBConnectionStatesCM
    {
        VB_Disconnected = 0,
        VB_Connect = 1
    }

    /// <summary>
    /// How a fraction collection device is created.
    /// </summary>
    public class FractionCollectionSetting
    {
        public string Name { get; set; }

        public string HelpText { get; set; }

        public bool UserInternalTubePosition { get; set; }

        public int MaximumNumberOfDetectionChannels { get; set; }

        public bool SupportFlush { get; set; }

        public bool SuppressTubeChangeOnFracEnd { get; set; }

        public bool UseCustomizedSecureDelayTime { get; set; }
    }

    /// <summary>
    /// What the host files with a tune report.
    /// </summary>
    public class TuneReportMetaData
    {
        public string ReportBaseName { get; set; }

        public DateTime Started { get; set; }

        public DateTime Ended { get; set; }

        public string UserName { get; set; }

        public bool IsSuccessfull { get; set; }
    }

    /// <summary>
    /// The host's answer to IDDK.RequestPropertyValue: "instrument\device\property\value\unit", in
    /// the form the request was sent (the unit after the last backslash).
    /// </summary>
    public class RequestPropertyValueArgs : EventArgs
    {
        public RequestPropertyValueArgs(string response)
        {
            string[] parts = (response ?? string.Empty).Split(new char[] { '\\' }, 4);
            Instrument = parts[0];
            DeviceName = parts.Length > 1 ? parts[1] : string.Empty;
            PropertyName = parts.Length > 2 ? parts[2] : string.Empty;
            Value = parts.Length > 3 ? parts[3] : string.Empty;
            Found = parts.Length > 3;
            int unit = Value.LastIndexOf('\\');
            if (unit >= 0)
            {
                Unit = Value.Substring(unit + 1);
                Value = Value.Substring(0, unit);
            }
        }

        /// <summary>
        /// False when the host's answer names no value: the property was not found.
        /// </summary>
        public bool Found { get; private set; }

        /// <summary>
        /// The unit of the value; empty when the host's answer carries none.
        /// </summary>
        public string Unit { get; private set; } = string.Empty;

        public string Instrument { get; private set; }

        public string DeviceName { get; private set; }

        public string PropertyName { get; private set; }

        public string Value { get; private set; }
    }

    public delegate void RequestPropertyValueCallback(RequestPropertyValueArgs args);
}
