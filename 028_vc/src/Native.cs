using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using UsbDevice;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

/// <summary>
/// The native half of this assembly, absent from the sources, written in managed code: the objects behind
/// MUsbTcpComm (a link to a module over USB or TCP), MUsbTcpDeviceId (the module's id), MEnumUsbUdpDevices
/// (the search for modules on USB and, by UDP, on the LAN) and MScanSRecHexFile (a Motorola S-record
/// firmware file). The managed classes keep their native memory; the fields they read themselves (the
/// link's name and USB handle, the id's strings, the scanner's address, byte and hop) are kept there,
/// the rest lives in a managed object per native pointer. USB devices are the stand-in of stubs/UsbDevice.
/// Failures reach the callers as SEHException, as a C++ exception does, with the error code in an
/// ExternalException inside.
/// </summary>
internal static unsafe class Native
{
  private const int ErrorFileNotFound = 2;
  private const int ErrorInvalidHandle = 6;
  private const int ErrorCrc = 23;
  private const int ErrorNoMoreItems = 259;
  private const int ErrorDeviceNotConnected = 1167;
  private const int ErrorTimeout = 1460;
  /// <summary>SetSockOpt's answer when no socket is open (E_UNEXPECTED).</summary>
  private const int NoSocket = -2147418113;
  /// <summary>Largest transfer one read of a TCP link returns: an Ethernet frame.</summary>
  private const uint TcpMtu = 1500;
  /// <summary>How long DevQueryRead waits for a LAN module to answer the UDP query.</summary>
  private const int UdpAnswerWait = 200;

  private static readonly Dictionary<IntPtr, object> s_objects = new Dictionary<IntPtr, object>();

  internal static Exception Failure(string message, int code)
  {
    return new SEHException(message, new ExternalException(message, code));
  }

  private static T Get<T>(void* native) where T : class
  {
    lock (s_objects)
    {
      object state;
      if (native == null || !s_objects.TryGetValue((IntPtr) native, out state))
        throw Failure("The object was disposed.", ErrorInvalidHandle);
      return (T) state;
    }
  }

  private static void Set(void* native, object state)
  {
    lock (s_objects)
    {
      if (state == null)
        s_objects.Remove((IntPtr) native);
      else
        s_objects[(IntPtr) native] = state;
    }
  }

  // ---- memory and strings -------------------------------------------------------------------------

  /// <summary>
  /// The sizes the managed classes ask for count 4-byte pointers; a 64-bit process needs twice as much
  /// for the same structs. The block is zeroed.
  /// </summary>
  internal static void* OperatorNew(uint size)
  {
    int bytes = (int) size * IntPtr.Size / 4;
    byte* memory = (byte*) Marshal.AllocHGlobal(bytes);
    for (int i = 0; i < bytes; i++)
      memory[i] = 0;
    return memory;
  }

  internal static void OperatorDelete(void* memory, uint size)
  {
    Marshal.FreeHGlobal((IntPtr) memory);
  }

  private static sbyte* StrDup(string text)
  {
    return text == null ? null : (sbyte*) Marshal.StringToHGlobalAnsi(text);
  }

  private static sbyte* StrDup(sbyte* text)
  {
    return text == null ? null : StrDup(Marshal.PtrToStringAnsi((IntPtr) text));
  }

  /// <summary>
  /// Frees the string a field holds and stores its own copy of text there (null clears it).
  /// </summary>
  private static void SetString(sbyte** field, sbyte* text)
  {
    sbyte* copy = StrDup(text);
    if (*field != null)
      Marshal.FreeHGlobal((IntPtr) (*field));
    *field = copy;
  }

  private static string Text(sbyte* text)
  {
    return text == null ? null : Marshal.PtrToStringAnsi((IntPtr) text);
  }

