using System.Xml.Linq;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Instrumentation.Configuration;
using log4net;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// The shell's instrumentation settings from "Torrerix.exe.Instrumentation.xml" beside the program (as the
    /// admin console reads its own): the URI options.
    /// </summary>
    internal class InstrumentationConfiguration
    {
        private static readonly string s_FileName = "Torrerix.exe.Instrumentation.xml";
        private static readonly string s_RootElementName = "InstrumentationConfiguration";

        public UriInstrumentationOptions UriOptions { get; set; }

        /// <summary>
        /// Applies the settings; a missing or unreadable file leaves the options as they are (logged).
        /// </summary>
        public static void Apply(ILog log)
        {
            try
            {
                InstrumentationConfiguration config = ConfigurationHelper.ReadRootElement<InstrumentationConfiguration>(s_FileName, s_RootElementName,
                    (XElement root) => new InstrumentationConfiguration { UriOptions = UriInstrumentationOptions.ReadUriOptions(root) });
                if (config != null)
                {
                    UriHelper.UriInstrumentationOptions = config.UriOptions;
                }
            }
            catch (System.Exception e)
            {
                log.Warn("Instrumentation configuration not applied", e);
            }
        }
    }
}
