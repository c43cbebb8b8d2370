/*
 * Serializes typed symbol attributes into XML. Each instance holds a category, a flags character
 * and an EAttributeType, and Submit appends an Attribute element under a given parent node. Each
 * derived class passes its fixed type to the base constructor, then calls base.Submit first so
 * that m_xmlNode exists. It then adds either one Value attribute or one Element child per array
 * item. Characters are written as their numeric code, and floating values use the invariant
 * culture.
 */
using System;
using System.Xml;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  internal class SymbolAttribute
  {
    /// <summary>
    /// Submit writes each member's ordinal as the Type attribute, so reordering members changes the
    /// output. For example, at_long is 4 and at_doubleArray is 13.
    /// </summary>
    internal enum EAttributeType
    {
        at_void,
        at_small,
        at_char,
        at_short,
        at_long,
        at_float,
        at_string,
        at_crSymbol,
        at_smallArray,
        at_charArray,
        at_shortArray,
        at_longArray,
        at_floatArray,
        at_doubleArray,
        at_stringArray,
        at_attributeArray
    };

    private short m_Category;
    private char m_Flags;
    private EAttributeType m_Type;
    /// <summary>
    /// Set by each Submit call to the element it just created, so derived classes must call
    /// base.Submit before adding values. After repeated calls it refers only to the last element.
    /// </summary>
    protected XmlNode m_xmlNode;

    internal SymbolAttribute( EAttributeType type, short category, char flags )
    {
      m_Type = type;
      m_Category = category;
      m_Flags = flags;
    }

    internal virtual void Submit(XmlDocument doc, XmlNode parentNode)
    {
      // A new element is created and appended on every call, so submitting twice yields two
      // Attribute elements under the parent.
      m_xmlNode = doc.CreateElement("Attribute");
      parentNode.AppendChild(m_xmlNode);

      XmlAttribute att1 = doc.CreateAttribute("Category");
      att1.InnerText = m_Category.ToString();
      m_xmlNode.Attributes.Append(att1);

      XmlAttribute att2 = doc.CreateAttribute("Flags");
      // The flags character is written as its numeric code: '\x01' becomes "1".
      att2.InnerText = ((int) m_Flags).ToString();
      m_xmlNode.Attributes.Append(att2);

      XmlAttribute att3 = doc.CreateAttribute("Type");
      att3.InnerText = ((int) m_Type).ToString();
      m_xmlNode.Attributes.Append(att3);
    }

    internal short Category
    {
      get { return m_Category; }
    }

    internal char Flags
    {
      get { return m_Flags; }
    }

    internal EAttributeType Type
    {
      get { return m_Type; }
    }
    }

    /// <summary>
    /// Derived classes pair one value type with one EAttributeType. char maps to at_small, short to
    /// at_short, int to at_long, float to at_float, and their arrays to the matching array types.
    /// </summary>
    internal class SmallSymbolAttribute : SymbolAttribute
    {
    private char m_Value;

    internal SmallSymbolAttribute(short category, char value, char flags)
      : base(EAttributeType.at_small, category, flags)
    {
      m_Value = value;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      XmlAttribute att = doc.CreateAttribute("Value");
      // As with the flags, the char value is written as a number: 'A' becomes "65".
      att.InnerText = ((int) m_Value).ToString();
      m_xmlNode.Attributes.Append(att);
    }

    internal char Value
    {
      get { return m_Value; }
    }
  }

  internal class SmallArraySymbolAttribute : SymbolAttribute
  {
    private char[] m_Values;

    internal SmallArraySymbolAttribute(short category, char[] values, char flags)
      : base(EAttributeType.at_smallArray, category, flags)
    {
      m_Values = values;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      // An empty array produces an Attribute element with no Element children. A null array makes
      // foreach throw NullReferenceException.
      foreach (char value in m_Values)
      {
        XmlNode childNode = doc.CreateElement("Element");
        m_xmlNode.AppendChild(childNode);

        XmlAttribute att = doc.CreateAttribute("Value");
        att.InnerText = ((int) value).ToString();
        childNode.Attributes.Append(att);
      }
    }

    internal char[] Values
    {
      get { return m_Values; }
    }
  }

  internal class ShortSymbolAttribute : SymbolAttribute
  {
    private short m_Value;

    internal ShortSymbolAttribute(short category, short value, char flags)
      : base(EAttributeType.at_short, category, flags)
    {
      m_Value = value;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      XmlAttribute att = doc.CreateAttribute("Value");
      att.InnerText = m_Value.ToString();
      m_xmlNode.Attributes.Append(att);
    }

    internal short Value
    {
      get { return m_Value; }
    }
  }

  internal class ShortArraySymbolAttribute : SymbolAttribute
  {
    private short[] m_Values;

    internal ShortArraySymbolAttribute(short category, short[] values, char flags)
      : base(EAttributeType.at_shortArray, category, flags)
    {
      m_Values = values;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      foreach (short value in m_Values)
      {
        XmlNode childNode = doc.CreateElement("Element");
        m_xmlNode.AppendChild(childNode);

        XmlAttribute att = doc.CreateAttribute("Value");
        att.InnerText = value.ToString();
        childNode.Attributes.Append(att);
      }
    }

    internal short[] Values
    {
      get { return m_Values; }
    }
  }

  /// <summary>
  /// An int value is tagged as at_long, giving Type="4". For example, category 3, value 42 and
  /// flags '\x01' produce Category="3" Flags="1" Type="4" Value="42".
  /// </summary>
  internal class IntSymbolAttribute : SymbolAttribute
  {
    private int m_Value;

    internal IntSymbolAttribute(short category, int value, char flags)
      : base(EAttributeType.at_long, category, flags)
    {
      m_Value = value;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      XmlAttribute att = doc.CreateAttribute("Value");
      att.InnerText = m_Value.ToString();
      m_xmlNode.Attributes.Append(att);
    }

    internal int Value
    {
      get { return m_Value; }
    }
  }

  internal class IntArraySymbolAttribute : SymbolAttribute
  {
    private int[] m_Values;

    internal IntArraySymbolAttribute(short category, int[] values, char flags)
      : base(EAttributeType.at_longArray, category, flags)
    {
      m_Values = values;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      foreach (int value in m_Values)
      {
        XmlNode childNode = doc.CreateElement("Element");
        m_xmlNode.AppendChild(childNode);

        XmlAttribute att = doc.CreateAttribute("Value");
        att.InnerText = value.ToString();
        childNode.Attributes.Append(att);
      }
    }

    internal int[] Values
    {
      get { return m_Values; }
    }
  }

  internal class FloatSymbolAttribute : SymbolAttribute
  {
    private float m_Value;

    internal FloatSymbolAttribute(short category, float value, char flags)
      : base(EAttributeType.at_float, category, flags)
    {
      m_Value = value;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      XmlAttribute att = doc.CreateAttribute("Value");
      // The invariant culture keeps the decimal point fixed, so 1.5 is written as "1.5" under
      // every system locale, never "1,5".
      att.InnerText = m_Value.ToString(CultureInfo.InvariantCulture);
      m_xmlNode.Attributes.Append(att);
    }

    internal float Value
    {
      get { return m_Value; }
    }
  }

  internal class FloatArraySymbolAttribute : SymbolAttribute
  {
    private float[] m_Values;

    internal FloatArraySymbolAttribute(short category, float[] values, char flags)
      : base(EAttributeType.at_floatArray, category, flags)
    {
      m_Values = values;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      foreach (float value in m_Values)
      {
        XmlNode childNode = doc.CreateElement("Element");
        m_xmlNode.AppendChild(childNode);

        XmlAttribute att = doc.CreateAttribute("Value");
        att.InnerText = value.ToString(CultureInfo.InvariantCulture);
        childNode.Attributes.Append(att);
      }
    }

    internal float[] Values
    {
      get { return m_Values; }
    }
  }

  /// <summary>
  /// This class only covers arrays. The enum's at_void, at_char, at_string, at_crSymbol,
  /// at_charArray, at_stringArray and at_attributeArray have no class of their own here.
  /// </summary>
  internal class DoubleArraySymbolAttribute : SymbolAttribute
  {
    private double[] m_Values;

    internal DoubleArraySymbolAttribute(short category, double[] values, char flags)
      : base(EAttributeType.at_doubleArray, category, flags)
    {
      m_Values = values;
    }

    internal override void Submit(XmlDocument doc, XmlNode parentNode)
    {
      base.Submit(doc, parentNode);

      // Each double becomes its own Element child, in array order, written with the invariant
      // culture.
      foreach (double value in m_Values)
      {
        XmlNode childNode = doc.CreateElement("Element");
        m_xmlNode.AppendChild(childNode);

        XmlAttribute att = doc.CreateAttribute("Value");
        att.InnerText = value.ToString(CultureInfo.InvariantCulture);
        childNode.Attributes.Append(att);
      }
    }

    internal double[] Values
    {
      get { return m_Values; }
    }
  }
}