  /// <summary>
  /// Copies src into dest up to and including its last non-space character within the first len
  /// characters, stopping at its end, and terminates dest; leading spaces stay. "ab  " gives "ab".
  /// </summary>
  internal static void strtrimcpy(sbyte* dest, sbyte* src, int len)
  {
    int last = -1;
    for (int i = 0; i < len && src[i] != 0; i++)
    {
      if (!char.IsWhiteSpace((char) (byte) src[i]))
        last = i;
    }
    for (int i = 0; i <= last; i++)
      dest[i] = src[i];
    dest[last + 1] = 0;
  }

  // ---- device id ----------------------------------------------------------------------------------

  /// <summary>
  /// A new id has no strings, LAN id -1 and port 0.
  /// </summary>
  internal static MUsbTcpDeviceId.usbTcpDeviceIdST* UsbTcpDeviceId_Construct(MUsbTcpDeviceId.usbTcpDeviceIdST* d)
  {
    d->friendlyName = null;
    d->product = null;
    d->address = null;
    d->dxLanId = -1;
    d->port = 0;
    return d;
  }

  internal static void UsbTcpDeviceId_Destruct(MUsbTcpDeviceId.usbTcpDeviceIdST* d)
  {
    SetString(&d->friendlyName, null);
    SetString(&d->product, null);
    SetString(&d->address, null);
  }

  internal static void UsbTcpDeviceId_SetFriendlyName(MUsbTcpDeviceId.usbTcpDeviceIdST* d, sbyte* friendlyName)
  {
    SetString(&d->friendlyName, friendlyName);
  }

  internal static void UsbTcpDeviceId_SetProduct(MUsbTcpDeviceId.usbTcpDeviceIdST* d, sbyte* product)
  {
    SetString(&d->product, product);
  }

  internal static void UsbTcpDeviceId_SetAddress(MUsbTcpDeviceId.usbTcpDeviceIdST* d, sbyte* address)
  {
    SetString(&d->address, address);
  }

  internal static void UsbTcpDeviceId_SetDxLanId(MUsbTcpDeviceId.usbTcpDeviceIdST* d, int dxLanId)
  {
    d->dxLanId = dxLanId;
  }

  internal static void UsbTcpDeviceId_SetPort(MUsbTcpDeviceId.usbTcpDeviceIdST* d, int port)
  {
    d->port = port;
  }

  /// <summary>
  /// Makes d a copy of rhs, with its own strings.
  /// </summary>
  internal static void UsbTcpDeviceId_Assign(MUsbTcpDeviceId.usbTcpDeviceIdST* d, MUsbTcpDeviceId.usbTcpDeviceIdST* rhs)
  {
    if (d == rhs)
      return;
    SetString(&d->friendlyName, rhs->friendlyName);
    SetString(&d->product, rhs->product);
    SetString(&d->address, rhs->address);
    d->dxLanId = rhs->dxLanId;
    d->port = rhs->port;
  }

  // ---- link ---------------------------------------------------------------------------------------

  /// <summary>
  /// What a link holds besides its name and USB handle: the module it opened last (ReOpen opens it
  /// again), its TCP socket or USB device, and how long it has waited in vain for the module.
  /// </summary>
  private sealed class Link
  {
    internal string FriendlyName;
    internal string Product;
    internal string Address;
    internal int Port;
    internal bool HasTarget;
    internal Socket Socket;
    internal UsbDeviceHandle Usb;
    internal uint Waited;
    internal bool Warned;
  }

  internal static MUsbTcpComm.CUsbTcpComm* UsbTcpComm_Construct(MUsbTcpComm.CUsbTcpComm* d, int eventFlags)
  {
    d->m_FriendlyName = null;
    d->m_UsbHandle = -1;
    UsbBus.Attached(null); // the devices plugged in now, with their driver's registry entries
    Set(d, new Link());
    return d;
  }

  internal static void UsbTcpComm_Destruct(MUsbTcpComm.CUsbTcpComm* d)
  {
    UsbTcpComm_Close(d);
    SetString(&d->m_FriendlyName, null);
    Set(d, null);
  }

