/*
 * Stands in for a USB device. Write parses a host packet and picks a reply: the change count, a
 * single change, the fixed no-error answer, a get-all dump, an upload reply, or an ack with the
 * symbol groups handling the rest. Reply bytes go into an in-memory byte queue that Read drains.
 * Symbol-group replies of Get type are kept as whole packets in m_ChangePackets; the change-count
 * command reports their number and the single-change command hands them out one at a time. Open
 * and Close create or drop the byte queue, Read and Write throw while it is null, and all queue
 * access holds m_StreamLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Communication;

// ReSharper disable once CheckNamespace
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  public class Emulator : IDataProvider, IDisposable
  {
    /// <summary>
    /// Never null from outside: the getter replaces null with an empty list.
    /// </summary>
    private IEnumerable<ISymbolGroup> m_SymbolGroups;

    public ICommunicationContext Context { get; set; }

    public IEnumerable<ISymbolGroup> SymbolGroups
    {
      get
      {
        return m_SymbolGroups ?? (m_SymbolGroups = new List<ISymbolGroup>());
      }
      set
      {
        m_SymbolGroups = value;
      }
    }

    /// <summary>
    /// Bytes waiting for Read; null means closed.
    /// </summary>
    private Queue<byte> m_Port = new Queue<byte>();

    internal static readonly int GetAllBufferSize = Communication.MaxUsbBufferSize;
    /// <summary>
    /// All groups' get-all replies must fit together in 50 USB buffers, and change replies in 10;
    /// larger sums make Array.Copy throw.
    /// </summary>
    internal static readonly int GetAllBufferTotalSize = Communication.MaxUsbBufferSize * 50;

    internal static readonly int GetSimulatedChangesBufferSize = Communication.MaxUsbBufferSize;
    internal static readonly int GetSimulatedChangesBufferTotalSize = Communication.MaxUsbBufferSize * 10;

    private readonly object m_StreamLock = new object();
    /// <summary>
    /// Whole change packets taken from Get replies of symbol groups, handed out one per
    /// single-change command.
    /// </summary>
    private readonly Queue<byte[]> m_ChangePackets = new Queue<byte[]>();

    public Emulator(IEnumerable<ISymbolGroup> symbolGroups, string usbAddress, string productName)
    {
      SymbolGroups = symbolGroups;
      UsbAddress = usbAddress;
      ProductName = productName;
    }

    public void Open()
    {
      lock(m_StreamLock)
      {
        // Opening an emulator that is already open keeps its queued bytes.
        if(m_Port == null)
        {
          m_Port = new Queue<byte>();
        }
      }
    }

    public void Close()
    {
      lock(m_StreamLock)
      {
        // Dropping the queue discards unread bytes; Read and Write throw until Open is called.
        m_Port = null;
      }
    }

    #region " disposable model "

    #region " disposed flag "

    //this member variable, and the public Boolean Disposed property
    //allow you to verify whether or not the object has been disposed.
    private bool m_Disposed = false;
    protected bool Disposed
    {
      get
      {//must lock on all access of disposed flag
        lock(this)
        {
          return m_Disposed;
        }
      }
    }
    #endregion

    #region " ~ destructor, usually not used. pairs with GC.SuppressFinalize (this) in dispose, below "
    //destructors are bad, because they force an object into at least two
    //garbage collector cycles to be destroyed. You should Dispose your
    //objects to give you more control, and so that they are only garbage
    //collected in one cycle.
    ~Emulator()
    {
      Dispose(false);//let dispose do the cleanup here
    }

    #endregion

    #region " implement idisposable.dispose "

    public void Dispose()
    {
      lock(this)
      {
        if(!m_Disposed)
        {
          Dispose(true);
          m_Disposed = true;
          GC.SuppressFinalize(this);
        }
      }
    }
    #endregion

    #region " dispose "

    protected virtual void Dispose(Boolean disposing)
    {
      // Only an explicit Dispose closes the port; the finalizer path does nothing.
      if(disposing)
        Close();
    }
    #endregion

    #region " CheckDisposed: convenient private function to simplify message handling "

    protected void CheckDisposed()
    {
      if(Disposed)
        throw new ObjectDisposedException(ToString());
    }
    #endregion

    #endregion

    #region " testing "

    public bool IsOpen()
    {
      return m_Port != null;
    }

    public bool IsOpenUsb()
    {
      return IsOpen();
    }

    public void ReOpen()
    {
      lock(m_StreamLock)
      {
        // Close and Open take m_StreamLock again, which Monitor allows on the same thread; the
        // result is a fresh, empty queue.
        Close();
        Open();
      }
    }

    public uint SelectBootCfg()
    {
      return 0;
    }

    public long Read(byte[] buffer, uint size, ref uint bytes)
    {
      lock(m_StreamLock)
      {
        if(!IsOpen())
        {
          throw new InvalidOperationException("Attempt to read from closed emulator");
        }
        bytes = 0;
        // Copies at most size bytes, fewer when the queue runs dry, and reports the count through
        // bytes; the return value is always 0.
        while(bytes < size && m_Port.Count > 0)
        {
          buffer[bytes++] = m_Port.Dequeue();
        }
      }
      return 0;
    }

    public void Write(byte[] buffer, uint size, ref uint written)
    {
      lock(m_StreamLock)
      {
        if(!IsOpen())
        {
          throw new InvalidOperationException("Attempt to write to closed emulator");
        }

        byte[] response = null;
        IFirmwareCommandInfo command = FirmwareCommandInfo.FromBytes(buffer);
        byte[] ackResponse = null;
        bool found;
        bool isMultipleReponsesCommand = Communication.IsMultipleResponsesCommand(command);
        bool isUploadDataCommand = Communication.IsUploadDataCommand(command);

        if(command.Equals(Communication.ChangesCountCommand.FirmwareCommandInfo))
        {
          ackResponse = FirmwareCommand.ToBytes(
            FirmwareCommand.CreateCommand(command, m_ChangePackets.Count()));
          response = CreateGetSimulatedChangesResponses();
          found = true;
        }
        else if(command.Equals(Communication.SingleChangeCommand.FirmwareCommandInfo))
        {
          // Queue.Dequeue throws InvalidOperationException when no change packet is queued.
          ackResponse = m_ChangePackets.Dequeue();
          found = true;
        }
        else if(command.Equals(Communication.GetErrorCommand.FirmwareCommandInfo))
        {
          ackResponse = CommunicationHelper.NoErrorResponse;
          found = true;
        }
        else if(isMultipleReponsesCommand)
        {
          ackResponse = CreateGetAllResponses();
          found = true;
        }
        else if(isUploadDataCommand)
        {
          //upload data command
          found = SymbolGroups.Any(item => item != null && item.EmulateWrite(buffer, out ackResponse));
        }
        else
        {
          // Any other command gets a plain ack on the port; the handling group's reply goes only
          // to the change queue below.
          ackResponse = CommunicationHelper.CreateAckPacket(command);
          found = SymbolGroups.Any(item => item != null && item.EmulateWrite(buffer, out response));
        }

        if(found)
        {
          // Reports the whole buffer as accepted.
          written = size;

          foreach(var data in ackResponse)
          {
            m_Port.Enqueue(data);
          }

          if(response != null && !isMultipleReponsesCommand && !isUploadDataCommand)
          {
            List<byte[]> packetList = CommunicationHelper.BytesArrayToPacketList(response);
            foreach(byte[] packet in packetList)
            {
              // The Get test reads byte 2 of the whole reply, i.e. of its first packet, so all of
              // its packets are kept or all are skipped.
              if(CommunicationHelper.IsGetOperationType(response))
              {
                m_ChangePackets.Enqueue(packet);
              }
            }
          }
        }
        else
        {
          // Unhandled commands queue nothing and report zero bytes written.
          written = 0;
          DriverHelper.DebugTrace("+++ Emulator could not find a handler for command {0}", command);
        }
      }
    }

    /// <summary>
    /// Concatenates each group's EmulateGetAll output in order and appends the 0x2B,0x0D end
    /// marker; groups giving 10 and 6 bytes produce 18 bytes.
    /// </summary>
    private byte[] CreateGetAllResponses()
    {
      byte[] responseBuffer = new byte[GetAllBufferTotalSize];
      int index = 0;
      foreach(var symbolGroup in SymbolGroups)
      {
        byte[] response = symbolGroup.EmulateGetAll();
        if(response != null && response.Length > 0)
        {
          Array.Copy(response, 0, responseBuffer, index, response.Length);
          index += response.Length;
        }
      }
      var endOfMultipleResponsePacket = CommunicationHelper.GetAllResponse;
      byte[] multipleResponsePackets = new byte[index + endOfMultipleResponsePacket.Length];
      Array.Copy(responseBuffer, 0, multipleResponsePackets, 0, index);
      Array.Copy(endOfMultipleResponsePacket, 0, multipleResponsePackets, index, endOfMultipleResponsePacket.Length);
      return multipleResponsePackets;
    }

    /// <summary>
    /// Same concatenation for simulated changes but without an end marker; with no changes the
    /// result is an empty array.
    /// </summary>
    private byte[] CreateGetSimulatedChangesResponses()
    {
      byte[] responseBuffer = new byte[GetSimulatedChangesBufferTotalSize];
      int index = 0;
      foreach(ISymbolGroup symbolGroup in SymbolGroups)
      {
        byte[] response = symbolGroup.EmulateGetSimulatedChanges();
        if(response != null && response.Length > 0)
        {
          Array.Copy(response, 0, responseBuffer, index, response.Length);
          index += response.Length;
        }
      }

      byte[] multipleResponsePackets = new byte[index];
      Array.Copy(responseBuffer, 0, multipleResponsePackets, 0, index);
      return multipleResponsePackets;
    }

    public string ProductName
    {
      get;
      private set;
    }

    public string UsbAddress
    {
      get;
      private set;
    }

    #endregion
  }
}
