using System.ComponentModel;
using Mivotor.Common.Configuration;
using Mivotor.Common.Serialization;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common.UserProfiles
{
    /// <summary>
    /// What dragging a data item onto a folder does.
    /// </summary>
    public enum DragDropOption
    {
        [Description("Ask what to do")]
        Ask,
        [Description("Move the item")]
        Move,
        [Description("Copy the item")]
        Copy,
    }

    /// <summary>
    /// The console options of the user (Preferences): kept in the user's settings.
    /// </summary>
    public static partial class UserProfiles
    {
        private static ConsoleOptions s_Options;

        private static ConsoleOptions Options
        {
            get
            {
                if (s_Options == null)
                {
                    s_Options = new ConsoleOptions();
                    CmConfiguration.TryLoadUserSettings(s_Options);
                }
                return s_Options;
            }
        }

        public static DragDropOption DragDropOption
        {
            get { return Options.DragDrop.Value; }
            set { Options.DragDrop.Value = value; }
        }

        public static bool ShowTooltipsOption
        {
            get { return Options.ShowTooltips; }
            set { Options.ShowTooltips = value; }
        }

        /// <summary>
        /// Stores the options in the user's settings.
        /// </summary>
        public static void WriteUserProfiles()
        {
            CmConfiguration.TrySaveUserSettings(Options);
        }

        [CmConfigurationSection(Name = "ConsoleOptions")]
        private sealed class ConsoleOptions
        {
            [CmConfigurationSetting(Name = "DragDrop")]
            public EnumSerializationAdapter<DragDropOption> DragDrop = new EnumSerializationAdapter<DragDropOption>(DragDropOption.Ask);

            [CmConfigurationSetting(Name = "ShowTooltips")]
            public bool ShowTooltips { get; set; } = true;
        }
    }
}

namespace Mivotor.Torrerix.Common
{
    using Mivotor.Common.Configuration;
    using Mivotor.Torrerix.Common.UserManagement.Logon;

    /// <summary>
    /// Keeps the user settings of the logged-on user in a folder of their own
    /// (%APPDATA%\Mivotor\UserSettings\&lt;user&gt;), those of a computer without user mode in the common one.
    /// </summary>
    public class UserProfileConfigurator : ICmUserProfileConfigurator
    {
        public string UserSettingsFolder
        {
            get
            {
                string folder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Mivotor", "UserSettings");
                return LogonData.AreUserProfilesSupported ? System.IO.Path.Combine(folder, LogonData.LoggedOnUserName) : folder;
            }
        }
    }
}