  /// <summary>
  /// Opens the module the id names: over TCP when it has a port (address is then a host name or IP
  /// address), else the USB device of its product and address.
  /// </summary>
  internal static void UsbTcpComm_Open(MUsbTcpComm.CUsbTcpComm* d, MUsbTcpDeviceId.usbTcpDeviceIdST* id)
  {
    Link link = Get<Link>(d);
    UsbTcpComm_Close(d);
    link.FriendlyName = Text(id->friendlyName);
    link.Product = Text(id->product);
    link.Address = Text(id->address);
    link.Port = id->port;
    link.HasTarget = true;
    OpenTarget(d, link);
  }

  private static void OpenTarget(MUsbTcpComm.CUsbTcpComm* d, Link link)
  {
    string name;
    if (link.Port != 0)
    {
      if (string.IsNullOrEmpty(link.Address))
        throw Failure("No address was given for the TCP link.", ErrorFileNotFound);
      name = link.FriendlyName ?? link.Address + ":" + link.Port;
      Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
      try
      {
        socket.Connect(link.Address, link.Port);
      }
      catch (SocketException e)
      {
        socket.Close();
        throw Failure(name + ": " + e.Message, e.ErrorCode);
      }
      link.Socket = socket;
    }
    else
    {
      UsbDeviceHandle usb;
      try
      {
        usb = UsbBus.Open(link.Product, link.Address);
      }
      catch (SocketException e)
      {
        throw Failure(link.Product + " " + link.Address + ": " + e.Message, ErrorDeviceNotConnected);
      }
      if (usb == null)
        throw Failure("No USB device " + link.Product + " with address " + link.Address + " is attached.", ErrorFileNotFound);
      name = usb.FriendlyName;
      link.Usb = usb;
      d->m_UsbHandle = usb.Handle;
    }
    if (d->m_FriendlyName != null)
      Marshal.FreeHGlobal((IntPtr) d->m_FriendlyName);
    d->m_FriendlyName = StrDup(name);
    link.Waited = 0;
    link.Warned = false;
  }

  internal static void UsbTcpComm_ReOpen(MUsbTcpComm.CUsbTcpComm* d)
  {
    Link link = Get<Link>(d);
    UsbTcpComm_Close(d);
    if (!link.HasTarget)
      throw Failure("The link was never opened.", ErrorInvalidHandle);
    OpenTarget(d, link);
  }

  /// <summary>
  /// Closes the USB device or socket; closing a closed link does nothing.
  /// </summary>
  internal static void UsbTcpComm_Close(MUsbTcpComm.CUsbTcpComm* d)
  {
    Link link = Get<Link>(d);
    if (link.Usb != null)
    {
      link.Usb.Dispose();
      link.Usb = null;
      d->m_UsbHandle = -1;
    }
    if (link.Socket != null)
    {
      link.Socket.Close();
      link.Socket = null;
    }
  }

  internal static bool UsbTcpComm_IsOpen(MUsbTcpComm.CUsbTcpComm* d)
  {
    Link link = Get<Link>(d);
    return link.Usb != null || link.Socket != null;
  }

  private static Link OpenLink(MUsbTcpComm.CUsbTcpComm* d)
  {
    Link link = Get<Link>(d);
    if (link.Usb == null && link.Socket == null)
      throw Failure("The link is not open.", ErrorInvalidHandle);
    return link;
  }

  /// <summary>
  /// Reads what has arrived, at most size bytes, without waiting: 0 bytes when nothing is there. A module
  /// that closed its end closes the link and throws.
  /// </summary>
  internal static void UsbTcpComm_Read(MUsbTcpComm.CUsbTcpComm* d, byte[] buffer, uint size, uint* read)
  {
    Link link = OpenLink(d);
    int count = (int) Math.Min(size, (uint) buffer.Length);
    int got;
    try
    {
      if (link.Usb != null)
      {
        got = link.Usb.Read(buffer, count);
      }
      else if (link.Socket.Available > 0)
      {
        got = link.Socket.Receive(buffer, Math.Min(count, link.Socket.Available), SocketFlags.None);
      }
      else
      {
        if (link.Socket.Poll(0, SelectMode.SelectRead))
          throw new IOException("The module closed the connection.");
        got = 0;
      }
    }
    catch (Exception e) when (e is IOException || e is SocketException)
    {
      string name = Text(d->m_FriendlyName);
      UsbTcpComm_Close(d);
      throw Failure(name + ": " + e.Message, ErrorDeviceNotConnected);
    }
    if (got > 0)
    {
      link.Waited = 0;
      link.Warned = false;
    }
    *read = (uint) got;
  }

