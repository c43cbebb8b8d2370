/*
 * Creates and sets up the device properties a driver exposes through the DDK: identity (type,
 * name, simulation flag), a file-logging flag, behavior and communication state, and firmware
 * identity strings. All the work happens in the constructor, which checks its arguments, creates
 * each property on the given device, sets initial values where it has them and sets an audit level
 * on most properties to hide certain audit trail events. The LogInFile flag comes from a local
 * function that looks for a file named after the property in each instrument's config folder,
 * using the DDK's instrument map. The private properties keep values fixed at construction, while
 * the public ones stay exposed so other driver code can read or update them.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2;

namespace Mivotor.Torrerix.DDK.IC
{
  public class DriverCommonSymbols
  {
    #region Properties

    /// <summary>
    /// Written only in the constructor and never exposed outside this class.
    /// </summary>
    private readonly IStringProperty m_Type;
    private readonly IStringProperty m_Name;
    private readonly IIntProperty m_IsSimulated;

    public IIntProperty LogInFile { get; private set; }
    public IIntProperty BehaviorStatePrev { get; private set; }
    public IIntProperty BehaviorState { get; private set; }
    public IIntProperty CommunicationState { get; private set; }

    private readonly IStringProperty m_FirmwareProductName;
    private readonly IStringProperty m_FirmwareVidPid;
    public IStringProperty FirmwareUsbAddress { get; private set; }

    public IStringProperty FirmwareSerialNumber { get; private set; }
    /// <summary>
    /// Unlike the other properties, this one has a public setter, so outside code can replace the
    /// property instance itself.
    /// </summary>
    public IStringProperty FirmwareSerialNumberSet { get; set; }

    public IStringProperty FirmwareVersion { get; private set; }

    public IStringProperty FirmwareBootBlockVersion { get; private set; }
    public IStringProperty FirmwareBootBlockIdString { get; private set; }
    public IStringProperty FirmwareBootBlockUniqueId { get; private set; }

    #endregion

    public DriverCommonSymbols(IDDK ddk, IDevice device,
      string type, string name, bool isSimulated, string firmwareVidPid, string firmwareProductName)
    {
      // Empty strings are rejected the same way as null, so passing "" for type or name also
      // throws ArgumentNullException; isSimulated needs no check.
      if (ddk == null)
      {
        throw new ArgumentNullException("ddk");
      }
      if (device == null)
      {
        throw new ArgumentNullException("device");
      }
      if (string.IsNullOrEmpty(type))
      {
        throw new ArgumentNullException("type");
      }
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }
      if (string.IsNullOrEmpty(firmwareVidPid))
      {
        throw new ArgumentNullException("firmwareVidPid");
      }
      if (string.IsNullOrEmpty(firmwareProductName))
      {
        throw new ArgumentNullException("firmwareProductName");
      }

      m_Type = Property.CreateString(ddk, device, "DeviceType");
      m_Type.Update(type);

      m_Name = Property.CreateString(ddk, device, "DeviceName");
      m_Name.Update(name);

      m_IsSimulated = Property.CreateBool(ddk, device, "IsSimulated");
      m_IsSimulated.AuditLevel = AuditLevel.RestoreAll; // do not show restore events
      // Boolean properties hold integers here, so the converted bool is cast to int before Update.
      m_IsSimulated.Update((int)Property.GetBoolNumber(isSimulated));

      LogInFile = Property.CreateBool(ddk, device, "LogInFile");
      LogInFile.Writeable = true;
      LogInFile.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
      // Must be assigned before the local function is called, because the function reads it and
      // may set it to true.
      bool logInFileData = false; // default
      // C# allows calling a local function before its declaration; this is the only call, made
      // during construction.
      UpdateFileLoggingProperty();

      void UpdateFileLoggingProperty()
      {
        // Publishes the current value first, so LogInFile has a value even if the checks below
        // exit early or throw.
        LogInFile.Update((int)Property.GetBoolNumber(logInFileData));

        if (logInFileData)
        {
          // already true
          return;
        }

        // A null map becomes 0, meaning there are no instruments to search, so LogInFile stays
        // false.
        var instrumentMap = ddk.InstrumentMap.GetValueOrDefault();
        if (instrumentMap == 0)
        {
          // don't have log file status from IPC
          return;
        }

        try
        {
          var instrumentDataList = new Common.InstrumentDataList();
          instrumentDataList.Init(ddk, instrumentMap);
          foreach (var value in instrumentDataList)
          {
            var configFolder = value.ConfigFolder;
            // The file name is the property's own name with no extension, e.g. a folder "C:\cfg"
            // gives "C:\cfg\LogInFile".
            var fileName = System.IO.Path.Combine(configFolder, LogInFile.Name);
            logInFileData = System.IO.File.Exists(fileName);
            // The first folder that has the file sets the flag to true and ends the search; if no
            // folder has it, the false written earlier stands.
            if (logInFileData)
            {
              LogInFile.Update((int)Property.GetBoolNumber(logInFileData));
              break;
            }
          }
        }
        catch (Exception e)
        {
          // Any failure is only logged, so construction goes on and LogInFile keeps its last
          // value.
          CommonV2.Log.WriteLine(nameof(DriverCommonSymbols),
            string.Format("Error checking for {0} file existence: {1}", LogInFile.Name, e.Message));
        }
      }


      // Both behavior state properties start at Idle, so the previous and current state are equal
      // until something updates them.
      BehaviorStatePrev = Property.CreateEnum(ddk, device, "BehaviorStatePrev", DriverBase.BehaviorStatus.Idle);
      BehaviorStatePrev.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events

      BehaviorState = Property.CreateEnum(ddk, device, "BehaviorState", DriverBase.BehaviorStatus.Idle);
      BehaviorState.AuditLevel = AuditLevel.SetAll;
      // do not show set audit trail events ( TimeStamp for State will be recorded in sysevents for analysis )

      CommunicationState = Property.CreateEnum(ddk, device, "CommunicationState", DriverBase.CommunicationStatus.NotCommunicating);
      CommunicationState.AuditLevel = AuditLevel.RequestAll; // do not show request audit trail events

      // Product name and VID/PID get their values from the constructor arguments;
      // FirmwareUsbAddress and the version and boot block strings below are created with no
      // initial Update.
      m_FirmwareProductName = Property.CreateString(ddk, device, "FirmwareProductName");
      m_FirmwareProductName.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
      m_FirmwareProductName.Update(firmwareProductName);

      m_FirmwareVidPid = Property.CreateString(ddk, device, "FirmwareVIdPId");
      m_FirmwareVidPid.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
      m_FirmwareVidPid.Update(firmwareVidPid);

      FirmwareUsbAddress = Property.CreateString(ddk, device, "FirmwareUsbAddress");
      FirmwareUsbAddress.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events

      // The serial number uses the device's standard property ID, so its name comes from the DDK
      // rather than a string given here.
      FirmwareSerialNumber = device.CreateStandardProperty(StandardPropertyID.SerialNumber, Property.CreateTypeString(ddk));

      // The name is the serial number property's name with "Set" appended, and its length limit is
      // the same 32-character limit the emulator enforces for the serial number.
      FirmwareSerialNumberSet = Property.CreateString(ddk, device, FirmwareSerialNumber.Name + "Set", HelpId.SetSerialNumber,
        FirmwareIdCommand.SerialNumber.MaxStringLength);
      // Apart from LogInFile, this is the only property made writable here.
      FirmwareSerialNumberSet.Writeable = true;
      FirmwareSerialNumberSet.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events

      FirmwareVersion = Property.CreateString(ddk, device, "FirmwareVersion");
      FirmwareVersion.AuditLevel = AuditLevel.RestoreAll; // do not show restore events

      FirmwareBootBlockVersion = Property.CreateString(ddk, device, "FirmwareBootBlockVersion");
      FirmwareBootBlockVersion.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
      FirmwareBootBlockIdString = Property.CreateString(ddk, device, "FirmwareBootBlockIdString");
      FirmwareBootBlockIdString.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
      FirmwareBootBlockUniqueId = Property.CreateString(ddk, device, "FirmwareBootBlockUniqueId");
      FirmwareBootBlockUniqueId.AuditLevel = AuditLevel.SetAll; // do not show set audit trail events
    }
  }
}
