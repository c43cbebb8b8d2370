/*
 * Serves as an abstract base for method settings that are locked, written to a versioned binary
 * block, copied between instances and announced through events. GetObjectData wraps the Serialize
 * output in a "Data" byte array, and the serialization constructor feeds it back through
 * Deserialize. CopyFrom and Clone reuse that same path. Lock wraps a ReaderWriterLock and returns
 * a LockObject that releases only what that call acquired; every writer acquisition pushes a
 * call-stack text that Unlock pops. The changed, reload and add events never hold the same handler
 * twice, and DisableEvents parks the changed and reload handlers until EnableEvents restores them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Collections;
using Norrato.TOFDS.GlobalObject;

namespace Norrato.TOFDS
{
    [Serializable]
    public abstract class VolatileData : ISerializable, IDisposable
    {
        private bool m_bSaveToLSC;
        private bool m_IsAlwaysModified = false;
        private string m_sName;
        private string m_sMass;
        private SampleType m_stType;
        private IToolDataSource m_iToolDataSource;
        private IChartDataSource m_iChartDataSource;
        private int m_iFlavour;
        private string m_sMethodName;
        private Guid m_idMethod;
        private MethodInstanceFlags m_mifMethod;
        private System.Threading.ReaderWriterLock m_Lock;
        private bool m_bRoot;
        protected string m_sCDSKey;
        protected List<string> m_Variables;
        /// <summary>
        /// Holds one formatted call stack for each writer acquisition; Lock pushes onto it and
        /// Unlock pops from it.
        /// </summary>
        protected Stack<string> m_stackHeldBy;
        public string SampleMass;

        /// <summary>
        /// Backing delegates for the custom event accessors below; the raise methods invoke them
        /// directly.
        /// </summary>
        protected MethodChangedEventHandler pMethodChanged;
        protected MethodChangedEventHandler pMethodReload;
        protected MethodChangedEventHandler pMethodAdd;

        public delegate IChartDataSource CDSKeyToObjectDelegate(string sCDSKey);

        public virtual event MethodUpdateEvent MethodUpdate;

        protected virtual void raise_MethodUpdate(object sender, bool bApplyImmediate)
        {
            // Copies the handler into a local first, so an unsubscribe between the null check and
            // the call cannot leave a null to invoke.
            MethodUpdateEvent handler = this.MethodUpdate;
            if (handler != null) handler(sender, bApplyImmediate);
        }

        public event MethodChangedEventHandler MethodChanged
        {
            add
            {
                // Removing before combining keeps a handler at most once, so a second subscription
                // moves it to the end of the invocation list instead of adding a duplicate call.
                pMethodChanged = (MethodChangedEventHandler)Delegate.Remove(pMethodChanged, value);
                pMethodChanged = (MethodChangedEventHandler)Delegate.Combine(pMethodChanged, value);
            }
            remove
            {
                pMethodChanged = (MethodChangedEventHandler)Delegate.Remove(pMethodChanged, value);
            }
        }

        public void raise_MethodChanged(object sender, VolatileData newVData)
        {
            if (pMethodChanged != null) pMethodChanged(sender, newVData);
        }

        public event MethodChangedEventHandler MethodReload
        {
            add
            {
                pMethodReload = (MethodChangedEventHandler)Delegate.Remove(pMethodReload, value);
                pMethodReload = (MethodChangedEventHandler)Delegate.Combine(pMethodReload, value);
            }
            remove
            {
                pMethodReload = (MethodChangedEventHandler)Delegate.Remove(pMethodReload, value);
            }
        }

        public void raise_MethodReload(object sender, VolatileData newVData)
        {
            if (pMethodReload != null) pMethodReload(sender, newVData);
        }

        public event MethodChangedEventHandler MethodAdd
        {
            add
            {
                pMethodAdd = (MethodChangedEventHandler)Delegate.Remove(pMethodAdd, value);
                pMethodAdd = (MethodChangedEventHandler)Delegate.Combine(pMethodAdd, value);
            }
            remove
            {
                pMethodAdd = (MethodChangedEventHandler)Delegate.Remove(pMethodAdd, value);
            }
        }

        public void raise_MethodAdd(object sender, VolatileData newVData)
        {
            if (pMethodAdd != null) pMethodAdd(sender, newVData);
        }

        /// <summary>
        /// Records whether the Lock call that created it actually acquired the lock. When it did
        /// not, because the thread already held that mode, Unlock does nothing and the outer holder
        /// keeps its lock.
        /// </summary>
        public class LockObject
        {
            private bool m_bLocked;
            private VolatileData m_vdLockObj;

            public LockObject(bool bLocked, VolatileData vdLock)
            {
                m_bLocked = bLocked;
                m_vdLockObj = vdLock;
            }

            public void Unlock()
            {
                if (m_bLocked)
                {
                    VolatileData vd = this.m_vdLockObj;
                    if (vd != null) vd.Unlock();
                }
            }
        }

        public bool IsRoot
        {
            set { m_bRoot = value; }
            get { return m_bRoot; }
        }

        public bool IsAlwaysModified
        {
            set { m_IsAlwaysModified = value; }
            get { return m_IsAlwaysModified; }
        }

        public void DisableEvents()
        {
            // Handlers added while events are disabled are overwritten by EnableEvents and so
            // dropped; MethodAdd and MethodUpdate keep firing throughout.
            MethodChangedDisabled = pMethodChanged;
            MethodReloadDisabled = pMethodReload;
            pMethodChanged = null;
            pMethodReload = null;
        }

        public void EnableEvents()
        {
            pMethodChanged = MethodChangedDisabled;
            pMethodReload = MethodReloadDisabled;
        }

        public MethodChangedEventHandler MethodChangedDisabled;
        public MethodChangedEventHandler MethodReloadDisabled;

        /// <summary>
        /// ReaderWriterLock state is per thread. A write request when this thread already holds the
        /// writer lock changes nothing and returns an inert LockObject, and the read branch mirrors
        /// this. bLocked is true only when the thread held neither mode before the call.
        /// </summary>
        public VolatileData.LockObject Lock(bool bWrite)
        {
            bool bLocked = false;
            if (bWrite)
            {
                if (!this.m_Lock.IsWriterLockHeld)
                {
                    bLocked = this.m_Lock.IsReaderLockHeld ? false : true;
                    // Any reader lock this thread holds is released before it waits, with no
                    // timeout (−1), for the writer lock.
                    if (this.m_Lock.IsReaderLockHeld) this.m_Lock.ReleaseReaderLock();
                    this.m_Lock.AcquireWriterLock(-1);
                    StringBuilder sbTrace = new StringBuilder();

                    System.Diagnostics.StackFrame[] timeThis = new System.Diagnostics.StackTrace(true).GetFrames();
                    string sName;

                    foreach (System.Diagnostics.StackFrame time in timeThis)
                    {
                        sName = time.GetFileName();
                        if (!string.IsNullOrEmpty(sName) && sName.IndexOf("\\") >= 0) sName = sName.Substring(sName.LastIndexOf("\\") + 1);
                        sbTrace.Append(sName + ": " + time.GetMethod().Name + " Line " + time.GetFileLineNumber());
                        sbTrace.Append("\r\n");
                    }
                    if (m_stackHeldBy == null) m_stackHeldBy = new Stack<string>();
                    m_stackHeldBy.Push(sbTrace.ToString());
                }
            }
            else
            {
                if (!this.m_Lock.IsReaderLockHeld)
                {
                    bLocked = m_Lock.IsWriterLockHeld ? false : true;
                    if (m_Lock.IsWriterLockHeld) m_Lock.ReleaseWriterLock();
                    this.m_Lock.AcquireReaderLock(-1);
                }
            }
            return new LockObject(bLocked, this);
        }

        /// <summary>
        /// Releases one level of whatever this thread holds. The trace is popped before the writer
        /// lock is released, which matches the push Lock made when it took that lock.
        /// </summary>
        public void Unlock()
        {
            if (this.m_Lock.IsWriterLockHeld)
            {
                m_stackHeldBy.Pop();
                this.m_Lock.ReleaseWriterLock();
            }

            if (this.m_Lock.IsReaderLockHeld)
            {
                this.m_Lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Defaults are set before Deserialize runs, because BaseDeserialize takes the write lock
        /// and clears m_Variables, and it leaves untouched any field that an older stream version
        /// does not carry. Deserialize is virtual, so a derived override runs here before the
        /// derived constructor body.
        /// </summary>
        public VolatileData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            this.m_Lock = new System.Threading.ReaderWriterLock();

            this.m_sName = "";
            this.m_sMass = "0";
            this.SampleMass = "0";
            this.m_Variables = new List<string>();
            this.m_bRoot = false;

            using (BinaryReader br = new BinaryReader(new MemoryStream((byte[])info.GetValue("Data", typeof(byte[])))))
            {
                this.Deserialize(br);
            }
        }

        protected VolatileData(string sName)
        {
            this.m_Lock = new System.Threading.ReaderWriterLock();

            this.m_sName = sName;
            this.m_sMass = SampleMass = "0";
            this.m_Variables = new List<string>();
            this.m_bRoot = false;
        }

        /// <summary>
        /// Resolves the stored key to a chart data source through the delegate, and keeps the
        /// current source when the delegate is null or the key is empty.
        /// </summary>
        protected virtual void IntApplyCDSKey(CDSKeyToObjectDelegate CDSKeyToObject)
        {
            if ((CDSKeyToObject != null) && (!String.IsNullOrEmpty(m_sCDSKey)))
            {
                this.m_iChartDataSource = CDSKeyToObject(m_sCDSKey);
            }
        }

        public string CDSKey
        {
            get { return m_sCDSKey; }
            set { m_sCDSKey = value; }
        }

        #region ISerializable Members

        /// <summary>
        /// Writes the full state (bAll true) to a memory stream and stores the bytes as "Data", the
        /// entry the serialization constructor reads back.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            using (BinaryWriter bw = new BinaryWriter(new MemoryStream()))
            {
                this.Serialize(bw, true);
                info.AddValue("Data", ((MemoryStream)bw.BaseStream).ToArray());
            }
        }

        #endregion

        public void FireUpdateEvent(bool bApplyImmediate)
        {
            this.raise_MethodUpdate(this, bApplyImmediate);
        }

        public virtual bool SaveToLSC
        {
            set { m_bSaveToLSC = value; }
            get { return m_bSaveToLSC; }
        }

        public virtual string Name
        {
            set { m_sName = value; }
            get { return m_sName; }
        }

        public virtual string Mass
        {
            set { this.m_sMass = value; }
            get { return this.m_sMass; }
        }

        public virtual List<string> OutputMasses
        {
            // Returns a new one-element list on every call, so changes to it do not reach m_sMass.
            get { return new List<string>(new string[] { m_sMass }); }
        }

        public virtual SampleType SampleType
        {
            set { m_stType = value; }
            get { return m_stType; }
        }

        /// <summary>
        /// In the base class, values set here are discarded and reads return a new empty list.
        /// </summary>
        public virtual List<KeyValuePair<string, VolatileData>> LinkedSettings
        {
            set {  }
            get {  return new List<KeyValuePair<string,VolatileData>>(); }
        }

        virtual public void SetToolSource(IToolDataSource tds, IChartDataSource cds, string sCDSKey, int iFlavour)
        {
            this.m_iToolDataSource = tds;
            this.m_iChartDataSource = cds;
            // A null or empty key leaves the stored key as it was; the sources and the flavour are
            // always replaced.
            if (!string.IsNullOrEmpty(sCDSKey)) this.m_sCDSKey = sCDSKey;
            this.m_iFlavour = iFlavour;
        }

        virtual public void ApplyCDSKey(CDSKeyToObjectDelegate CDSKeyToObject)
        {
            IntApplyCDSKey(CDSKeyToObject);
        }

        virtual public IToolDataSource ToolDataSource
        {
            get { return this.m_iToolDataSource; }
        }

        virtual public IChartDataSource ChartDataSource
        {
            get { return this.m_iChartDataSource; }
        }

        virtual public int Flavour
        {
            get { return this.m_iFlavour; }
        }

        virtual public string MethodName
        {
            get { return this.m_sMethodName; }
            set { this.m_sMethodName = value; }
        }

        virtual public Guid MethodId
        {
            set { m_idMethod = value; }
            get { return m_idMethod; }
        }

        virtual public MethodInstanceFlags InstanceFlags
        {
            set { m_mifMethod = value; }
            get { return m_mifMethod; }
        }

        override public string ToString()
        {
            return this.m_sName;
        }

        /// <summary>
        /// These three hooks return their input unchanged unless a derived class overrides them.
        /// </summary>
        virtual public string MigrateFieldName(string oldField)
        {
            return oldField;
        }

        virtual public string MigrateFieldNameValue(string _fieldName, string _oldValue)
        {
            return _oldValue;
        }

        virtual public string TranslateFieldValue(string _fieldName, string _untranslatedValue)
        {
            return _untranslatedValue;
        }

        public void FireChangedEvent(object sender)
        {
            this.raise_MethodChanged(sender, this);
        }

        /// <summary>
        /// Copies newVData into this instance first, then raises the event with this instance, not
        /// newVData, as the data argument.
        /// </summary>
        public void FireChangedEvent(object sender, VolatileData newVData)
        {
            this.CopyFrom(newVData);
            this.raise_MethodChanged(sender, this);
        }

        public void FireReloadEvent(object sender)
        {
            this.raise_MethodReload(sender, this);
        }

        public void FireReloadEvent(object sender, VolatileData newVData)
        {
            this.CopyFrom(newVData);
            this.raise_MethodReload(sender, this);
        }

        public void FireAddEvent(object sender)
        {
            this.raise_MethodAdd(sender, this);
        }

        /// <summary>
        /// Copies the method name and id, then replaces this instance's changed and reload handlers
        /// with the source's. The source is locked for reading and this instance for writing, and
        /// they are released in reverse order. A source with no handlers for an event leaves this
        /// instance's handlers for that event untouched.
        /// </summary>
        public void CopyMethodChanged(VolatileData vdSrc)
        {
            if (vdSrc == (object)this) return;

            this.MethodName = vdSrc.MethodName;
            this.MethodId = vdSrc.MethodId;

            if (vdSrc != null && vdSrc.pMethodChanged != null)
            {
                VolatileData.LockObject lo = null;
                VolatileData.LockObject lo2 = null;
                try
                {
                    lo = vdSrc.Lock(false);
                    lo2 = this.Lock(true);
                    this.pMethodChanged = null;
                    foreach (MethodChangedEventHandler handler in vdSrc.pMethodChanged.GetInvocationList())
                    {
                        this.pMethodChanged = (MethodChangedEventHandler)Delegate.Combine(this.pMethodChanged, handler);
                    }
                }
                finally
                {
                    if (lo2 != null) lo2.Unlock();
                    if (lo != null) lo.Unlock();
                }
            }

            if (vdSrc != null && vdSrc.pMethodReload != null)
            {
                VolatileData.LockObject lo = null;
                VolatileData.LockObject lo2 = null;
                try
                {
                    lo = vdSrc.Lock(false);
                    lo2 = this.Lock(true);
                    this.pMethodReload = null;
                    foreach (MethodChangedEventHandler handler in vdSrc.pMethodReload.GetInvocationList())
                    {
                        // Going through the event accessor applies the same duplicate-removing
                        // rule as an outside subscription.
                        this.MethodReload += handler;
                    }
                }
                finally
                {
                    if (lo2 != null) lo2.Unlock();
                    if (lo != null) lo.Unlock();
                }
            }
        }


        virtual public void ClearVariables()
        {
            VolatileData.LockObject lo = null;
            try
            {
                lo = this.Lock(true);
                this.m_Variables.Clear();
            }
            finally 
            {
                if (lo != null) lo.Unlock();
            }
        }

        /// <summary>
        /// Ignores both arguments and returns the live list, so changes a caller makes reach the
        /// serialized state without the lock.
        /// </summary>
        virtual public List<string> Variables(SampleType type, Dictionary<string, string> vars)
        {
            return m_Variables;
        }

        /// <summary>
        /// Under the write lock, adds sName when bAllow is true and absent, and removes it when
        /// bAllow is false; this method never adds a duplicate.
        /// </summary>
        virtual public void Variable(string sName, bool bAllow)
        {
            VolatileData.LockObject lo = null;
            try
            {
                lo = this.Lock(true);
                if (bAllow)
                {
                    if (!this.m_Variables.Contains(sName))
                        this.m_Variables.Add(sName);
                }
                else
                {
                    if (this.m_Variables.Contains(sName))
                        this.m_Variables.Remove(sName);
                }
            }
            finally 
            {
                if (lo != null) lo.Unlock();
            }
        }

        /// <summary>
        /// Raises the changed event with this instance as both sender and data, then the update
        /// event with immediate application requested.
        /// </summary>
        virtual public void Reinitialize()
        {
            this.raise_MethodChanged(this, this);
            this.raise_MethodUpdate(this, true);
        }

        virtual public object GetConfigValue(string sName, object sDefault, int iType)
        {
            // Converts the default to text and defers to the string overload, which returns an
            // empty string in the base class.
            return this.GetConfigValue(sName, sDefault.ToString(), iType);
        }

        virtual public string GetConfigValue(string sName, string sDefault, int iType)
        {
            return string.Empty;
        }
        virtual public string SetConfigValue(string sName, object sValue, int iType)
        {
            return this.SetConfigValue(sName, sValue.ToString(), iType);
        }

        virtual public string SetConfigValue(string sName, string sValue, int iType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Writes format version 7, in this order: a version short; the V1 fields (save flag, name,
        /// mass, type as a short); the V2 fields (key and method name with null written as "",
        /// flavour, 16-byte method id); the V3 flags; the variable count followed by each name; the
        /// V5 root flag; the V7 always-modified flag. No V4 region block is written. This runs
        /// under the read lock.
        /// </summary>
        protected void BaseSerialize(BinaryWriter bw)
        {
            VolatileData.LockObject lo = null;
            try
            {
                lo = this.Lock(false);
                int iVer = 7;
                bw.Write((short)iVer);
                // V1
                bw.Write(m_bSaveToLSC);
                bw.Write(this.m_sName);
                bw.Write(m_sMass);
                bw.Write((short)this.m_stType);

                // V2
                bw.Write(String.IsNullOrEmpty(this.m_sCDSKey) ? "" : this.m_sCDSKey);
                bw.Write(this.m_iFlavour);
                bw.Write(String.IsNullOrEmpty(this.m_sMethodName) ? "" : this.m_sMethodName);
                bw.Write(this.m_idMethod.ToByteArray());

                // V3
                bw.Write((int)m_mifMethod);

                bw.Write(this.m_Variables.Count);
                for (int i=0; i < m_Variables.Count; i++)
                {
                    bw.Write(m_Variables[i]);
                }

                // V5
                bw.Write(this.m_bRoot);

                // V7
                bw.Write(this.m_IsAlwaysModified);
            }
            finally
            {
                if (lo != null) lo.Unlock();
            }
        }

        /// <summary>
        /// Reads in the same order as BaseSerialize, taking only the fields the stream's version
        /// carries. For a version 5 stream, it reads the V1 and V2 fields, the flags, the
        /// variables, a region block it discards and the root flag, and m_IsAlwaysModified keeps
        /// its previous value. A version 6 stream has no region block. When called from CopyFrom,
        /// which already holds the write lock, Lock returns an inert object, so the lock is not
        /// released early.
        /// </summary>
        virtual protected void BaseDeserialize(BinaryReader br)
        {
            VolatileData.LockObject lo = null;
            try
            {
                lo = this.Lock(true);
                int iVer = br.ReadInt16();
                this.m_bSaveToLSC = br.ReadBoolean();
                this.m_sName = br.ReadString();
                m_sMass = br.ReadString();
                this.m_stType = (SampleType)br.ReadInt16();

                if (iVer > 1)
                {
                    this.m_sCDSKey = br.ReadString();
                    this.m_iFlavour = br.ReadInt32();
                    this.m_sMethodName = br.ReadString();
                    this.m_idMethod = new Guid(br.ReadBytes(16));

                    if (iVer > 2)
                    {
                        this.m_mifMethod = (MethodInstanceFlags)br.ReadInt32();
                    }
                }

                // The variable list is read for every version, including 1 and 2.
                int i, iCnt = br.ReadInt32();
                this.m_Variables.Clear();
                for (i = 0; i < iCnt; i++)
                {
                    this.m_Variables.Add(br.ReadString());
                }

                if ( (iVer == 4) || (iVer == 5))
                {
                    iCnt = br.ReadInt32();
                    for (i = 0; i < iCnt; i++)
                    {
                        // Version 4 and 5 streams carry regions that are no longer kept; each one
                        // is constructed only to move the reader past its bytes and is then
                        // disposed.
                        RegionOfInterest roi = new RegionOfInterest(br, null);
                        RegionOfInterest trash = roi;
                        if (trash is IDisposable)
                            ((IDisposable)trash).Dispose();
                    }
                }

                if (iVer > 4)
                {
                    this.m_bRoot = br.ReadBoolean();
                }

                if (iVer > 6)
                {
                    this.m_IsAlwaysModified = br.ReadBoolean();
                }
            }
            finally
            {
                if (lo != null) lo.Unlock();
            }
        }

        /// <summary>
        /// The base ignores bAll and writes only the common fields; derived classes override this
        /// and Deserialize as a matching pair.
        /// </summary>
        virtual public void Serialize(BinaryWriter bw, bool bAll)
        {
            this.BaseSerialize(bw);
        }

        virtual public void Deserialize(BinaryReader br)
        {
            this.BaseDeserialize(br);
        }

        virtual public bool FunctionSettingsCall(object sender, ref object obj)
        {
            return true;
        }

        virtual public List<ListItemHolder> ReportItems(SampleType type, Dictionary<string, string> vars)
        {
            return new List<ListItemHolder>();
        }

        /// <summary>
        /// Copies by value when newVData is of this instance's runtime type or derived from it. The
        /// source is serialized under its read lock into a buffer, and that lock is released before
        /// this instance's write lock is taken, so the two are never held together. Any other
        /// argument goes to CrossCopyData, and that includes null, because IsInstanceOfType returns
        /// false for null.
        /// </summary>
        public void CopyFrom(VolatileData newVData)
        {
            if (newVData == (object)this) return;

            if (this.GetType().IsInstanceOfType(newVData))
            {
                byte[] bufData = null;

                VolatileData.LockObject lo = null;
                try
                {
                    lo = newVData.Lock(false);
                    using (BinaryWriter bwTrans = new BinaryWriter(new MemoryStream()))
                    {
                        newVData.Serialize(bwTrans, true);
                        bufData = ((MemoryStream)bwTrans.BaseStream).ToArray();
                    }
                }
                finally
                {
                    if (lo != null) lo.Unlock();
                    lo = null;
                }

                if (bufData != null)
                {
                    try
                    {
                        lo = this.Lock(true);
                        using (BinaryReader br = new BinaryReader(new MemoryStream(bufData)))
                        {
                            this.Deserialize(br);
                        }
                    }
                    finally
                    {
                        if (lo != null) lo.Unlock();
                    }
                }
            }
            else
                CrossCopyData(newVData);
        }

        /// <summary>
        /// Empty in the base class, so a copy between unrelated types does nothing unless
        /// overridden.
        /// </summary>
        virtual public void CrossCopyData(VolatileData newVData)
        {
        }

        /// <summary>
        /// Makes a deep copy by a BinaryFormatter round trip through GetObjectData and the
        /// serialization constructor, so a derived type needs that constructor too. Event handlers
        /// and lock state are not part of the stream, so the clone starts with none. Any exception
        /// is written to debug output and null is returned.
        /// </summary>
        virtual public VolatileData Clone()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter fmtBinary;
            MemoryStream msThis;

            VolatileData vdResult = null;
            try
            {
                fmtBinary = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                msThis = new MemoryStream();

                fmtBinary.Serialize(msThis, this);
                msThis.Position = 0;

                vdResult = (VolatileData)fmtBinary.Deserialize(msThis);
                msThis.Close();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }

            return vdResult;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Runs the overridable cleanup and then stops the finalizer from running for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }

    /// <summary>
    /// Pairs a titled VolatileData instance with an index taken straight from the constructor
    /// argument.
    /// </summary>
    public class UnifyComponentPart
    {
        public string Title;
        public VolatileData Data;
        public int MultiIndex;

        public UnifyComponentPart(string _t, VolatileData _v, int _m)
        {
            Title = _t;
            Data = _v;
            MultiIndex = _m;
        }
    }

}
