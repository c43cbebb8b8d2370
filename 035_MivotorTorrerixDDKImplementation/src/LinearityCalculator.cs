/*
 * Holds the limits, ranges and segment settings of a linearity check and writes them as attributes
 * of one LinearityCalculator XML element. Limits and ranges get a fixed number of decimals taken
 * from the matching digits value, and every number uses the invariant culture.
 */
using System.Xml;
using System.Globalization;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Helper Class to define properties for LinearityCalculator.
	/// </summary>
	internal class LinearityCalculator
	{
		private LinearityChannelType m_type;
		/// <summary>
		/// The defaults of 1.0 and 5 segments apply unless the constructor gets a non-null value
		/// for them.
		/// </summary>
		private double m_segmentDuration = 1.0;
		private int m_numberOfSegments = 5;
		private double m_defaultLinearityLimit;
		private double m_defaultSlopeLimit;
		private double m_linearityMin;
		private double m_linearityMax;
		private int m_linearityDigits;
		private double m_slopeMin;
		private double m_slopeMax;
		private int m_slopeDigits;

		internal LinearityCalculator(LinearityChannelType type, double defaultLinearityLimit, double defaultSlopeLimit, double linearityMin, double linearityMax, int linearityDigits, double slopeMin, double slopeMax, int slopeDigits, double? segmentDuration, int? numberOfSegments)
		{
			this.m_type = type;
			this.m_defaultLinearityLimit = defaultLinearityLimit;
			this.m_defaultSlopeLimit = defaultSlopeLimit;
			this.m_linearityMin = linearityMin;
			this.m_linearityMax = linearityMax;
			this.m_linearityDigits = linearityDigits;
			this.m_slopeMin = slopeMin;
			this.m_slopeMax = slopeMax;
			this.m_slopeDigits = slopeDigits;
			if (segmentDuration != null)
			{
				this.m_segmentDuration = (double)segmentDuration;
			}
			if (numberOfSegments != null)
			{
				this.m_numberOfSegments = (int)numberOfSegments;
			}
		}

		/// <summary>Submit the device to the Xml file </summary>
		/// <param name = "doc">the complete document</param>
		/// <param name = "parentNode">the parent node</param>
		internal void Submit( XmlDocument doc, XmlNode parentNode )
		{
			// The new element is attached to parentNode first, and all attributes are then added
			// to that child.
			XmlNode xmlNode = doc.CreateElement("LinearityCalculator");
			parentNode.AppendChild(xmlNode);
			// Digit counts become part of the format string: linearityDigits 2 turns into "F2", so
			// a limit of 0.5 is written "0.50".
			string linearityDecimalNumbers = this.m_linearityDigits.ToString(CultureInfo.InvariantCulture);
			string slopeDecimalNumbers = this.m_slopeDigits.ToString(CultureInfo.InvariantCulture);
			XmlAttribute defaultLinearityLimitAttribute = doc.CreateAttribute("defaultLinearityLimit");
			defaultLinearityLimitAttribute.InnerText = this.m_defaultLinearityLimit.ToString("F" + linearityDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(defaultLinearityLimitAttribute);
			XmlAttribute defaultSlopeLimitAttribute = doc.CreateAttribute("defaultSlopeLimit");
			defaultSlopeLimitAttribute.InnerText = this.m_defaultSlopeLimit.ToString("F" + slopeDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(defaultSlopeLimitAttribute);
			XmlAttribute segmentDurationAttribute = doc.CreateAttribute("SegmentDuration");
			// Segment duration always gets three decimals, so the default 1.0 is written "1.000".
			segmentDurationAttribute.InnerText = this.m_segmentDuration.ToString("F3", CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(segmentDurationAttribute);
			XmlAttribute numbersSegmentsAttribute = doc.CreateAttribute("NumberSegments");
			numbersSegmentsAttribute.InnerText = this.m_numberOfSegments.ToString(CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(numbersSegmentsAttribute);
			XmlAttribute isPumpPressureAttribute = doc.CreateAttribute("isPumpPressure");
			// This is "true" only for InternalPressure; every other channel type gives "false".
			isPumpPressureAttribute.InnerText = ((this.m_type == LinearityChannelType.InternalPressure)?"true":"false");
			xmlNode.Attributes.Append(isPumpPressureAttribute);
			XmlAttribute linearityMinAttribute = doc.CreateAttribute("linearityMin");
			linearityMinAttribute.InnerText = this.m_linearityMin.ToString("F" + linearityDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(linearityMinAttribute);
			XmlAttribute linearityMaxAttribute = doc.CreateAttribute("linearityMax");
			linearityMaxAttribute.InnerText = this.m_linearityMax.ToString("F" + linearityDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(linearityMaxAttribute);
			XmlAttribute linearityDigitsAttribute = doc.CreateAttribute("linearityDigits");
			// The digit counts are written as the same strings used to build the formats, so a
			// reader can see what precision was applied.
			linearityDigitsAttribute.InnerText = linearityDecimalNumbers;
			xmlNode.Attributes.Append(linearityDigitsAttribute);
			XmlAttribute slopeMinAttribute = doc.CreateAttribute("slopeMin");
			slopeMinAttribute.InnerText = this.m_slopeMin.ToString("F" + slopeDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(slopeMinAttribute);
			XmlAttribute slopeMaxAttribute = doc.CreateAttribute("slopeMax");
			slopeMaxAttribute.InnerText = this.m_slopeMax.ToString("F" + slopeDecimalNumbers, CultureInfo.InvariantCulture);
			xmlNode.Attributes.Append(slopeMaxAttribute);
			XmlAttribute slopeDigitsAttribute = doc.CreateAttribute("slopeDigits");
			slopeDigitsAttribute.InnerText = slopeDecimalNumbers;
			xmlNode.Attributes.Append(slopeDigitsAttribute);
		}
	}

}
