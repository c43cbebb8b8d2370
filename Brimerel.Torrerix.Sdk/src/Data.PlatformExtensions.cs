using log4net;

namespace Brimerel.Torrerix.Sdk.Data.PlatformExtensions
{
    /// <summary>The SDK's log for the platform extensions (plug-in data of instrument methods): log4net's "Brimerel.Torrerix.Sdk" logger.</summary>
    public static class Logger
    {
        private static readonly ILog s_Log = LogManager.GetLogger("Brimerel.Torrerix.Sdk");

        public static void Error(string message)
        {
            s_Log.Error(message);
        }
    }
}
