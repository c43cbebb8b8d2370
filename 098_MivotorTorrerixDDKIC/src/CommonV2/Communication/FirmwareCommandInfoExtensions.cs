using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// Lookups of a command info by CommandType in a command info set or in command data wrappers.
  /// </summary>
  public static class FirmwareCommandInfoExtensions
  {
    /// <summary>
    /// Gets the command information.
    /// </summary>
    /// <param name="commandInfos">The command infos.</param>
    /// <param name="type">The type.</param>
    /// <exception cref="System.ArgumentNullException">commandInfos</exception>
    /// <exception cref="System.ArgumentException">commandInfos</exception>
    public static IFirmwareCommandInfo GetCommandInfo(this IEnumerable<IFirmwareCommandInfo> commandInfos, CommandType type)
    {
      if (commandInfos == null)
      {
        throw new ArgumentNullException("commandInfos");
      }
      // An empty set is rejected up front so the trace below can safely name its first entry.
      if (commandInfos.Any() == false)
      {
        throw new ArgumentException("commandInfos");
      }

      try
      {
        // When several infos share the type, the first one wins; none matching makes First throw.
        return commandInfos.First(item => item.CommandType == type);
      }
      catch (Exception)
      {
        // Logs the first entry to identify which command set lacked the type, then rethrows the
        // original exception.
        DriverHelper.DebugTrace("Error: Invalid CommandType for command {0}", commandInfos.First());
        throw;
      }
    }

    /// <summary>
    /// Helper method to retrieve the Getter command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Getter(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Get);
    }

    /// <summary>
    /// Helper method to retrieve the Setter command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Setter(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Set);
    }

    /// <summary>
    /// Helper method to retrieve the Reader command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Reader(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Read);
    }

    /// <summary>
    /// Helper method to retrieve the Writer command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Writer(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Write);
    }

    /// <summary>
    /// Helper method to retrieve the Controller command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Controller(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Control);
    }

    /// <summary>
    /// Helper method to retrieve the UploadData command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo UploadData(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.UploadData);
    }

    /// <summary>
    /// Helper method to retrieve the Handshaker command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Handshaker(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Handshake);
    }

    /// <summary>
    /// Helper method to retrieve the Error command information from 
    /// this IEnumerable collection.
    /// </summary>
    /// <param name="commandInfos">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Error(this IEnumerable<IFirmwareCommandInfo> commandInfos)
    {
      return commandInfos.GetCommandInfo(CommandType.Error);
    }


    /// <summary>
    /// Helper method to retrieve the Getter command information from 
    /// this byte command data.
    /// </summary>
    /// <param name="byteCommandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Getter<T>(this FirmwareByteCommandData<T> byteCommandData)
    {
      return byteCommandData.CommandInfos.Getter();
    }

    /// <summary>
    /// Helper method to retrieve the Setter command information from 
    /// this byte command data.
    /// </summary>
    /// <param name="byteCommandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Setter<T>(this FirmwareByteCommandData<T> byteCommandData)
    {
      return byteCommandData.CommandInfos.Setter();
    }

    /// <summary>
    /// Helper method to retrieve the Reader command information from 
    /// this byte command data.
    /// </summary>
    /// <param name="byteCommandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Reader<T>(this FirmwareByteCommandData<T> byteCommandData)
    {
      return byteCommandData.CommandInfos.Reader();
    }

    /// <summary>
    /// Helper method to retrieve the Writer command information from 
    /// this byte command data.
    /// </summary>
    /// <param name="byteCommandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Writer<T>(this FirmwareByteCommandData<T> byteCommandData)
    {
      return byteCommandData.CommandInfos.Writer();
    }

    /// <summary>
    /// Helper method to retrieve the Controller command information from 
    /// this byte command data.
    /// </summary>
    /// <param name="byteCommandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Controller<T>(this FirmwareByteCommandData<T> byteCommandData)
    {
      return byteCommandData.CommandInfos.Controller();
    }


    /// <summary>
    /// Helper method to retrieve the Getter command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Getter(this CommandData commandData)
    {
      return commandData.CommandInfos.Getter();
    }

    /// <summary>
    /// Helper method to retrieve the Setter command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Setter(this CommandData commandData)
    {
      return commandData.CommandInfos.Setter();
    }

    /// <summary>
    /// Helper method to retrieve the Reader command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Reader(this CommandData commandData)
    {
      return commandData.CommandInfos.Reader();
    }

    /// <summary>
    /// Helper method to retrieve the Writer command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Writer(this CommandData commandData)
    {
      return commandData.CommandInfos.Writer();
    }

    /// <summary>
    /// Helper method to retrieve the UploadData command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo UploadData(this CommandData commandData)
    {
      return commandData.CommandInfos.UploadData();
    }

    /// <summary>
    /// Helper method to retrieve the Controller command information from 
    /// this common command data.
    /// </summary>
    /// <param name="commandData">The collection of <see cref="IFirmwareCommandInfo"/>s.</param>
    public static IFirmwareCommandInfo Controller(this CommandData commandData)
    {
      return commandData.CommandInfos.Controller();
    }
  }
}
