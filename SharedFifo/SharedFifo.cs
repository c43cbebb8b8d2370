// SharedFifo: a named two-way message queue between two processes (the driver kit's shared-memory FIFO; the
// project's own code, missing from the parts, written from its callers in part 035).
//
// The creating side (the DDK in the driver host) calls Create(name, size, mode); the other side (the instrument
// controller) calls Open(name, timeout). Named memory maps do not cross processes under Mono, so the shared memory
// is a memory-mapped FILE: <temp>/SharedFifo/<name>.fifo (temp = Path.GetTempPath(); characters that cannot stand
// in a file name become '_'). Layout, all numbers little endian:
//   0   int32  magic 0x4F464953 ("SIFO")          4   int32 version (1)
//   8   int32  ring size in bytes (per direction)  12  int32 mode (third argument of Create; recorded only)
//   16  int32  process id of the creator           20  int32 process id of the opener (0 = not yet opened)
//   24  int32  1 once the creator has deleted      28  int32 1 once the opener has closed
//   32  ring 0 counters (creator -> opener): int64 bytes written, int64 bytes read, int64 elements written,
//       int64 elements read
//   64  ring 1 counters (opener -> creator), same four
//   128 ring 0 bytes, then ring 1 bytes (ring size each)
// Each direction is a ring with exactly one writing and one reading process (a lock inside each process keeps
// its threads in turn), so no lock across processes is needed: the writer copies a record in, then advances
// "bytes written"; the reader copies it out, then advances "bytes read". Positions are the counters modulo the
// ring size; a record may wrap around the end. A record is: int32 record length (these 4 bytes included), the
// element (see FifoElement.cs), byte 1/0 + string text, byte data kind (0 none, 1 int32[], 2 int64[], 3 double[],
// 4 byte[]), int32 byte count, the data bytes. Read hands data back as raw bytes.
// Signalling is by polling: WaitForData looks at the counters every millisecond (backing off to 10 ms when idle),
// and also ends when the other side has closed or when the given process handle (Win32API.Win32.OpenProcess) has
// ended.
namespace SharedFifoAPI
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Mivotor.Torrerix.SharedFifoNameSpace;
    using SharedFifoAccess;

    /// <summary>Outcome of a SharedFifo call; several names stand for one value.</summary>
    public enum SharedFifo_Result
    {
        Success = 0,
        OK = 0,
        DataAvailable = 0,
        /// <summary>Nothing arrived in time (or nothing to read).</summary>
        Timeout = 1,
        /// <summary>The other side has gone: it closed the FIFO or its process ended.</summary>
        ConsumerBailed = 2,
        ConnectionBroken = 2,
        /// <summary>The element does not fit into the free part of the ring; nothing was written.</summary>
        BufferOverflow = 3,
        MessageBufferFull = 3,
        SharedFifo_Full = 3,
        /// <summary>The FIFO is not created/opened, or its file could not be made.</summary>
        Error = 4,
    }

    public unsafe class SharedFifo : ISharedFifo
    {
        private const int Magic = 0x4F464953;
        private const int HeaderSize = 128;
        private const int OffsetRingSize = 8, OffsetMode = 12, OffsetCreatorPid = 16, OffsetOpenerPid = 20;
        private const int OffsetCreatorClosed = 24, OffsetOpenerClosed = 28;
        private const int OffsetRing0 = 32, OffsetRing1 = 64;

        private readonly object m_writeLock = new object();
        private readonly object m_readLock = new object();
        private string m_path;
        private bool m_creator;
        private FileStream m_file;
        private MemoryMappedFile m_map;
        private MemoryMappedViewAccessor m_view;
        private byte* m_base;
        private long m_ringSize;

        /// <summary>The file behind this FIFO, or null before Create/Open.</summary>
        public string FilePath
        {
            get { return m_path; }
        }

        /// <summary>
        /// Makes the FIFO (a stale file of the same name is replaced). <paramref name="size"/> is the size of each
        /// direction's ring in bytes; <paramref name="mode"/> is stored in the header and has no further effect.
        /// </summary>
        public SharedFifo_Result Create(string name, int size, int mode)
        {
            try
            {
                Close(false);
                m_path = Win32API.NamedEvent.SharedFilePath(name, ".fifo");
                if (File.Exists(m_path))
                    File.Delete(m_path);
                m_file = new FileStream(m_path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                m_file.SetLength(HeaderSize + 2L * size);
                Map();
                m_creator = true;
                m_ringSize = size;
                *(int*)(m_base + 4) = 1;
                *(int*)(m_base + OffsetRingSize) = size;
                *(int*)(m_base + OffsetMode) = mode;
                *(int*)(m_base + OffsetCreatorPid) = Process.GetCurrentProcess().Id;
                Volatile.Write(ref *(int*)m_base, Magic);
                return SharedFifo_Result.Success;
            }
            catch (Exception)
            {
                Close(false);
                return SharedFifo_Result.Error;
            }
        }

        /// <summary>
        /// Joins the FIFO that another process created under <paramref name="name"/>; waits up to
        /// <paramref name="timeout"/> ms (-1 = for ever) for it to appear. Returns Timeout when it did not.
        /// </summary>
        public SharedFifo_Result Open(string name, int timeout)
        {
            Close(false);
            string path = Win32API.NamedEvent.SharedFilePath(name, ".fifo");
            var stopwatch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        m_path = path;
                        m_file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                        if (m_file.Length > HeaderSize)
                        {
                            Map();
                            if (Volatile.Read(ref *(int*)m_base) == Magic && Volatile.Read(ref *(int*)(m_base + OffsetCreatorClosed)) == 0)
                            {
                                m_creator = false;
                                m_ringSize = *(int*)(m_base + OffsetRingSize);
                                Volatile.Write(ref *(int*)(m_base + OffsetOpenerClosed), 0);
                                Volatile.Write(ref *(int*)(m_base + OffsetOpenerPid), Process.GetCurrentProcess().Id);
                                return SharedFifo_Result.Success;
                            }
                        }
                        Close(false);
                    }
                }
                catch (IOException)
                {
                    Close(false);
                }
                if (timeout >= 0 && stopwatch.ElapsedMilliseconds >= timeout)
                    return SharedFifo_Result.Timeout;
                Thread.Sleep(10);
            }
        }

        /// <summary>Creator: waits until the other side has opened the FIFO. The opening side is connected at once.</summary>
        public bool WaitForConnection(int timeout)
        {
            if (m_base == null)
                return false;
            if (!m_creator)
                return true;
            var stopwatch = Stopwatch.StartNew();
            while (Volatile.Read(ref *(int*)(m_base + OffsetOpenerPid)) == 0)
            {
                if (timeout >= 0 && stopwatch.ElapsedMilliseconds >= timeout)
                    return false;
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Waits up to <paramref name="timeout"/> ms (-1 = for ever) for an element to read. Success when one is
        /// there, ConsumerBailed when the other side closed or the process behind <paramref name="processHandle"/>
        /// (a handle from Win32API.Win32.OpenProcess; IntPtr.Zero = none) ended, Timeout otherwise.
        /// </summary>
        public SharedFifo_Result WaitForData(int timeout, IntPtr processHandle)
        {
            var stopwatch = Stopwatch.StartNew();
            int pause = 1;
            int polls = 0;
            while (true)
            {
                lock (m_readLock)
                {
                    // a FIFO that this side has deleted (or never made) ends the wait as well
                    if (m_base == null)
                        return SharedFifo_Result.ConsumerBailed;
                    long* ring = IncomingRing();
                    if (Volatile.Read(ref ring[0]) != Volatile.Read(ref ring[1]))
                        return SharedFifo_Result.Success;
                    if (PeerClosed())
                        return SharedFifo_Result.ConsumerBailed;
                }
                if (processHandle != IntPtr.Zero && ++polls % 10 == 0
                    && Win32API.Win32.GetHandle(processHandle) != null
                    && Win32API.Win32.WaitForSingleObject(processHandle, 0) == Win32API.Win32.WAIT_OBJECT_0)
                    return SharedFifo_Result.ConsumerBailed;
                if (timeout >= 0 && stopwatch.ElapsedMilliseconds >= timeout)
                    return SharedFifo_Result.Timeout;
                Thread.Sleep(pause);
                if (polls > 200 && pause < 10)
                    pause++;
            }
        }

        /// <summary>Number of elements that wait to be read on this side.</summary>
        public int GetTotalInUse()
        {
            lock (m_readLock)
            {
                if (m_base == null)
                    return 0;
                long* ring = IncomingRing();
                return (int)(Volatile.Read(ref ring[2]) - Volatile.Read(ref ring[3]));
            }
        }

        public SharedFifo_Result Write(FifoElement element)
        {
            return WriteRecord(element, null, 0, null);
        }

        public SharedFifo_Result Write(FifoElement element, string text)
        {
            return WriteRecord(element, text ?? string.Empty, 0, null);
        }

        public SharedFifo_Result Write(FifoElement element, int[] data)
        {
            return WriteRecord(element, null, 1, ToBytes(data, sizeof(int)));
        }

        public SharedFifo_Result Write(FifoElement element, long[] data)
        {
            return WriteRecord(element, null, 2, ToBytes(data, sizeof(long)));
        }

        public SharedFifo_Result Write(FifoElement element, double[] data)
        {
            return WriteRecord(element, null, 3, ToBytes(data, sizeof(double)));
        }

        public SharedFifo_Result Write(FifoElement element, byte[] data)
        {
            return WriteRecord(element, null, 4, data == null ? null : (byte[])data.Clone());
        }

        /// <summary>
        /// Takes the next element. <paramref name="text"/> and <paramref name="data"/> are set to what came with
        /// it, or null. Success, or Timeout when nothing is waiting.
        /// </summary>
        public SharedFifo_Result Read(ref FifoElement element, ref string text, ref byte[] data)
        {
            lock (m_readLock)
            {
                if (m_base == null)
                    return SharedFifo_Result.Error;
                long* ring = IncomingRing();
                byte* bytes = IncomingBytes();
                long read = Volatile.Read(ref ring[1]);
                if (Volatile.Read(ref ring[0]) == read)
                    return SharedFifo_Result.Timeout;

                var lengthBytes = new byte[4];
                CopyOut(bytes, read, lengthBytes);
                var record = new byte[BitConverter.ToInt32(lengthBytes, 0)];
                CopyOut(bytes, read, record);
                Thread.MemoryBarrier();
                Volatile.Write(ref ring[3], ring[3] + 1);
                Volatile.Write(ref ring[1], read + record.Length);

                var reader = new BinaryReader(new MemoryStream(record, 4, record.Length - 4));
                element = FifoElement.ReadFrom(reader);
                text = reader.ReadBoolean() ? reader.ReadString() : null;
                byte kind = reader.ReadByte();
                int count = reader.ReadInt32();
                data = kind == 0 ? null : reader.ReadBytes(count);
                return SharedFifo_Result.Success;
            }
        }

        /// <summary>Closes this side; the creator also deletes the file. The other side then sees ConsumerBailed.</summary>
        public void Delete()
        {
            Close(true);
        }

        private SharedFifo_Result WriteRecord(FifoElement element, string text, byte dataKind, byte[] data)
        {
            byte[] record;
            using (var stream = new MemoryStream())
            {
                var writer = new BinaryWriter(stream);
                writer.Write(0);
                element.WriteTo(writer);
                writer.Write(text != null);
                if (text != null)
                    writer.Write(text);
                writer.Write(dataKind);
                writer.Write(data == null ? 0 : data.Length);
                if (data != null)
                    writer.Write(data);
                writer.Flush();
                record = stream.ToArray();
            }
            BitConverter.GetBytes(record.Length).CopyTo(record, 0);

            lock (m_writeLock)
            {
                if (m_base == null)
                    return SharedFifo_Result.Error;
                long* ring = OutgoingRing();
                long written = Volatile.Read(ref ring[0]);
                if (record.Length > m_ringSize - (written - Volatile.Read(ref ring[1])))
                    return SharedFifo_Result.BufferOverflow;
                CopyIn(OutgoingBytes(), written, record);
                Thread.MemoryBarrier();
                Volatile.Write(ref ring[2], ring[2] + 1);
                Volatile.Write(ref ring[0], written + record.Length);
                return SharedFifo_Result.Success;
            }
        }

        private static byte[] ToBytes(Array values, int itemSize)
        {
            if (values == null)
                return null;
            var bytes = new byte[values.Length * itemSize];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private void CopyIn(byte* ringBytes, long position, byte[] source)
        {
            int start = (int)(position % m_ringSize);
            int first = (int)Math.Min(source.Length, m_ringSize - start);
            Marshal.Copy(source, 0, (IntPtr)(ringBytes + start), first);
            if (first < source.Length)
                Marshal.Copy(source, first, (IntPtr)ringBytes, source.Length - first);
        }

        private void CopyOut(byte* ringBytes, long position, byte[] target)
        {
            int start = (int)(position % m_ringSize);
            int first = (int)Math.Min(target.Length, m_ringSize - start);
            Marshal.Copy((IntPtr)(ringBytes + start), target, 0, first);
            if (first < target.Length)
                Marshal.Copy((IntPtr)ringBytes, target, first, target.Length - first);
        }

        private long* OutgoingRing()
        {
            return (long*)(m_base + (m_creator ? OffsetRing0 : OffsetRing1));
        }

        private long* IncomingRing()
        {
            return (long*)(m_base + (m_creator ? OffsetRing1 : OffsetRing0));
        }

        private byte* OutgoingBytes()
        {
            return m_base + HeaderSize + (m_creator ? 0 : m_ringSize);
        }

        private byte* IncomingBytes()
        {
            return m_base + HeaderSize + (m_creator ? m_ringSize : 0);
        }

        private bool PeerClosed()
        {
            return Volatile.Read(ref *(int*)(m_base + (m_creator ? OffsetOpenerClosed : OffsetCreatorClosed))) != 0;
        }

        private void Map()
        {
            m_map = MemoryMappedFile.CreateFromFile(m_file, null, 0, MemoryMappedFileAccess.ReadWrite, null, HandleInheritability.None, true);
            m_view = m_map.CreateViewAccessor(0, 0);
            byte* pointer = null;
            m_view.SafeMemoryMappedViewHandle.AcquirePointer(ref pointer);
            m_base = pointer;
        }

        private void Close(bool announce)
        {
            lock (m_writeLock)
            {
                lock (m_readLock)
                {
                    if (m_base != null)
                    {
                        if (announce)
                            Volatile.Write(ref *(int*)(m_base + (m_creator ? OffsetCreatorClosed : OffsetOpenerClosed)), 1);
                        m_view.SafeMemoryMappedViewHandle.ReleasePointer();
                        m_base = null;
                    }
                    if (m_view != null)
                        m_view.Dispose();
                    if (m_map != null)
                        m_map.Dispose();
                    if (m_file != null)
                        m_file.Dispose();
                    m_view = null;
                    m_map = null;
                    m_file = null;
                    if (announce && m_creator && m_path != null)
                    {
                        try
                        {
                            File.Delete(m_path);
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
            }
        }
    }
}

namespace SharedFifoAccess
{
    using Mivotor.Torrerix.SharedFifoNameSpace;
    using SharedFifoAPI;

    /// <summary>The writing side of a SharedFifo, as the diagnostics of the DDK use it.</summary>
    public interface ISharedFifo
    {
        SharedFifo_Result Write(FifoElement element);

        SharedFifo_Result Write(FifoElement element, string text);
    }
}