  internal static void UsbTcpComm_Write(MUsbTcpComm.CUsbTcpComm* d, byte[] buffer, uint size, uint* written)
  {
    Link link = OpenLink(d);
    int count = (int) Math.Min(size, (uint) buffer.Length);
    try
    {
      *written = (uint) (link.Usb != null ? link.Usb.Write(buffer, count) : link.Socket.Send(buffer, count, SocketFlags.None));
    }
    catch (Exception e) when (e is IOException || e is SocketException)
    {
      string name = Text(d->m_FriendlyName);
      UsbTcpComm_Close(d);
      throw Failure(name + ": " + e.Message, ErrorDeviceNotConnected);
    }
  }

  /// <summary>
  /// Waits up to timeout ms for data from the module. A wait in vain adds its time to the time without
  /// response, which WarnNoResponse and DisconnectNoResponse judge; data resets it.
  /// </summary>
  internal static bool UsbTcpComm_WaitForIO(MUsbTcpComm.CUsbTcpComm* d, uint timeout)
  {
    Link link = OpenLink(d);
    bool ready = link.Usb != null
      ? link.Usb.WaitForData(timeout)
      : link.Socket.Poll((int) Math.Min(timeout * 1000L, int.MaxValue), SelectMode.SelectRead);
    if (!ready)
    {
      link.Waited += timeout;
      return false;
    }
    link.Waited = 0;
    link.Warned = false;
    return true;
  }

  /// <summary>
  /// Throws once when the module has not answered for longer than time ms; again only after it
  /// answered in between.
  /// </summary>
  internal static void UsbTcpComm_WarnNoResponse(MUsbTcpComm.CUsbTcpComm* d, uint time)
  {
    Link link = Get<Link>(d);
    if (link.Waited > time && !link.Warned)
    {
      link.Warned = true;
      throw Failure(Text(d->m_FriendlyName) + ": no response for " + link.Waited + " ms.", ErrorTimeout);
    }
  }

  /// <summary>
  /// Closes the link and throws when the module has not answered for longer than time ms.
  /// </summary>
  internal static void UsbTcpComm_DisconnectNoResponse(MUsbTcpComm.CUsbTcpComm* d, uint time)
  {
    Link link = Get<Link>(d);
    if (link.Waited > time)
    {
      string name = Text(d->m_FriendlyName);
      UsbTcpComm_Close(d);
      throw Failure(name + ": disconnected after " + link.Waited + " ms without response.", ErrorTimeout);
    }
  }

  /// <summary>
  /// Sends a control request to the USB device and returns its error code (0: done); a link that is not
  /// on USB answers ERROR_INVALID_HANDLE.
  /// </summary>
  internal static uint UsbTcpComm_IoControl(MUsbTcpComm.CUsbTcpComm* d, uint code, void* input, uint inputSize, void* output, uint outputSize)
  {
    Link link = Get<Link>(d);
    return link.Usb == null ? ErrorInvalidHandle : link.Usb.IoControl(code);
  }

  /// <summary>
  /// setsockopt on the TCP socket: 0 when done, -1 when refused, E_UNEXPECTED without a socket.
  /// </summary>
  internal static int UsbTcpComm_SetSockOpt(MUsbTcpComm.CUsbTcpComm* d, int level, int optname, sbyte* optval, int optlen)
  {
    Link link = Get<Link>(d);
    if (link.Socket == null)
      return NoSocket;
    byte[] value = new byte[optlen];
    Marshal.Copy((IntPtr) optval, value, 0, optlen);
    try
    {
      link.Socket.SetSocketOption((SocketOptionLevel) level, (SocketOptionName) optname, value);
      return 0;
    }
    catch (SocketException)
    {
      return -1;
    }
  }

