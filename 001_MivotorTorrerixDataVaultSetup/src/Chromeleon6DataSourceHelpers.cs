/*
 * Maps a data source user level to a display name for its type: System and MainSystem share one
 * resource text, User and SubUser share another, and any other value throws NotSupportedException.
 */
using System;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.DataVaultSetup.Properties;

namespace Mivotor.Torrerix.DataVaultSetup
{
	internal static class Chromeleon6DataSourceHelpers
	{
		public static string UserLevelToTypeDisplayName(DataSourceUserLevel userLevel)
		{
			switch (userLevel)
			{
				case DataSourceUserLevel.System:
				case DataSourceUserLevel.MainSystem:
					{
						return Resources.Chromeleon6DatasourceTypeSystem;
					}
				case DataSourceUserLevel.User:
				case DataSourceUserLevel.SubUser:
					{
						return Resources.Chromeleon6DatasourceTypeUser;
					}
				default:
					{
						throw new NotSupportedException("Unsupported userLevel");
					}
			}
		}

	}
}
