/*
 * Contract for a disposable raw byte transport that opens, reopens and closes, and reads or writes
 * buffers, reporting byte counts through ref arguments.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public interface IDataProvider : IDisposable
    {
        void Open();
        void Close();
        void ReOpen();
        bool IsOpen();
        bool IsOpenUsb();
        UInt32 SelectBootCfg();
        void Read(byte[] buffer, UInt32 size, ref UInt32 bytes);
        void Write(byte[] buffer, UInt32 size, ref UInt32 written);
    }
}
