/*
 * Builds an in-memory view of a batch preflight from XML text and exposes it through
 * IBatchPreflight and, after conversion, ISequencePreflight. The BatchPreflight constructor parses
 * an optional emergency entry, then the entry list, and then optional custom sequence variables.
 * Each entry becomes a sample or a non-sample preflight depending on its resolved run context.
 * ConvertToSequencePreflight collects the sample entries into the sample list that the running and
 * preparing indices refer to. Fifo updates overwrite those indices, and setting LastPreparingIndex
 * sends them back through the DDK reply fifo. Most public accessors require a nonzero UseCount,
 * which callers must set.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Diagnostics;
using Mivotor.Torrerix.Dac;
using System.Globalization;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// Wraps one preflight entry and holds only the run context it resolves to.
  /// </summary>
  class BatchEntryPreflight : IBatchEntryPreflight
  {
    IRunContext m_RunContext;

    internal BatchEntryPreflight(DDK ddk, XmlNode entryNode)
    {
      // Reads the entry's Context child as an invariant-culture integer; a missing Context node or
      // non-numeric text throws here, and the BatchPreflight constructor catches and traces that
      // exception.
      int runContext = int.Parse(entryNode.SelectSingleNode("Context").InnerText, CultureInfo.InvariantCulture);
      m_RunContext = ddk.FindPfContext(runContext, "Mivotor.Chromeleon.DDK.Implementation.BatchEntryPreflight.BatchEntryPreflight");
    }

    public IRunContext RunContext
    {
      get { return m_RunContext; }
    }
  }

  class BatchPreflight : IBatchPreflight, ISequencePreflight
  {
    /// <summary>
    /// Identifier of this preflight context; GetChanges compares it with the old context ID
    /// recorded in SequenceChangedInfo, and Submit sends it back with each update.
    /// </summary>
    int m_bpfContext;
    DDK m_ddk;
    /// <summary>
    /// Reference count checked by ThrowIfAlreadyDeleted. It starts at zero, so guarded accessors
    /// throw until a caller raises it through UseCount, and they throw again once it drops back to
    /// zero.
    /// </summary>
    int m_useCount;
    BatchEntryPreflightList m_Entries = new BatchEntryPreflightList();
    BatchEntryPreflight m_EmergencyProgramPreflight;

    /// <summary>
    /// Position of the running sample inside m_Samples, which holds sample entries only, not inside
    /// m_Entries.
    /// </summary>
    int m_RunningIndex;
    /// <summary>
    /// Index of the last sample being prepared; a value not above m_RunningIndex means no sample is
    /// preparing.
    /// </summary>
    int m_LastPreparingIndex;

    //ISequencePreflight
    bool m_IsSequencePreflight;
    SamplePreflightList m_Samples = new SamplePreflightList();
    /// <summary>
    /// Stays NotSet until a caller records a change; GetChanges rejects every call while it is
    /// NotSet.
    /// </summary>
    SequenceChangedInfo m_SequenceChangedInfo = SequenceChangedInfo.NotSet;
    string m_runningID;
    RunContext_InstrumentID m_instrumentID;
    List<ICustomVariable> m_CustomSequenceVariables;
    object m_CustomData;

    internal BatchPreflight(DDK ddk, int bpfContext, int runningIndex, int preparingIndex, long instrumentID, string text)
    {
      m_ddk = ddk;
      m_bpfContext = bpfContext;

      m_RunningIndex = runningIndex;
      m_LastPreparingIndex = preparingIndex;

      m_instrumentID = (RunContext_InstrumentID)instrumentID;

      // Any failure during parsing is caught below and only traced, so the object keeps whatever
      // was parsed before the failure. For example, the emergency entry and the first entries
      // remain when a later entry lacks a Context node.
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);

        // Find emergency program preflight
        XmlNode nodeEmergency = doc.SelectSingleNode("/BatchPreflight/Emergency");
        if (nodeEmergency != null)
        {
          m_EmergencyProgramPreflight = new BatchEntryPreflight(ddk, nodeEmergency);
        }

        // Loop over all entries
        XmlNodeList entriesList = doc.SelectNodes("/BatchPreflight/Entry");
        foreach (XmlNode entryNode in entriesList)
        {
          int runContext = int.Parse(entryNode.SelectSingleNode("Context").InnerText, CultureInfo.InvariantCulture);
          IRunContext runContextObj = ddk.FindPfContext(runContext);
          // Entries whose context the DDK cannot resolve are dropped, so entry positions can
          // differ from the order in the XML.
          if (runContextObj == null)
          {
            continue;
          }
          // Sample contexts get a SamplePreflight so that ConvertToSequencePreflight can pick them
          // out by type later.
          if (runContextObj.IsSample)
          {
            SamplePreflight samplePreflight = new SamplePreflight(ddk, entryNode);
            m_Entries.AddEntry(samplePreflight);
          }
          else
          {
            BatchEntryPreflight batchEntryPreflight = new BatchEntryPreflight(ddk, entryNode);
            m_Entries.AddEntry(batchEntryPreflight);
          }
        }

        //read custom sequence variables
        XmlNode nodeCustomVars = doc.SelectSingleNode("/BatchPreflight/CustomSequenceVariables");
        // Without this node m_CustomSequenceVariables stays null, so CustomSequenceVariables
        // returns null rather than an empty list.
        if (nodeCustomVars != null)
        {
          XmlNodeList nodeCustomVarsList = nodeCustomVars.SelectNodes("CustomVariable");
          int count = nodeCustomVarsList.Count;
          m_CustomSequenceVariables = new List<ICustomVariable>(count);
          foreach (XmlNode nodeCustomVar in nodeCustomVarsList)
          {
            // Each child element is optional; a missing one keeps its empty-string default, and a
            // missing Type leaves the value 0 cast to CustomVariableType.
            string name = string.Empty;
            CustomVariableType type = 0;
            string unit = string.Empty;
            string digits = string.Empty;
            string stringValue = string.Empty;

            XmlNode vartNode = nodeCustomVar.SelectSingleNode("Name");
            if (vartNode != null)
            {
              name = vartNode.InnerText;
            }

            vartNode = nodeCustomVar.SelectSingleNode("Type");
            if (vartNode != null)
            {
              type = (CustomVariableType)int.Parse(vartNode.InnerText, CultureInfo.InvariantCulture);
            }

            vartNode = nodeCustomVar.SelectSingleNode("Unit");
            if (vartNode != null)
            {
              unit = vartNode.InnerText;
            }

            vartNode = nodeCustomVar.SelectSingleNode("Digits");
            if (vartNode != null)
            {
              digits = vartNode.InnerText;
            }

            vartNode = nodeCustomVar.SelectSingleNode("Value");
            if (vartNode != null)
            {
              stringValue = vartNode.InnerText;
            }

            CustomVariable customvar = new CustomVariable(name, type, stringValue);
            m_CustomSequenceVariables.Add(customvar);
          }
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("Cannot parse batch preflight: ");
        Trace.WriteLine(text);
        Trace.WriteLine(e.ToString());
      }
    }

    /// <summary>
    /// Copies the sample entries, in entry order, into m_Samples so that sample indices count
    /// samples only; for entries [non-sample, S1, S2], S1 gets index 0. A second call returns at
    /// once, so samples are never added twice. Entries is read through its guarded getter, so
    /// UseCount must be nonzero first.
    /// </summary>
    internal void ConvertToSequencePreflight()
    {
      if (m_IsSequencePreflight)
        return;

      m_IsSequencePreflight = true;
      foreach (IBatchEntryPreflight entry in Entries)
      {
        SamplePreflight sample = entry as SamplePreflight;
        if (sample != null)
          m_Samples.AddEntry(sample);
      }
    }

    #region Internal

    internal bool IsSequencePreflight
    {
      get { return m_IsSequencePreflight; }
    }

    internal int UseCount
    {
      get { return m_useCount; }
      set { m_useCount = value; }
    }

    internal int PfContext
    {
      get { return m_bpfContext; }
    }

    internal SequenceChangedInfo SequenceChangedInfo
    {
      get { return m_SequenceChangedInfo; }
      set { m_SequenceChangedInfo = value; }
    }
    #endregion

    #region IBatchPreflight

    public IBatchEntryPreflightList Entries
    {
      get
      {
        ThrowIfAlreadyDeleted();
        return m_Entries;
      }
    }

    public IBatchEntryPreflight EmergencyProgramPreflight
    {
      get
      {
        ThrowIfAlreadyDeleted();
        return m_EmergencyProgramPreflight;
      }
    }

    /// <summary>
    /// Gets Power Failure program's preflight
    /// </summary>
    public IBatchEntryPreflight PowerFailureProgramPreflight
    {
      get
      {
        ThrowIfAlreadyDeleted();
        return null;
      }
    }

    public bool UpdatesWanted
    {
      get
      {
        ThrowIfAlreadyDeleted();
        return true;
      }
      set
      {
        ThrowIfAlreadyDeleted();
      }
    }

    public object CustomData
    {
      get
      {
        return m_CustomData;
      }
      set
      {
        m_CustomData = value;
      }
    }

    #endregion

    #region ISequencePreflight

    public ISamplePreflightList Samples
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        return m_Samples;
      }
    }

    public ISamplePreflight RunningSample
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        // Returns null once RunningIndex has moved past the last sample, for example RunningIndex
        // 3 with three samples.
        if (RunningIndex < m_Samples.Count)
          return m_Samples[RunningIndex];
        return null;
      }
    }

    public int? FirstPreparingIndex
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        // A preparing range exists only while a sample is running and m_LastPreparingIndex lies
        // beyond it. With RunningIndex 2 and m_LastPreparingIndex 4 this returns 3, while
        // m_LastPreparingIndex 2 or less gives null.
        if (RunningIndex < m_Samples.Count)
          if (m_LastPreparingIndex > RunningIndex)
            return RunningIndex + 1;
          else
            return null;
        return null;
      }
    }

    public int? LastPreparingIndex
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        // Mirrors FirstPreparingIndex: with RunningIndex 2 and m_LastPreparingIndex 4 it returns
        // 4, and it returns null when nothing is preparing or no sample is running.
        if (RunningIndex < m_Samples.Count)
          if (m_LastPreparingIndex > RunningIndex)
            return m_LastPreparingIndex;
          else
            return null;
        return null;
      }
      set
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        // Clear
        if (value == null)
        {
          // Zero never exceeds a nonnegative RunningIndex, so the getters then report null.
          m_LastPreparingIndex = 0;
        }
        else
        {
          // Values outside the range from RunningIndex + 1 to the last sample index are ignored
          // without error. With five samples and RunningIndex 1, the value 4 is stored, while 1 or
          // 5 leaves the old value.
          if (value.Value <= m_Samples.Count - 1 && value.Value > RunningIndex)
            m_LastPreparingIndex = value.Value;
        }
        // Submit runs even when the value was rejected, so the current, unchanged indices are sent
        // again.
        Submit();
      }
    }

    public int RunningIndex
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        return m_RunningIndex;
      }
    }

    public string RunningID
    {
      get
      {
        ThrowIfAlreadyDeleted();
        ThrowIfNoSequencePreflight();
        return m_runningID;
      }
    }

    public RunContext_InstrumentID InstrumentID
    {
      get
      {
        return m_instrumentID;
      }
    }

    public List<ICustomVariable> CustomSequenceVariables
    {
      get
      {
        return m_CustomSequenceVariables;
      }
    }

    public ISequenceChangeInformation GetChanges(ISequencePreflight oldSequencePreflight)
    {
      ThrowIfNoSequencePreflight();
      if (oldSequencePreflight == null)
        throw new ArgumentNullException("oldSequencePreflight");

      if (SequenceChangedInfo == SequenceChangedInfo.NotSet)
        throw new ArgumentException("Sequence has not been changed." +
            "oldSequencePreflight is not the preceding sequence preflight of this sequence preflight.");

      BatchPreflight oldPf = oldSequencePreflight as BatchPreflight;
      // The old preflight must be the one this change was recorded against: its PfContext has to
      // equal the old context ID stored in SequenceChangedInfo.
      if (SequenceChangedInfo.OldBfpContextID != oldPf.PfContext)
        throw new ArgumentException("oldSequencePreflight is not the preceding sequence preflight of this sequence preflight.");

      // RelevantChanges is cast directly to SequenceChangeReason, so both must use the same flag
      // values.
      return new SequenceChangeInformation((SequenceChangeReason)SequenceChangedInfo.RelevantChanges);

    }
    #endregion

    #region Privates

    void ThrowIfNoSequencePreflight()
    {
      if (!m_IsSequencePreflight)
        throw new NotSupportedException("ISequencePreflight may only be accessed in IDevice.OnSequenceStart, IDevice.OnSequenceChange, IDevice.OnSequenceEnd and the time between these events.");
    }

    void ThrowIfAlreadyDeleted()
    {
      if (m_useCount == 0)
        throw new NotSupportedException("This object has become invalid and must no longer be used.");
    }

    #endregion

    #region Fifo Handling ######################################

    /// <summary>
    /// Overwrites the indices and instrument ID from a fifo update without range checks and without
    /// calling Submit, so nothing is echoed back.
    /// </summary>
    internal void Update(BatchPreflightUpdateFE bpfContextUpdate)
    {
      m_RunningIndex = bpfContextUpdate.RunningIndex;
      m_LastPreparingIndex = bpfContextUpdate.PreparingIndex;
      m_instrumentID = (RunContext_InstrumentID)bpfContextUpdate.InstrumentID;
    }

    internal void Update(BatchPreflightToRunFE bpfContextToRun)
    {
      m_RunningIndex = bpfContextToRun.RunningIndex;
      m_LastPreparingIndex = bpfContextToRun.PreparingIndex;
      m_instrumentID = (RunContext_InstrumentID)bpfContextToRun.InstrumentID;
    }

    /// <summary>
    /// handles updating a sequence preflight for the running ID (the entire fe
    /// only contains the new running id).
    /// </summary>
    /// <param name="fifoElement"></param>
    internal void Update(UpdateRunIDFE fifoElement, string newRunID)
    {
      // Only the passed string is used; the fifo element itself is not read.
      m_runningID = newRunID;
    }

    internal void Submit()
    {
      // A null LastPreparingIndex is sent as 0, which the getters read back as no preparing range.
      // Because RunningIndex and LastPreparingIndex are read here, Submit throws
      // NotSupportedException unless UseCount is nonzero and the object has been converted to a
      // sequence preflight.
      BatchPreflightUpdateFE feUpdate = new BatchPreflightUpdateFE(
          m_bpfContext, RunningIndex, LastPreparingIndex.HasValue ? LastPreparingIndex.Value : 0, (int)m_instrumentID);
      m_ddk.ReplyFifoWrite(feUpdate);
    }

    #endregion
  }

  /// <summary>
  /// Read-only list view over the parsed entries; only BatchPreflight adds to it, through AddEntry,
  /// and IsReadOnly reports true.
  /// </summary>
  class BatchEntryPreflightList : IBatchEntryPreflightList
  {
    List<IBatchEntryPreflight> m_List = new List<IBatchEntryPreflight>();

    internal BatchEntryPreflightList()
    {
    }

    #region internal

    internal void AddEntry(IBatchEntryPreflight entry)
    {
      m_List.Add(entry);
    }

    #endregion

    #region IList Members

    public int IndexOf(IBatchEntryPreflight item)
    {
      return m_List.IndexOf(item);
    }

    public void Insert(int index, IBatchEntryPreflight item)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public void RemoveAt(int index)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public IBatchEntryPreflight this[int index]
    {
      get
      {
        return m_List[index];
      }
      set
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    #endregion

    #region ICollection Members

    public void Add(IBatchEntryPreflight item)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public void Clear()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public bool Contains(IBatchEntryPreflight item)
    {
      return m_List.Contains(item);
    }

    public void CopyTo(IBatchEntryPreflight[] array, int arrayIndex)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public int Count
    {
      get { return m_List.Count; }
    }

    public bool IsReadOnly
    {
      get { return true; }
    }

    public bool Remove(IBatchEntryPreflight item)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion

    #region IEnumerable<IBatchEntryPreflight> Members

    public IEnumerator<IBatchEntryPreflight> GetEnumerator()
    {
      return m_List.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return m_List.GetEnumerator();
    }

    #endregion
  }
}
