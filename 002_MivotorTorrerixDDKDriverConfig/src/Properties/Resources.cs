/*
 * Exposes the program's localized text as static string properties, each reading one key from a
 * single embedded resource set. All reads go through one ResourceManager, which the
 * ResourceManager property creates on first use and keeps in a static field. Every property also
 * passes the one shared Culture value to GetString. Setting Culture before reading text therefore
 * changes the language of all later reads anywhere in the program. Leaving Culture null makes
 * lookups follow the current thread's UI culture. No text is stored in this class, so each
 * property read repeats the lookup.
 */
namespace Mivotor.Torrerix.DDK.DriverConfig.Properties
{
    /// <summary>
    /// DebuggerNonUserCode lets the debugger step over these members when only user code is being
    /// debugged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        /// <summary>
        /// Null until ResourceManager is first read; after that it holds the one instance that all
        /// properties share.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null by default, which GetString treats as the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Every member is static, so reading text needs no instance; the attribute stops code
        /// analysis from flagging this constructor as uncalled.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// Hidden from basic editor completion lists, but still usable for direct lookups of keys
        /// that have no property here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The first read builds the manager, and later reads return the stored one.
                if ((resourceMan == null))
                {
                    // The base name must equal the full name of the embedded resource in this
                    // assembly; if none matches, the first GetString call throws
                    // MissingManifestResourceException instead of returning text.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Chromeleon.DDK.DriverConfig.Properties.Resources", typeof(Resources).Assembly);
                    // The manager is built in a local first, so the field is only ever assigned a
                    // fully constructed manager.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        /// Shared by all properties. For example, setting it to the "de-DE" culture makes each
        /// lookup try de-DE, then de, then the neutral resources, and return the first match.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Each accessor looks up, at call time, the key spelled exactly like its name. If that key
        /// is missing from every culture in the fallback chain, the result is null rather than an
        /// exception, so callers that format or show it must handle null.
        /// </summary>
        internal static string ConfigurationProblemCaption
        {
            get
            {
                return ResourceManager.GetString("ConfigurationProblemCaption", resourceCulture);
            }
        }
        /// <summary>
        /// Renaming a property leaves its key string unchanged; renaming a key in the resources
        /// needs the matching literal changed too, or the lookup returns null.
        /// </summary>
        internal static string DebugType
        {
            get
            {
                return ResourceManager.GetString("DebugType", resourceCulture);
            }
        }
        internal static string DetectorDeviceNameExists
        {
            get
            {
                return ResourceManager.GetString("DetectorDeviceNameExists", resourceCulture);
            }
        }
        internal static string DeviceNameEmpty
        {
            get
            {
                return ResourceManager.GetString("DeviceNameEmpty", resourceCulture);
            }
        }
        internal static string DeviceNameInvalid
        {
            get
            {
                return ResourceManager.GetString("DeviceNameInvalid", resourceCulture);
            }
        }
        internal static string DeviceNameTooLong
        {
            get
            {
                return ResourceManager.GetString("DeviceNameTooLong", resourceCulture);
            }
        }
        /// <summary>
        /// The question text and its caption are separate keys, so each can be translated and
        /// changed on its own.
        /// </summary>
        internal static string DownloadFirmwareQuestion
        {
            get
            {
                return ResourceManager.GetString("DownloadFirmwareQuestion", resourceCulture);
            }
        }
        internal static string DownloadFirmwareQuestionCaption
        {
            get
            {
                return ResourceManager.GetString("DownloadFirmwareQuestionCaption", resourceCulture);
            }
        }
        internal static string DownloadFirmwareToolTip
        {
            get
            {
                return ResourceManager.GetString("DownloadFirmwareToolTip", resourceCulture);
            }
        }
        /// <summary>
        /// The returned text is used as stored; any placeholders in it are filled only by code that
        /// formats it, not here.
        /// </summary>
        internal static string FactorValueInvalid
        {
            get
            {
                return ResourceManager.GetString("FactorValueInvalid", resourceCulture);
            }
        }
        /// <summary>
        /// FetchFileListWait and FetchFirmwareFilesAgainWait take no argument like all others here,
        /// so the text they give is fixed for each culture.
        /// </summary>
        internal static string FetchFileListWait
        {
            get
            {
                return ResourceManager.GetString("FetchFileListWait", resourceCulture);
            }
        }
        internal static string FetchFirmwareFilesAgainWait
        {
            get
            {
                return ResourceManager.GetString("FetchFirmwareFilesAgainWait", resourceCulture);
            }
        }
        internal static string FetchFirmwareFilesError
        {
            get
            {
                return ResourceManager.GetString("FetchFirmwareFilesError", resourceCulture);
            }
        }
        internal static string FetchVirtualFilesError
        {
            get
            {
                return ResourceManager.GetString("FetchVirtualFilesError", resourceCulture);
            }
        }
        /// <summary>
        /// FirmwareDownload, ModuleAddressEmpty, ThreadsRunning, VirtualFileListEmpty,
        /// VirtualFileListError and VirtualFileNoLongerAvailable share names with DialogState
        /// members, yet nothing in this class links them; renaming one side leaves the other as it
        /// is.
        /// </summary>
        internal static string FirmwareDownload
        {
            get
            {
                return ResourceManager.GetString("FirmwareDownload", resourceCulture);
            }
        }
        internal static string FirmwareFileListHandlingError
        {
            get
            {
                return ResourceManager.GetString("FirmwareFileListHandlingError", resourceCulture);
            }
        }
        internal static string FirmwareFileNullReference
        {
            get
            {
                return ResourceManager.GetString("FirmwareFileNullReference", resourceCulture);
            }
        }
        /// <summary>
        /// LampCheck and LampCheckCaption follow the same text-plus-caption split as the download
        /// question.
        /// </summary>
        internal static string LampCheck
        {
            get
            {
                return ResourceManager.GetString("LampCheck", resourceCulture);
            }
        }
        internal static string LampCheckCaption
        {
            get
            {
                return ResourceManager.GetString("LampCheckCaption", resourceCulture);
            }
        }
        internal static string MeasurementType
        {
            get
            {
                return ResourceManager.GetString("MeasurementType", resourceCulture);
            }
        }
        internal static string ModuleAddressEmpty
        {
            get
            {
                return ResourceManager.GetString("ModuleAddressEmpty", resourceCulture);
            }
        }
        internal static string NoFirmwareFilesAvailable
        {
            get
            {
                return ResourceManager.GetString("NoFirmwareFilesAvailable", resourceCulture);
            }
        }
        internal static string NotYetImplemented
        {
            get
            {
                return ResourceManager.GetString("NotYetImplemented", resourceCulture);
            }
        }
        /// <summary>
        /// Because the lookup happens on every read, a caller that keeps the returned string keeps
        /// it in the old language after Culture changes.
        /// </summary>
        internal static string PropertyNotFound
        {
            get
            {
                return ResourceManager.GetString("PropertyNotFound", resourceCulture);
            }
        }
        internal static string PropertyRepositoryNullReference
        {
            get
            {
                return ResourceManager.GetString("PropertyRepositoryNullReference", resourceCulture);
            }
        }
        internal static string ReferenceType
        {
            get
            {
                return ResourceManager.GetString("ReferenceType", resourceCulture);
            }
        }
        /// <summary>
        /// The Report-prefixed keys are read one at a time; this class offers no way to list them
        /// or to check whether one exists.
        /// </summary>
        internal static string ReportDacBoard
        {
            get
            {
                return ResourceManager.GetString("ReportDacBoard", resourceCulture);
            }
        }
        internal static string ReportDeviceName
        {
            get
            {
                return ResourceManager.GetString("ReportDeviceName", resourceCulture);
            }
        }
        internal static string ReportFactor
        {
            get
            {
                return ResourceManager.GetString("ReportFactor", resourceCulture);
            }
        }
        internal static string ReportOptionInstalled
        {
            get
            {
                return ResourceManager.GetString("ReportOptionInstalled", resourceCulture);
            }
        }
        internal static string ReportOptionNotInstalled
        {
            get
            {
                return ResourceManager.GetString("ReportOptionNotInstalled", resourceCulture);
            }
        }
        internal static string ReportSEBBoard
        {
            get
            {
                return ResourceManager.GetString("ReportSEBBoard", resourceCulture);
            }
        }
        internal static string ReportSEBBoardName
        {
            get
            {
                return ResourceManager.GetString("ReportSEBBoardName", resourceCulture);
            }
        }
        internal static string ReportSEBBoardNotInstalled
        {
            get
            {
                return ResourceManager.GetString("ReportSEBBoardNotInstalled", resourceCulture);
            }
        }
        internal static string ReportType
        {
            get
            {
                return ResourceManager.GetString("ReportType", resourceCulture);
            }
        }
        internal static string ReportUnit
        {
            get
            {
                return ResourceManager.GetString("ReportUnit", resourceCulture);
            }
        }
        /// <summary>
        /// Every Report property returns a fresh lookup result. If the resources lack a translation
        /// of a key for the current culture, the neutral text is returned, so a report mixes
        /// languages when some keys are translated and others are not.
        /// </summary>
        internal static string ReportUsbAddress
        {
            get
            {
                return ResourceManager.GetString("ReportUsbAddress", resourceCulture);
            }
        }
        internal static string ReportUsedDetector
        {
            get
            {
                return ResourceManager.GetString("ReportUsedDetector", resourceCulture);
            }
        }
        internal static string ReportUsedSignals
        {
            get
            {
                return ResourceManager.GetString("ReportUsedSignals", resourceCulture);
            }
        }
        internal static string ReportUVLamp
        {
            get
            {
                return ResourceManager.GetString("ReportUVLamp", resourceCulture);
            }
        }
        /// <summary>
        /// ReportVirtualModeOff, ReportVirtualModeRead and ReportVirtualModeWrite are three
        /// separate keys, so the caller chooses which one to show.
        /// </summary>
        internal static string ReportVirtualModeOff
        {
            get
            {
                return ResourceManager.GetString("ReportVirtualModeOff", resourceCulture);
            }
        }
        internal static string ReportVirtualModeRead
        {
            get
            {
                return ResourceManager.GetString("ReportVirtualModeRead", resourceCulture);
            }
        }
        internal static string ReportVirtualModeWrite
        {
            get
            {
                return ResourceManager.GetString("ReportVirtualModeWrite", resourceCulture);
            }
        }
        internal static string ReportVisLamp
        {
            get
            {
                return ResourceManager.GetString("ReportVisLamp", resourceCulture);
            }
        }
        /// <summary>
        /// SebDeviceNameExists, SebSignalDeviceNameExists, SignalDeviceNameExists and
        /// DetectorDeviceNameExists are distinct keys, so each can hold its own message in each
        /// culture.
        /// </summary>
        internal static string SebDeviceNameExists
        {
            get
            {
                return ResourceManager.GetString("SebDeviceNameExists", resourceCulture);
            }
        }
        internal static string SebSignalDeviceNameExists
        {
            get
            {
                return ResourceManager.GetString("SebSignalDeviceNameExists", resourceCulture);
            }
        }
        /// <summary>
        /// Reading the five SignalColumn properties performs five lookups; storing the results
        /// avoids repeating them while Culture stays the same.
        /// </summary>
        internal static string SignalColumnEnabled
        {
            get
            {
                return ResourceManager.GetString("SignalColumnEnabled", resourceCulture);
            }
        }
        internal static string SignalColumnFactor
        {
            get
            {
                return ResourceManager.GetString("SignalColumnFactor", resourceCulture);
            }
        }
        internal static string SignalColumnName
        {
            get
            {
                return ResourceManager.GetString("SignalColumnName", resourceCulture);
            }
        }
        internal static string SignalColumnType
        {
            get
            {
                return ResourceManager.GetString("SignalColumnType", resourceCulture);
            }
        }
        internal static string SignalColumnUnit
        {
            get
            {
                return ResourceManager.GetString("SignalColumnUnit", resourceCulture);
            }
        }
        internal static string SignalDeviceNameExists
        {
            get
            {
                return ResourceManager.GetString("SignalDeviceNameExists", resourceCulture);
            }
        }
        internal static string ThreadsRunning
        {
            get
            {
                return ResourceManager.GetString("ThreadsRunning", resourceCulture);
            }
        }
        /// <summary>
        /// UVChannelsDisabled and UVChannelsDisabledCaption form another text-and-caption pair with
        /// independent keys.
        /// </summary>
        internal static string UVChannelsDisabled
        {
            get
            {
                return ResourceManager.GetString("UVChannelsDisabled", resourceCulture);
            }
        }
        internal static string UVChannelsDisabledCaption
        {
            get
            {
                return ResourceManager.GetString("UVChannelsDisabledCaption", resourceCulture);
            }
        }
        internal static string VirtualFileListEmpty
        {
            get
            {
                return ResourceManager.GetString("VirtualFileListEmpty", resourceCulture);
            }
        }
        internal static string VirtualFileListError
        {
            get
            {
                return ResourceManager.GetString("VirtualFileListError", resourceCulture);
            }
        }
        /// <summary>
        /// Keys ending in HandlingError are separate from the FetchFirmwareFilesError and
        /// FetchVirtualFilesError texts, so each lookup succeeds or returns null on its own.
        /// </summary>
        internal static string VirtualFileListHandlingError
        {
            get
            {
                return ResourceManager.GetString("VirtualFileListHandlingError", resourceCulture);
            }
        }
        internal static string VirtualFileNoLongerAvailable
        {
            get
            {
                return ResourceManager.GetString("VirtualFileNoLongerAvailable", resourceCulture);
            }
        }
        /// <summary>
        /// Four VirtualModeFile keys follow, each its own lookup; their order in this class has no
        /// effect on the resource file.
        /// </summary>
        internal static string VirtualModeFileContainsSeparator
        {
            get
            {
                return ResourceManager.GetString("VirtualModeFileContainsSeparator", resourceCulture);
            }
        }
        internal static string VirtualModeFileEmpty
        {
            get
            {
                return ResourceManager.GetString("VirtualModeFileEmpty", resourceCulture);
            }
        }
        internal static string VirtualModeFileExists
        {
            get
            {
                return ResourceManager.GetString("VirtualModeFileExists", resourceCulture);
            }
        }
        /// <summary>
        /// Like the others, this returns null when the key is absent; with Culture null, the result
        /// can differ between threads whose UI cultures differ.
        /// </summary>
        internal static string VirtualModeFileInvalid
        {
            get
            {
                return ResourceManager.GetString("VirtualModeFileInvalid", resourceCulture);
            }
        }
    }
}
