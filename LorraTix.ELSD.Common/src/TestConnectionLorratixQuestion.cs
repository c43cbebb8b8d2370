using System;

namespace LorraTix.ELSD.Common.SendReceive
{
    /// <summary>
    /// The configuration dialog's connection test: the driver connects to ComPort and fills in the rest.
    /// </summary>
    [Serializable]
    public class TestConnectionLorratixQuestion
    {
        public string ComPort { get; set; }

        public string Firmware { get; set; }

        public string SerialNumber { get; set; }

        public bool IsOk { get; set; }
    }
}