  /// <summary>
  /// Largest transfer one read returns: the USB device's packet size, an Ethernet frame on TCP, 0 when
  /// closed.
  /// </summary>
  internal static uint UsbTcpComm_GetMTU(MUsbTcpComm.CUsbTcpComm* d)
  {
    Link link = Get<Link>(d);
    return link.Usb != null ? UsbDeviceHandle.MaxPacketSize : link.Socket != null ? TcpMtu : 0U;
  }

  // ---- device search ------------------------------------------------------------------------------

  /// <summary>
  /// A running search: the USB devices of the attached id's product not yet read, and the UDP socket
  /// that asked the LAN.
  /// </summary>
  private sealed class Query
  {
    internal Queue<UsbDeviceInfo> Usb = new Queue<UsbDeviceInfo>();
    internal Socket Udp;
  }

  /// <summary>
  /// The search object starts with the id it looks for (its first bytes are that id).
  /// </summary>
  internal static MEnumUsbUdpDevices.CEnumUsbUdpDevices* EnumUsbUdpDevices_Construct(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d)
  {
    UsbTcpDeviceId_Construct((MUsbTcpDeviceId.usbTcpDeviceIdST*) d);
    Set(d, new Query());
    return d;
  }

  internal static void EnumUsbUdpDevices_Destruct(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d)
  {
    EnumUsbUdpDevices_DevQueryClose(d);
    UsbTcpDeviceId_Destruct((MUsbTcpDeviceId.usbTcpDeviceIdST*) d);
    Set(d, null);
  }

  internal static void EnumUsbUdpDevices_SetDevice(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d, MUsbTcpDeviceId.usbTcpDeviceIdST* device)
  {
    UsbTcpDeviceId_Assign((MUsbTcpDeviceId.usbTcpDeviceIdST*) d, device);
  }

  /// <summary>
  /// Starts a search for modules of the attached id's product (all products without one): the USB
  /// devices attached now, and, when the id names an address and port, the LAN modules that answer a
  /// UDP datagram sent there holding the product name.
  /// </summary>
  internal static void EnumUsbUdpDevices_DevQueryStart(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d)
  {
    EnumUsbUdpDevices_DevQueryClose(d);
    Query query = Get<Query>(d);
    MUsbTcpDeviceId.usbTcpDeviceIdST* id = (MUsbTcpDeviceId.usbTcpDeviceIdST*) d;
    string product = Text(id->product);
    foreach (UsbDeviceInfo info in UsbBus.Attached(product))
      query.Usb.Enqueue(info);
    string address = Text(id->address);
    if (!string.IsNullOrEmpty(address) && id->port != 0)
    {
      query.Udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
      query.Udp.EnableBroadcast = true;
      try
      {
        query.Udp.SendTo(Encoding.ASCII.GetBytes(product ?? string.Empty), new IPEndPoint(Dns.GetHostAddresses(address)[0], id->port));
      }
      catch (SocketException e)
      {
        EnumUsbUdpDevices_DevQueryClose(d);
        throw Failure(address + ":" + id->port + ": " + e.Message, e.ErrorCode);
      }
    }
  }

