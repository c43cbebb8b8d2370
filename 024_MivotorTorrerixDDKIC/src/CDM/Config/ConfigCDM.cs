/*
 * Wraps a shared ConfigManager to expose the CDM driver's one setting, a boolean kept as text in
 * the General node. Reads fall back to false whenever the stored text does not parse. Writes use
 * invariant text, so the getter can parse them back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.IC.CDM.Config
{
    /// <summary>
    ///     Provides access to the subsection of the driver configuration manager responsible for the Generation 1 system.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class ConfigCDM
    {
        #region Constructors

        /// <summary>Constructor</summary>
        /// <param name="configManager">Configuration manager.</param>
        public ConfigCDM(Common.ConfigManager configManager)
        {
            // Rejecting null here means the property accessors need no null checks of their own.
            if (configManager == null)
            {
                throw new ArgumentNullException(nameof(configManager));
            }

            m_ConfigManager = configManager;
        }

        #endregion

        #region Properties

        /// <summary>Type of the driver ("CDM").</summary>
        public static string Type => s_Type;

        /// <summary>Enables you to read and write tags while running an injection.</summary>
        public bool TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange
        {
            get
            {
                var value = m_ConfigManager.GetNodeValue(Common.ConfigNode.General, PropertyName.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange, false.ToString(CultureInfo.InvariantCulture));

                // Any text bool.TryParse rejects, such as "yes" or an empty string, yields false
                // instead of throwing.
                if (!bool.TryParse(value, out var result))
                {
                    result = false;
                }

                return result;
            }

            // bool.ToString with the invariant culture gives "True" or "False", and bool.TryParse
            // in the getter accepts both.
            set => m_ConfigManager.SetNodeValue(Common.ConfigNode.General, PropertyName.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange, value.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Constants

        // type
        private static readonly string s_Type = "CDM";

        // configuration attribute names
        private static class PropertyName
        {
            /// <summary>
            /// nameof makes the stored key equal this member's name, so renaming the member changes
            /// the key that is read and written.
            /// </summary>
            public static readonly string TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange = nameof(TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange);
        }

        private static class Attribute
        {
            public const string Type = "Type";
        }

        #endregion

        #region Private Fields

        private readonly Common.ConfigManager m_ConfigManager;

        #endregion
    }
}
