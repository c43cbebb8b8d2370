/*
 * Loads instrumentation settings from an XML file and applies its URI options to UriHelper. Read
 * passes the file name and root element name to ConfigurationHelper, together with a callback that
 * builds the object from the root element. Apply calls Read and replaces
 * UriHelper.UriInstrumentationOptions only when an object comes back.
 */
using Mivotor.Common.Utilities;
using System.Xml.Linq;
using Brimerel.Torrerix.Instrumentation.Configuration;

namespace Mivotor.AdminConsole
{
    class InstrumentationConfiguration
    {
        #region Static Methods

        static readonly string s_FileName = "AdminConsole.exe.Instrumentation.xml";
        static readonly string s_RootElementName = "InstrumentationConfiguration";

        /// <summary>
        /// Applies only configurations that can be applied after the portal has been initialized.
        /// </summary>
        public static void Apply()
        {
            // Any exception thrown while reading or applying is swallowed, so the console keeps
            // running with its previous options.
            try
            {
                // UriOptions
                InstrumentationConfiguration config = Read();
                // A null result leaves the existing UriHelper options untouched.
                if (config != null)
                    UriHelper.UriInstrumentationOptions = config.UriOptions;
            }
            catch { }
        }

        static InstrumentationConfiguration Read()
        {
            return ConfigurationHelper.ReadRootElement<InstrumentationConfiguration>(s_FileName, s_RootElementName, (XElement root) =>
            {
                // Only the URI options are taken from the root element, and the object holds no
                // other settings.
                return new InstrumentationConfiguration()
                {
                    UriOptions = UriInstrumentationOptions.ReadUriOptions(root),
                };
            });
        }

        #endregion

        #region Class Properties

        #region UriOptions

        public UriInstrumentationOptions UriOptions { get; set; }

        #endregion

        #endregion
    }
}
