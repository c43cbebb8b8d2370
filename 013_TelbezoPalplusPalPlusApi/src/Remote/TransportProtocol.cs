namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Describes the transport layer protocols supported
    /// </summary>
    public enum TransportProtocol
    {
        /// <summary>
        /// Selects the HTTP bindings provided by the Windows Communication Foundation.
        /// </summary>
        Http,
        /// <summary>
        /// Selects the native .NET NetTcp binding provided by the Windows Communication Foundation.
        /// </summary>
        NetTcp
    }
}
