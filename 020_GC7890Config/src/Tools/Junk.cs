/*
 * Loads an embedded XML list of supported injectors, inlets, detectors, cryo options and unit
 * mappings once, in the static constructor, and uses a driver configuration document's
 * ConfigurationTemplate to fill in whatever its WorkingConfiguration lacks. NormalizeConfiguration
 * walks the template's child lists, copies in any list that is absent, and then calls
 * JoinConfiguration for every list. JoinConfiguration picks one template Device and appends clones
 * of it for each missing location or index. The static lists are shared by all instances, while
 * each instance edits only its own parsed document. Static helpers validate device names and push
 * data-bound values; two small structs carry the loaded list entries.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Text; 
using System.Reflection;
using GC7890Client;
using System.IO;  



namespace GC7890Config.Tools
{
    /// <summary>
    /// Each instance wraps one configuration document. The supported-device arrays and unit maps
    /// are static, so every instance shares them.
    /// </summary>
    public class GC7890ConfigXml
    {

        /// <summary>
        /// The parsed configuration; JoinConfiguration and NormalizeConfiguration change this
        /// document in place.
        /// </summary>
        private XmlDocument m_Doc;

        /// <summary>
        /// Filled by FindEverything. When loading the embedded list fails inside XmlDocument.Load,
        /// the catch leaves an empty document and these arrays come out empty.
        /// </summary>
        private static SupportedDevice[] m_SupportedInjectors;
        private static SupportedDevice[] m_SupportedInlets;
        private static SupportedDevice[] m_SupportedDetectors;
        private static Dictionary<string, UnitMap[]> m_UnitMaps;

        /// <summary>
        /// First ChannelInfo port. Missing channels get BASE_PORT + 2*i, giving 10000, 10002, 10004
        /// and 10006 for ChannelInfoID 0, 2, 4 and 6.
        /// </summary>
        const int BASE_PORT = 10000; 

        public static SupportedDevice[] SupportedInjectors
        {
            get
            {
                return m_SupportedInjectors;
            }
        }

        public static SupportedDevice[] SupportedInlets
        {
            get
            {
                return m_SupportedInlets;
            }
        }

        public static SupportedDevice[] SupportedDetectors
        {
            get
            {
                return m_SupportedDetectors;
            }
        }

        public static Dictionary<string, UnitMap[]> UnitMaps
        {
            get
            {
                return m_UnitMaps;
            }
        }


        private static SupportedDevice[] m_SupportedCyros;

        public static SupportedDevice[] SupportedCyros
        {
            get
            {
                return m_SupportedCyros;
            }
        }


        /// <summary>
        /// LoadXml throws XmlException on malformed input. Nothing is normalized until
        /// NormalizeConfiguration is called.
        /// </summary>
        public GC7890ConfigXml(string input)
        {
            m_Doc = new XmlDocument();
            m_Doc.LoadXml(input);

        }



        /// <summary>
        /// Runs before the first use of the class, so the static lists and unit maps are ready
        /// before any instance or static property is touched.
        /// </summary>
        static GC7890ConfigXml()
        {
            FindEverything();
        }

        /// <summary>
        /// Returns the whole document as a string after normalizing. Both
        /// //Driver/WorkingConfiguration and the template's WorkingConfiguration must exist;
        /// otherwise a null node is dereferenced.
        /// </summary>
        public string NormalizeConfiguration()
        {

            XmlNode workingConfigurationSection = m_Doc.SelectSingleNode("//Driver/WorkingConfiguration");

            XmlNodeList template = m_Doc.SelectSingleNode("//Driver/ConfigurationTemplate/WorkingConfiguration").ChildNodes;

            foreach (XmlNode n in template)
            {
                // Comment nodes in the template have no element name to match, so they are
                // skipped.
                if (n.NodeType != XmlNodeType.Comment)
                {

                    // A list missing from the working section, such as "ValveList", is deep-cloned
                    // from the template. JoinConfiguration still runs afterwards, because the
                    // template list may not hold every device location or index.
                    if (workingConfigurationSection.SelectSingleNode(n.Name) == null)
                    {
                        XmlNode toInsert = m_Doc.SelectSingleNode("//Driver/ConfigurationTemplate/WorkingConfiguration/" + n.Name).Clone();
                        workingConfigurationSection.AppendChild(toInsert);
                        JoinConfiguration(n.Name);
                    }
                    else
                    {
                        JoinConfiguration(n.Name);
                    }
                }
            }

            return m_Doc.OuterXml;

        }

        /// <summary>
        /// Takes a list element name, e.g. "DetectorList", and strips "List" to get the device name
        /// "Detector". A name that is not one of the eleven keys below makes the dictionary lookup
        /// throw KeyNotFoundException.
        /// </summary>
        private void JoinConfiguration(String list)
        {
            XmlNode working = m_Doc.SelectSingleNode("//Driver/WorkingConfiguration/" + list);

            string deviceName = list.Replace("List", "");

            //needed to determine the default type
            Dictionary<string, string> defaultType = new Dictionary<string, string>();
            defaultType.Add("MainDevice", "default");
            defaultType.Add("Injector", "G2913A");
            defaultType.Add("Sampler", "G3430A");
            defaultType.Add("Inlet", "SS");
            defaultType.Add("Detector", "FID_EPC");
            defaultType.Add("ChannelInfo", "FID");
            defaultType.Add("Oven", "default");
            defaultType.Add("Column", "default");
            defaultType.Add("AuxEPC", "default");
            defaultType.Add("AuxPCM", "default");
            defaultType.Add("Valve", "default");




            string searchSubType = defaultType[deviceName];

            XmlNode sourceDevice = null;

            // Chooses the first template Device whose '|'-separated InitializationType contains
            // the default subtype. For example, "SS|PTV" matches "SS" for Inlet. When none
            // matches, sourceDevice stays null. Each template Device must carry an
            // InitializationType attribute.
            foreach (XmlNode template in m_Doc.SelectNodes(String.Format("//Driver/ConfigurationTemplate/Device[@name='{0}']", deviceName)))
            {
                if (Array.Exists(template.SelectSingleNode("@InitializationType").Value.Split(new char[] { '|' }), delegate (string item)
                {
                    return item == searchSubType;
                }))
                {
                    sourceDevice = template;
                    break;
                }
            }


            // Every device name in defaultType has a case here. Single devices are checked for
            // existence, located devices are filled by location, and indexed devices are filled by
            // index.
            switch (deviceName)
            {
                case ("Inlet"):
                case ("Injector"):
                    XmlNodeList injectorDevice = working.SelectNodes(String.Format("Device[@name='{0}']", deviceName));

                    // With no device present, the first clone keeps the template's DeviceName and
                    // Location. The second clone is renamed, e.g. "BackInlet" with Location
                    // "Back".
                    if (injectorDevice.Count == 0)
                    {
                        working.AppendChild(sourceDevice.Clone());

                        // create the front and the back device
                        XmlNode back = working.AppendChild(sourceDevice.Clone());
                        back.SelectSingleNode(@"Extended/Parameter[@name='DeviceName']").InnerText = "Back" + deviceName;
                        back.SelectSingleNode(@"Extended/Parameter[@name='Location']").InnerText = "Back";

                    }

                    //okay one injector there...need to find the one missing....and just rename/relocate it
                    if (injectorDevice.Count == 1)
                    {
                        string missingLocation;
                        // Compared case-insensitively. Any location other than "front", such as
                        // "Both", leads to adding a Front device. When two or more devices already
                        // exist, neither branch adds anything.
                        if (injectorDevice.Item(0).SelectSingleNode(@"Extended/Parameter[@name='Location']").InnerText.ToLower() == "front")
                        {
                            missingLocation = "Back";
                        }
                        else
                        {
                            missingLocation = "Front";
                        }

                        XmlNode toInsert = working.AppendChild(sourceDevice.Clone());
                        toInsert.SelectSingleNode(@"Extended/Parameter[@name='DeviceName']").InnerText = missingLocation + deviceName;
                        toInsert.SelectSingleNode(@"Extended/Parameter[@name='Location']").InnerText = missingLocation;

                    }

                    break;

                case ("Oven"):
                case ("MainDevice"):
                case ("Sampler"):
                    //just check existence
                    if (working.SelectSingleNode(String.Format("Device[@name='{0}']", deviceName)) == null)
                    {
                        working.AppendChild(sourceDevice.Clone());
                    }

                    break;

                case ("Detector"):
                    //4 detector locations, add the missing ones
                    XmlNodeList detectorDevice = working.SelectNodes(String.Format("Device[@name='{0}']", deviceName));

                    // There are four detector positions, indices 0 to 3. A position counts as
                    // present only if some existing detector's Location text equals the location
                    // string exactly, with case mattering.
                    for (int i = 0; i < 4; ++i)
                    {
                        string location = GC789DetectorInfo.LocationStrOf(i);

                        //search if the location already exists, if not append it to the working device
                        bool found = false;

                        foreach (XmlNode detector in detectorDevice)
                        {

                            XmlNode detectorLocation = detector.SelectSingleNode(@"Extended/Parameter[@name='Location']");


                            if (String.Compare(location, detectorLocation.InnerText) == 0)
                            {
                                found = true;
                                break;

                            }
                        }

                        if (!found)
                        {
                            XmlNode toInsert = working.AppendChild(sourceDevice.Clone());


                            XmlNode detectorDeviceName = toInsert.SelectSingleNode(@"Extended/Parameter[@name='DeviceName']");
                            XmlNode detectorDeviceLocation = toInsert.SelectSingleNode(@"Extended/Parameter[@name='Location']");
                            XmlNode detectorChannelRef = toInsert.SelectSingleNode(@"Extended/Parameter[@name='ChannelRef_0']");


                            // The missing position i is numbered from one and its channel
                            // reference steps by two. For example, i = 2 gives DeviceName "GC_3",
                            // ChannelRef_0 "4" and the location of index 2.
                            detectorDeviceName.InnerText = "GC_" + Convert.ToString(i + 1);
                            detectorDeviceLocation.InnerText = location;
                            detectorChannelRef.InnerText = Convert.ToString(i * 2);
                        }

                    }
                    break;

                case ("ChannelInfo"):
                    //index based, always at 0 2 4 6 detector ports

                    /*
                    <Extended>
                          <Parameter name="DeviceName">GC_4</Parameter>
                          <Parameter name="ChannelInfoID">6</Parameter>
                          <Parameter name="Port">10006</Parameter>
                        </Extended>
                    */

                    {
                        // Existing ChannelInfoID values are parsed with int.Parse. A missing or
                        // non-numeric ID throws.
                        List<int> usedIndices = FindUsedIndices(working, deviceName, "ChannelInfoID");
                        for (int i = 0; i < 4; ++i)
                        {
                            // Only IDs 0, 2, 4 and 6 are checked. For example, i = 3 with ID 6
                            // absent adds ID 6, name "GC_4" and port 10006, as in the sample
                            // above.
                            if (!usedIndices.Contains(i * 2))
                            {
                                XmlNode toInsert = working.AppendChild(sourceDevice.Clone());

                                XmlNode channelInfoId = toInsert.SelectSingleNode(@"Extended/Parameter[@name='ChannelInfoID']");
                                XmlNode channelInfoName = toInsert.SelectSingleNode(@"Extended/Parameter[@name='DeviceName']");
                                XmlNode channelInfoPort = toInsert.SelectSingleNode(@"Extended/Parameter[@name='Port']");

                                channelInfoId.InnerText = Convert.ToString(i * 2);
                                channelInfoName.InnerText = "GC_" + Convert.ToString(i + 1);
                                channelInfoPort.InnerText = Convert.ToString(BASE_PORT + 2 * i);
                            }
                        }
                    }
                    break;
                case ("Column"):

                    // Columns use indices 0 to 5, named "Column1" to "Column6"; the cases below
                    // work the same way with their own counts and prefixes.
                    AddMissingDevices(working, deviceName, sourceDevice, 6, deviceName);
                    break;

                case ("AuxEPC"):

                    // Nine pressure devices, indices 0 to 8, named "AuxPress1" to "AuxPress9".
                    AddMissingDevices(working, deviceName, sourceDevice, 9, "AuxPress");

                    break;

                case ("AuxPCM"):

                    // Six devices, indices 0 to 5, named "PCM1" to "PCM6".
                    AddMissingDevices(working, deviceName, sourceDevice, 6, "PCM");

                    break;

                case ("Valve"):

                    // Eight valves, indices 0 to 7, named "Valve1" to "Valve8".
                    AddMissingDevices(working, deviceName, sourceDevice, 8, deviceName);
                    break;
            }
        }

        /// <summary>
        /// Collects the integer value of the named Extended parameter from each direct child Device
        /// with the given name. Duplicates are kept. A device lacking the parameter, or with a
        /// non-numeric value, makes this throw.
        /// </summary>
        private static List<int> FindUsedIndices(XmlNode node, string searchDevice, string searchIndex)
        {
            List<int> usedIndices = new List<int>();
            foreach (XmlNode usedDevice in node.SelectNodes(String.Format("Device[@name='{0}']", searchDevice)))
            {
                int index = int.Parse(usedDevice.SelectSingleNode(String.Format("Extended/Parameter[@name='{0}']", searchIndex)).InnerText);
                usedIndices.Add(index);
            }
            return usedIndices;
        }

        /// <summary>
        /// Appends a template clone for each index from 0 to maxDevices - 1 that is not yet used.
        /// For example, Valves with Index 0 and 3 and a maximum of 8 gain indices 1, 2, 4, 5, 6 and
        /// 7, named "Valve2", "Valve3", "Valve5" and so on. Existing devices, including any outside
        /// the range, are left untouched.
        /// </summary>
        private static void AddMissingDevices(XmlNode node, String searchStr, XmlNode source, int maxDevices, string deviceName)
        {
            List<int> usedIndices = FindUsedIndices(node, searchStr, "Index");

            for (int i = 0; i < maxDevices; ++i)
            {
                if (!usedIndices.Contains(i))
                {
                    XmlNode toInsert = node.AppendChild(source.Clone());

                    XmlNode auxIndex = toInsert.SelectSingleNode(@"Extended/Parameter[@name='Index']");
                    XmlNode auxName = toInsert.SelectSingleNode(@"Extended/Parameter[@name='DeviceName']");

                    auxIndex.InnerText = Convert.ToString(i);
                    auxName.InnerText = deviceName + Convert.ToString(i + 1);
                }
            }
        }

        /// <summary>
        /// Reads the embedded SupportedLists.xml resource and fills all the static lists from it.
        /// Load exceptions are swallowed, so the lists are built from whatever document resulted.
        /// </summary>
        private static void FindEverything()
        {
            XmlDocument doc = null;

            try
            {
                Type type = typeof(SupportedDevice);
                Stream stream = type.Assembly.GetManifestResourceStream("GC7890Config.SupportedLists.xml");

                doc = new XmlDocument();
                doc.Load(stream);
            }
            catch (Exception)
            {
            }

            m_SupportedInjectors = FindSupportedDevice(doc, "Injector");
            m_SupportedInlets = FindSupportedDevice(doc, "Inlet");
            m_SupportedDetectors = FindSupportedDevice(doc, "Detector");

            m_SupportedCyros = FindSupportedDevice(doc, "Cryo");

            FindUnitMaps(doc);

        }

        /// <summary>
        /// Builds one entry per Device of the given type, in document order. Each entry needs name,
        /// ResourceName and presets attributes.
        /// </summary>
        private static SupportedDevice[] FindSupportedDevice(XmlDocument doc, string deviceName)
        {
            string searchPattern = String.Format("//Driver/SupportedComponents/Device[@type='{0}']", deviceName);

            XmlNodeList foundEntries = doc.SelectNodes(searchPattern);
            SupportedDevice[] found = new SupportedDevice[foundEntries.Count];

            int i = 0;
            foreach (XmlNode entry in foundEntries)
            {
                XmlNode name = entry.SelectSingleNode("@name");
                XmlNode friendlyName = entry.SelectSingleNode("@ResourceName");
                XmlNode presets = entry.SelectSingleNode("@presets");

                // look if the hardware is 789xA/789xB
                if (friendlyName.InnerXml == "DEVICE_TYPE_ID")
                {
                    found[i++] = new SupportedDevice(name.InnerXml, GC7890DeviceTypeIDHelper.GetFriendlyName((Agilent.Analytical.WS7890.Client.DeviceTypeID)Enum.Parse(typeof(Agilent.Analytical.WS7890.Client.DeviceTypeID), name.InnerXml)), presets.InnerXml);
                }
                else
                {
                    found[i++] = new SupportedDevice(name.InnerXml, Properties.Resources.ResourceManager.GetString(friendlyName.InnerXml), presets.InnerXml);
                }
            }

            return found;
        }

        /// <summary>
        /// Groups every Unit entry by its name attribute into one array per name. For example,
        /// three Unit elements named "Pressure" give the key "Pressure" mapped to three UnitMap
        /// values in document order.
        /// </summary>
        private static void FindUnitMaps(XmlDocument doc)
        {

            m_UnitMaps = new Dictionary<string, UnitMap[]>();
            string searchPattern = String.Format("//Driver/UnitMapping/Unit");

            XmlNodeList tmpFound = doc.SelectNodes(searchPattern);

            // Used only as a set of distinct unit names. The bool value is never read.
            Dictionary<string, bool> cmUnits = new Dictionary<string, bool>();

            foreach(XmlNode node in tmpFound)
            {
                XmlNode name = node.SelectSingleNode("@name");
                if(!cmUnits.ContainsKey(name.InnerXml))
                {
                    cmUnits.Add(name.InnerXml, true);
                }

            }

            foreach (KeyValuePair<string, bool> kvp in cmUnits)
            {

                searchPattern = String.Format("//Driver/UnitMapping/Unit[@name='{0}']", kvp.Key);

                XmlNodeList foundEntries = doc.SelectNodes(searchPattern);
                UnitMap[] found = new UnitMap[foundEntries.Count];

                int i = 0;
                foreach (XmlNode entry in foundEntries)
                {
                    XmlNode cm = entry.SelectSingleNode("@cmName");
                    XmlNode gc = entry.SelectSingleNode("@gcName");
                    XmlNode friendlyName = entry.SelectSingleNode("@ResourceName");
                    XmlNode decimalPlaces = entry.SelectSingleNode("@DecimalPlaces");
                    XmlNode increment = entry.SelectSingleNode("@Increment");


                    // Every attribute read here must be present. DecimalPlaces and Increment must
                    // also be numeric, or the UnitMap constructor throws.
                    found[i++] = new UnitMap(Properties.Resources.ResourceManager.GetString(friendlyName.InnerXml), cm.InnerXml, gc.InnerXml, decimalPlaces.InnerXml, increment.InnerXml);
                }

                m_UnitMaps.Add(kvp.Key, found);
            }
        }

        /// <summary>
        /// The sender must be a TextBox; any other type makes the as-cast yield null and reading
        /// Text throw.
        /// </summary>
        static public bool IsValidChromeleonDeviceName(object sender)
        {
            return IsValidChromeleonDeviceName((sender as TextBox).Text);
        }

        /// <summary>
        /// Returns false and shows a message box when the name is empty or holds a disallowed
        /// character. Letters are lowercased first, so uppercase passes. For example, "Gc_1%"
        /// passes, while "GC-1" fails at '-'.
        /// </summary>
        static public bool IsValidChromeleonDeviceName(string name)
        {
            bool retVal = true;

            string message = name.ToLower();

            for (int i = 0; i < message.Length; ++i)
            {
                char c = message[i];
                // The loop uses &= and never stops early, so one bad character anywhere makes the
                // result false.
                retVal &= (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_' || c == '%';
            }

            if (!retVal)
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ERROR_INVALID_DEVICE_NAME, GC7890Config.Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // An empty name skips the character loop with retVal still true, so only the
            // empty-name message appears.
            if (String.IsNullOrEmpty(name))
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.ERROR_EMPTY_DEVICE_NAME, GC7890Config.Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Writes each binding's current control value to its data source. The sender must be a
        /// Control.
        /// </summary>
        public static void WriteAllValues(object sender)
        {
            foreach (Binding b in (sender as Control).DataBindings)
            {
                b.WriteValue();
            }
        }

    }

    public struct SupportedDevice
    {
        string m_Name;
        string m_FriendlyName;
        string m_Presets;

        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        public string FriendlyName
        {
            get
            {
                return m_FriendlyName;
            }
        }

        public string Presets
        {
            get
            {
                return m_Presets;
            }
        }


        public SupportedDevice(string name, string friendly, string preset)
        {
            m_Name = name;
            m_FriendlyName = friendly;
            m_Presets = preset;
        }
    }

    public struct UnitMap
    {
        string m_FriendlyName;
        string m_cmName;
        string m_gcName;
        int m_DecimalPlaces;
        decimal m_Increment;

        public string FriendlyName
        {
            get
            {
                return m_FriendlyName;
            }
        }

        public string cmName
        {
            get
            {
                return m_cmName;
            }
        }

        public string gcName
        {
            get
            {
                return m_gcName;
            }
        }

        public int DecimalPlaces
        {
            get
            {
                return m_DecimalPlaces;
            }
        }

        public decimal Increment
        {
            get
            {
                return m_Increment;
            }
        }

        public UnitMap(string friendly, string cmName, string gcName, string decimalPlaces, string increment)
        {
            m_FriendlyName = friendly;
            m_cmName = cmName;
            m_gcName = gcName;
            m_DecimalPlaces = int.Parse(decimalPlaces);
            // Uses the invariant culture, so an increment such as "0.1" parses with '.' whatever
            // the user's culture is.
            m_Increment = decimal.Parse(increment, System.Globalization.CultureInfo.InvariantCulture);

        }
    }
}
