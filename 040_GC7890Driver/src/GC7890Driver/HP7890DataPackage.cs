/*
 * Wraps one XML data notification and exposes its metadata and decoded signal samples. A package
 * whose single root carries a SignalName attribute counts as the first package, and its own root
 * attributes and second child supply the system, tag, frequency and start-time values. Later
 * packages are built with the second constructor, from AttributesFirstPackage and StartTimeNode of
 * the first. Both constructors parse the string into m_Doc and then call InitValues, which also
 * picks RunStartTime and SignalSource out of the root's children.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Driver
{
    internal class HP7890DataPackage
    {
        /// <summary>
        /// Parsed copy of the package string; DataPackage and AttributesFirstPackage read its first
        /// child node as the package root.
        /// </summary>
        private XmlDocument m_Doc;

        private XmlNode m_attSysIDNode;
        private XmlNode m_attXmlnsNode;
        private XmlNode m_attTag1Node;
        private XmlNode m_attTag2Node;
        private XmlNode m_attFrequencyNode;
        private XmlNode m_dataStartTimeNode;
        private XmlNode m_runStartTimeNode;
        private XmlNode m_signalSourceNode;

        /// <summary>
        /// Set only by the first constructor; the second constructor leaves it false.
        /// </summary>
        private Boolean m_isFirstPackage;

        internal static Boolean IsFirstPackage(String dataString)
        {
            try
            {
                XmlDocument docTemp = new XmlDocument();
                docTemp.LoadXml(dataString);

                // An XML declaration or comment before the root is also a child node, so such a
                // string yields false even when the root has SignalName; unparsable input also
                // yields false.
                if (docTemp.ChildNodes.Count == 1)
                {
                    if (docTemp.ChildNodes[0].Attributes != null && docTemp.ChildNodes[0].Attributes["SignalName"] != null)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch { return false; }
        }

        internal HP7890DataPackage(String dataString)
        {
            m_Doc = new XmlDocument();
            m_Doc.LoadXml(dataString);

            XmlNode nodeDataPackage = m_Doc.ChildNodes[0];


            this.m_isFirstPackage = IsFirstPackage(dataString);
            
            // Uses the package's own root attributes and its second child as the start-time node;
            // if the root has fewer than two children, the node list indexer passes null there.
            InitValues(dataString, nodeDataPackage.Attributes, nodeDataPackage.ChildNodes[1]);
        }

        internal HP7890DataPackage(String dataString, XmlAttributeCollection attFirstPackage, XmlNode startTimeFirstPackage)
        {
            m_Doc = new XmlDocument();
            m_Doc.LoadXml(dataString);

            XmlNode nodeDataPackage = m_Doc.ChildNodes[0];

            InitValues(dataString, attFirstPackage, startTimeFirstPackage);
        }

        private void InitValues(String dataString, XmlAttributeCollection attFirstPackage, XmlNode startTimeFirstPackage)
        {
            // GetNamedItem returns null for a missing attribute, and Frequency then reports null.
            m_attSysIDNode = attFirstPackage.GetNamedItem("SystemID");
            m_attXmlnsNode = attFirstPackage.GetNamedItem("xmlns");
            m_attTag1Node = attFirstPackage.GetNamedItem("Tag1");
            m_attTag2Node = attFirstPackage.GetNamedItem("Tag2");
            m_attFrequencyNode = attFirstPackage.GetNamedItem("Frequency");
            m_dataStartTimeNode = startTimeFirstPackage;

            foreach (XmlNode subNode in m_Doc.ChildNodes[0].ChildNodes)
            {
                // The name match is case-sensitive; if a name repeats, the last matching child
                // wins.
                if (String.Compare(subNode.Name, "RunStartTime") == 0)
                    m_runStartTimeNode = subNode;
                else if (String.Compare(subNode.Name, "SignalSource") == 0)
                    m_signalSourceNode = subNode;
            }
        }

        internal Boolean FirstPackage
        {
            get { return m_isFirstPackage; }
        }

        internal double[] DataPackage
        {
            get
            {
                MemoryStream memStr = new MemoryStream(Encoding.UTF8.GetBytes(m_Doc.ChildNodes[0].OuterXml));
                if (memStr != null)
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(DataNotification), Constants.C_HP7890Namespace);
                        DataNotification dataNotification = (DataNotification)serializer.Deserialize(memStr);

                        if (dataNotification.Data.Value == null)
                            return null;
                        byte[] dataValue = dataNotification.Data.Value;

                        // Integer division drops trailing bytes: 20 bytes give 2 samples, and the
                        // last 4 bytes are ignored.
                        double[] doubleArray = new double[dataNotification.Data.Value.Length / 8];

                        for (int i = 0; i < dataNotification.Data.Value.Length / 8; i++)
                        {
                            //data needs to be swapped -> invert byte order for conversion. 
                            Array.Reverse(dataValue, i * 8, 8);
                            // Each sample is the 64-bit integer value converted to double, not a
                            // reinterpreted IEEE bit pattern. On a little-endian host, bytes 00 00
                            // 00 00 00 00 01 00 reverse to the value 256, which gives 256.0. The
                            // reversal changes the deserialized buffer in place.
                            doubleArray[i] = BitConverter.ToInt64(dataValue, i * 8);
                        }
                        // An empty array gives null, as do a missing value and any parse or
                        // deserialization error, so callers never need a catch here.
                        return doubleArray.Length == 0 ? null : doubleArray;
                    }
                    catch (Exception) { return null; }
                }
                else return null;
            }
        }

        internal Int32? Frequency
        {
            get
            {
                if (m_attFrequencyNode != null)
                {
                    try
                    {
                        // For example "1000" gives 1000; non-numeric or out-of-range text gives
                        // null instead of throwing.
                        return Convert.ToInt32(m_attFrequencyNode.InnerText);
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        internal XmlAttributeCollection AttributesFirstPackage
        {
            get
            {
                // Only a first package hands out its root attributes, in the form the second
                // constructor takes for later packages.
                if (m_isFirstPackage == true)
                    return m_Doc.ChildNodes[0].Attributes;
                else
                    return null;
            }
        }

        internal XmlNode StartTimeNode
        {
            get { return m_dataStartTimeNode; }
        }

        internal XmlNode RunStartTimeNode
        {
            get { return m_runStartTimeNode; }
        }

        internal XmlNode SignalSourceNode
        {
            get { return m_signalSourceNode; }
        }
    }
}
