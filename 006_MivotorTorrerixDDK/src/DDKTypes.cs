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
    /// The host's answer to IDDK.RequestPropertyValue: "instrument\device\property\value", in
    /// the form the request was sent.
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
        }

        public string Instrument { get; private set; }

        public string DeviceName { get; private set; }

        public string PropertyName { get; private set; }

        public string Value { get; private set; }
    }

    public delegate void RequestPropertyValueCallback(RequestPropertyValueArgs args);
}
