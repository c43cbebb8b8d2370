/*
 * Adds to CommunicationLockBase a check of a firmware command's unique ID against the base's
 * PermittedCommands; the shorter constructor passes no exclusive command list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common.Communication;

// ReSharper disable once CheckNamespace
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  //=================
  // CommunicationLock
  //=================
  public class CommunicationLock : CommunicationLockBase
  {
    public CommunicationLock(
      uint lockCommandId, Action<CommunicationLockState> callback,
      TimeSpan lockDuration, IEnumerable<uint> exclusiveCommandsList)
      : base(lockCommandId, callback, lockDuration, exclusiveCommandsList) { }

    public CommunicationLock(
      uint lockCommandId, Action<CommunicationLockState> callback, TimeSpan lockDuration)
      : base(lockCommandId, callback, lockDuration, null) { }

    public bool CanExecuteCommand(IFirmwareCommand command)
    {
      // A null permitted list rejects every command, as does any ID not in it.
      return PermittedCommands != null && PermittedCommands.Contains(command.FirmwareCommandInfo.UniqueCommandId);
    }
  }
}
