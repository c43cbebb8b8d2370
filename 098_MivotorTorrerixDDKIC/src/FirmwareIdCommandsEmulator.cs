/*
 * Simulates the device side of the firmware identification commands. The constructor checks and
 * stores fixed answers: version parts are cut down to bytes, and strings are wrapped in
 * FirmwareString with the limits from FirmwareIdCommand. Each handler takes request bytes and
 * returns a response built by CommunicationHelper from one stored value. Only the serial number
 * can change, through SetFirmwareSerialNo. The handlers are wired to commands by
 * FirmwareIdCommand.AddSimulation.
 */
using System;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC
{
  public class FirmwareIdCommandsEmulator
  {
    /// <summary>
    /// Not readonly because SetFirmwareSerialNo replaces it through a ref argument.
    /// </summary>
    FirmwareString m_FirmwareSerialNo;

    readonly byte m_FirmwareMajorVersion;
    readonly byte m_FirmwareMinorVersion;
    readonly byte m_FirmwareBuildVersion;
    readonly byte m_FirmwareBootBlockVersionMajor;
    readonly byte m_FirmwareBootBlockMinorVersion;
    readonly byte m_FirmwareBootBlockBuildVersion;
    readonly FirmwareString m_FirmwareBootBlockIdString;
    readonly FirmwareString m_FirmwareBootBlockUniqueId;

    public FirmwareIdCommandsEmulator(string firmwareSerialNumber, Version frirmwareVersion,
      Version frirmwareBootBlockVersion,
      string frirmwareBootBlockIdString, string frirmwareBootBlockUniqueId)
    {
      // The boot block strings are not checked here; null or empty ones become a single space in
      // CreateFirmwareString, but an empty serial number throws.
      if (string.IsNullOrEmpty(firmwareSerialNumber))
      {
        throw new ArgumentNullException("firmwareSerialNumber");
      }
      if (frirmwareVersion == null)
      {
        throw new ArgumentNullException("frirmwareVersion");
      }
      if (frirmwareBootBlockVersion == null)
      {
        throw new ArgumentNullException("frirmwareBootBlockVersion");
      }
      m_FirmwareSerialNo = CreateFirmwareString(firmwareSerialNumber, FirmwareIdCommand.SerialNumber.MaxStringLength);
      // The explicit byte cast keeps only the low 8 bits in the default unchecked context: a minor
      // of 300 becomes 44, and a Build of -1 (a two-part Version) becomes 255.
      m_FirmwareMajorVersion = (byte)frirmwareVersion.Major;
      m_FirmwareMinorVersion = (byte)frirmwareVersion.Minor;
      m_FirmwareBuildVersion = (byte)frirmwareVersion.Build;
      m_FirmwareBootBlockVersionMajor = (byte)frirmwareBootBlockVersion.Major;
      m_FirmwareBootBlockMinorVersion = (byte)frirmwareBootBlockVersion.Minor;
      m_FirmwareBootBlockBuildVersion = (byte)frirmwareBootBlockVersion.Build;
      m_FirmwareBootBlockIdString = CreateFirmwareString(frirmwareBootBlockIdString,
        FirmwareIdCommand.BootBlock.IdString.MaxStringLength);
      m_FirmwareBootBlockUniqueId = CreateFirmwareString(frirmwareBootBlockUniqueId,
        FirmwareIdCommand.BootBlock.UniqueId.MaxStringLength);
    }

    protected static FirmwareString CreateFirmwareString(string value, int valueMaxLength)
    {
      // The limit is checked before the value, so a bad limit throws even for a valid value.
      if (valueMaxLength < 1)
      {
        throw new ArgumentOutOfRangeException("Parameter valueMaxLength must be > 0");
      }
      // Null or empty text becomes a single space, so FirmwareString is never built from empty
      // text; a limit of 32 easily fits it.
      if (string.IsNullOrEmpty(value))
      {
        value = " ";
      }
      // Too-long text throws instead of being cut short: a 33-character serial against the limit
      // of 32 fails here.
      if (value.Length > valueMaxLength)
      {
        throw new ArgumentOutOfRangeException("Parameter value length " + value.Length + " is greater than the maximum allowed " +
                                              valueMaxLength);
      }
      return new FirmwareString(value, valueMaxLength);
    }

    public byte[] GetFirmwareSerialNo(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareSerialNo);
    }

    public byte[] SetFirmwareSerialNo(byte[] data)
    {
      // Passing the field by ref lets the helper replace the stored serial, so later
      // GetFirmwareSerialNo calls answer with the new value.
      return CommunicationHelper.DefaultSetResponse(data, ref m_FirmwareSerialNo);
    }

    public byte[] GetFirmwareMajorVersion(byte[] data)
    {
      // The getters differ only in the stored value they give DefaultGetResponse; the version
      // bytes are fixed once the emulator is built.
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareMajorVersion);
    }

    public byte[] GetFirmwareMinorVersion(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareMinorVersion);
    }

    public byte[] GetFirmwareBuildVersion(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBuildVersion);
    }

    public byte[] GetFirmwareBootBlockMajorVersion(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBootBlockVersionMajor);
    }

    public byte[] GetFirmwareBootBlockMinorVersion(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBootBlockMinorVersion);
    }

    public byte[] GetFirmwareBootBlockBuildVersion(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBootBlockBuildVersion);
    }

    public byte[] GetFirmwareBootBlockIdString(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBootBlockIdString);
    }

    public byte[] GetFirmwareBootBlockUniqueId(byte[] data)
    {
      return CommunicationHelper.DefaultGetResponse(data, m_FirmwareBootBlockUniqueId);
    }
  }
}
