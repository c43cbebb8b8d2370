namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using System;
  using System.Diagnostics;

  using Mivotor.Torrerix.DDK.IC.Common;
  using Mivotor.Torrerix.Symbols;
  using Mivotor.Torrerix.CmUsbTcpCommImp;

  /// <summary>
  /// Data provider over a USB link. It owns the connection and the device id and disposes both.
  /// </summary>
  public class UsbDataProvider : IDataProvider, IDisposable
  {
    public UsbDataProvider(string usbAddress, string productName)
    {
      // Product and address are set before Open, which connects using this id.
      m_UsbDeviceId = new MUsbTcpDeviceId();
      m_UsbDeviceId.SetProduct(productName);
      m_UsbDeviceId.SetAddress2(usbAddress);

      UsbAddress = usbAddress;
      ProductName = productName;
    }

    public ICommunicationContext Context { get; set; }

    protected MUsbTcpComm UsbTcp
    {
      get { return m_UsbTcp; }
      private set { m_UsbTcp = value; }
    }

    protected MUsbTcpDeviceId UsbDeviceId
    {
      get { return m_UsbDeviceId; }
      private set { m_UsbDeviceId = value; }
    }

    public string ProductName { get; private set; }

    public string UsbAddress { get; private set; }

    public void Open()
    {
      UsbTcp.Open(UsbDeviceId);
      // The boot configuration is selected only when the link really opened as USB.
      if (UsbTcp.IsOpenUSB())
      {
        UsbTcp.SelectBootCfg();
      }
    }

    public void Close()
    {
      if (UsbTcp.IsOpenUSB())
      {
        UsbTcp.Close();
      }
    }

    protected bool Disposed
    {
      get
      {
        lock (this)
        {
          return m_Disposed;
        }
      }
    }

    /// <summary>
    /// Runs only once. The lock keeps concurrent calls from disposing the members twice.
    /// </summary>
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

    /// <summary>
    /// Members are released only when disposing is true. The finalizer path touches nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (m_UsbTcp != null)
        {
          m_UsbTcp.Dispose();
          m_UsbTcp = null;
        }

        if (m_UsbDeviceId != null)
        {
          m_UsbDeviceId.Dispose();
          m_UsbDeviceId = null;
        }
      }
    }

    ~UsbDataProvider()
    {
      Dispose(false);
    }

    protected void CheckDisposed()
    {
      if (Disposed)
      {
        throw new ObjectDisposedException(ToString());
      }
    }

    public void ReOpen()
    {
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

    public uint SelectBootCfg()
    {
      return UsbTcp.SelectBootCfg();
    }

    /// <summary>
    /// Reads until size bytes have arrived and returns the elapsed milliseconds, not a byte count.
    /// bytes reports the bytes copied so far, also when the reads give up.
    /// </summary>
    public long Read(byte[] buffer, uint size, ref uint bytes)
    {
      byte[] readBuf = new byte[Communication.MaxUsbBufferSize];

      uint totalbytes = 0;

      // Reset the elapsed time.
      m_Stopwatch.Reset();

      // Start the elapsed timer.
      m_Stopwatch.Start();

      int iterCount = 0;
      // Each empty read waits s_WaitForIO and retries. Data resets the count, and the loop gives
      // up after more than s_ReadMax consecutive empty reads, i.e. 101 waits.
      while (totalbytes < size)
      {
        uint readbytes = 0;
        // Requests only the bytes still missing, so the total never goes past size.
        UsbTcp.Read(readBuf, size - totalbytes, ref readbytes);
        if (0 == readbytes)
        {
          if (iterCount > s_ReadMax)
          {
            // Stop the stopwatch, used to verify how long it query took in debug mode
            m_Stopwatch.Stop();

            bytes = totalbytes;
            return m_Stopwatch.ElapsedMilliseconds;
          }
          else
          {
            UsbTcp.WaitForIO(s_WaitForIO);
          }
          ++iterCount;
          continue;
        }

        // Appends the chunk at the current offset in the caller's buffer.
        Array.Copy(readBuf, 0, buffer, totalbytes, readbytes);
        totalbytes += readbytes;
        iterCount = 0;
      }

      bytes = totalbytes;

      // Stop the stopwatch, used to verify how long it query took in debug mode
      m_Stopwatch.Stop();

      return m_Stopwatch.ElapsedMilliseconds;
    }

    public void Write(byte[] buffer, uint size, ref uint written)
    {
      UsbTcp.Write(buffer, size, ref written);
    }

    private void Log(AuditLevel level, string message)
    {
      if (Context != null)
      {
        Context.AuditMessage(level, message);
      }
      else
      {
        CommonV2.DriverHelper.DebugTrace(message);
      }
    }

    private MUsbTcpComm m_UsbTcp = new MUsbTcpComm();
    private MUsbTcpDeviceId m_UsbDeviceId;
    private readonly Stopwatch m_Stopwatch = new Stopwatch();
    private bool m_Disposed;

    private static readonly UInt32 s_WaitForIO = 10;

    // Number of times to do WaitForIO before exiting since no response, tweak this if device is over USBB hub
    // 100 * WaitForIO Time
    private static readonly int s_ReadMax = 100; // 1 second, multiple this by number if IO count retries to get sense of scope of this number.
  }
}
