namespace Mivotor.Torrerix.IntegralSP
{
    /// <summary>
    ///   A strongly-typed resource class for the texts of the configuration dialogs (StringResource.resx).
    /// </summary>
    internal class StringResource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.Torrerix.IntegralSP.StringResource", typeof(StringResource).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string MSG_Download_Success
        {
            get { return ResourceManager.GetString("MSG_Download_Success", Culture); }
        }

        internal static string MSG_Download_Fail
        {
            get { return ResourceManager.GetString("MSG_Download_Fail", Culture); }
        }

        internal static string MSG_DownloadWaitRestart
        {
            get { return ResourceManager.GetString("MSG_DownloadWaitRestart", Culture); }
        }

        internal static string MSG_DownloadUnknownModule
        {
            get { return ResourceManager.GetString("MSG_DownloadUnknownModule", Culture); }
        }
    }
}
