namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Common class which holds resource id's.
    /// </summary>
	public static class CommonResourceId
	{
        /// <summary>
        /// Resource Id for message box  indicating module is in use.
        /// </summary>
        public static readonly string ModuleIsInUse = "ModuleIsInUse";
        /// <summary>
        /// Resource Id For message box: Other pages visited can not be found destroyed.
        /// </summary>
        public static readonly string CantNavigateToOtherPages = "CantNavigateToOtherPages";

        #region Detector
        /// <summary>
        /// Resource Id For C-D text.
        /// </summary>
        public static readonly string CDDevice = "CDDevice";
        /// <summary>
        /// Resource Id For "C-D (R) LPG".
        /// </summary>
        public static readonly string CDDetectorDescription = "CDDetectorDescription";
        /// <summary>
        /// Resource Id for  "E-D".
        /// </summary>
        public static readonly string EDDevice = "EDDevice";
        /// <summary>
        /// Resource Id For  "E-D (R) LPG".
        /// </summary>
        public static readonly string EDDetectorDescription = "EDDetectorDescription";
        /// <summary>
        /// Resource Id for  "Q-D".
        /// </summary>
        public static readonly string QDDevice = "QDDevice";
        /// <summary>
        /// Resource Id For  "Q-D (R) LPG".
        /// </summary>
        public static readonly string QDDetectorDescription = "QDDetectorDescription";
        /// <summary>
        /// Resource Id for "Cell Heater" widget  on Misc tab .
        /// </summary>
        public static readonly string CellHeaterDescription = "CellHeaterDescription";
        /// <summary>
        /// Resource Id for "Pressure" analog channel.
        /// </summary>
        public static readonly string PressureChannel = "PressureChannel";
        #endregion Detector

        #region Module
        /// <summary>
        /// Resource Id for valid module name length.  "The module name must be between 3 and 59 characters long.".
        /// </summary>
        public static readonly string ValidModuleNameLength = "ValidModuleNameLength";
        /// <summary>
        /// Resource Id for valid characters  for module name.  "The module name can only contain alphanumeric characters."
        /// </summary>
        public static readonly string ValidCharactersForModuleName = "ValidCharactersForModuleName";
        /// <summary>
        /// Resource Id for module not found.
        /// </summary>
        public static readonly string ModuleNotFound = "ModuleNotFound";
        /// <summary>
        /// Resource Id for usb address not found.
        /// </summary>
        public static readonly string UsbAddressNotFound = "UsbAddressNotFound";
        /// <summary>
        /// Resource Id for configured module not found.
        /// </summary>
        public static readonly string ConfiguredModuleNotFound = "ConfiguredModuleNotFound";
        /// <summary>
        /// Resource Id for No firmway Download.
        /// </summary>
        public static readonly string NoFirmwareDownload = "NoFirmwareDownload";
        /// <summary>
        /// Resource Id for successful firmware download.
        /// </summary>
        public static readonly string DownloadOK = "DownloadOK";
        /// <summary>
        /// Resource Id for failed firmware download.
        /// </summary>
        public static readonly string DownloadFailed = "DownloadFailed";
        /// <summary>
        /// Resource Id for installed option.
        /// </summary>
        public static readonly string InstalledOption = "InstalledOption";
        #endregion Module

        #region Detector Wellness Dialog
        /// <summary>
        /// Resource Id for Detector Wellness Dialog message
        /// </summary>
        public static readonly string Calibration = "Calibration";
        /// <summary>
        /// Resource Id for Detector Wellness Dialog message
        /// </summary>
        public static readonly string Calibrating = "Calibrating";
        /// <summary>
        /// Resource Id for Detector Wellness Dialog message
        /// </summary>
        public static readonly string CalibrationFinished = "CalibrationFinished";
        /// <summary>
        /// Resource Id for Calibration in Progress string
        /// </summary>        
        public static readonly string CalibrationInProgress = "CalibrationInProgressCommandIngored";
        /// <summary>
        /// Resource Id for Calibration in Progress string used in help document
        /// </summary>
        public static readonly string CalibrationInProgressWellnessHelp = "CalibrationInProgress";
        /// <summary>
        /// Resource Id for N/A string
        /// </summary>
        public static readonly string NotApplicable = "NotApplicable";
        /// <summary>
        /// Resource Id for configuration mismatch string
        /// </summary>
        public static readonly string ConfigurationMismatch = "ConfigurationMismatch";

        #endregion  Detector Wellness Dialog
        #region Module Wellness Dialog

        /// <summary>
        /// Resource Id for "Activation Date".
        /// </summary>
        public static readonly string ActivationDate = "ActivationDate";
        /// <summary>
        /// Resource Id for "Internal Use".
        /// </summary>
        public static readonly string InternalUsed = "InternalUsed";
        #endregion Module Wellness Dialog

    }
}
