/*
 * Holds the console window's per-user layout (bounds, maximized state, category bar, navigator
 * width and selected category) as the "ConsoleSettings" configuration section, read and written
 * through Load and Save.
 */
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Common.Configuration;
using Mivotor.Common.Serialization;
using System.Drawing;

namespace Mivotor.Torrerix.Shell
{
	[CmConfigurationSection(Name = "ConsoleSettings")]
	internal class ConsoleSettings
	{
		[CmConfigurationSetting(Name = nameof(DefaultBounds))]
		public Rectangle DefaultBounds { get; set; }

		[CmConfigurationSetting(Name = "CategoryBarCollapsed")]
		public bool IsCategoryBarCollapsed { get; set; }

		[CmConfigurationSetting(Name = "Maximized")]
		public bool IsMaximized { get; set; }

		[CmConfigurationSetting(Name = nameof(NavigatorWidth))]
		public int NavigatorWidth { get; set; }

		[CmConfigurationSetting(Name = nameof(SelectedCategory))]
		EnumSerializationAdapter<ConsoleCategory> m_SelectedCategory = new EnumSerializationAdapter<ConsoleCategory>(ConsoleCategory.Instrument);
		public ConsoleCategory SelectedCategory
		{
			get { return m_SelectedCategory.Value; }
			set { m_SelectedCategory.Value = value; }
		}

		public void Load()
		{
			CmConfiguration.TryLoadUserSettings(this);
		}

		public void Save()
		{
			CmConfiguration.TrySaveUserSettings(this);
		}
	}
}
