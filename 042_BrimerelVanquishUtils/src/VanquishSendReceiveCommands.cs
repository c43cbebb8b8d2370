namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Contains a few static public commands for device handling.
    /// </summary>
    public class VanquishSendReceiveCommands
    {
        /// <summary>
        /// returns a list of all existing com ports
        /// </summary>
        public const string GetCOMPorts = "GetCOMPorts";

        /// <summary>
        /// returns the .Net com port string complete with location information
        /// example: 'ID\PNP0501\5&122EC118&0&COM3 (COM3)'
        /// </summary>
        public const string COMPortList = "COMPortList";

        /// <summary>
        /// checks if the the entered com port string is a valid com port string.
        /// </summary>
        /// <remarks>
        /// example: 'ID\PNP0501\5&122EC118&0&COM3 (COM3)'
        /// </remarks>
        public const string ValidCOMPort = "ValidComPort";

        /// <summary>
        /// general error message response
        /// </summary>
        public const string Error = "Error";

        /// <summary>
        /// general result message response
        /// </summary>
        public const string Result = "Result";
    }
}
