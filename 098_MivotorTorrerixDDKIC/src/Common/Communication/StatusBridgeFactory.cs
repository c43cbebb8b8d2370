/*
 * Maps a firmware type to a builder for a StatusBridge of that type. The table covers ten types:
 * char, byte, short, ushort, int, uint, long, ulong, float and double. Each call creates a new
 * bridge, so attributes never share PropertyInfo or Target. Any other type, such as bool or
 * string, throws ArgumentException; string fields use StringStatusBridge instead.
 */
using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    internal static class StatusBridgeFactory
    {
        public static IStatusBridge CreateStatusBridge(System.Type firmwareType)
        {
            if (m_Builders.ContainsKey(firmwareType))
            {
                return m_Builders[firmwareType]();
            }
            throw new ArgumentException("Unknown type", "firmwareType");
        }

        private static Dictionary<Type, Func<IStatusBridge>> m_Builders = new Dictionary<Type, Func<IStatusBridge>>()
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
            { typeof(double), () => new StatusBridge<double>() },
        };
    }
}
