/*
 * Gives typed access to strings stored in the embedded resource named
 * "Brimerel.SurveyorPlus.Pump.DriverInfo". The ResourceManager is built on first use of any
 * property and then kept in a static field. Every string property reads its key through that
 * manager using the culture held in Culture. Setting Culture before reading a property therefore
 * changes which localized text comes back.
 */
namespace Brimerel.SurveyorPlus.Pump {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
        internal class DriverInfo {
            
            private static global::System.Resources.ResourceManager resourceMan;
            
            /// <summary>
            /// Stays null until Culture is set. A null culture makes ResourceManager look strings
            /// up with the thread's current UI culture.
            /// </summary>
            private static global::System.Globalization.CultureInfo resourceCulture;

            [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal DriverInfo() {
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    // The manager is created once and reused. Its base name must match the
                    // embedded resource name, or GetString throws
                    // MissingManifestResourceException.
                    if ((resourceMan == null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brimerel.SurveyorPlus.Pump.DriverInfo", typeof(DriverInfo).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture {
                get {
                    return resourceCulture;
                }
                set {
                    resourceCulture = value;
                }
            }

            internal static string DeviceManufacturer {
                get {
                    // GetString returns null when the key is absent from the resource set, so
                    // callers may receive null rather than an exception.
                    return ResourceManager.GetString("DeviceManufacturer", resourceCulture);
                }
            }

            internal static string FriendlyName {
                get {
                    return ResourceManager.GetString("FriendlyName", resourceCulture);
                }
            }

            internal static string ManufacturerSubgroup {
                get {
                    return ResourceManager.GetString("ManufacturerSubgroup", resourceCulture);
                }
            }
        }
}
