/*
 * Wraps a shared ConfigManager so one boolean setting of the General node can be read and written
 * as a bool instead of text.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CDM.Config
{
	internal class ConfigCDM
	{
		private static readonly string s_Type = "CDM";

		private readonly ConfigManager m_ConfigManager;

		public ConfigCDM(ConfigManager configManager)
		{
			// A null manager is rejected here so the property accessors never need to check it.
			if (configManager == null)
                throw new ArgumentNullException("configManager");

			m_ConfigManager = configManager;
		}

		public static string Type
		{
			[DebuggerStepThrough]
			get { return s_Type; }
		}

		public bool TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange
		{
			get
			{
				// The fallback is "False" in invariant form. bool.TryParse ignores case, so "true"
				// or "TRUE" in the XML both read as true.
				string stringValue = m_ConfigManager.GetNodeValue(ConfigNode.General, PropertyName.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange, false.ToString(CultureInfo.InvariantCulture));
				bool result;
				// Any stored text that is not a boolean, such as "1", reads as false instead of
				// throwing.
				if (!bool.TryParse(stringValue, out result)) result = false;
				return result;
			}
			set
			{
				m_ConfigManager.SetNodeValue(ConfigNode.General, PropertyName.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange, value.ToString(CultureInfo.InvariantCulture));
			}
		}

	    private static class PropertyName
	    {
	        public static readonly string TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange =
	            "TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange";
	    }

	    private static class Attribute
	    {
	        public const string Type = "Type";
	    }
	}
}
