using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Xml;
using Mivotor.Torrerix.DDK.Implementation.Properties;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using Mivotor.PhysicalUnits;
using System.Globalization;
using System.Linq;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// Base class for DDK objects
    /// </summary>
    public abstract class Symbol : ISymbol, IAttributeDefinition
    {
        /// <summary>Invalid symbol offset</summary>
        /// <remarks>Obsolete</remarks>
        public const int InvalidOffset = -1;
        /// <summary>Invalid symbol index</summary>
        public const int InvalidIndex = -1;

        /// <summary>
        /// Category under which StoreAdditionalInformation and UpdateAdditionalInformation keep
        /// their string.
        /// </summary>
        const short MCatXml3RdPartyData = 293;
        /// <summary>
        /// A small attribute with this category and value 0 is checked against the test name
        /// category below.
        /// </summary>
        const short DiagnosticStartTestCategory = 320;
        const short DiagnosticTestNameCategory = 321;
        /// <summary>
        /// Additional information stored with this object
        /// </summary>
        private string m_AdditionalInformation;

        /// <summary>
        /// Stays InvalidIndex until set; excluded symbols are put back to InvalidIndex at submit
        /// time.
        /// </summary>
        private int m_index = InvalidIndex;

        /// <summary>
        /// By default the symbol is audited at every one of these levels.
        /// </summary>
        private AuditLevel m_auditLevel = AuditLevel.OnDemand |
                                          AuditLevel.OnSample |
                                          AuditLevel.OnBatch |
                                          AuditLevel.OnPacket;

        private readonly string m_name;
        private string m_helpText;
        private Symbol m_owner;
        /// <summary>
        /// Holds SymbolAttribute objects and is written out in insertion order at submit.
        /// </summary>
        private readonly ArrayList m_Attributes = new ArrayList();
        /// <summary>
        /// Filled only by the constructor of each child, through its owner reference.
        /// </summary>
        private readonly SymbolList m_Children = new SymbolList();
        protected bool m_rampSyntax;
        private DDK m_ddk;
        private bool m_immediateNotReady;
        protected XmlNode m_xmlNode;

        /// <summary>
        /// Placeholder to allow clients to attach additional data. Chromeleon will not call this property.
        /// </summary>
        public object CustomData { get; set; }


        /// <summary>
        /// The name is checked before any field is set, so a bad name leaves no half-registered
        /// child.
        /// </summary>
        protected Symbol(int index, string name, string helpText, Symbol owner, DDK ddk)
        {
            DDK.CheckName(name);

            m_index = index;
            m_name = name;
            m_helpText = helpText;
            m_owner = owner;
            m_ddk = ddk;

            // Registers itself with the owner; InternalSetOwner later does not move it into the
            // new owner's list.
            if (m_owner != null)
                m_owner.m_Children.Add(this);
        }

        /// <summary>
        /// Device-object.
        /// </summary>
        /// <returns></returns>
        protected ISymbol GetDevice()
        {
            // For a symbol whose owner is a property, the device is one level higher.
            if (Owner != null && Owner.Type == SymbolType.Property)
                // A Command-Output or -error is hidden behind a Property.
                return Owner.Owner;
            // A struct's symbols belong to the struct's device (a struct gets no device events).
            ISymbol owner = Owner;
            while (owner != null && owner.Type == SymbolType.Struct)
                owner = owner.Owner;
            return owner; // Enable, Disable or Ready.
        }

        internal DDK MyDDKImpl
        {
            get { return m_ddk; }
        }

        /// <summary>
        /// Finds the symbol's direct child with given name
        /// </summary>
        /// <param name="name">Name of the direct child</param>
        /// <returns>Child symbol or null</returns>
        public ISymbol Child(string name)
        {
            // Returns the first match when names are duplicated; duplicates are not rejected here.
            return m_Children.FirstOrDefault(child => child.Name == name);
        }

        /// <summary>
        /// Finds the symbol's direct child with given name and symbol type
        /// </summary>
        /// <param name="name">Name of the direct child</param>
        /// <param name="type">Type of the direct child</param>
        /// <returns>Child symbol or null</returns>
        public ISymbol Child(string name, SymbolType type)
        {
            return m_Children.FirstOrDefault(child => child.Name == name && child.Type == type);
        }

        /// <summary>
        /// Finds the symbol's child's child with given names
        /// </summary>
        /// <param name="childName">Name of the direct child</param>
        /// <param name="grandChildName">Name of the grand child</param>
        /// <returns>Child symbol or null</returns>
        public ISymbol GrandChild(string childName, string grandChildName)
        {
            ISymbol child = Child(childName);
            return child == null ? null : child.Child(grandChildName);
        }

        /// <summary>
        /// Finds a specific child by using its xml path.
        /// </summary>
        /// <remarks>Available in server implementations only</remarks>
        /// <param name="xmlPath"> xml path of Name attributes: Syringe/Plunger/Volume</param>
        /// <returns>Child symbol or null</returns>
        /// <exception cref="NotSupportedException">Called on a client</exception>
        public ISymbol FindChild(string xmlPath)
        {
            throw new NotSupportedException(Resources.No_Server_Implementation);
        }

        /// <summary>
        /// Finds the next symbol
        /// </summary>
        /// <remarks>Available in server implementations only.
        /// Note, due to minimal control, failing navigation stops processing with exepction !</remarks>
        /// <returns>Next symbol</returns>
        /// <exception cref="NotSupportedException">Called on a client</exception>
        public ISymbol Next()
        {
            throw new NotSupportedException(Resources.No_Server_Implementation);
        }

        /// <summary>
        /// Finds the previous symbol
        /// </summary>
        /// <remarks>Available in server implementations only.
        /// Note, due to minimal control, failing navigation stops processing with exepction !</remarks>
        /// <returns>Previous symbol</returns>
        /// <exception cref="NotSupportedException">Called on a client</exception>
        public ISymbol Previous()
        {
            throw new NotSupportedException(Resources.No_Server_Implementation);
        }

        /// <summary>
        /// Returns the first child.
        /// </summary>
        /// <returns>First child</returns>
        public ISymbol FirstChild()
        {
            return m_Children.FirstOrDefault();
        }

        /// <summary>
        /// Gets list of direct children
        /// </summary>
        public ISymbolList Children
        {
            // Returns a copy, so callers cannot add to the real child list.
            get { return new SymbolList(m_Children); }
        }

        /// <summary>
        /// Gets all children of specific type
        /// </summary>
        /// <param name="type">Symbol type</param>
        /// <returns>List of the symbols requested</returns>
        public ISymbolList ChildrenOfType(SymbolType type)
        {
            return new SymbolList(m_Children.Where(child => child.Type == type));
        }

        internal virtual int Submit(XmlDocument doc, XmlNode parentNode)
        {
            return 0;
        }


        /// <summary>
        /// Writes this symbol's element with its fixed attribute set, then all its attributes, in
        /// insertion order.
        /// </summary>
        internal void Submit(XmlDocument doc, XmlNode parentNode, string symType)
        {
            // Checked again here, since the owner can have been changed after construction.
            ThrowErrorIfOwnerInconsistency();

            // Also true when any owner is excluded, so a whole subtree is skipped, and each of its
            // symbols gets InvalidIndex.
            if (this.ExcludeFromSymbolTable)
            {
                this.SetIndex(InvalidIndex);    // allow AttributeDefinition methods to be called, even if not actually part of the symboltable
                return;
            }

            // m_xmlNode must be set before the attributes submit, since they append under it.
            m_xmlNode = doc.CreateElement(symType);
            parentNode.AppendChild(m_xmlNode);

            XmlAttribute nameAttr = doc.CreateAttribute("Name");
            nameAttr.InnerText = Name;
            m_xmlNode.Attributes.Append(nameAttr);

            // The subtype hook runs after Name and before Description, so its attributes land
            // between them.
            SubmitSubtype(doc, parentNode);

            XmlAttribute descrAttr = doc.CreateAttribute("Description");
            descrAttr.InnerText = m_helpText;
            m_xmlNode.Attributes.Append(descrAttr);

            XmlAttribute levelAttr = doc.CreateAttribute("Level");
            // A combination of flags is written as the enum's comma-separated names.
            levelAttr.InnerText = StandardPropertyNames.Of(m_auditLevel);
            m_xmlNode.Attributes.Append(levelAttr);

            XmlAttribute immattr = doc.CreateAttribute("ImmediateNotReady");
            immattr.InnerText = m_immediateNotReady.ToString();
            m_xmlNode.Attributes.Append(immattr);

            XmlAttribute rsattr = doc.CreateAttribute("RampSyntax");
            rsattr.InnerText = m_rampSyntax.ToString();
            m_xmlNode.Attributes.Append(rsattr);

            XmlAttribute indexAttr = doc.CreateAttribute("Index");
            // The invariant culture keeps the index from picking up locale digit grouping or
            // signs.
            indexAttr.InnerText = Index.ToString(CultureInfo.InvariantCulture);
            m_xmlNode.Attributes.Append(indexAttr);

            CheckDiagnosticTestName();

            //Process attribute
            foreach (SymbolAttribute attribute in m_Attributes)
            {
                attribute.Submit(doc, m_xmlNode);
            }
        }

        /// <summary>
        /// Looks for a diagnostic start with value 0 that has no non-empty test name.
        /// </summary>
        private void CheckDiagnosticTestName()
        {
            bool foundCategory = false;
            bool foundName = false;
            foreach (SymbolAttribute attribute in m_Attributes)
            {
                // Assumes every attribute of this category is a small attribute; any other type
                // gives a null reference here.
                if (attribute.Category == DiagnosticStartTestCategory
                    && (attribute as SmallSymbolAttribute).Value == 0)
                {
                    foundCategory = true;
                }
                // Likewise assumes a string attribute, and a non-null value.
                if (attribute.Category == DiagnosticTestNameCategory
                    && (attribute as StringSymbolAttribute).Value.Length > 0)
                {
                    foundName = true;
                }
            }
            if (foundCategory && !foundName)
            {
                throw new InvalidOperationException(String.Format(Resources.Diagnostic_Start_Without_Name_Error,
                    Name));
            }
        }

        internal virtual void SubmitSubtype(XmlDocument doc, XmlNode parentNode)
        {
        }

        /// <summary>
        /// Guard for all configuration setters: once the DDK has begun submitting, the table is
        /// fixed.
        /// </summary>
        internal void ThrowErrorIfSubmitted()
        {
            if (MyDDKImpl.SubmitStarted)
                throw new AccessViolationException(Resources.Submitted_Symbol_Change_Error);
        }

        internal void InternalSetOwner(Symbol owner)
        {
            ThrowErrorIfOwnerInconsistency(owner);
            m_owner = owner;
        }

        /// <summary>
        /// Walks up the owner chain, from the given owner or the current one. It rejects loops back
        /// to this symbol and chains deeper than about ten levels.
        /// </summary>
        internal void ThrowErrorIfOwnerInconsistency(ISymbol owner = null)
        {
            if (null == owner) owner = m_owner;

            ISymbol current = this;
            if (current == owner)
            {
                // One loop found.
                throw new InvalidOperationException(String.Format(Resources.OwnerChainLoopFound, Name));
            }
            // Counts only owners that have an owner of their own, so the root itself does not add
            // a level.
            UInt32 levels = 0;
            while (null != owner)
            {
                if (null != owner.Owner)
                {
                    levels++;
                }
                // The tenth counted level throws, e.g. a chain of eleven owners above this symbol.
                if (levels > 9)
                {
                    throw new InvalidOperationException(String.Format(Resources.TooManyOwnerLevels, Name));
                }
                if (owner == current)
                {
                    // A loop found.
                    throw new InvalidOperationException(String.Format(Resources.OwnerChainLoopFound, Name));
                }
                owner = owner.Owner;
            }
        }

        /// <summary>
        /// Ramp syntax spreads upward: every ancestor is marked once any descendant is. The root
        /// and command parts stop the climb.
        /// </summary>
        internal void SetRampSyntax(bool rampSyntax)
        {
            m_rampSyntax = rampSyntax;
            if (this.Type != SymbolType.Root &&
                this.Type != SymbolType.CommandInput &&
                this.Type != SymbolType.CommandOutput &&
                this.Type != SymbolType.CommandError)
            {
                var owner = Owner;
                // ORs in the owner's current flag, so clearing it on a child never clears it on
                // the owner.
                if (null != owner)
                {
                    (owner as Symbol)
                        .SetRampSyntax((owner as Symbol).IsRampSyntax | rampSyntax);
                }
            }
        }
        internal void SetIndex(int index)
        {
            m_index = index;
        }

        /// <summary>
        /// Name of the object (e.g. Device or Property)
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Help text of the object
        /// </summary>
        public string HelpText
        {
            get { return m_helpText; }
            set { m_helpText = value; }
        }

        /// <summary>
        /// (Symboltable) index of the object
        /// </summary>
        public int Index
        {
            get { return m_index; }
        }

        /// <summary>
        /// Object (e.g. master device) containing this object (e.g. a device)
        /// </summary>
        public ISymbol Owner
        {
            get { return m_owner; }
        }

        /// <summary>
        /// Type of the symbol (e.g. Device or Property)
        /// </summary>
        public abstract SymbolType Type { get; }

        /// <summary>
        /// Indicates whether this symbol is used in rampable expression
        /// </summary>
        public bool IsRampSyntax
        {
            get { return m_rampSyntax; }
        }

        /// <summary>
        /// Maximum auditlevel attached to this object
        /// </summary>
        public AuditLevel AuditLevel
        {
            get { return m_auditLevel; }
            set
            {
                ThrowErrorIfSubmitted();
                m_auditLevel = value;
            }
        }

        /// <summary>
        /// Indicates if system's ready state must be checked before this property can be set  
        /// </summary>
        public bool ImmediateNotReady
        {
            get { return m_immediateNotReady; }
            set
            {
                ThrowErrorIfSubmitted();
                m_immediateNotReady = value;
            }
        }
        /// <summary>
        /// Gets/sets if this Symbol is excluded from the Symbol table.
        /// This also impacts all child symbols. Only makes sense to call while Symbolizing, cannot be modified while submitting.
        /// </summary>
        public bool ExcludeFromSymbolTable
        {
            // An excluded owner makes all its descendants excluded, whatever their own flag is.
            get { if ((Owner != null) && (Owner.ExcludeFromSymbolTable) == true) return true; return m_excludeFromSymbolTable; }
            set
            {
                var dev = this as Device;
                // Only the master device (non-struct, index 0) cannot be excluded.
                if (dev != null && !dev.IsStruct && dev.Index == 0)
                    throw new NotSupportedException(Resources.SymbolTableExcludeMasterDevice);

                ThrowErrorIfSubmitted();
                m_excludeFromSymbolTable = value;
            }
        }

        private bool m_excludeFromSymbolTable = false;

        /// <summary>
        /// Store Additional Information as a byte-string attribute.
        /// Base Class implementation. Derived Classes need to synchronize with their Special Cases.
        /// </summary>
        /// <param name="information">Information to be stored with this object</param>
        /// <returns></returns>
        public bool StoreAdditionalInformation(string information)
        {
            // Null or empty information is rejected, and nothing is stored or logged.
            if (String.IsNullOrEmpty(information))
                return false;
            var tmp = this as IAttributeDefinition;
            if (null == tmp)
                return false;

            try
            {
                MyDDKImpl.LoggerImpl.LogDDKMessage(Mivotor.Torrerix.DDK.LogLevel.Info,
                    "DDK:AdditionalInformation", "StoreAdditionalInformation:" + information, false);

                m_AdditionalInformation = information;
                // Adds a new string attribute each time; repeated calls add more than one of this
                // category. After submit this throws, is caught, and the call returns false.
                tmp.AddString(MCatXml3RdPartyData, information);
            }
            catch (Exception e)
            {
                MyDDKImpl.LoggerImpl.LogDDKException("DDK:StoreAdditionalInformation", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update Additional Information as a byte-string attribute.
        /// Base Class implementation. Derived Classes need to synchronize with their Special Cases.
        /// </summary>
        /// <param name="information">Information to be stored with this object</param>
        /// <returns></returns>
        public virtual bool UpdateAdditionalInformation(string information)
        {
            if (String.IsNullOrEmpty(information))
                return false;
            var tmp = this as IAttributeDefinition;
            if (null == tmp)
                return false;

            try
            {
                MyDDKImpl.LoggerImpl.LogDDKMessage(Mivotor.Torrerix.DDK.LogLevel.Info,
                    "DDK:AdditionalInformation",
                    "UpdateAdditionalInformation:" + information, false);

                m_AdditionalInformation = information;
                // Changes every string attribute of this category and pushes each to the host;
                // with none present it does nothing and still returns true.
                tmp.UpdateString(MCatXml3RdPartyData, information);
            }
            catch (Exception e)
            {
                MyDDKImpl.LoggerImpl.LogDDKException(
                    "DDK:UpdateAdditionalInformation", e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve Additional Information as a byte-string attribute.
        /// Base Class implementation. Derived Classes need to synchronize with their Special Cases.
        /// </summary>
        /// <returns></returns>
        public string GetAdditionalInformation()
        {
            return m_AdditionalInformation;
        }


        /// <summary>
        /// Locks the shared queue so that writes from several threads cannot interleave.
        /// </summary>
        protected bool WriteToReplyFifo(FifoElement element, int deviceIndex)
        {
            SharedFifo fifo = MyDDKImpl.ReplyFiFo;
            Monitor.Enter(fifo);
            try
            {
                // A full queue drops the element; an invalid-level audit message is raised and
                // false is returned.
                if (SharedFifo_Result.SharedFifo_Full == MyDDKImpl.ReplyFifoWrite(element))
                {
                    MyDDKImpl.AuditMessage(deviceIndex, AuditLevel.Invalid, Resources.ReplyFifoOverflow, null);
                    return false;
                }
            }
            finally
            {
                // Released in finally, so the lock is freed even if the write throws.
                Monitor.Exit(fifo);
            }
            return true;
        }


        /// <summary>
        /// Add Double Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="doubleArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddDoubleArray(short category, double[] doubleArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new DoubleArraySymbolAttribute(category, doubleArray, flags));
        }

        /// <summary>
        /// Add Double Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="doubleArray">The value to be added.</param>
        public void AddDoubleArray(short category, double[] doubleArray)
        {
            ThrowErrorIfSubmitted();
            // Flags default to '\0', meaning no flags are set.
            AddDoubleArray(category, doubleArray, '\0');
        }

        /// <summary>
        /// Add Float attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="floatValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddFloat(short category, float floatValue, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new FloatSymbolAttribute(category, floatValue, flags));
        }

        /// <summary>
        /// Add Float attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="floatValue">The value to be added.</param>
        public void AddFloat(short category, float floatValue)
        {
            ThrowErrorIfSubmitted();
            AddFloat(category, floatValue, '\0');
        }

        /// <summary>
        /// Add Float Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="floatArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddFloatArray(short category, float[] floatArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new FloatArraySymbolAttribute(category, floatArray, flags));
        }

        /// <summary>
        /// Add Float Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="floatArray">The value to be added.</param>
        public void AddFloatArray(short category, float[] floatArray)
        {
            ThrowErrorIfSubmitted();
            AddFloatArray(category, floatArray, '\0');
        }

        /// <summary>
        /// Add int attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="intValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddInt(short category, int intValue, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new IntSymbolAttribute(category, intValue, flags));
        }

        /// <summary>
        /// Add Int attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="intValue">The value to be added.</param>
        public void AddInt(short category, int intValue)
        {
            ThrowErrorIfSubmitted();
            AddInt(category, intValue, '\0');
        }

        /// <summary>
        /// Add Int Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="intArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddIntArray(short category, int[] intArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new IntArraySymbolAttribute(category, intArray, flags));
        }

        /// <summary>
        /// Add Int Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="intArray">The value to be added.</param>
        public void AddIntArray(short category, int[] intArray)
        {
            ThrowErrorIfSubmitted();
            AddIntArray(category, intArray, '\0');
        }

        /// <summary>
        /// Add Short attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="shortValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddShort(short category, short shortValue, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new ShortSymbolAttribute(category, shortValue, flags));
        }

        /// <summary>
        /// Add Short attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="shortValue">The value to be added.</param>
        public void AddShort(short category, short shortValue)
        {
            ThrowErrorIfSubmitted();
            AddShort(category, shortValue, '\0');
        }

        /// <summary>
        /// Add Short Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="shortArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddShortArray(short category, short[] shortArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new ShortArraySymbolAttribute(category, shortArray, flags));
        }

        /// <summary>
        /// Add Short Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="shortArray">The value to be added.</param>
        public void AddShortArray(short category, short[] shortArray)
        {
            ThrowErrorIfSubmitted();
            AddShortArray(category, shortArray, '\0');
        }

        /// <summary>
        /// Add Small attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="smallValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddSmall(short category, char smallValue, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new SmallSymbolAttribute(category, smallValue, flags));
        }

        /// <summary>
        /// Add Small attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="smallValue">The value to be added.</param>
        public void AddSmall(short category, char smallValue)
        {
            ThrowErrorIfSubmitted();
            AddSmall(category, smallValue, '\0');
        }

        /// <summary>
        /// Add Small Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="smallArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddSmallArray(short category, char[] smallArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new SmallArraySymbolAttribute(category, smallArray, flags));
        }
        /// <summary>
        /// Add Small Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="smallArray">The value to be added.</param>
        public void AddSmallArray(short category, char[] smallArray)
        {
            ThrowErrorIfSubmitted();
            AddSmallArray(category, smallArray, '\0');
        }

        /// <summary>
        /// Add String attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddString(short category, string stringValue, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new StringSymbolAttribute(category, stringValue, flags));
        }

        /// <summary>
        /// Add String attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringValue">The value to be added.</param>
        public void AddString(short category, string stringValue)
        {
            ThrowErrorIfSubmitted();
            AddString(category, stringValue, '\0');
        }

        /// <summary>
        /// Update Value of a String attribute to the Current object.
        /// All string attributes of the given category are updated.
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringValue">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void UpdateString(short category, string stringValue, char flags)
        {
            // Needs no submit guard, since it only changes existing values, and each match is
            // pushed to the host at once.
            foreach (object o in m_Attributes)
            {
                StringSymbolAttribute attr = o as StringSymbolAttribute;
                if (null != attr)
                {
                    if (attr.Category == category)
                    {
                        attr.Value = stringValue;
                        // call resubmit AttributeValue
                        int offset = -1;
                        // A property is addressed by its owner's index plus its own offset; any
                        // other symbol uses its own index with offset -1.
                        int index = this.Index; // can get overwritten by the owner index, if applicable
                        IProperty p = this as IProperty;
                        if (null != p)
                        {
                            offset = p.Offset;
                            index = p.Owner.Index;
                        }
                        // Sends one reply-queue element per matching attribute, so duplicates of a
                        // category cause several updates.
                        attr.ReSubmit(m_ddk, index, offset);
                    }
                }
            }
        }
        /// <summary>
        /// Update Value of a String attribute to the Current object
        /// All string attributes of the given category are updated.
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringValue">The value to be added.</param>
        public void UpdateString(short category, string stringValue)
        {
            UpdateString(category, stringValue, '\0');
        }
        /// <summary>
        /// Add String Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringArray">The value to be added.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddStringArray(short category, string[] stringArray, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new StringArraySymbolAttribute(category, stringArray, flags));
        }

        /// <summary>
        /// Add String Array attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="stringArray">The value to be added.</param>
        public void AddStringArray(short category, string[] stringArray)
        {
            ThrowErrorIfSubmitted();
            AddStringArray(category, stringArray, '\0');
        }

        /// <summary>
        /// Add void attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        /// <param name="flags">Specifies additional attributes of the property the can be specified using the logical OR operator. x</param>
        public void AddVoid(short category, char flags)
        {
            ThrowErrorIfSubmitted();
            m_Attributes.Add(new VoidSymbolAttribute(category, flags));
        }

        /// <summary>
        /// Add void attribute to the Current object
        /// </summary>
        /// <param name="category">Specifies the category of an attribute. System defined categories range from 0 to 255.</param>
        public void AddVoid(short category)
        {
            ThrowErrorIfSubmitted();
            AddVoid(category, '\0');
        }
    }
}
