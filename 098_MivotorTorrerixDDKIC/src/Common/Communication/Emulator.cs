/*
 * Emulator plays the part of a device link without any hardware. Write hands each outgoing buffer
 * to the symbol groups in order, and the first group whose EmulateWrite returns true supplies a
 * response that is queued byte by byte. Read then drains up to the requested count from that
 * queue. The queue also serves as the open flag: Close sets it to null, Open creates a new one,
 * and Read and Write throw InvalidOperationException when it is null. m_StreamLock serializes work
 * on the queue, while the disposed flag is guarded by locking the instance itself.
 */
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public class Emulator : IDataProvider, IDisposable
    {
        /// <summary>
        /// List of ISymbolGroup instances; each one handles a distinct set of commands.
        /// </summary>
        public IEnumerable<ISymbolGroup> SymbolGroups
        {
            get
            {
                // The getter never returns null. When no groups were given, or null was assigned,
                // it installs an empty list, so Write's Any call finds no group and reports zero
                // bytes written.
                if (m_SymbolGroups == null)
                {
                    m_SymbolGroups = new List<ISymbolGroup>();
                }
                return m_SymbolGroups;
            }
            set
            {
                m_SymbolGroups = value;
            }
        }

        IEnumerable<ISymbolGroup> m_SymbolGroups = null;

        /// <summary>
        /// Holds response bytes that Read has not yet drained, and null means closed. It is created
        /// with the object, so Open is only needed after Close.
        /// </summary>
        Queue<Byte> m_Port = new Queue<byte>();
        readonly Object m_StreamLock = new object();

        public Emulator(IEnumerable<ISymbolGroup> symbolGroups)
        {
            SymbolGroups = symbolGroups;
        }

        public void Open()
        {
            lock (m_StreamLock)
            {
                // Calling Open on an emulator that is already open keeps the existing queue and
                // any unread bytes; only a closed emulator gets a fresh, empty queue.
                if (m_Port == null)
                {
                    m_Port = new Queue<byte>();
                }
            }
        }

        public void Close()
        {
            lock (m_StreamLock)
            {
                // Closing discards any response bytes that were not read yet.
                if (m_Port != null)
                {
                    m_Port = null;
                }
            }
        }

        #region Dispose

        bool m_Disposed;
        protected bool Disposed { get { lock (this) { return m_Disposed; } } }

        public void Dispose()
        {
            lock (this)
            {
                // Only the first Dispose call closes the queue; later calls do nothing.
                if (!m_Disposed)
                {
                    Dispose(true);
                    m_Disposed = true;
                    GC.SuppressFinalize(this);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
        }

        ~Emulator()
        {
            // The finalizer passes false, so it does not call Close.
            Dispose(false);
        }

        protected void CheckDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
        }
        #endregion Dispose

        #region IDataProvider Members

        public bool IsOpen()
        {
            return m_Port != null;
        }

        public bool IsOpenUsb()
        {
            return IsOpen();
        }

        /// <summary>
        /// Because this closes and then opens, any unread response bytes are dropped.
        /// </summary>
        public void ReOpen()
        {
            Close();
            Open();
        }

        /// <summary>
        /// The emulator has no boot configuration and always reports 0.
        /// </summary>
        public UInt32 SelectBootCfg()
        {
            return 0;
        }

        public void Read(byte[] buffer, UInt32 size, ref UInt32 bytes)
        {
            lock (m_StreamLock)
            {
                if (!IsOpen())
                {
                    throw new InvalidOperationException("Attempt to read from closed emulator");
                }

                // The loop stops when either the requested size is reached or the queue runs dry,
                // so it never waits for data. For example, with 3 bytes queued and size 8, bytes
                // ends at 3; with nothing queued it ends at 0.
                bytes = 0;

                while (bytes < size && m_Port.Count > 0)
                {
                    buffer[bytes] = m_Port.Dequeue();
                    bytes++;
                }
            }
        }

        public void Write(byte[] buffer, UInt32 size, ref UInt32 written)
        {
            lock (m_StreamLock)
            {
                if (!IsOpen())
                {
                    throw new InvalidOperationException("Attempt to write to closed emulator");
                }

                byte[] response = null;

                // Any stops at the first group that claims the buffer, so the order of
                // SymbolGroups decides which response is used.
                bool found = SymbolGroups.Any(item => item.EmulateWrite(buffer, out response));

                if (found)
                {
                    // The whole request counts as written, and the response is queued behind any
                    // bytes still unread.
                    written = size;
                    for (int i = 0; i < response.Length; ++i)
                    {
                        m_Port.Enqueue(response[i]);
                    }
                }
                else
                {
                    // When no group recognizes the buffer, nothing is queued and zero bytes are
                    // reported as written.
                    written = 0;
                    UInt16 cmdId = BitConverter.ToUInt16(buffer, 4);
                }
            }
        }
        #endregion IDataProvider Members
    }
}
