namespace Mivotor.Common.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of this library.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager s_ResourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_ResourceManager == null)
                {
                    s_ResourceManager = new ResourceManager("Mivotor.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return s_ResourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>The caption of an error message box when the program names no product.</summary>
        internal static string ErrorCaption
        {
            get { return ResourceManager.GetString("ErrorCaption", Culture); }
        }

        /// <summary>The line between a message and the error details below it.</summary>
        internal static string ErrorDetailsHeader
        {
            get { return ResourceManager.GetString("ErrorDetailsHeader", Culture); }
        }
    }
}
