namespace Mivotor.Torrerix.ASE350Driver.Properties {
    /// <summary>
    ///   Strings of the driver: its default configuration XML and the texts of the firmware download and
    ///   of module errors.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.Torrerix.ASE350Driver.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ASE350DefaultConfig {
            get {
                return ResourceManager.GetString("ASE350DefaultConfig", resourceCulture);
            }
        }

        internal static string CommandTimeout {
            get {
                return ResourceManager.GetString("CommandTimeout", resourceCulture);
            }
        }

        internal static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", resourceCulture);
            }
        }

        internal static string DownloadOK {
            get {
                return ResourceManager.GetString("DownloadOK", resourceCulture);
            }
        }

        internal static string Tools {
            get {
                return ResourceManager.GetString("Tools", resourceCulture);
            }
        }

        internal static string UnknownError {
            get {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
    }
}
