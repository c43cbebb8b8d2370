/*
 * Exposes the instrument's system settings (preheat time, preheat purge valve, heat-up bypass,
 * system rinse volume and cycles) and its leak and hydrocarbon-fault states as typed properties on
 * the owner device. Init creates and seeds every property. UpdateStatus then polls the instrument
 * through the driver's communication link and overwrites the values. Writes from a program arrive
 * through OnSetSetupProperty, which queues a set command on the main device with the step's
 * retention time. CheckProperty records which settings a program assigns and whether it does so at
 * retention time zero, and the string properties turn those records into name lists for preflight
 * checks.
 */
using System;
using System.Globalization;
using CmHelpers;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
  /// <summary>
  /// System setup device
  /// </summary>
  class SystemSetup : Subdevice
  {
    /// <summary>
    /// Driver reference supplies the DDK, the main device and the Communication object that
    /// UpdateStatus queries.
    /// </summary>
    ASE350Driver m_Driver;
    /// <summary>
    /// Main device provides the connection state, the RetentionTimeZero reference and the command
    /// queue used for writes.
    /// </summary>
    ASE350Device m_MainDevice;
    Mivotor.Torrerix.DDK.IDDK m_DDK;
    /// <summary>
    /// Owner device on which every property here is created; its Name is returned by DeviceName,
    /// and its default get and set property are assigned at the end of Init.
    /// </summary>
    Mivotor.Torrerix.Symbols.IDevice m_Device;

    /// <summary>
    /// The five settings down to m_BypassHeatupProperty are made writeable and share the
    /// OnSetSetupProperty handler. The leak and hydrocarbon properties below get no Writeable flag
    /// and no handler here, and change only through UpdateStatus.
    /// </summary>
    IIntProperty m_PreheatTimeProperty;
    IIntProperty m_PreheatPurgeValveProperty;
    IIntProperty m_BypassHeatupProperty;
    IIntProperty m_SystemRinseVolumeProperty;
    IIntProperty m_SystemRinseCyclesProperty;
    IIntProperty m_LeakStatusProperty;
    IIntProperty m_LeakAbortBypassProperty;
    IIntProperty m_HydrocarbonFaultAbortBypassProperty;

    /// <summary>
    /// Preflight records filled in by CheckProperty and read by the Invalid, Existing and
    /// NotAtTimeZero string properties.
    /// </summary>
    RinsePreflightProperties m_RinsePreflightProperties;
    ExtractPreflightProperties m_ExtractPreflightProperties;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="driver">ASE350Driver</param>
    /// <param name="owner">IDevice</param>
    public SystemSetup(ASE350Driver driver, Mivotor.Torrerix.Symbols.IDevice owner)
    {
      // All setup happens in Init, so the driver's DDK and MainDevice must already be available
      // when a SystemSetup is constructed.
      Init(driver, owner);
    }

    /// <summary>
    /// Initializes object.
    /// </summary>
    /// <param name="driver">ASE350Driver</param>
    /// <param name="owner">IDevice</param>
    public override void Init(ASE350Driver driver, Mivotor.Torrerix.Symbols.IDevice owner)
    {
      m_Driver = driver;
      m_DDK = driver.DDK;
      m_MainDevice = driver.MainDevice;

      m_Device = owner;

      // Init creates the preflight records anew, so any assignment tracking from before is
      // discarded.
      m_RinsePreflightProperties = new RinsePreflightProperties();
      m_ExtractPreflightProperties = new ExtractPreflightProperties();

      // Integer type bounded by the preheat time limits and labelled with the millisecond unit
      // name from UnitConversion. The property starts at the low limit.
      ITypeInt typeInt1 = m_DDK.CreateInt(Define.SystemPreheatTimeLowLimit, Define.SystemPreheatTimeHighLimit);
      UnitConversion uc = new UnitConversion();
      typeInt1.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.TIME_MS);
      m_PreheatTimeProperty = m_Device.CreateProperty(Define.Preheat,
                                                      HelpId.SystemPreheatTime, typeInt1);
      // Preheat time is audited at RESULT level as well, which the rinse volume and cycles
      // properties are not.
      m_PreheatTimeProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_PreheatTimeProperty.Writeable = true;
      m_PreheatTimeProperty.Update(Define.SystemPreheatTimeLowLimit);

      // Boolean properties are integer properties with two labelled states. The purge valve starts
      // as PreheatPurgeValveState.Closed cast to its integer value.
      m_PreheatPurgeValveProperty = m_Device.CreateBooleanProperty(Define.Purge + Define.Valve, HelpId.PreheatPurgeValve, Define.No, Define.Yes);
      m_PreheatPurgeValveProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_PreheatPurgeValveProperty.Writeable = true;
      m_PreheatPurgeValveProperty.Update((int)(PreheatPurgeValveState.Closed));

      // Heat-up bypass starts in the Bypassed state and keeps it until a status poll replaces it.
      m_BypassHeatupProperty = m_Device.CreateBooleanProperty(Define.Bypass + Define.Heatup, HelpId.BypassHeatup, Define.No, Define.Yes);
      m_BypassHeatupProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_BypassHeatupProperty.Writeable = true;
      m_BypassHeatupProperty.Update((int)(BypassHeatupState.Bypassed));

      // Rinse volume is bounded by the rinse volume limits, carries the UL unit name and starts at
      // its low limit.
      ITypeInt typeInt2 = m_DDK.CreateInt(Define.SystemRinseVolumeLowLimit, Define.SystemRinseVolumeHighLimit);
      typeInt2.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.UL);
      m_SystemRinseVolumeProperty = m_Device.CreateProperty(Define.System + Define.Rinse + Define.Volume,
                                                            HelpId.SystemRinseVolume, typeInt2);
      m_SystemRinseVolumeProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG;
      m_SystemRinseVolumeProperty.Writeable = true;
      m_SystemRinseVolumeProperty.Update(Define.SystemRinseVolumeLowLimit);

      // Rinse cycles use the static cycles limits and no unit. The property starts at the static
      // cycles default rather than at the low limit.
      ITypeInt typeInt3 = m_DDK.CreateInt(Define.StaticCyclesLowLimit, Define.StaticCyclesHighLimit);
      m_SystemRinseCyclesProperty = m_Device.CreateProperty(Define.System + Define.Rinse + Define.Cycles,
                                                            HelpId.SystemRinseCycles, typeInt3);
      m_SystemRinseCyclesProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG;
      m_SystemRinseCyclesProperty.Writeable = true;
      m_SystemRinseCyclesProperty.Update(Define.StaticCyclesDefault);

      ITypeInt typeInt4 = m_DDK.CreateInt(Define.SystemPreheatTimeLowLimit, Define.SystemPreheatTimeHighLimit);
      typeInt4.Unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.TIME_MS);           

      // leak properties
      m_LeakStatusProperty = m_Device.CreateBooleanProperty(Define.Leak + Define.Status,
                                                    HelpId.LeakStatus, Define.Dry, Define.Wet);
      // Leak status starts as Dry and is refreshed only by UpdateStatus.
      m_LeakStatusProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_LeakStatusProperty.Update((int)(ASE350Common.LeakStatus.Dry));

      // The state names are passed as Yes and then No, the reverse of the purge and heat-up
      // properties. The starting value is LeakAbortBypass.Abort.
      m_LeakAbortBypassProperty = m_Device.CreateBooleanProperty(Define.Leak + Define.Abort + Define.Bypass, HelpId.LeakAbortBypass, Define.Yes, Define.No);
      m_LeakAbortBypassProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_LeakAbortBypassProperty.Update((int)(ASE350Common.LeakAbortBypass.Abort));

      m_HydrocarbonFaultAbortBypassProperty = m_Device.CreateBooleanProperty(Define.Hydrocarbon + Define.Fault + Define.Abort + Define.Bypass,
                                                                      HelpId.HydrocarbonFaultAbortBypass, Define.Disabled, Define.Enabled);
      // This is the only property here that adds the SEVERE audit level. It starts as Disabled.
      m_HydrocarbonFaultAbortBypassProperty.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT | AuditLevel.SEVERE;
      m_HydrocarbonFaultAbortBypassProperty.Update((int)(HighHydrocarbonFaultAbortBypass.Disabled));

      // add set property handlers
      m_SystemRinseVolumeProperty.OnSetProperty += OnSetSetupProperty;
      // One handler serves all five writable settings and tells them apart by comparing
      // args.Property with the stored fields.
      m_SystemRinseCyclesProperty.OnSetProperty += OnSetSetupProperty;
      m_PreheatTimeProperty.OnSetProperty += OnSetSetupProperty;
      m_PreheatPurgeValveProperty.OnSetProperty += OnSetSetupProperty;
      m_BypassHeatupProperty.OnSetProperty += OnSetSetupProperty;

      // set default properties
      m_Device.DefaultGetProperty = m_SystemRinseVolumeProperty;
      // Rinse volume serves as the owner device's default property for both reads and writes.
      m_Device.DefaultSetProperty = m_SystemRinseVolumeProperty;
    }

    /// <summary>
    /// Connect device
    /// </summary>
    /// <returns>connected</returns>
    public override bool Connect()
    {
      // Returns true without any I/O, because communication runs through the driver and the main
      // device's connection state.
      return true;
    }

    /// <summary>
    /// Disconnect device
    /// </summary>
    /// <returns>disconnected</returns>
    public override bool Disconnect()
    {
      return true;
    }

    /// <summary>
    /// Return device name
    /// </summary>
    /// <returns>name</returns>
    public override string DeviceName()
    {
      return m_Device.Name;
    }

    /// <summary>
    /// Get device
    /// </summary>
    public override IDevice Device
    {
      get { return m_Device; }
    }

    /// <summary>
    /// Update status
    /// </summary>
    public override void UpdateStatus()
    {
      // Polling is skipped entirely while the main device reports no connection, so every property
      // keeps its last value.
      if (!m_MainDevice.IsDeviceConnected)
        return;

      // One buffer is reused for every query. A property is overwritten only when its SendCommand
      // returns true, and the value is the first two bytes read as a 16-bit integer in host byte
      // order. A failed query therefore leaves the previous value in place.
      byte[] buffer = new byte[Define.BufferSize];

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSystemPreheatTime, buffer, Define.IntReceiveSize))
        PreheatTime = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSystemPreheatPurgeValve, buffer, Define.IntReceiveSize))
        PreheatPurgeValve = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSystemBypassHeatup, buffer, Define.IntReceiveSize))
        BypassHeatup = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSystemRinseVolume, buffer, Define.IntReceiveSize))
        SystemRinseVolume = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSystemRinseCycles, buffer, Define.IntReceiveSize))
        SystemRinseCycles = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetLeakStatus, buffer, Define.IntReceiveSize))
        LeakStatus = BitConverter.ToInt16(buffer, 0);

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetLeakAbortBypass, buffer, Define.IntReceiveSize))
      {
        LeakAbortBypass = BitConverter.ToInt16(buffer, 0);
        // The DeviceError flag becomes true only when the value read equals
        // LeakAbortBypass.Bypass; any other value sets it to false.
        DeviceError.LeakAbortBypass = (LeakAbortBypass == (int)ASE350Common.LeakAbortBypass.Bypass);
      }

      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetHydrocarbonFaultAbortBypass, buffer, Define.IntReceiveSize))
      {
        HydrocarbonFaultAbortBypass = BitConverter.ToInt16(buffer, 0);
        // In the same way, the hydrocarbon flag is true only when the value read equals
        // HighHydrocarbonFaultAbortBypass.Enabled.
        DeviceError.HydrocarbonFaultAbortBypass = (HydrocarbonFaultAbortBypass == (int)HighHydrocarbonFaultAbortBypass.Enabled);
      }
    }

    /// <summary>
    /// Gets any invalid rinse properties
    /// </summary>
    internal string InvalidRinseProperties
    {
      get
      {
        // Lists the rinse settings that CheckProperty has not seen assigned; an empty result means
        // both were assigned. Example: if only cycles was assigned, the result is the rinse volume
        // name alone.
        string properties = string.Empty;

        if (!m_RinsePreflightProperties.SystemRinseVolume)
          properties += m_SystemRinseVolumeProperty.Name;

        if (!m_RinsePreflightProperties.SystemRinseCycles)
        {
          // AddDelimiter runs on the text built so far before the second name is appended.
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_SystemRinseCyclesProperty.Name;
        }

        return properties;
      }
    }

    /// <summary>
    /// Gets any invalid extract properties
    /// </summary>
    internal string InvalidExtractProperties
    {
      get
      {
        // Follows the rinse list's scheme for the three extract settings, but AddDelimiter is
        // called before every name, including the first.
        string properties = string.Empty;

        if (!m_ExtractPreflightProperties.PreheatTime)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_PreheatTimeProperty.Name;
        }

        if (!m_ExtractPreflightProperties.PreheatPurgeValve)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_PreheatPurgeValveProperty.Name;
        }

        if (!m_ExtractPreflightProperties.BypassHeatup)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_BypassHeatupProperty.Name;
        }

        return properties;
      }
    }

    /// <summary>
    /// Gets any existing properties
    /// </summary>
    internal string ExistingProperties
    {
      get
      {
        // Inverse of InvalidRinseProperties: lists the rinse settings that CheckProperty has seen
        // assigned.
        string properties = string.Empty;

        if (m_RinsePreflightProperties.SystemRinseVolume)
          properties += m_SystemRinseVolumeProperty.Name;

        if (m_RinsePreflightProperties.SystemRinseCycles)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_SystemRinseCyclesProperty.Name;
        }

        return properties;
      }
    }

    /// <summary>
    /// Gets any rinse properties where value does not have retention time equaling zero
    /// </summary>
    internal string RinsePropertiesNotAtTimeZero
    {
      get
      {
        // Lists the rinse settings that are assigned but not at retention time zero. Example:
        // volume assigned at a later retention and cycles at zero gives only the volume name.
        // Settings that were never assigned never appear here.
        string properties = string.Empty;

        if (m_RinsePreflightProperties.SystemRinseVolume && !m_RinsePreflightProperties.SystemRinseVolumeRetention)
          properties += m_SystemRinseVolumeProperty.Name;

        if (m_RinsePreflightProperties.SystemRinseCycles && !m_RinsePreflightProperties.SystemRinseCyclesRetention)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_SystemRinseCyclesProperty.Name;
        }

        return properties;
      }
    }

    /// <summary>
    /// Gets any extract properties where value does not have retention time equaling zero
    /// </summary>
    internal string ExtractPropertiesNotAtTimeZero
    {
      get
      {
        // Applies the same test to the extract settings: each needs an assignment whose retention
        // differs from RetentionTimeZero.
        string properties = string.Empty;

        if (m_ExtractPreflightProperties.PreheatTime && !m_ExtractPreflightProperties.PreheatTimeRetention)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_PreheatTimeProperty.Name;
        }

        if (m_ExtractPreflightProperties.PreheatPurgeValve && !m_ExtractPreflightProperties.PreheatPurgeValveRetention)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_PreheatPurgeValveProperty.Name;
        }

        if (m_ExtractPreflightProperties.BypassHeatup && !m_ExtractPreflightProperties.BypassHeatupRetention)
        {
          properties = ASE350Device.AddDelimiter(properties);
          properties += m_BypassHeatupProperty.Name;
        }

        return properties;
      }
    }

    /// <summary>
    /// Check for rinse or extract property assignment
    /// </summary>
    /// <param name="propertyAssignment">IPropertyAssignmentStep</param>
    internal void CheckProperty(Mivotor.Torrerix.Symbols.IPropertyAssignmentStep propertyAssignment)
    {
      // A null step, or a step for any other property, leaves the records unchanged. A matching
      // step sets that setting's assigned flag and stores whether its Retention equals the main
      // device's RetentionTimeZero. A later step for the same setting overwrites the retention
      // flag with its own result.
      if (propertyAssignment != null)
      {
        if (propertyAssignment.Property == m_SystemRinseVolumeProperty)
        {
          m_RinsePreflightProperties.SystemRinseVolume = true;
          m_RinsePreflightProperties.SystemRinseVolumeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
        }
        else if (propertyAssignment.Property == m_SystemRinseCyclesProperty)
        {
          m_RinsePreflightProperties.SystemRinseCycles = true;
          m_RinsePreflightProperties.SystemRinseCyclesRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
        }
        else if (propertyAssignment.Property == m_PreheatTimeProperty)
        {
          m_ExtractPreflightProperties.PreheatTime = true;
          m_ExtractPreflightProperties.PreheatTimeRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
        }
        else if (propertyAssignment.Property == m_PreheatPurgeValveProperty)
        {
          m_ExtractPreflightProperties.PreheatPurgeValve = true;      
          m_ExtractPreflightProperties.PreheatPurgeValveRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);
        }
        else if (propertyAssignment.Property == m_BypassHeatupProperty)
        {
          m_ExtractPreflightProperties.BypassHeatup = true;   
          m_ExtractPreflightProperties.BypassHeatupRetention = (propertyAssignment.Retention == m_MainDevice.RetentionTimeZero);                 
        }
      }
    }

    /// <summary>
    /// Set system setup property
    /// set property handler
    /// </summary>
    /// <param name="args">SetPropertyEventArgs</param>
    void OnSetSetupProperty(SetPropertyEventArgs args)
    {
      try
      {
        // The value is narrowed to 16 bits to match the Int16 payload that QueueCommand is given
        // below.
        Int16 value = (short)ASE350Device.GetIntegerValue(args);

        // The command is queued on the main device with the step's retention time. This handler
        // does not call Update on the property, so the shown value changes only when UpdateStatus
        // reads it back.
        if (args.Property == m_SystemRinseVolumeProperty)
          m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetSystemRinseVolume, value);
        else if (args.Property == m_SystemRinseCyclesProperty)
          m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetSystemRinseCycles, value);
        else if (args.Property == m_PreheatTimeProperty)
          m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetSystemPreheatTime, value);
        else if (args.Property == m_PreheatPurgeValveProperty)
          m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetSystemPreheatPurgeValve, value);
        else if (args.Property == m_BypassHeatupProperty)
          m_MainDevice.QueueCommand<Int16>(args.RetentionTime, CommandId.SetSystemBypassHeatup, value);
      }
      catch (Exception e)
      {
        // Any exception, whether from GetIntegerValue or QueueCommand, is written to the device
        // audit trail at INFO level and is not rethrown.
        string message = String.Format(CultureInfo.CurrentCulture, "OnSetSystemSetupProperty: {0}", e.Message);
        Device.AuditMessage(AuditLevel.INFO, message);
      }
    }

    #region SubdeviceProperties

    /// <summary>
    /// Gets or sets the preheat time
    /// </summary>
    internal int PreheatTime
    {
      set
      {
        // Setters only call Update on the property. Commands to the instrument come from
        // OnSetSetupProperty.
        m_PreheatTimeProperty.Update(value);
      }
      get
      {
        // Getters return 0 when the property holds no value, so an unset property reads the same
        // as a stored 0.
        if (m_PreheatTimeProperty.Value.HasValue)
          return m_PreheatTimeProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the preheat purge valve status
    /// </summary>
    internal int PreheatPurgeValve
    {
      set
      {
        m_PreheatPurgeValveProperty.Update(value);
      }
      get
      {
        if (m_PreheatPurgeValveProperty.Value.HasValue)
          return m_PreheatPurgeValveProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the bypass heatup status
    /// </summary>
    internal int BypassHeatup
    {
      set
      {
        m_BypassHeatupProperty.Update(value);
      }
      get
      {
        if (m_BypassHeatupProperty.Value.HasValue)
          return m_BypassHeatupProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the system rinse volume
    /// </summary>
    internal int SystemRinseVolume
    {
      set
      {
        m_SystemRinseVolumeProperty.Update(value);
      }
      get
      {
        if (m_SystemRinseVolumeProperty.Value.HasValue)
          return m_SystemRinseVolumeProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the system rinse cycles
    /// </summary>
    internal int SystemRinseCycles
    {
      set
      {
        m_SystemRinseCyclesProperty.Update(value);
      }
      get
      {
        if (m_SystemRinseCyclesProperty.Value.HasValue)
          return m_SystemRinseCyclesProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the leak status
    /// </summary>
    internal int LeakStatus
    {
      set
      {
        m_LeakStatusProperty.Update(value);
      }
      get
      {
        if (m_LeakStatusProperty.Value.HasValue)
          return m_LeakStatusProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the leak abort bypass
    /// </summary>
    internal int LeakAbortBypass
    {
      set
      {
        m_LeakAbortBypassProperty.Update(value);
      }
      get
      {
        if (m_LeakAbortBypassProperty.Value.HasValue)
          return m_LeakAbortBypassProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the high hydrocarbon fault abort bypass
    /// </summary>
    internal int HydrocarbonFaultAbortBypass
    {
      set
      {
        m_HydrocarbonFaultAbortBypassProperty.Update(value);
      }
      get
      {
        if (m_HydrocarbonFaultAbortBypassProperty.Value.HasValue)
          return m_HydrocarbonFaultAbortBypassProperty.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets rinse preflight properties
    /// </summary>
    internal RinsePreflightProperties RinsePreflightProperties
    {
      get { return m_RinsePreflightProperties; }
    }

    /// <summary>
    /// Gets extract preflight properties
    /// </summary>
    internal ExtractPreflightProperties ExtractPreflightProperties
    {
      get { return m_ExtractPreflightProperties; }
    }

    #endregion
  }
}