  /// <summary>
  /// Reads the next module found: 0 and its product, serial number, Ethernet address, address (what
  /// MUsbTcpDeviceId.SetAddress2 takes) and lookup name (for a USB device: its address again, for a LAN
  /// module: the name of the computer that answered); ERROR_NO_MORE_ITEMS and empty texts when none is
  /// left. A LAN module answers with these five texts joined by commas; an empty address is the
  /// sender's IP address.
  /// </summary>
  internal static int EnumUsbUdpDevices_DevQueryRead(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d, string[] found)
  {
    Query query = Get<Query>(d);
    for (int i = 0; i < found.Length; i++)
      found[i] = string.Empty;
    if (query.Usb.Count > 0)
    {
      UsbDeviceInfo info = query.Usb.Dequeue();
      found[0] = info.Product;
      found[1] = info.Address;
      found[3] = info.Address;
      found[4] = info.Address;
      return 0;
    }
    if (query.Udp != null && query.Udp.Poll(UdpAnswerWait * 1000, SelectMode.SelectRead))
    {
      byte[] answer = new byte[1024];
      EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
      int length = query.Udp.ReceiveFrom(answer, ref sender);
      string[] fields = Encoding.ASCII.GetString(answer, 0, length).Split(',');
      for (int i = 0; i < found.Length && i < fields.Length; i++)
        found[i] = fields[i].Trim();
      if (found[3].Length == 0)
        found[3] = ((IPEndPoint) sender).Address.ToString();
      return 0;
    }
    return ErrorNoMoreItems;
  }

  internal static void EnumUsbUdpDevices_DevQueryClose(MEnumUsbUdpDevices.CEnumUsbUdpDevices* d)
  {
    Query query = Get<Query>(d);
    query.Usb.Clear();
    if (query.Udp != null)
    {
      query.Udp.Close();
      query.Udp = null;
    }
  }

  // ---- S-record file ------------------------------------------------------------------------------

  /// <summary>
  /// The records of the open file and where the scan stands: the data record and byte for ScanNextByte,
  /// the record for the next tag. A tag is an S0 (header) record whose text reads Name=Value.
  /// </summary>
  private sealed class SRecFile
  {
    internal string[] Lines;
    internal int Line;
    internal byte[] Data;
    internal int Index;
    internal uint RecordAddress;
    internal uint Address;
    internal bool Started;
    internal int TagLine;
  }

  internal static MScanSRecHexFile.CScanSRecHexFile* ScanSRecHexFile_Construct(MScanSRecHexFile.CScanSRecHexFile* d)
  {
    Set(d, new SRecFile());
    return d;
  }

  internal static void ScanSRecHexFile_Destruct(MScanSRecHexFile.CScanSRecHexFile* d)
  {
    Set(d, null);
  }

  /// <summary>
  /// Opens the file and goes back to its start.
  /// </summary>
  internal static void ScanSRecHexFile_Rewind(MScanSRecHexFile.CScanSRecHexFile* d, sbyte* fileName)
  {
    string name = Text(fileName);
    string[] lines;
    try
    {
      lines = File.ReadAllLines(name);
    }
    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
    {
      throw Failure(name + ": " + e.Message, ErrorFileNotFound);
    }
    Set(d, new SRecFile { Lines = lines });
    d->m_Address = 0;
    d->m_Byte = 0;
    d->m_Hop = 0;
  }

  private static SRecFile OpenFile(MScanSRecHexFile.CScanSRecHexFile* d)
  {
    SRecFile file = Get<SRecFile>(d);
    if (file.Lines == null)
      throw Failure("No file was opened (rewind).", ErrorInvalidHandle);
    return file;
  }

  /// <summary>
  /// Decodes record text "Stnnaaaa...cc": its type, address and data. The count covers address, data
  /// and checksum; the checksum is the ones' complement of the low byte of the sum of all bytes before
  /// it. A broken record throws.
  /// </summary>
  private static char Decode(string line, int number, out uint address, out byte[] data)
  {
    address = 0;
    data = null;
    char type = line.Length > 1 ? line[1] : ' ';
    int addressSize = type == '0' || type == '1' || type == '5' || type == '9' ? 2 : type == '2' || type == '6' || type == '8' ? 3 : 4;
    try
    {
      if (line[0] != 'S' || type < '0' || type > '9' || type == '4')
        throw new FormatException();
      int count = Convert.ToInt32(line.Substring(2, 2), 16);
      if (line.Length < 4 + 2 * count || count < addressSize + 1)
        throw new FormatException();
      byte[] bytes = new byte[count + 1];
      int sum = 0;
      for (int i = 0; i <= count; i++)
      {
        bytes[i] = Convert.ToByte(line.Substring(2 + 2 * i, 2), 16);
        if (i < count)
          sum += bytes[i];
      }
      if ((byte) ~sum != bytes[count])
        throw Failure("Line " + number + ": the checksum of the record is wrong.", ErrorCrc);
      for (int i = 1; i <= addressSize; i++)
        address = (address << 8) | bytes[i];
      data = new byte[count - addressSize - 1];
      Array.Copy(bytes, 1 + addressSize, data, 0, data.Length);
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException)
    {
      throw Failure("Line " + number + " is no S-record.", ErrorCrc);
    }
    return type;
  }

