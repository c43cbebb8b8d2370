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
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.IC.CDM.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar (GUID_CMM_CarbonateRemovalDevice).
        /// </summary>
        internal static string Consumable_CarbonateRemovalDevice {
            get {
                return ResourceManager.GetString("Consumable_CarbonateRemovalDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ChemicallyRegeneratedSuppressor).
        /// </summary>
        internal static string Consumable_ChemicallyRegeneratedSuppressor {
            get {
                return ResourceManager.GetString("Consumable_ChemicallyRegeneratedSuppressor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConcentratorColumn).
        /// </summary>
        internal static string Consumable_ConcentratorColumn {
            get {
                return ResourceManager.GetString("Consumable_ConcentratorColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_GuardColumn).
        /// </summary>
        internal static string Consumable_GuardColumn {
            get {
                return ResourceManager.GetString("Consumable_GuardColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_SeparatorColumn).
        /// </summary>
        internal static string Consumable_SeparatorColumn {
            get {
                return ResourceManager.GetString("Consumable_SeparatorColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TrapColumn).
        /// </summary>
        internal static string Consumable_TrapColumn {
            get {
                return ResourceManager.GetString("Consumable_TrapColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_HelpText).
        /// </summary>
        internal static string DriverHelpText {
            get {
                return ResourceManager.GetString("DriverHelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_01).
        /// </summary>
        internal static string Test_01 {
            get {
                return ResourceManager.GetString("Test_01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_02).
        /// </summary>
        internal static string Test_02 {
            get {
                return ResourceManager.GetString("Test_02", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_03).
        /// </summary>
        internal static string Test_03 {
            get {
                return ResourceManager.GetString("Test_03", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_04).
        /// </summary>
        internal static string Test_04 {
            get {
                return ResourceManager.GetString("Test_04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_05).
        /// </summary>
        internal static string Test_05 {
            get {
                return ResourceManager.GetString("Test_05", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_51_Ana_2xCD_ColSwitch).
        /// </summary>
        internal static string Test_51_Ana_2xCD_ColSwitch {
            get {
                return ResourceManager.GetString("Test_51_Ana_2xCD_ColSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_52_Ana_2xCD_Seq).
        /// </summary>
        internal static string Test_52_Ana_2xCD_Seq {
            get {
                return ResourceManager.GetString("Test_52_Ana_2xCD_Seq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_53_Ana_2xCD_Simul).
        /// </summary>
        internal static string Test_53_Ana_2xCD_Simul {
            get {
                return ResourceManager.GetString("Test_53_Ana_2xCD_Simul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_54_Cap_2xCD_Seq).
        /// </summary>
        internal static string Test_54_Cap_2xCD_Seq {
            get {
                return ResourceManager.GetString("Test_54_Cap_2xCD_Seq", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Test_55_Hybrid_2D).
        /// </summary>
        internal static string Test_55_Hybrid_2D {
            get {
                return ResourceManager.GetString("Test_55_Hybrid_2D", resourceCulture);
            }
        }
    }
}
