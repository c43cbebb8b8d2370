/*
 * Maps a primitive CLR type to a builder that makes a new StatusBridge for that type, so each
 * caller gets its own PropertyInfo and Target.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using System;
  using System.Collections.Generic;
  using Mivotor.Torrerix.DDK.IC.Common;

  internal static class StatusBridgeFactory
  {
    public static IStatusBridge CreateStatusBridge(Type firmwareType)
    {
      if (s_Builders.ContainsKey(firmwareType))
      {
        return s_Builders[firmwareType]();
      }

      // Types outside the ten entries below are rejected, including bool and string. String fields
      // are handled by StringStatusBridge instead.
      throw new ArgumentException("Unknown type", "firmwareType");
    }

    private static readonly Dictionary<Type, Func<IStatusBridge>> s_Builders = new Dictionary<Type, Func<IStatusBridge>>
    {
      { typeof(char), () => new StatusBridge<char>() },
      { typeof(byte), () => new StatusBridge<byte>() },
      { typeof(short), () => new StatusBridge<short>() },
      { typeof(ushort), () => new StatusBridge<ushort>() },
      { typeof(int), () => new StatusBridge<int>() },
      { typeof(uint), () => new StatusBridge<uint>() },
      { typeof(long), () => new StatusBridge<long>() },
      { typeof(ulong), () => new StatusBridge<ulong>() },
      { typeof(float), () => new StatusBridge<float>() },
      { typeof(double), () => new StatusBridge<double>() }
    };
  }
}
