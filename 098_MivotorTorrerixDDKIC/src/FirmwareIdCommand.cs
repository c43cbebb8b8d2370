/*
 * Defines the firmware identification commands: each has a numeric id and a short name, wrapped in
 * a sequence of IFirmwareCommandInfo. The serial number is built as a get/set pair, and the
 * firmware version parts and boot block items as get-only entries. Ids 0 to 8 are used, with no
 * repeats. AddSimulation registers a FirmwareIdCommandsEmulator handler for each command with an
 * EmulatorHelper, and BootBlock.AddSimulation adds the boot block entries.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC
{
  static class FirmwareIdCommand
  {
    /// <summary>
    /// The serial number is registered with both a getter and a setter handler; every other command
    /// gets only a getter.
    /// </summary>
    public static void AddSimulation(EmulatorHelper emulatorHelper, FirmwareIdCommandsEmulator emulator)
    {
      emulatorHelper.Add(SerialNumber.Command, emulator.GetFirmwareSerialNo, emulator.SetFirmwareSerialNo);
      // Outside BootBlock, Version resolves to FirmwareIdCommand.Version, so these lines register
      // ids 1 to 3.
      emulatorHelper.Add(Version.Major.Command.Getter(), emulator.GetFirmwareMajorVersion);
      emulatorHelper.Add(Version.Minor.Command.Getter(), emulator.GetFirmwareMinorVersion);
      emulatorHelper.Add(Version.Build.Command.Getter(), emulator.GetFirmwareBuildVersion);
      BootBlock.AddSimulation(emulatorHelper, emulator);
    }

    #region SerialNumber

    public static class SerialNumber
    {
      public const ushort Id = 0;
      public const string Name = "sernumb";
      /// <summary>
      /// Shared limit: the driver uses it for the Set property's length and the emulator uses it
      /// when building the stored serial string.
      /// </summary>
      public const int MaxStringLength = 32;

      /// <summary>
      /// CreatePair, unlike the CreateSingle calls with CommandType.Get below, gives this command
      /// both a get and a set entry.
      /// </summary>
      public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreatePair(Id, Name);
    }

    #endregion

    #region Version

    public static class Version
    {
      public static class Major
      {
        public const ushort Id = 1;
        public const string Name = "fwmajor";

        public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
          CommandType.Get, Id, Name);
      }

      public static class Minor
      {
        public const ushort Id = 2;
        public const string Name = "fwminor";

        public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
          CommandType.Get, Id, Name);
      }

      public static class Build
      {
        public const ushort Id = 3;
        public const string Name = "fwbuild";

        public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
          CommandType.Get, Id, Name);
      }
    }

    #endregion

    #region BootBlock

    public static class BootBlock
    {
      public static void AddSimulation(EmulatorHelper emulatorHelper, FirmwareIdCommandsEmulator emulator)
      {
        // Inside BootBlock, Version resolves to BootBlock.Version, so these register ids 4 to 6
        // and not the main firmware ids 1 to 3.
        emulatorHelper.Add(Version.Major.Command.Getter(), emulator.GetFirmwareBootBlockMajorVersion);
        emulatorHelper.Add(Version.Minor.Command.Getter(), emulator.GetFirmwareBootBlockMinorVersion);
        emulatorHelper.Add(Version.Build.Command.Getter(), emulator.GetFirmwareBootBlockBuildVersion);
        emulatorHelper.Add(IdString.Command.Getter(), emulator.GetFirmwareBootBlockIdString);
        emulatorHelper.Add(UniqueId.Command.Getter(), emulator.GetFirmwareBootBlockUniqueId);
      }

      public static class Version
      {
        public static class Major
        {
          /// <summary>
          /// Boot block ids go on from the main version ids (1 to 3), so each command in this table
          /// has its own id.
          /// </summary>
          public const ushort Id = 4;
          public const string Name = "bbmajor";

          public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
            CommandType.Get, Id, Name);
        }

        public static class Minor
        {
          public const ushort Id = 5;
          public const string Name = "bbminor";

          public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
            CommandType.Get, Id, Name);
        }

        public static class Build
        {
          public const ushort Id = 6;
          public const string Name = "bbbuild";

          public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
            CommandType.Get, Id, Name);
        }
      }

      public static class IdString
      {
        public const ushort Id = 7;
        public const string Name = "bbidstr";
        /// <summary>
        /// These read-only strings still carry a length limit, which the emulator uses to size the
        /// values it returns.
        /// </summary>
        public const int MaxStringLength = 32;

        public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
          CommandType.Get, Id, Name);
      }

      public static class UniqueId
      {
        public const ushort Id = 8;
        public const string Name = "bbid";
        public const int MaxStringLength = 32;

        public static readonly IEnumerable<IFirmwareCommandInfo> Command = FirmwareCommandInfo.CreateSingle(
          CommandType.Get, Id, Name);
      }
    }

    #endregion
  }
}
