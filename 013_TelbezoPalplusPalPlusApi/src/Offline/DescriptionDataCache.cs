/*
 * Keeps activity, machine-object and capability descriptions in three in-memory dictionaries keyed
 * by name, and persists them as one gzip-compressed XML file per specification version in a folder
 * under the machine-wide application data folder. SaveCache writes a MachineConfiguration root
 * holding the DescriptionVersion string, then WriteXml's three list elements. LoadCache checks
 * that the stored version equals the requested one and then passes the reader to ReadXml, which
 * merges the entries into the dictionaries. An entry whose key is already present replaces the old
 * one, so loading adds to or overwrites the cache rather than resetting it. Clear empties all
 * three dictionaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base.Exceptions;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Offline
{
    /// <summary>
    /// Implements IXmlSerializable so the three description lists can be written and read inside
    /// the root element that SaveCache and LoadCache handle themselves.
    /// </summary>
    internal class DescriptionDataCache : IXmlSerializable
    {
        /// <summary>
        /// Namespace of the MachineConfiguration root and the DescriptionVersion element written by
        /// SaveCache; LoadCache matches these elements by Name only, not by namespace.
        /// </summary>
        private const string CacheNamespace = "http://telbezo.ch/pal3/api/v1/";

        /// <summary>
        /// Filled on the first read of DataCacheFolder and reused after that.
        /// </summary>
        private static string _dataCacheFolder;

        /// <summary>
        /// Folder in the PC ApplicationData Folder where the Description Caches are saved.
        /// </summary>
        internal static string DataCacheFolder
        {
            get
            {
                // The getter only builds the path and does not create the folder; SaveCache and
                // HasValidDataCache create it.
                if (_dataCacheFolder == null)
                {
                    _dataCacheFolder = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        @"PAL3 System\Integration\Cache");
                }
                return _dataCacheFolder;
            }
        }

        /// <summary>
        /// Returns the Specification Version Dependent Data Cache file path
        /// </summary>
        private string GetDataCacheFilePath(string version)
        {
            // Letters, digits and dots are kept and every other character becomes '_', so version
            // "1.2 beta/3" gives "PAL3Descriptions.1.2_beta_3.cache"; because "1.2 b" and "1.2-b"
            // map to the same file, LoadCache also compares the version stored inside the file.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var c in version)
            {
                if (Char.IsLetterOrDigit(c) || c.Equals('.'))
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append('_');
                }
            }
            return Path.Combine(DataCacheFolder, String.Format("PAL3Descriptions.{0}.cache", sb));
        }

        /// <summary>
        /// Checks if we can use any Data Cache
        /// </summary>
        public bool HasValidDataCache
        {
            get
            {
                // Creates the folder as a side effect and reports only whether it exists
                // afterwards; it does not look for any cache file. Errors such as missing access
                // rights are logged at Debug level and give false.
                try
                {
                    if (!Directory.Exists(DataCacheFolder))
                    {
                        // create the folder if it does not exist
                        Directory.CreateDirectory(DataCacheFolder);
                    }
                    return Directory.Exists(DataCacheFolder);
                }
                catch (Exception e)
                {
                    logger.Debug("HasValidDataCache Error:", e);
                }
                return false;
            }
        }

        /// <summary>
        /// readonly logger instance
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger(typeof(DescriptionDataCache).FullName);
        
        /// <summary>
        /// Keyed by Name for capability and machine-object entries and by ActivityName for activity
        /// entries; the fields are readonly and set here, so they are never null.
        /// </summary>
        private readonly Dictionary<string, ICapabilityDescriptionData> capabilityDescriptionObjects =
            new Dictionary<string, ICapabilityDescriptionData>();
        private readonly Dictionary<string, IMachineObjectDescriptionData> machineObjectDescriptionObjects =
            new Dictionary<string, IMachineObjectDescriptionData>();
        private readonly Dictionary<string, IActivityDescriptionData> activityDescriptionObjects =
            new Dictionary<string, IActivityDescriptionData>();

        /// <summary>
        /// Create the Data Cache on the PC.
        /// </summary>
        internal void SaveCache(string version)
        {
            if (!Directory.Exists(DataCacheFolder))
            {
                // create the folder if it does not exist
                Directory.CreateDirectory(DataCacheFolder);
            }

            // FileMode.Create truncates an existing cache file for the same version, so each save
            // replaces the whole file.
            using (FileStream fs = File.Open(GetDataCacheFilePath(version), FileMode.Create))
            {
                using (GZipStream zipStream = new GZipStream(fs, CompressionMode.Compress))
                {

                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.ConformanceLevel = ConformanceLevel.Auto;
                    settings.Indent = true;
                    XmlWriter writer = XmlWriter.Create(zipStream, settings);
                    if (writer != null)
                    {
                        try
                        {
                            // DescriptionVersion must come before the lists, because LoadCache
                            // reads forward to it and checks it before handing the reader to
                            // ReadXml.
                            writer.WriteStartDocument();
                            writer.WriteStartElement("MachineConfiguration", CacheNamespace);
                            writer.WriteStartElement("DescriptionVersion", CacheNamespace);
                            writer.WriteString(version);
                            writer.WriteEndElement();
                            WriteXml(writer);
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                            writer.Close();
                        }
                        catch (XmlException e)
                        {
                            // XML errors are wrapped in PalPlusApiException; IO errors from
                            // opening or creating the file reach the caller unwrapped.
                            throw new PalPlusApiException("Error while writing Offline Data", e);
                        }
                        finally
                        {
                            writer.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the Data Cache from the PC
        /// </summary>
        internal bool LoadCache(string requestedVersion)
        {
            try
            {
                // A missing file gives false without any log entry.
                string filePath = GetDataCacheFilePath(requestedVersion);
                if (!File.Exists(filePath))
                {
                    return false;
                }

                using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (var zipStream = new GZipStream(fs, CompressionMode.Decompress))
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.ConformanceLevel = ConformanceLevel.Auto;
                        settings.IgnoreWhitespace = true;
                        XmlReader reader = XmlReader.Create(zipStream, settings);
                        try
                        {
                            // Skips the XML declaration and whitespace so the check below sees the
                            // root element.
                            reader.MoveToContent();
                            if (reader.NodeType != XmlNodeType.Element || reader.Name != "MachineConfiguration")
                            {
                                return false;
                            }
                            // Reads node by node until the DescriptionVersion element is found;
                            // reaching the end of the stream first gives false.
                            while (true)
                            {
                                if (!reader.Read())
                                {
                                    logger.Debug("DataCache Version XML invalid:DescriptionVersion Tag missing");
                                    return false;
                                }                            
                                // read Description version to check that we have valid offline data.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "DescriptionVersion")
                                {
                                    // ReadString returns the element's text, and Equals compares
                                    // it ordinally and case-sensitively, so "1.2" and "1.2 " count
                                    // as different versions and the cache is not loaded.
                                    var xmlVersion = reader.ReadString();
                                    if (!requestedVersion.Equals(xmlVersion))
                                    {
                                        logger.Debug("DataCache Version invalid: Ask={0} Persisted={1} ",
                                                     requestedVersion, xmlVersion);
                                        return false;
                                    }
                                    // After ReadString the reader sits on the DescriptionVersion
                                    // end tag; this Read steps to the next node, which ReadXml
                                    // requires to be ActivityDescriptions.
                                    reader.Read();
                                    break;
                                }
                            }

                            ReadXml(reader);
                        }
                        catch (XmlException)
                        {
                            return false;
                        }
                        finally 
                        {
                            // Runs even when the catch returns false, so the reader is closed on
                            // every path out of the try block.
                            reader.Close();
                        }
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure, such as a corrupt gzip stream, an IO error or a failed cast
                // during deserialisation, is logged as a warning and gives false instead of being
                // thrown.
                logger.WarnException("Could not load the Description caches", e);
                return false;
            }
        }

        /// <summary>
        /// Expects the reader on the ActivityDescriptions element and reads the three sections in
        /// the fixed order that WriteXml produces: activities, then machine objects, then
        /// capabilities. Each entry is passed to its data class's static XmlSerializer, and the
        /// results are merged into the dictionaries section by section.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // An empty element other than ActivityDescriptions at this point is treated as
            // "nothing cached" and returns without error.
            if (reader.IsEmptyElement && reader.Name != "ActivityDescriptions")
            {
                reader.Read();
                return;
            }
            // Anything other than ActivityDescriptions at this point raises XmlException, which
            // LoadCache turns into false.
            if (reader.NodeType != XmlNodeType.Element || reader.Name != "ActivityDescriptions")
            {
                throw new XmlException("missing element ActivityDescriptions");
            }

            // ReadToFollowing below moves on from an empty element by itself.
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                if (reader.NodeType != XmlNodeType.EndElement && reader.Name != "ActivityDescriptions")
                {
                    var activityDescriptions = new List<IActivityDescriptionData>();

                    while (reader.NodeType != XmlNodeType.EndElement && reader.Name != "ActivityDescriptions")
                    {
                        // A child only needs a name ending in "ActivityDescription", so a prefixed
                        // name such as "x:ActivityDescription" is also accepted.
                        if (reader.NodeType != XmlNodeType.Element || !reader.Name.EndsWith("ActivityDescription"))
                        {
                            throw new XmlException("Expected ActivityDescription element");
                        }
                        // deserialize the Description element
                        ActivityDescriptionData data = (ActivityDescriptionData)ActivityDescriptionData.XmlSerializer.Deserialize(reader);
                        activityDescriptions.Add(data);
                    }
                    UpdateActivityDescriptions(activityDescriptions);
                }
            }
            // ReadToFollowing searches forward in document order for an element with this name and
            // skips any nodes in between.
            if (!reader.ReadToFollowing("MachineObjectDescriptions"))
            {
                throw new XmlException("missing element MachineObjectDescriptions");
            }

            // ReadToFollowing below moves on from an empty element by itself.
            if (!reader.IsEmptyElement)
            {
                reader.Read();
                if (reader.NodeType != XmlNodeType.EndElement && reader.Name != "MachineObjectDescriptions")
                {
                    var moDescriptions = new List<IMachineObjectDescriptionData>();

                    while (reader.NodeType != XmlNodeType.EndElement && reader.Name != "MachineObjectDescriptions")
                    {
                        if (reader.NodeType != XmlNodeType.Element||
                            !reader.Name.EndsWith("MachineObjectDescription"))
                        {
                            throw new XmlException("Expected MachineObjectDescriptions element");
                        }

                        // deserialize the Description element
                        var data = MachineObjectDescriptionData.XmlSerializer.Deserialize(reader) as MachineObjectDescriptionData;
                        moDescriptions.Add(data);
                    }
                    UpdateMachineObjectDescriptions(moDescriptions);
                }
            }

            if (!reader.ReadToFollowing("CapabilityDescriptions"))
            {
                throw new XmlException("missing element CapabilityDescriptions");
            }

            // Created outside the check, so an empty CapabilityDescriptions element still reaches
            // UpdateCapabilityDescriptions, which then changes nothing.
            var capabilityDescriptions = new List<ICapabilityDescriptionData>();

            if(!reader.IsEmptyElement)
            {
                reader.Read();
                while (reader.NodeType != XmlNodeType.EndElement && reader.Name != "CapabilityDescriptions")
                {
                    if (reader.NodeType != XmlNodeType.Element ||
                        !reader.Name.EndsWith("CapabilityDescription"))
                    {
                        throw new XmlException("Expected MachineObjectDescriptions element");
                    }

                    // deserialize the Description element
                    var data = CapabilityDescriptionData.XmlSerializer.Deserialize(reader) as CapabilityDescriptionData;
                    // Entries that deserialize to something other than CapabilityDescriptionData
                    // are dropped rather than added.
                    if (data != null)
                    {
                        capabilityDescriptions.Add(data);
                    }
                }
            }
            UpdateCapabilityDescriptions(capabilityDescriptions);
        }

        /// <summary>
        /// Writes the three wrapper elements in the order ReadXml expects, each entry wrapped in a
        /// singular element whose content comes from the entry's own WriteXml. Each foreach casts
        /// the stored values to the concrete data class, so any entry of a different class that
        /// implements the interface makes the cast throw.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            writer.WriteStartElement("ActivityDescriptions");
            if (activityDescriptionObjects != null)
            {
                foreach (ActivityDescriptionData activityDescriptionData in activityDescriptionObjects.Values)
                {
                    writer.WriteStartElement("ActivityDescription");
                    ((IXmlSerializable)activityDescriptionData).WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // Pushes buffered output down to the underlying stream after each section.
            writer.Flush();

            writer.WriteStartElement("MachineObjectDescriptions");
            if (machineObjectDescriptionObjects != null)
            {
                foreach (MachineObjectDescriptionData machineObjectDescriptionData in machineObjectDescriptionObjects.Values)
                {
                    writer.WriteStartElement("MachineObjectDescription");
                    ((IXmlSerializable)machineObjectDescriptionData).WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.Flush();

            writer.WriteStartElement("CapabilityDescriptions");
            if (capabilityDescriptionObjects != null)
            {
                foreach (CapabilityDescriptionData capabilityDescriptionData in capabilityDescriptionObjects.Values)
                {
                    writer.WriteStartElement("CapabilityDescription");
                    ((IXmlSerializable)capabilityDescriptionData).WriteXml(writer);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Returns null, as IXmlSerializable implementations usually do; the layout is defined by
        /// ReadXml and WriteXml alone.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Adds new keys and replaces existing ones, so when the input holds two capabilities named
        /// "X", the later one is the one kept.
        /// </summary>
        private void UpdateCapabilityDescriptions(
            IEnumerable<ICapabilityDescriptionData> capabilityDescriptions)
        {
            foreach (var capabilityDescriptionObject in capabilityDescriptions)
            {
                if (!capabilityDescriptionObjects.ContainsKey(capabilityDescriptionObject.Name))
                {
                    capabilityDescriptionObjects.Add(capabilityDescriptionObject.Name, capabilityDescriptionObject);
                }
                else
                {
                    capabilityDescriptionObjects[capabilityDescriptionObject.Name] = capabilityDescriptionObject;
                }

            }
        }

        /// <summary>
        /// Same add-or-replace merge as for capabilities, keyed by ActivityName.
        /// </summary>
        private void UpdateActivityDescriptions(
            IEnumerable<IActivityDescriptionData> activityDescription)
        {
            foreach (var activityDescriptionObject in activityDescription)
            {
                if (!activityDescriptionObjects.ContainsKey(activityDescriptionObject.ActivityName))
                {
                    activityDescriptionObjects.Add(activityDescriptionObject.ActivityName, activityDescriptionObject);
                }
                else
                {
                    activityDescriptionObjects[activityDescriptionObject.ActivityName] = activityDescriptionObject;
                }

            }
        }

        private void UpdateMachineObjectDescriptions(
            IEnumerable<IMachineObjectDescriptionData> machineObjectDescription)
        {
            foreach (var machineObjectDescriptionObject in machineObjectDescription)
            {
                if (!machineObjectDescriptionObjects.ContainsKey(machineObjectDescriptionObject.Name))
                {
                    machineObjectDescriptionObjects.Add(machineObjectDescriptionObject.Name, machineObjectDescriptionObject);
                }
                else
                {
                    machineObjectDescriptionObjects[machineObjectDescriptionObject.Name] =
                        machineObjectDescriptionObject;
                }

            }
        }

        /// <summary>
        /// TryGetValue leaves desc null for an unknown name, so the result is null instead of an
        /// exception.
        /// </summary>
        internal IMachineObjectDescriptionData GetMachineObjectDescription(String name)
        {
            IMachineObjectDescriptionData desc;
            machineObjectDescriptionObjects.TryGetValue(name, out desc);
            return desc;

        }

        internal IActivityDescriptionData GetActivityDescription(String name, bool includeUnavailable)
        {
            IActivityDescriptionData desc;
            activityDescriptionObjects.TryGetValue(name, out desc);
            return desc;
        }

        /// <summary>
        /// Returns the dictionary's live Values collection, so later updates show through, and
        /// changing the cache while a caller enumerates it makes the enumeration throw.
        /// </summary>
        internal IEnumerable<IActivityDescriptionData> GetActivityDescriptions(bool includeUnavailable)
        {
            return activityDescriptionObjects.Values;
        }

        public IEnumerable<IMachineObjectDescriptionData> GetMachineObjectDescriptions()
        {
            return machineObjectDescriptionObjects.Values;
        }

        public IEnumerable<ICapabilityDescriptionData> GetCapabilityDescriptions()
        {
            return capabilityDescriptionObjects.Values;
        }

        public ICapabilityDescriptionData GetCapabilityDescription(String name)
        {
            ICapabilityDescriptionData desc;
            capabilityDescriptionObjects.TryGetValue(name, out desc);
            return desc;
        }

        /// <summary>
        /// Adds the entry or replaces the one with the same Name.
        /// </summary>
        internal void UpdateCapabilityDescription(ICapabilityDescriptionData dataObject)
        {
            capabilityDescriptionObjects[dataObject.Name] = dataObject;
        }

        internal void UpdateMachineObjectDescription(IMachineObjectDescriptionData dataObject)
        {
            machineObjectDescriptionObjects[dataObject.Name] = dataObject;
        }

        internal void UpdateActivityDescription(IActivityDescriptionData dataObject)
        {
            activityDescriptionObjects[dataObject.ActivityName] = dataObject;
        }

        /// <summary>
        /// Delete all cached data
        /// </summary>
        public void Clear()
        {
            // Empties the in-memory dictionaries only; cache files already on disk are left as
            // they are.
            machineObjectDescriptionObjects.Clear();
            capabilityDescriptionObjects.Clear();
            activityDescriptionObjects.Clear();
        }
    }
}
