/*
 * Labels types or properties with a report column header; GetHeader reads the first such attribute
 * and returns an empty string when none is present.
 */
using System;
using System.Reflection;

namespace Brimerel.galnovel.CommonDDK.V1
{
	public class ReportHeaderAttribute : Attribute
	{
		public ReportHeaderAttribute(string header)
		{
			Header = header;
		}

		public string Header { get; set; }

		public static string GetHeader(Type type)
		{
			// Inherit is false, so a header placed on a base type is not found for a derived type.
			var attributes = (ReportHeaderAttribute[])type.GetCustomAttributes(typeof(ReportHeaderAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Header;
			}
			return string.Empty;
		}

		public static string GetHeader(PropertyInfo property)
		{
			var attributes = (ReportHeaderAttribute[])property.GetCustomAttributes(typeof(ReportHeaderAttribute), false);
			if (attributes.Length > 0)
			{
				return attributes[0].Header;
			}
			return string.Empty;
		}

	}
}
