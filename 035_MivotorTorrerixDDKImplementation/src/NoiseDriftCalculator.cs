/*
 * Holds noise and drift limits and their allowed ranges, and writes them as attributes of one
 * NoiseDrift element under a given parent node. The constructor stores all eight values unchanged.
 * Each Submit call appends a new element, so calling it twice yields two elements. Noise values
 * are formatted with the noise digit count and drift values with the drift digit count, always in
 * invariant culture.
 */
using System.Xml;
using System.Globalization;


namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class NoiseDriftCalculator
  {
    // data
    private double m_defaultNoiseLimit;
    private double m_defaultDriftLimit;
    private double m_noiseMinimum;
    private double m_noiseMaximum;
    /// <summary>
    /// Sets the fixed-point precision of the three noise values; for example, 3 writes 0.5 as
    /// "0.500".
    /// </summary>
    private long m_noiseDigits;
    private double m_driftMinimum;
    private double m_driftMaximum;
    /// <summary>
    /// Sets the precision of the three drift values in the same way, independent of the noise digit
    /// count.
    /// </summary>
    private long m_driftDigits;

    // ************************************************************
    internal NoiseDriftCalculator(
      double defaultNoiseLimit,
      double defaultDriftLimit,
      double noiseMinimum,
      double noiseMaximum,
      long noiseDigits,
      double driftMinimum,
      double driftMaximum,
      long driftDigits)
    {
      m_defaultNoiseLimit = defaultNoiseLimit;
      m_defaultDriftLimit = defaultDriftLimit;
      m_noiseMinimum = noiseMinimum;
      m_noiseMaximum = noiseMaximum;
      m_noiseDigits = noiseDigits;
      m_driftMinimum = driftMinimum;
      m_driftMaximum = driftMaximum;
      m_driftDigits = driftDigits;
    
    }
    // ************************************************************
    internal void Submit(XmlDocument doc, XmlNode parentNode)
    {
      // The element is created by doc and then appended, so parentNode must belong to doc or
      // AppendChild throws.
      XmlNode node = doc.CreateElement("NoiseDrift");
      parentNode.AppendChild(node);

      // Becomes part of the format string "F" plus the count, so a count of 2 gives "F2" and 1.234
      // is written as "1.23".
      string digitsT = m_noiseDigits.ToString(CultureInfo.InvariantCulture);
      XmlAttribute nAttr = doc.CreateAttribute("defaultNoiseLimit");
      nAttr.InnerText = m_defaultNoiseLimit.ToString("F" + digitsT, CultureInfo.InvariantCulture);
      node.Attributes.Append(nAttr);

      XmlAttribute nMinAttr = doc.CreateAttribute("noiseMin");
      nMinAttr.InnerText = m_noiseMinimum.ToString("F" + digitsT, CultureInfo.InvariantCulture);
      node.Attributes.Append(nMinAttr);

      XmlAttribute nMaxAttr = doc.CreateAttribute("noiseMax");
      nMaxAttr.InnerText = m_noiseMaximum.ToString("F" + digitsT, CultureInfo.InvariantCulture);
      node.Attributes.Append(nMaxAttr);

      XmlAttribute nDAttr = doc.CreateAttribute("noiseDigits");
      // Written as plain integer text rather than through the fixed-point format.
      nDAttr.InnerText = digitsT;
      node.Attributes.Append(nDAttr);

      // Drift values get their own format string, so drift and noise may show different numbers of
      // decimals.
      string digitsD = m_driftDigits.ToString(CultureInfo.InvariantCulture);
      XmlAttribute dAttr = doc.CreateAttribute("defaultDriftLimit");
      dAttr.InnerText = m_defaultDriftLimit.ToString("F" + digitsD, CultureInfo.InvariantCulture);
      node.Attributes.Append(dAttr);

      XmlAttribute dminAttr = doc.CreateAttribute("driftMin");
      dminAttr.InnerText = m_driftMinimum.ToString("F" + digitsD, CultureInfo.InvariantCulture);
      node.Attributes.Append(dminAttr);

      XmlAttribute dmaxAttr = doc.CreateAttribute("driftMax");
      dmaxAttr.InnerText = m_driftMaximum.ToString("F" + digitsD, CultureInfo.InvariantCulture);
      node.Attributes.Append(dmaxAttr);

      XmlAttribute dDAttr = doc.CreateAttribute("driftDigits");
      dDAttr.InnerText = digitsD;
      node.Attributes.Append(dDAttr);
    }
    // ************************************************************
  }
}
