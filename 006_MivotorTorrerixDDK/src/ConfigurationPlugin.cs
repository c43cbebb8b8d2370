using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// The configuration dialog of a driver, found by the driver's DriverIDAttribute.
    /// </summary>
    public interface IConfigurationPlugin
    {
        /// <summary>
        /// The driver configuration XML the dialog edits.
        /// </summary>
        string Configuration { get; set; }

        /// <summary>
        /// A readable text of the configuration.
        /// </summary>
        string ConfigurationReport { get; }

        /// <summary>
        /// Shows the dialog; true when the user accepted the changes.
        /// </summary>
        bool ShowConfigurationDialog(IConfigDriverExchange configDriverExchange);
    }

    /// <summary>
    /// What the configuration host hands a configuration plug-in.
    /// </summary>
    public interface IConfigDriverExchange
    {
        IWin32Window ParentWindow { get; }

        /// <summary>
        /// true shows the entries that are hidden from users.
        /// </summary>
        bool DebugMode { get; }
    }

    /// <summary>
    /// Implemented by an IConfigDriverExchange that reaches the running driver: the text goes to
    /// the driver's IDriverSendReceive and its answer comes back.
    /// </summary>
    public interface IConfigSendReceive
    {
        void SendReceive(string send, out string receive);
    }

    /// <summary>
    /// Texts a configuration plug-in gives the host about its instrument.
    /// </summary>
    public interface IConfigurationDescriptors
    {
        string ConnectInfo { get; }

        string InstrumentInfo(InstrumentID instrumentId);
    }
}
