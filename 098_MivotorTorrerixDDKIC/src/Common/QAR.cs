/*
 * Parses the embedded QAR XML resource once, in the static constructor, and answers peak-name
 * lookups against it. Version stays null when the root has no version attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common
{
	internal static class QAR
	{
		public static readonly string Version;

		private static readonly XDocument s_Doc;

		static QAR()
		{
			s_Doc = XDocument.Parse(Resources.QAR);
			XAttribute versionAttribute = s_Doc.Root.Attribute("version");
			if (versionAttribute != null)
				Version = versionAttribute.Value;
		}

		public static IList<string> GetPeaks(string productId)
		{
			var list = new List<string>();

			// A null or empty ID returns an empty list without querying.
			if (string.IsNullOrEmpty(productId)) return list;

			// Every PeakSet that lists the product ID contributes its PeakNames/Name elements in
			// document order, so a product in two sets gets both sets' names, duplicates kept.
			// Names whose value is missing or empty are skipped below.
			List<XElement> elementList = s_Doc.XPathSelectElements("/QAR/PeakSet")
				.Where(peakSet => peakSet.Elements("ProductID").Any(product => (string)product.Attribute("value") == productId))
				.SelectMany(peakSet => peakSet.Elements("PeakNames").Elements("Name"))
				.ToList();

			foreach (XElement element in elementList)
			{
				XAttribute valueAttribute = element.Attribute("value");
				if (valueAttribute != null && !string.IsNullOrEmpty(valueAttribute.Value))
					list.Add(valueAttribute.Value);
			}

			return list;
		}
	}
}
