namespace Mivotor.Torrerix.DDK.IC.CDM.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class FirmwareError {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal FirmwareError() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.IC.CDM.Properties.FirmwareError", typeof(FirmwareError).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Replaces the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_ColumnHeatet_DoorClosed).
        /// </summary>
        internal static string ColumnHeater_DoorClosed {
            get {
                return ResourceManager.GetString("ColumnHeater_DoorClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_ColumnHeatet_DoorIsOpened).
        /// </summary>
        internal static string ColumnHeater_DoorIsOpened {
            get {
                return ResourceManager.GetString("ColumnHeater_DoorIsOpened", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_ConsumableIdentifier).
        /// </summary>
        internal static string ConsumableIdentifier {
            get {
                return ResourceManager.GetString("ConsumableIdentifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_FirmwareLostCommunicationWithDriver).
        /// </summary>
        internal static string FirmwareLostCommunicationWithDriver {
            get {
                return ResourceManager.GetString("FirmwareLostCommunicationWithDriver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_I2C_Bus_Serious_Problem).
        /// </summary>
        internal static string I2C_Bus_Serious_Problem {
            get {
                return ResourceManager.GetString("I2C_Bus_Serious_Problem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_MemoryFlashResetToDefaults).
        /// </summary>
        internal static string MemoryFlashResetToDefaults {
            get {
                return ResourceManager.GetString("MemoryFlashResetToDefaults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_MemoryLocalAllocationForFlashIsTooSmall).
        /// </summary>
        internal static string MemoryLocalAllocationForFlashIsTooSmall {
            get {
                return ResourceManager.GetString("MemoryLocalAllocationForFlashIsTooSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_AntennaTuningFailed).
        /// </summary>
        internal static string RFID_AntennaTuningFailed {
            get {
                return ResourceManager.GetString("RFID_AntennaTuningFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_CommandWhenNotReady).
        /// </summary>
        internal static string RFID_CommandWhenNotReady {
            get {
                return ResourceManager.GetString("RFID_CommandWhenNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_IsNotReady).
        /// </summary>
        internal static string RFID_IsNotReady {
            get {
                return ResourceManager.GetString("RFID_IsNotReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_PowerSenseTimedOut).
        /// </summary>
        internal static string RFID_PowerSenseTimedOut {
            get {
                return ResourceManager.GetString("RFID_PowerSenseTimedOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_ReaderInitializationFailed).
        /// </summary>
        internal static string RFID_ReaderInitializationFailed {
            get {
                return ResourceManager.GetString("RFID_ReaderInitializationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_ReadFailedCheckTagOrientation).
        /// </summary>
        internal static string RFID_ReadFailedCheckTagOrientation {
            get {
                return ResourceManager.GetString("RFID_ReadFailedCheckTagOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_ScanIsAborted).
        /// </summary>
        internal static string RFID_ScanIsAborted {
            get {
                return ResourceManager.GetString("RFID_ScanIsAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_TagChecksumError).
        /// </summary>
        internal static string RFID_Tag_ChecksumError {
            get {
                return ResourceManager.GetString("RFID_Tag_ChecksumError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_TagTypeNotRecognized).
        /// </summary>
        internal static string RFID_Tag_TypeNotRecognized {
            get {
                return ResourceManager.GetString("RFID_Tag_TypeNotRecognized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_TagUserDataReadError).
        /// </summary>
        internal static string RFID_Tag_UserDataReadError {
            get {
                return ResourceManager.GetString("RFID_Tag_UserDataReadError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_TagUserDataWriteError).
        /// </summary>
        internal static string RFID_Tag_UserDataWriteError {
            get {
                return ResourceManager.GetString("RFID_Tag_UserDataWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_TagAreNotFound).
        /// </summary>
        internal static string RFID_Tags_AreNotFound {
            get {
                return ResourceManager.GetString("RFID_Tags_AreNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_FW_RFID_UserDataAccessFailed).
        /// </summary>
        internal static string RFID_UserDataAccessFailed {
            get {
                return ResourceManager.GetString("RFID_UserDataAccessFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_WriteFailedCheckTagOrientation).
        /// </summary>
        internal static string RFID_WriteFailedCheckTagOrientation {
            get {
                return ResourceManager.GetString("RFID_WriteFailedCheckTagOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_RFID_WriteIsAborted).
        /// </summary>
        internal static string RFID_WriteIsAborted {
            get {
                return ResourceManager.GetString("RFID_WriteIsAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RunningWhileScanningTags).
        /// </summary>
        internal static string RunningWhileScanningTags {
            get {
                return ResourceManager.GetString("RunningWhileScanningTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_ThermalCompartment_DoorIsClosed).
        /// </summary>
        internal static string ThermalCompartment_DoorIsClosed {
            get {
                return ResourceManager.GetString("ThermalCompartment_DoorIsClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_ThermalCompartment_DoorIsOpened).
        /// </summary>
        internal static string ThermalCompartment_DoorIsOpened {
            get {
                return ResourceManager.GetString("ThermalCompartment_DoorIsOpened", resourceCulture);
            }
        }
    }
}
