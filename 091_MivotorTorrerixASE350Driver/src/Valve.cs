/*
 * Reports the current positions of the relief, prime, purge and static valves as two-state
 * properties on the owner device. Init creates the four properties with Closed and Open labels and
 * seeds each with its Off state. While the main device is connected, UpdateStatus polls the
 * instrument for each position and stores the results through the position properties. No set
 * handlers or Writeable flags are attached, so the positions change only through these reads.
 */
using System;
using CmHelpers;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
  /// <summary>
  /// Valve device
  /// </summary>
  class Valve : Subdevice
  {
    /// <summary>
    /// Driver reference supplies the Communication object used for the position queries.
    /// </summary>
    ASE350Driver m_Driver;
    Mivotor.Torrerix.DDK.IDDK m_DDK;
    Mivotor.Torrerix.Symbols.IDevice m_Device;
    /// <summary>
    /// The main device is consulted only for its connection state.
    /// </summary>
    ASE350Device m_MainDevice;

    IIntProperty m_ReliefPosition; 
    IIntProperty m_PurgePosition;
    IIntProperty m_PrimePosition;
    IIntProperty m_StaticPosition;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="driver">ASE350Driver</param>
    /// <param name="owner">IDevice</param>
    public Valve(ASE350Driver driver, Mivotor.Torrerix.Symbols.IDevice owner)
    {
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
      m_Device = owner;
      m_MainDevice = driver.MainDevice;

      // Shared suffix: every property name is the valve kind followed by the valve and position
      // parts.
      string nameCMD = Define.Valve + Define.Position;

      m_ReliefPosition = m_Device.CreateBooleanProperty(Define.Relief + nameCMD,
                                                  HelpId.ReliefValveActualPosition, Define.Closed, Define.Open);
      m_ReliefPosition.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      // Each valve starts at its Off state cast to an integer and keeps it until the first
      // successful poll.
      m_ReliefPosition.Update((int)(ReliefValveState.Off));

      m_PrimePosition = m_Device.CreateBooleanProperty(Define.Prime + nameCMD,
                                                  HelpId.PrimeValveActualPosition, Define.Closed, Define.Open);
      m_PrimePosition.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_PrimePosition.Update((int)(PrimeValveState.Off));

      m_PurgePosition = m_Device.CreateBooleanProperty(Define.Purge + nameCMD,
                                                  HelpId.PurgeValveActualPosition, Define.Closed, Define.Open);
      m_PurgePosition.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_PurgePosition.Update((int)(PurgeValveState.Off));

      m_StaticPosition = m_Device.CreateBooleanProperty(Define.Static + nameCMD,
                                                  HelpId.StaticValveActualPosition, Define.Closed, Define.Open);
      m_StaticPosition.AuditLevel = AuditLevel.CONFIG | AuditLevel.GENERIC | AuditLevel.METHOD | AuditLevel.LOG | AuditLevel.RESULT;
      m_StaticPosition.Update((int)(StaticValveState.Off));
    }

    /// <summary>
    /// Connect device
    /// </summary>
    /// <returns>connected</returns>
    public override bool Connect()
    {
      // Returns true without any I/O, because the instrument link belongs to the driver.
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
      // No polling while disconnected, so the positions keep their last values.
      if (!m_MainDevice.IsDeviceConnected)
        return;

      // One buffer serves all four queries. A position is overwritten only when its SendCommand
      // returns true, and the value is the first two bytes read as a 16-bit integer in host byte
      // order.
      byte[] buffer = new byte[Define.BufferSize];

      // get valve positions
      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetReliefValveCurrentPosition, buffer, Define.IntReceiveSize))
        ReliefValvePosition = BitConverter.ToInt16(buffer, 0);
      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPrimeValveCurrentPosition, buffer, Define.IntReceiveSize))
        PrimeValvePosition = BitConverter.ToInt16(buffer, 0);
      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPurgeValveCurrentPosition, buffer, Define.IntReceiveSize))
        PurgeValvePosition = BitConverter.ToInt16(buffer, 0);
      if (m_Driver.Communication.SendCommand((ushort)CommandId.GetStaticValveCurrentPosition, buffer, Define.IntReceiveSize))
        StaticValvePosition = BitConverter.ToInt16(buffer, 0);
    }

    #region SubdeviceProperties

    /// <summary>
    /// Gets or sets the relief valve position
    /// </summary>
    internal int ReliefValvePosition
    {
      set
      {
        // Setters only call Update on the property; nothing is sent to the instrument.
        m_ReliefPosition.Update(value);
      }
      get
      {
        // Getters return 0 when the property holds no value, so an unset position reads the same
        // as a stored 0.
        if (m_ReliefPosition.Value.HasValue)
          return m_ReliefPosition.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the prime valve position
    /// </summary>
    internal int PrimeValvePosition
    {
      set
      {
        m_PrimePosition.Update(value);
      }
      get
      {
        if (m_PrimePosition.Value.HasValue)
          return m_PrimePosition.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the purge valve position
    /// </summary>
    internal int PurgeValvePosition
    {
      set
      {
        m_PurgePosition.Update(value);
      }
      get
      {
        if (m_PurgePosition.Value.HasValue)
          return m_PurgePosition.Value.Value;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets or sets the static valve position
    /// </summary>
    internal int StaticValvePosition
    {
      set
      {
        m_StaticPosition.Update(value);
      }
      get
      {
        if (m_StaticPosition.Value.HasValue)
          return m_StaticPosition.Value.Value;
        else
          return 0;
      }
    }

    #endregion
  }
}
