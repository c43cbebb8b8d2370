/*
 * Serializable driver settings with report-labelled device name and mode; Clone returns a shallow
 * member-by-member copy.
 */
using System;

namespace Brimerel.galnovel.CommonDDK.V1
{
	[Serializable]
	public class DriverConfigurationBase : ICloneable
	{
		public object Clone()
		{
			return MemberwiseClone();
		}

		[ReportHeader("Device Name")]
		public string DeviceName { get; set; }

		[ReportHeader("Mode")]
		public DriverMode Mode { get; set; }
	}
}
