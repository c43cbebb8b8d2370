// Stand-in for the vendor's resource assembly Telbezo.Palplus.Resources (not available here):
// display texts of activities and machine object descriptions, terminal texts, and the lookup of
// localized messages. Written from its callers in part 013; the texts are in the .resx files beside.
namespace Telbezo.Palplus.Resources
{
    using System;
    using System.Globalization;
    using System.Resources;

    public static class CoreActivityResources
    {
        private static readonly ResourceManager Manager = new ResourceManager("Telbezo.Palplus.Resources.CoreActivityResources", typeof(CoreActivityResources).Assembly);

        public static ResourceManager ResourceManager
        {
            get { return Manager; }
        }
    }

    public static class CoreMachineObjectResources
    {
        private static readonly ResourceManager Manager = new ResourceManager("Telbezo.Palplus.Resources.CoreMachineObjectResources", typeof(CoreMachineObjectResources).Assembly);

        public static ResourceManager ResourceManager
        {
            get { return Manager; }
        }
    }

    public static class TerminalResources
    {
        private static readonly ResourceManager Manager = new ResourceManager("Telbezo.Palplus.Resources.TerminalResources", typeof(TerminalResources).Assembly);

        public static ResourceManager ResourceManager
        {
            get { return Manager; }
        }

        /// <summary>
        /// Layout of an error line: {0} error code, {1} message.
        /// </summary>
        public static string ErrorMessage_Layout
        {
            get { return Manager.GetString("ErrorMessage_Layout", CultureInfo.CurrentUICulture); }
        }
    }

    /// <summary>
    /// Keys of the messages in <see cref="TerminalResources"/>.
    /// </summary>
    public static class MessagesKeys
    {
        public const string MessageNoIOInterface = "MessageNoIOInterface";
    }

    public static class ModelTranslations
    {
        /// <summary>
        /// The text of the key, formatted with the arguments; null where the key has no text.
        /// </summary>
        public static string FormatMessage(string localizationKey, object[] arguments)
        {
            if (string.IsNullOrEmpty(localizationKey))
            {
                return null;
            }

            var text = TerminalResources.ResourceManager.GetString(localizationKey, CultureInfo.CurrentUICulture);
            if (text == null)
            {
                return null;
            }

            return arguments == null || arguments.Length == 0 ? text : string.Format(CultureInfo.CurrentCulture, text, arguments);
        }

        /// <summary>
        /// The text stored under "key", "key_subKey", "key_suffix" or "key_subKey_suffix"; null
        /// where there is none.
        /// </summary>
        public static string ResolveText(ResourceManager resourceManager, string key, string subKey, string suffix)
        {
            if (resourceManager == null || string.IsNullOrEmpty(key))
            {
                return null;
            }

            var name = key;
            if (!string.IsNullOrEmpty(subKey))
            {
                name += "_" + subKey;
            }

            if (!string.IsNullOrEmpty(suffix))
            {
                name += "_" + suffix;
            }

            try
            {
                return resourceManager.GetString(name, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }
    }
}
