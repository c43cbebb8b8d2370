/*
 * Keeps a list of callbacks per unique command ID for emulating firmware replies. TryWrite parses
 * the incoming packet's command info and runs every callback registered under its ID, in the order
 * they were added. Callbacks are registered singly for one command, or as a getter and setter pair
 * chosen from a set of command infos. Registering again under the same ID appends rather than
 * replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  //=============
  // EmulatorHelper
  //=============
  public class EmulatorHelper
  {
    #region " custom events "

    internal IList<Func<byte[], byte[]>> GetSimulatedChangesCallbacks
    {
      // Returns the stored list itself, not a copy, or null when nothing is registered under the
      // simulated-changes ID.
      get { return !m_EmulatorActions.ContainsKey(SymbolGroup.GetSimulatedChangesCommandUniqueId) ? null : m_EmulatorActions[SymbolGroup.GetSimulatedChangesCommandUniqueId]; }
    }

    #endregion

    private readonly Dictionary<uint, IList<Func<byte[], byte[]>>> m_EmulatorActions = new Dictionary<uint, IList<Func<byte[], byte[]>>>();

    #region " methods "

    public bool TryWrite(byte[] input, out byte[] output)
    {
      output = null;

      IFirmwareCommandInfo command = FirmwareCommandInfo.FromBytes(input);
      uint uniqueId = command.UniqueCommandId;

      if(m_EmulatorActions.ContainsKey(uniqueId))
      {
        foreach(var action in m_EmulatorActions[uniqueId])
        {
          // Every callback runs, but each output overwrites the previous one, so only the last
          // callback's result counts; a null from it makes TryWrite return false.
          output = action(input);
        }
      }

      return (output != null);
    }

    public bool TryWriteSmallEndian(byte[] input, out byte[] output)
    {
      // Always reports no output.
      output = null;
      return false;
    }

    public void Add(IFirmwareCommandInfo firmwareCommand, Func<byte[], byte[]> callback)
    {
      if(firmwareCommand == null)
      {
        throw new ArgumentNullException("firmwareCommand");
      }
      if(callback == null)
      {
        throw new ArgumentNullException("callback");
      }

      // Commands typed None are traced and not registered.
      if(firmwareCommand.CommandType == CommandType.None)
      {
        DriverHelper.DebugTrace(
          "({0}): Invalid CommandType: {1}", firmwareCommand, firmwareCommand.CommandType);
        return;
      }

      try
      {
        Add(firmwareCommand.UniqueCommandId, callback);
      }
      catch(ArgumentException e)
      {
        // An ArgumentException during registration is traced instead of rethrown.
        DriverHelper.DebugTrace("Exception: {0} (new added command: {1}", e.Message, firmwareCommand);
        DriverHelper.DebugTrace(e.StackTrace);
      }
    }

    public void Add(
      IEnumerable<IFirmwareCommandInfo> commandInfos, Func<byte[], byte[]> getter, Func<byte[], byte[]> setter)
    {
      if(commandInfos == null)
      {
        throw new ArgumentNullException("commandInfos");
      }
      if(getter == null)
      {
        throw new ArgumentNullException("getter");
      }
      if(setter == null)
      {
        throw new ArgumentNullException("setter");
      }
      if(!commandInfos.Any())
      {
        throw new ArgumentException("commandInfos");
      }

      // The getter goes under the ID of the info Getter() picks and the setter under that of
      // Setter(); either is skipped when its info is null.
      IFirmwareCommandInfo commandInfo = commandInfos.Getter();
      if(commandInfo != null)
      {
        Add(commandInfo.UniqueCommandId, getter);
      }

      commandInfo = commandInfos.Setter();
      if(commandInfo != null)
      {
        Add(commandInfo.UniqueCommandId, setter);
      }
    }

    private void Add(uint uniqueId, Func<byte[], byte[]> callback)
    {
      // The list is created on first use; adding the same callback twice makes it run twice.
      if(!m_EmulatorActions.ContainsKey(uniqueId))
      {
        m_EmulatorActions[uniqueId] = new List<Func<byte[], byte[]>>();
      }

      m_EmulatorActions[uniqueId].Add(callback);
    }

    #endregion
  }
}
