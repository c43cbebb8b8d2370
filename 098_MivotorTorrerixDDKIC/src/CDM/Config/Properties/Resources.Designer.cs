namespace Mivotor.Torrerix.DDK.IC.CDM.Config.Properties {
    using System;
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.IC.CDM.Config.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar (GUID_CMM_DESCRIPTION).
        /// </summary>
        internal static string CDMDescription {
            get {
                return ResourceManager.GetString("CDMDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (&lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot;?&gt;
        ///
        ///&lt;Config xmlns=&quot;Mivotor.Torrerix.DDK.IC.CDM.Config&quot; Type=&quot;CDM&quot; Version=&quot;1.7.0.0&quot; &gt;
        ///&lt;General ModuleName=&quot;My Consumable Driver&quot; Description=&quot;&quot; SimulationMode=&quot;False&quot; /&gt;
        ///&lt;USB Address=&quot;&quot; SN=&quot;&quot; FirmwareVersion=&quot;&quot; /&gt;
        ///&lt;OA ParameterA=&quot;0&quot; ParameterB=&quot;7&quot; ParameterC=&quot;Active&quot; /&gt;
        ///&lt;/Config&gt;).
        /// </summary>
        internal static string DefaultConfig {
            get {
                return ResourceManager.GetString("DefaultConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (Error).
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (Driver Simulated).
        /// </summary>
        internal static string Simulated {
            get {
                return ResourceManager.GetString("Simulated", resourceCulture);
            }
        }
    }
}
