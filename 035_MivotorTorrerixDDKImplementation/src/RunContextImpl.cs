/*
 * Holds the state of one run. The constructor stores the flags, access rights, instrument ID and
 * method type, reads the user name from an XML string, and creates one Precondition for each
 * device the DDK holds. The same object is handed out as IUserInfo and IMethodStageInfo, so
 * permission checks and stage names read its fields directly. Program time, custom data, blob data
 * and stage names are filled in later, through setters and UpdateMethodStages.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// A storage container that contains all information regarding
  /// the current run status.
  /// </summary>
  internal class RunContextImpl : IRunContext, IUserInfo, IMethodStageInfo, IRunContextInternal
  {
    /// <summary>
    /// Context number given at construction; it can only be read back, through PfContext.
    /// </summary>
    private int m_pfContext;
    private RetentionTime m_ProgramTime;
    private object m_CustomData;
    private ArrayList m_BlobData;
    private DDK m_ddk;
    private RunContextFlag m_runContextFlags;
    /// <summary>
    /// Starts at zero and is changed only through the internal UseCount setter; nothing in this
    /// class reads it.
    /// </summary>
    private int m_useCount = 0;
    private string m_UserID;
    private RunContext_InstrumentID m_instrumentID;
    private InstrumentMethodTypeID m_instrumentMethodType;
    private AccessControl m_accessControl;
    private string m_InternalMethodStage;
    private string m_DisplayMethodStage;

    /// <summary>
    /// Filled once in the constructor with one entry per device, so a device added to the DDK
    /// afterwards has no precondition in this context.
    /// </summary>
    private Dictionary<IDevice, IPrecondition> m_devicePreconditions = new Dictionary<IDevice, IPrecondition>();
    private ProgramSteps m_programSteps = new ProgramSteps();

    internal RunContextImpl(DDK ddk, int pfContext, RunContextFlag runContextFlags, AccessControl accessControl, long instrumentID,
                            InstrumentMethodTypeID methodType, string text)
    {
      m_ddk = ddk;
      m_pfContext = pfContext;
      m_runContextFlags = runContextFlags;
      m_accessControl = accessControl;
      m_ProgramTime = new RetentionTime();
      // The long ID becomes a RunContext_InstrumentID by a plain cast, with no range check here.
      m_instrumentID = (RunContext_InstrumentID) instrumentID;
      m_instrumentMethodType = methodType;

      // Any failure leaves the user name as "Unknown": null or badly formed text makes LoadXml
      // throw, and a document without /RunContext/UserID gives a null elem whose InnerText access
      // throws. For example, "<RunContext><UserID>abc</UserID></RunContext>" yields abc.
      try
      {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);
        XmlNode elem = doc.SelectSingleNode("/RunContext/UserID");
        m_UserID = elem.InnerText;
      }
      catch
      {
        m_UserID = "Unknown";
      }

      // Each entry is cast to Device. Dictionary.Add throws on a repeated device and nothing
      // catches it here, so every device must appear only once in m_ddk.Devices.
      foreach (Device device in m_ddk.Devices)
      {
        m_devicePreconditions.Add(device, new Precondition(device));
      }
    }

    internal int UseCount
    {
      get { return m_useCount; }
      set { m_useCount = value; }
    }

    /// <summary>
    /// Write-only counterpart of ProgramTime. Both use the same field, which starts as a new
    /// RetentionTime().
    /// </summary>
    public RetentionTime ProgramTimeInternal
    {
      set { m_ProgramTime = value; }
    }

    public int PfContext
    {
      get { return m_pfContext; }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a device that was not in the DDK when
    /// this context was built.
    /// </summary>
    public IPrecondition Precondition(IDevice device)
    {
      return m_devicePreconditions[device];
    }

    /// <summary>
    /// The same list instance is returned on every call, so steps added by one caller are seen by
    /// all others.
    /// </summary>
    public IProgramSteps ProgramSteps { get { return m_programSteps; } }

    /// <summary>
    /// Each Is... flag property is true only when every bit of its flag is set in
    /// m_runContextFlags.
    /// </summary>
    public bool IsSemanticCheck { get { return (m_runContextFlags & RunContextFlag.SemanticCheck) == RunContextFlag.SemanticCheck; } }
    public bool IsReadyCheck { get { return (m_runContextFlags & RunContextFlag.ReadyCheck) == RunContextFlag.ReadyCheck; } }
    public bool IsPreExecCheck { get { return (m_runContextFlags & RunContextFlag.PreExecCheck) == RunContextFlag.PreExecCheck; } }
    /// <summary>
    /// Execution is inferred from the absence of all three check flags. For example, flags
    /// SemanticCheck|Manual give IsSemanticCheck true and IsExecution false, while IsManual stays
    /// true.
    /// </summary>
    public bool IsExecution { get { return !IsSemanticCheck && !IsReadyCheck && !IsPreExecCheck; } }
    public bool IsManual { get { return (m_runContextFlags & RunContextFlag.Manual) == RunContextFlag.Manual; } }
    public bool IsSample { get { return (m_runContextFlags & RunContextFlag.Sample) == RunContextFlag.Sample; } }
    public bool IsStandAlone { get { return (m_runContextFlags & RunContextFlag.StandAlone) == RunContextFlag.StandAlone; } }
    public bool IsTimeMerge { get { return (m_runContextFlags & RunContextFlag.TimeMerge) == RunContextFlag.TimeMerge; } }
    public bool IsBranch { get { return (m_runContextFlags & RunContextFlag.Branch) == RunContextFlag.Branch; } }
    public bool IsEmergency { get { return (m_runContextFlags & RunContextFlag.Emergency) == RunContextFlag.Emergency; } }
    public bool IsPowerFailure { get { return (m_runContextFlags & RunContextFlag.PowerFailure) == RunContextFlag.PowerFailure; } }

    public InstrumentMethodTypeID InstrumentMethodType
    {
      get { return m_instrumentMethodType; }
    }

    /// <summary>
    /// Both UserInfo and CurrentMethodStage return this same object, viewed through another
    /// interface.
    /// </summary>
    public IUserInfo UserInfo
    {
      get { return (this); }
    }

    public IMethodStageInfo CurrentMethodStage
    {
      get { return (this); }
    }

    /// <summary>
    /// The permission members are explicit interface implementations, reachable only through
    /// IUserInfo (for example via UserInfo). Each one is true only when all bits of its flag are
    /// set in m_accessControl.
    /// </summary>
    bool IUserInfo.MayAcquire
    {
      get { return (m_accessControl & AccessControl.MayAcquire) == AccessControl.MayAcquire; }
    }

    bool IUserInfo.MayApproveQualification
    {
      get { return (m_accessControl & AccessControl.MayApproveQualification) == AccessControl.MayApproveQualification; }
    }

    bool IUserInfo.MayChangePerformanceLimit
    {
      get { return (m_accessControl & AccessControl.MayChangePerformanceLimit) == AccessControl.MayChangePerformanceLimit; }
    }

    bool IUserInfo.MayChangeQualificationInterval
    {
      get { return (m_accessControl & AccessControl.MayChangeQualificationInterval) == AccessControl.MayChangeQualificationInterval; }
    }

    bool IUserInfo.MayControlBatch
    {
      get { return (m_accessControl & AccessControl.MayControlBatch) == AccessControl.MayControlBatch; }
    }

    bool IUserInfo.MayControlForeignBatch
    {
      get { return (m_accessControl & AccessControl.MayControlForeignBatch) == AccessControl.MayControlForeignBatch; }
    }

    bool IUserInfo.MayExecuteManualInject
    {
      get { return (m_accessControl & AccessControl.MayExecuteManualInject) == AccessControl.MayExecuteManualInject; }
    }

    bool IUserInfo.MayOverrideQualification
    {
      get { return (m_accessControl & AccessControl.MayOverrideQualification) == AccessControl.MayOverrideQualification; }
    }

    bool IUserInfo.MayExecuteOnDemandAutoTune
    {
      get { return (m_accessControl & AccessControl.MayExecuteOnDemandAutoTune) == AccessControl.MayExecuteOnDemandAutoTune; }
    }

    bool IUserInfo.MayExecuteOnDemandManualTune
    {
      get { return (m_accessControl & AccessControl.MayExecuteOnDemandManualTune) == AccessControl.MayExecuteOnDemandManualTune; }
    }

    bool IUserInfo.MayExecuteAutoTuneWithinSequence
    {
      get { return (m_accessControl & AccessControl.MayExecuteAutoTuneWithinSequence) == AccessControl.MayExecuteAutoTuneWithinSequence; }
    }

    bool IUserInfo.MayOverrideFailedDiagnostics
    {
      get { return (m_accessControl & AccessControl.MayOverrideFailedDiagnostics) == AccessControl.MayOverrideFailedDiagnostics; }
    }

    /// <summary>
    /// Returns the user ID parsed in the constructor, or "Unknown" if parsing failed.
    /// </summary>
    string IUserInfo.Name
    {
      get { return (m_UserID); }
    }

    public RetentionTime ProgramTime
    {
      get { return (m_ProgramTime); }
    }

    public object CustomData
    {
      get { return (m_CustomData); }
      set { m_CustomData = value; }
    }

    [ObsoleteAttribute("Function is declared obsolete with version 1.10 of the DDK. Use GetBlobData(...) instead.")]
    public ArrayList BlobData
    {
      get { return (m_BlobData); }
      set { m_BlobData = value; }
    }

    public RunContext_InstrumentID InstrumentID
    {
      get { return (m_instrumentID); }
    }

    /// <summary>
    /// RunContext destructor, will call CustomData destructor if it supports IDisposable.
    /// </summary>
    ~RunContextImpl()
    {
      // Runs on the finalizer thread. Only CustomData that implements IDisposable is disposed, and
      // the empty catch swallows any exception thrown while doing so.
      try
      {
        if (CustomData != null)
        {
          IDisposable disposable = CustomData as IDisposable;
          if (disposable != null)
                {
                    disposable.Dispose();
                }
                }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Gets all blob data of the specified blob data type. Instruments will receive the blob data from live data 
    /// providers as part of their context (access as symbol "RunContext").
    /// </summary>
    /// <param name="blobDataId">Identifies the blob data type.</param>
    /// <returns>List of all blob data associated with the specified blob data type.</returns>
    public ICollection<byte[]> GetBlobData(IBlobDataID blobDataId)
    {
      // A null id is rejected before the blob list is touched.
      if (blobDataId == null)
      {
        throw new ArgumentNullException("blobDataId");
      }
      
      // A new list is built on each call. It is empty, not null, when there is no blob data or no
      // entry matches.
      List<byte[]> ret = new List<byte[]>();
      if (m_BlobData != null)
      {
        // Each element is cast to BlobFE, so an entry of another type throws InvalidCastException;
        // null entries are skipped.
        foreach (BlobFE blobfe in m_BlobData)
        {
                    if (blobfe != null)
                    {
                        // The comparison is culture-invariant and case-sensitive. Every entry
                        // whose key matches is added in list order, so two entries with key "A"
                        // yield two arrays for an id "A".
                        if (string.Compare(blobfe.Key(), blobDataId.GetId(), StringComparison.InvariantCulture) == 0)
                        {
                            ret.Add(blobfe.Data());
                        }
                    }
                }
            }

      return ret;
        }

    public string DisplayStageName
    {
      get 
      {
        Debug.Assert((int) m_accessControl >= 0);
        return m_DisplayMethodStage;
      }
    }

    public string InternalStageName
    {
      get { return m_InternalMethodStage; }
    }

    /// <summary>
    /// Both stage names stay null until this is called, and they are always replaced together.
    /// </summary>
    internal void UpdateMethodStages(string internalStage, string displayStage)
    {
      m_InternalMethodStage = internalStage;
      m_DisplayMethodStage = displayStage;
    }
  }
}
