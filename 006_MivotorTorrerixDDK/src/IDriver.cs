namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// An instrument driver. The driver host creates it by its DriverIDAttribute, sets its
    /// Configuration and calls Init with the DDK the driver builds its symbols with.
    /// </summary>
    public interface IDriver
    {
        /// <summary>
        /// The driver configuration as XML text.
        /// </summary>
        string Configuration { get; set; }

        void Init(IDDK ddk);

        void Exit();

        void Connect();

        void Disconnect();
    }

    /// <summary>
    /// A driver that answers the text requests of its configuration plug-in.
    /// </summary>
    public interface IDriverSendReceive
    {
        void OnSendReceive(IDDK ddk, string inputString, out string outputString);
    }

    /// <summary>
    /// A driver that answers generic XML requests.
    /// </summary>
    public interface IDriverGenericXmlRequest
    {
        void OnGenericXmlRequest(IDDK ddk, string xmlRequest, out string xmlResponse);
    }

    /// <summary>
    /// The state of the driver inside the DDK. Ready and OK are one state: the DDK is set up and
    /// the driver may be initialized. The failure states lie below it, Initialized above it.
    /// </summary>
    public enum DriverStatus
    {
        Constructor = 0,
        NotReady,
        Failed,
        ExitFailed,
        GetConfigurationFailed,
        SetConfigurationFailed,
        OK,
        Ready = OK,
        Initialized
    }
}
