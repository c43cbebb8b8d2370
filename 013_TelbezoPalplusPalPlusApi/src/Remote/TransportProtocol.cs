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
        /// The web service over HTTP; another name of <see cref="Http"/>.
        /// </summary>
        WebService = Http,
        /// <summary>
        /// Selects the native .NET NetTcp binding provided by the Windows Communication Foundation.
        /// </summary>
        NetTcp
    }
}
