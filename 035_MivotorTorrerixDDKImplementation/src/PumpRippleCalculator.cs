/*
 * Holds a signal threshold, a default ripple limit and the allowed ripple range, and writes them
 * as attributes of one PumpRipple element under a given parent node. Each Submit call appends a
 * fresh element. All four values are formatted in invariant culture with the single ripple digit
 * count.
 */
using System.Xml;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class PumpRippleCalculator
  {
    // data
    private double m_thresholdSignal;
    private double m_defaultRippleLimit;
    private double m_rippleMinimum;
    private double m_rippleMaximum;
    private long m_rippleDigits;
    // ************************************************************
    internal PumpRippleCalculator(
      double thresholdSignal,
      double defaultRippleLimit,
      double rippleMinimum,
      double rippleMaximum,
      long rippleDigits)
    {
      m_thresholdSignal = thresholdSignal;
      m_defaultRippleLimit = defaultRippleLimit;
      m_rippleMinimum = rippleMinimum;
      m_rippleMaximum = rippleMaximum;
      m_rippleDigits = rippleDigits;
    }
    // ************************************************************
    internal void Submit(XmlDocument doc, XmlNode parentNode)
    {
      // parentNode must belong to doc, because the element is created by doc before it is
      // appended.
      XmlNode node = doc.CreateElement("PumpRipple");
      parentNode.AppendChild(node);

      // The ripple digit count also sets the threshold's precision; with 1 digit, a threshold of
      // 12.34 is written as "12.3".
      string digits = m_rippleDigits.ToString(CultureInfo.InvariantCulture);
      XmlAttribute thresholdAttr = doc.CreateAttribute("thresholdSignal");
      thresholdAttr.InnerText = m_thresholdSignal.ToString("F" + digits, CultureInfo.InvariantCulture);
      node.Attributes.Append(thresholdAttr);
      XmlAttribute rAttr = doc.CreateAttribute("defaultRippleLimit");
      rAttr.InnerText = m_defaultRippleLimit.ToString("F" + digits, CultureInfo.InvariantCulture);
      node.Attributes.Append(rAttr);

      XmlAttribute rMinAttr = doc.CreateAttribute("rippleMin");
      rMinAttr.InnerText = m_rippleMinimum.ToString("F" + digits, CultureInfo.InvariantCulture);
      node.Attributes.Append(rMinAttr);

      XmlAttribute rMaxAttr = doc.CreateAttribute("rippleMax");
      rMaxAttr.InnerText = m_rippleMaximum.ToString("F" + digits, CultureInfo.InvariantCulture);
      node.Attributes.Append(rMaxAttr);

      XmlAttribute rDAttr = doc.CreateAttribute("rippleDigits");
      // The count is written as raw integer text after the four formatted values.
      rDAttr.InnerText = digits;
      node.Attributes.Append(rDAttr);
    }
    // ************************************************************
  }
}
