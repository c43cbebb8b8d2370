/*
 * Keeps a fixed set of Count RFID tag objects, built in index order by the constructor, and lets
 * callers get them by position, by consumable type and serial number, or by enumeration. Firmware
 * status words arrive as 32-bit masks, and the bulk setters give each tag the bit at its Index.
 * The constructor also gathers every tag's status commands into one list, in tag order. A static
 * helper loads or rebuilds an XML file with one Tag element per tag, numbered 01 to Count, and can
 * write the reordered file back to disk.
 */
using System;
using System.Xml.Linq;
using Mivotor.Torrerix.Symbols;
using System.IO;
using System.IO.Ports;
using System.Xml.XPath;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using System.Collections;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class RfidTags: IEnumerable<RfidTag>
    {
        #region Fields
        /// <summary>
        /// Fixed number of tags; the constructor creates exactly this many, and
        /// DebugCheckDataConsistancy expects it to match both m_Tags.Count and
        /// Command.RFID.Tags.Length.
        /// </summary>
        public static readonly int Count = 25;

        private const string ClassName = "RFIDTags";
        private static readonly string s_DocUIFileName = "CDMConsumablesGroupsTags.xml";
        private readonly List<RfidTag> m_Tags;
        private readonly List<IFirmwareCommand> m_StatusCommands;

        private readonly Instruments m_Instruments;
        private readonly IAudit m_Audit;

        /// <summary>
        /// Starts true, so the setter below logs only once a caller first sets it to false.
        /// </summary>
        public bool m_IsUserDataSaved = true; 
        #endregion Fields

        #region Constructor

        public RfidTags(Instruments instruments, IAudit audit, ICommunication communication, IDDK ddk, 
            IDevice device, EmulatorHelper emulatorHelper, CDMEmulator emulator, Consumables consumablesByType) 
        {
            if (instruments == null)
            {
                throw new ArgumentNullException("instruments");
            }
            if (audit == null)
            {
                throw new ArgumentNullException("audit");
            }
            m_Instruments = instruments;
            m_Audit = audit;

            // create RFID tags
            XElement[] tagUIElements = new XElement[Count];
            m_Tags = new List<RfidTag>(Count);
            for (var i = 0; i < Count; i++)
            {
                XElement tagUIElement = tagUIElements[i];
                RfidTag rfidTag = new RfidTag(m_Instruments, m_Audit, communication, ddk, device, 
                    emulatorHelper, emulator, i, consumablesByType, tagUIElement);
                m_Tags.Add(rfidTag);
            }
            Log.WriteLine(ClassName, "Number of tags: " + m_Tags.Count);
            // Flattened once here, so tag 0's commands come first, then tag 1's, and so on.
            m_StatusCommands = new List<IFirmwareCommand>(m_Tags.SelectMany(tag => tag.StatusCommands));
        }

        #endregion Constructor

        #region Properties
        public RfidTag this[int i] => m_Tags[i];

        public IList<IFirmwareCommand> StatusCommands => m_StatusCommands;

        public bool IsUserDataSaved
        {
            get
            {
                return m_IsUserDataSaved;
            }
            set
            {
                // Same-value writes return early, so only real changes are logged.
                if (m_IsUserDataSaved == value) return;
                m_IsUserDataSaved = value;
                Log.PropertyChanged(ClassName, "IsUserDataSaved", value, CallerMethodName);
            }
        }

        /// <summary>
        /// Frame 0 is this getter and frame 1 is the IsUserDataSaved setter, so frame 2 is the
        /// method that assigned the property.
        /// </summary>
        private static string CallerMethodName => Log.GetMethodName(new StackFrame(2).GetMethod());

        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns false with tag set to null when the index is null or out of range. The range
        /// comes from Command.RFID.Tags.Length, not m_Tags.Count; with 25 entries, 24 succeeds and
        /// 25 or -1 fails.
        /// </summary>
        public bool TryGetRfidTag(int? ptagIndex, out RfidTag tag)
        {
            tag = null;

            if (!ptagIndex.HasValue) return false;
            var tagIndex = ptagIndex.GetValueOrDefault();
            var indexInRange = tagIndex >= 0 && tagIndex < Command.RFID.Tags.Length;
            if (!indexInRange) return false;

            tag = m_Tags[tagIndex];
            return true;
        }

        public IList<RfidTag> GetTagsWithConsumables()
        {
            var tagsWithConsumables = m_Tags.Where(tag => tag.HasConsumable).ToList();
            return tagsWithConsumables;
        }

        /// <summary>
        /// Bit n of the mask marks the tag whose Index is n; a mask of 5 (binary 101) makes tags 0
        /// and 2 stale and clears the flag on every other tag.
        /// </summary>
        public void SetIsUserDataStale(uint tagsUserDataStale)
        {
            foreach (var tag in m_Tags)
            {
                uint bitIndex = tagsUserDataStale & (1u << tag.Index);
                tag.IsUserDataStale = bitIndex != 0;
            }
        }

        /// <summary>
        /// Each tag takes its own bit from both masks and gets both flags in one SetReadWriteStatus
        /// call. With read mask 2 and write mask 0, tag 1 counts as read but not written.
        /// </summary>
        public void SetTagsReadWriteStatus(uint tagsReadStatus, uint tagsWriteStatus)
        {
            foreach (var tag in m_Tags)
            {
                uint bitIndex = tagsReadStatus & (1u << tag.Index);
                uint bitIndex2 = tagsWriteStatus & (1u << tag.Index);
                var isReaded = Property.GetBool(bitIndex);
                var isWriten = Property.GetBool(bitIndex2);
                tag.SetReadWriteStatus(isReaded, isWriten);
            }
        }

        /// <summary>
        /// Returns the first tag in index order whose type and serial number both match, or null if
        /// none does.
        /// </summary>
        public RfidTag GetItem(Consumable.ConsumableType consumableType, string serialNumber)
        {
            var foundItem = m_Tags.FirstOrDefault(item => item.ConsumableType == consumableType && 
                item.ProductSerialNumber == serialNumber);
            return foundItem;
        }

        public void SimulateConsumablesApproved()
        {
            var tagsWithConsumables = GetTagsWithConsumables();
            // Every tag is told to simulate approval, including tags without a consumable.
            foreach (var tag in m_Tags)
            {
                tag.SimulateConsumableApproved();
            }
        }

        /// <summary>
        /// The caller's array must have exactly Count slots; on return it holds the Tag element for
        /// number i + 1 at slot i.
        /// </summary>
        private static XDocument CtreateDocUI(Instruments instruments, XElement[] tagUIElements)
        {
            if (instruments == null)
            {
                throw new ArgumentNullException("instruments");
            }
            if (tagUIElements == null)
            {
                throw new ArgumentNullException("tagUIElements");
            }
            if (tagUIElements.Length != Count)
            {
                throw new ArgumentOutOfRangeException("tagUIElements");
            }
            XDocument docUI = null;
            // The file is looked up next to the first instrument's configuration, so the
            // collection must contain at least one instrument.
            Instrument firstInstrument = instruments[0];
            string fileName = firstInstrument.GetConfigFullFileName(s_DocUIFileName);
            string dir = Path.GetDirectoryName(fileName);
            // read UI
            try
            {
                if (File.Exists(fileName))
                {
                    string xml = File.ReadAllText(fileName);
                    docUI = XDocument.Parse(xml);
                    // ensure UI has enough tags
                    XElement tagsUISection = docUI.XPathSelectElement("/ConsumablesConfig/Tags");
                    // A file without the /ConsumablesConfig/Tags section counts as invalid and is
                    // replaced by the fresh document below.
                    if (tagsUISection != null)
                    {
                        for (int i = 0; i < Count; i++)
                        {
                            int number = i + 1;
                            // Numbers are two-digit and culture-invariant, so tag index 6 looks
                            // for Tag[@number='07'].
                            string xpathTag = "/ConsumablesConfig/Tags/Tag[@number='" + number.ToString("D2", CultureInfo.InvariantCulture) + "']";
                            XElement tagUIElement = docUI.XPathSelectElement(xpathTag);
                            if (tagUIElement == null)
                            {
                                tagUIElement = new XElement("Tag");
                                XmlHelper.UpdateAttribute(tagUIElement, "number", number, "D2", true);
                            }
                            tagUIElements[i] = tagUIElement;
                        }
                        // replace all tags
                        tagsUISection.RemoveAll();
                        xml = docUI.ToString();
                        // replace tags
                        for (int i = 0; i < Count; ++i)
                        {
                            tagsUISection.Add(tagUIElements[i]);
                        }
                        xml = docUI.ToString();
                        // The rewritten file lists exactly Count tags in number order.
                        File.WriteAllText(fileName, xml);
                    }
                    else
                    {
                        docUI = null; // invalid doc
                    }
                }
            }
            catch (Exception e)
            {
                // Any read, parse or write error falls through to the in-memory rebuild below,
                // which also replaces any array slots filled before the error.
                docUI = null; // invalid doc
                Log.WriteLine(ClassName, "Error reading UI file: " + e.Message);
            }
            // create new
            if (docUI == null)
            {
                docUI = new XDocument();
                docUI.Add(new XElement("ConsumablesConfig"));
                XElement tagsXUISection = new XElement("Tags");
                for (int i = 0; i < Count; ++i)
                {
                    int number = i + 1;
                    XElement tagUIElement = new XElement("Tag");
                    XmlHelper.UpdateAttribute(tagUIElement, "number", number, "D2", true);
                    tagsXUISection.Add(tagUIElement);
                    tagUIElements[i] = tagUIElement;
                }
                docUI.Root.Add(tagsXUISection);
            }
            return docUI;
        }

        public void TrySaveDocUI()
        {
        }

        public IEnumerator<RfidTag> GetEnumerator()
        {
            // Enumerates tags in index order.
            return m_Tags.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Tags.GetEnumerator();
        }

        /// <summary>
        /// Compiled in only in DEBUG builds; calls to it are removed from all other builds.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugCheckDataConsistancy()
        {
            if (Count != m_Tags.Count)
            {
                string errText = "The number of RFID tags m_Tags.Count " + m_Tags.Count + " <> " + Count;
                Log.WriteLine(ClassName, errText);
                throw new InvalidProgramException(errText);
            }
            // TryGetRfidTag checks its range against Command.RFID.Tags.Length, so that length must
            // equal Count for every valid index to hit an existing tag.
            if (Count != Command.RFID.Tags.Length)
            {
                string errText = "The number of RFID commands Command.RFID.Tags.Length " + Command.RFID.Tags.Length +
                    " <> " + Count;
                Log.WriteLine(ClassName, errText);
                throw new InvalidProgramException(errText);
            }
        }
        #endregion Methods
    }
}
