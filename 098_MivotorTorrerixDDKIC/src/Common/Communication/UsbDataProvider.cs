/*
 * Data provider over an MUsbTcpComm link, addressed by the product name and USB address given at
 * construction. Most members simply forward to that link. Read differs: it loops over chunked
 * reads until the requested count arrives or too many empty reads happen in a row, waiting between
 * them. Dispose releases the link and the device id once. The finalizer releases neither.
 */
using Mivotor.Torrerix.Symbols;
using System;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public class UsbDataProvider : IDataProvider, IDisposable
    {
        protected MUsbTcpComm UsbTcp
        {
            get
            {
                return m_UsbTcp;
            }
        }

        protected MUsbTcpDeviceId UsbDeviceId
        {
            get
            {
                return m_UsbDeviceId;
            }
        }

        /// <summary>
        /// Created together with the provider and disposed along with it.
        /// </summary>
        private readonly MUsbTcpComm m_UsbTcp = new MUsbTcpComm();

        private readonly MUsbTcpDeviceId m_UsbDeviceId;

        public UsbDataProvider(String usbAddress, String productName)
        {
            m_UsbDeviceId = new MUsbTcpDeviceId();
            m_UsbDeviceId.SetProduct(productName);
            m_UsbDeviceId.SetAddress2(usbAddress);
        }

        /// <summary>
        /// s_WaitForIO is the argument passed to WaitForIO after each empty read. s_ReadMax limits
        /// how many empty reads in a row Read tolerates.
        /// </summary>
        private static readonly UInt32 s_WaitForIO = 10;
        private static readonly Int32 s_ReadMax = 10;
        public void Open()
        {
            UsbTcp.Open(UsbDeviceId);
            // The boot configuration is selected only when the link reports USB open after Open.
            if (UsbTcp.IsOpenUSB())
            {
                UsbTcp.SelectBootCfg();
            }
        }

        public void Close()
        {
            // Close is forwarded only while USB reports the link open.
            if (UsbTcp.IsOpenUSB())
            {
                UsbTcp.Close();
            }
        }

        #region IDispose

        private bool m_Disposed;

        protected bool Disposed { get { lock (this) { return m_Disposed; } } }

        public void Dispose()
        {
            lock (this)
            {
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
                if (UsbTcp != null)
                {
                    UsbTcp.Dispose();
                }
                if (UsbDeviceId != null)
                {
                    UsbDeviceId.Dispose();
                }
            }
        }

        ~UsbDataProvider()
        {
            // Passing false means neither the link nor the device id is disposed from the
            // finalizer.
            Dispose(false);
        }

        protected void CheckDisposed()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
        }

        #endregion

        #region IDataProvider Members
        public void ReOpen()
        {
            // Forwards straight to the link; unlike Open, it does not select the boot
            // configuration again.
            UsbTcp.ReOpen();
        }

        public bool IsOpen()
        {
            return UsbTcp.IsOpen();
        }

        public bool IsOpenUsb()
        {
            return UsbTcp.IsOpenUSB();
        }

        public UInt32 SelectBootCfg()
        {
            return UsbTcp.SelectBootCfg();
        }

        /// <summary>
        /// Reads "Size" bytes
        /// </summary>
        public void Read(Byte[] buffer, UInt32 size, ref UInt32 bytes)
        {
            // Each pass reads into this scratch buffer and then copies the chunk into the caller's
            // buffer at offset totalBytes, so partial reads are stacked in order.
            Byte[] workBuffer = new Byte[(int)Communication.m_MaxUsbBufferSize];

            UInt32 totalBytes = 0; UInt32 thisReadBytes = 0; int attempts = 0;
            while (totalBytes < size)
            {
                thisReadBytes = 0;
                UsbTcp.Read(workBuffer, size - totalBytes, ref thisReadBytes);
                if (thisReadBytes == 0)
                {
                    // The attempts > s_ReadMax check allows 12 empty reads in a row. Giving up
                    // reports the bytes copied so far in bytes.
                    if (attempts > s_ReadMax)
                    {
                        // we failed to read any bytes and have reached the retry limit, move on...
                        bytes = totalBytes;
                        return;
                    }
                    // Those twelve empty reads have eleven waits between them.
                    UsbTcp.WaitForIO(s_WaitForIO);
                    ++attempts;
                    continue;
                }
                Array.Copy(workBuffer, 0, buffer, totalBytes, thisReadBytes);
                totalBytes += thisReadBytes;
                // The counter resets after any read that returns data, so the limit counts only
                // empty reads in a row. For example, with size 100, reads returning 60 and then 40
                // finish in two passes with no wait.
                attempts = 0;
            };
            // On this path the loop ended because at least size bytes were gathered.
            bytes = totalBytes;
        }

        public void Write(Byte[] buffer, UInt32 size, ref UInt32 written)
        {
            // Single forward with no retry; written reports whatever the link accepted.
            UsbTcp.Write(buffer, size, ref written);
        }

        #endregion
    }
}
