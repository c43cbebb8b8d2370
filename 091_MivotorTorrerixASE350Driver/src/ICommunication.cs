using System;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// The link to the module that the driver's parts talk through: the USB link (RealCommunication)
    /// or the simulation (VirtualCommunication).
    /// </summary>
    internal interface ICommunication
    {
        bool SendCommand(UInt16 cmdId, byte[] responseData, uint responseDataSize);
        bool SendCommand(UInt16 cmdId, byte[] responseData, uint responseDataSize, byte systemCmd);
        bool SendCommand(UInt16 cmdId, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize);
        bool SendCommand(UInt16 cmdId, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize, byte systemCmd);
        void Send(UInt16 command);
        void Send(UInt16 command, byte[] data);
        void Send(UInt16 command, UInt16 data);
        void Send(UInt16 command, Int16 data);
        void Send(UInt16 command, Int32 data);
        void Send(UInt16 command, Single data);
        void Send(UInt16 command, Int64 data);
        void Send(UInt16 command, UInt64 data);
        void Disconnect();
    }

    /// <summary>A packed structure that is sent to or read from the module as bytes.</summary>
    internal interface ITransmittable
    {
        byte[] ToBytes();
        uint Size { get; }
    }

    /// <summary>The payload of a queued command that carries no value.</summary>
    internal struct EmptyStruct
    {
    }

    /// <summary>Four bytes that the simulation reads as an integer or a float.</summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    internal struct UnionData
    {
        [System.Runtime.InteropServices.FieldOffset(0)] public byte Byte1;
        [System.Runtime.InteropServices.FieldOffset(1)] public byte Byte2;
        [System.Runtime.InteropServices.FieldOffset(2)] public byte Byte3;
        [System.Runtime.InteropServices.FieldOffset(3)] public byte Byte4;
        [System.Runtime.InteropServices.FieldOffset(0)] public int Int32s;
        [System.Runtime.InteropServices.FieldOffset(0)] public float Floats;
    }
}
