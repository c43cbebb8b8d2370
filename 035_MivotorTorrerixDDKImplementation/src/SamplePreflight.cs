/*
 * Reads one sample's batch-entry data from an XML node in the constructor and exposes it through
 * read-only properties. Fields are filled in order from child elements of the same names, then
 * from an optional CustomInjectionVariables list. Any exception during parsing is swallowed.
 * Fields read before a failure keep their values, and the rest stay at their defaults.
 */
using Mivotor.Torrerix.Symbols;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.Implementation
{
  // ************************************************************
  internal class SamplePreflight : BatchEntryPreflight, ISamplePreflight
  {
    // data
    private string m_Comment;
    private string m_Name;
    private string m_ID;
    private double m_InjectVolume;
    bool m_IsRepeated;
    private int m_Number;
    string m_Position;
    SampleType m_SampleType;
    private string m_LocalUrl;
    /// <summary>
    /// Stays null when the CustomInjectionVariables element is absent or parsing stopped before it,
    /// so readers of the property must allow for null.
    /// </summary>
    private List<ICustomVariable> m_CustomInjectionVariables;

    // ************************************************************
    internal SamplePreflight(DDK ddk, XmlNode entryNode)
        : base(ddk, entryNode)
    {
      // If an element is missing or a number will not parse, reading stops at that point and
      // construction still succeeds.
      try
      {

        XmlNode NameNode = entryNode.SelectSingleNode("Comment");
        m_Comment = NameNode.InnerText;

        XmlNode CommentNode = entryNode.SelectSingleNode("Name");
        m_Name = CommentNode.InnerText;

        XmlNode IDNode = entryNode.SelectSingleNode("ID");
        m_ID = IDNode.InnerText;

        XmlNode InjectVolumeNode = entryNode.SelectSingleNode("InjectVolume");
        // Parsed with invariant culture, so the text must use a dot as decimal separator, as in
        // "2.5".
        m_InjectVolume = double.Parse(InjectVolumeNode.InnerText, CultureInfo.InvariantCulture);

        XmlNode IsRepeatedNode = entryNode.SelectSingleNode("IsRepeated");
        // Only the exact text "True" gives true; "true" or "1" give false.
        m_IsRepeated = IsRepeatedNode.InnerText == "True";

        XmlNode NumberNode = entryNode.SelectSingleNode("Number");
        m_Number = int.Parse(NumberNode.InnerText, CultureInfo.InvariantCulture);

        XmlNode PositionNode = entryNode.SelectSingleNode("Position");
        m_Position = PositionNode.InnerText;

        XmlNode SampleTypeNode = entryNode.SelectSingleNode("SampleType");
        // The parsed integer is cast straight to SampleType, with no check that it names a defined
        // member.
        m_SampleType = (SampleType)(int.Parse(SampleTypeNode.InnerText, CultureInfo.InvariantCulture));

        XmlNode LocalUrlNode = entryNode.SelectSingleNode("LocalUrl");
        m_LocalUrl = LocalUrlNode.InnerText;

        XmlNode customInjVarsNode = entryNode.SelectSingleNode("CustomInjectionVariables");
        if (customInjVarsNode != null)
        {

          XmlNodeList nodes = customInjVarsNode.SelectNodes("CustomVariable");

          int count = nodes.Count;
          // Sized to the number of CustomVariable children, and filled with one entry per child in
          // document order.
          m_CustomInjectionVariables = new List<ICustomVariable>(count);

          foreach (XmlNode node in nodes)
          {
            // A child element that is missing leaves its default, which is an empty string or the
            // zero value of CustomVariableType.
            string name = string.Empty, value = string.Empty;
            CustomVariableType type = new CustomVariableType();
            string unit = string.Empty;
            string digits = string.Empty;

            XmlNode nameNode = node.SelectSingleNode("Name");
            if (nameNode != null)
            {
              name = nameNode.InnerText;
            }

            XmlNode typeNode = node.SelectSingleNode("Type");
            if (typeNode != null)
            {
              type = (CustomVariableType)int.Parse(typeNode.InnerText, CultureInfo.InvariantCulture);
            }

            XmlNode unitNode = node.SelectSingleNode("Unit");
            if (unitNode != null)
            {
              unit = unitNode.InnerText;
            }

            XmlNode digitsNode = node.SelectSingleNode("Digits");
            if (digitsNode != null)
            {
              digits = digitsNode.InnerText;
            }

            XmlNode valueNode = node.SelectSingleNode("Value");
            if (valueNode != null)
            {
              value = valueNode.InnerText;
            }

            CustomVariable customVariable = new CustomVariable(name, type, value);
            m_CustomInjectionVariables.Add(customVariable);
          }
        }
      }
      catch
      {
        // We don't throw if the version of ComputeSamplesPreflight is outdated
      }

    } // Constructor

    #region ISamplePreflight Members
    public string Comment { get { return m_Comment; } }

    public string Name { get { return m_Name; } }

    public string ID { get { return m_ID; } }

    public double InjectVolume { get { return m_InjectVolume; } }

    public bool IsRepeated { get { return m_IsRepeated; } }

    public int Number { get { return m_Number; } }

    public string Position { get { return m_Position; } }

    public SampleType SampleType { get { return m_SampleType; } }

    public string LocalUrl { get { return m_LocalUrl; } }

    /// <summary>
    /// Returns the stored list itself, so a change made through it is seen by every later reader.
    /// </summary>
    public List<ICustomVariable> CustomInjectionVariables { get { return m_CustomInjectionVariables; } }

    #endregion
  }
}