  /// <summary>
  /// Goes to the next byte of the data records (S1, S2, S3) and holds its address and value; hop is set
  /// where the address does not follow the one before (and for the first byte). False at the end.
  /// </summary>
  internal static bool ScanSRecHexFile_ScanNextByte(MScanSRecHexFile.CScanSRecHexFile* d)
  {
    SRecFile file = OpenFile(d);
    while (file.Data == null || file.Index >= file.Data.Length)
    {
      if (file.Line >= file.Lines.Length)
        return false;
      string line = file.Lines[file.Line++].Trim();
      if (line.Length == 0)
        continue;
      uint address;
      byte[] data;
      char type = Decode(line, file.Line, out address, out data);
      if (type == '1' || type == '2' || type == '3')
      {
        file.Data = data;
        file.Index = 0;
        file.RecordAddress = address;
      }
    }
    uint next = file.RecordAddress + (uint) file.Index;
    d->m_Hop = (byte) (!file.Started || next != file.Address + 1 ? 1 : 0);
    file.Started = true;
    file.Address = next;
    d->m_Address = next;
    d->m_Byte = file.Data[file.Index++];
    return true;
  }

  private static int NextTag(SRecFile file, int from, out string tag, out string value)
  {
    for (int i = from; i < file.Lines.Length; i++)
    {
      string line = file.Lines[i].Trim();
      if (!line.StartsWith("S0"))
        continue;
      uint address;
      byte[] data;
      Decode(line, i + 1, out address, out data);
      string text = Encoding.ASCII.GetString(data).TrimEnd('\0');
      int equals = text.IndexOf('=');
      if (equals > 0)
      {
        tag = text.Substring(0, equals);
        value = text.Substring(equals + 1);
        return i;
      }
    }
    tag = null;
    value = null;
    return -1;
  }

  /// <summary>
  /// Goes to the first tag of the file; false when it has none.
  /// </summary>
  internal static bool ScanSRecHexFile_ScanFirstTag(MScanSRecHexFile.CScanSRecHexFile* d)
  {
    SRecFile file = OpenFile(d);
    string tag, value;
    file.TagLine = NextTag(file, 0, out tag, out value);
    return file.TagLine >= 0;
  }

  /// <summary>
  /// Copies the tag at the scan position (name and value, trimmed to the buffer sizes) and moves on to
  /// the next one; false when no tag is left.
  /// </summary>
  internal static bool ScanSRecHexFile_ScanNextTag(MScanSRecHexFile.CScanSRecHexFile* d, sbyte* tag, int tagSize, sbyte* value, int valueSize)
  {
    SRecFile file = OpenFile(d);
    string name = null, text = null;
    int line = file.TagLine < 0 ? -1 : NextTag(file, file.TagLine, out name, out text);
    if (line < 0)
    {
      file.TagLine = -1;
      return false;
    }
    file.TagLine = line + 1;
    CopyTrimmed(tag, tagSize, name);
    CopyTrimmed(value, valueSize, text);
    return true;
  }

  private static void CopyTrimmed(sbyte* dest, int size, string text)
  {
    sbyte* ansi = StrDup(text);
    strtrimcpy(dest, ansi, size - 1);
    Marshal.FreeHGlobal((IntPtr) ansi);
  }
}
