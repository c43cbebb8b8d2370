/*
 * Disposable raw byte transport whose Read returns a 64-bit value besides the ref byte count; it
 * also exposes product name, USB address and a settable context.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    public interface IDataProvider : IDisposable
    {
        void Open();
        void Close();
        void ReOpen();
        bool IsOpen();
        bool IsOpenUsb();
        UInt32 SelectBootCfg();
        Int64 Read(byte[] buffer, UInt32 size, ref UInt32 bytes);
        void Write(byte[] buffer, UInt32 size, ref UInt32 written);
        string ProductName { get; }
        string UsbAddress { get; }
        ICommunicationContext Context { get; set; }
    }
}
