// Stand-in for the instruments on the USB bus and for the kernel driver through which part 028 opens them
// (CreateFile, ReadFile, WriteFile, DeviceIoControl on the device), hardware this machine lacks.
// A device is plugged in by naming it in the environment variable USB_DEVICES, entries separated by ';':
//     USB_DEVICES="DAD-3000/SN0001=127.0.0.1:5000;PUMP-3000RS/4711=localhost:5001"
// Each entry is product/address (the address is the one MUsbTcpDeviceId.SetAddress2 takes, the module's serial
// number) and the TCP endpoint of a program that plays the instrument: what is written to the device goes there,
// what that program sends comes back as the device's answer. Without the variable no USB device is attached.
// A listed device also has the registry entries that Windows gives a plugged device and its driver (Mono keeps
// the registry in files): HKLM\SYSTEM\CurrentControlSet\Enum\USB\<hardware id>\<address> names the driver's key
// under Control\Class, which holds DriverVersion; products whose hardware id is known here get them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Microsoft.Win32;

namespace UsbDevice
{
  /// <summary>
  /// One device on the bus, as USB_DEVICES names it.
  /// </summary>
  public sealed class UsbDeviceInfo
  {
    public string Product { get; internal set; }
    public string Address { get; internal set; }
    public string Host { get; internal set; }
    public int Port { get; internal set; }
  }

  /// <summary>
  /// The bus: lists the attached devices and opens one of them.
  /// </summary>
  public static class UsbBus
  {
    public const string DevicesVariable = "USB_DEVICES";
    /// <summary>Version of the USB driver the stand-in plays.</summary>
    public const string DriverVersion = "1.1.0.19";
    private const string UsbClass = "{36FC9E60-C465-11CF-8056-444553540000}";
    private static readonly Dictionary<string, string> s_hardwareIds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
      { "DAD-3000", "Vid_0994&Pid_0025" },
    };

    /// <summary>
    /// The devices named in USB_DEVICES; a product given (not null) keeps only that product's devices.
    /// </summary>
    public static IList<UsbDeviceInfo> Attached(string product)
    {
      List<UsbDeviceInfo> devices = new List<UsbDeviceInfo>();
      string list = Environment.GetEnvironmentVariable(DevicesVariable) ?? string.Empty;
      int instance = 0;
      foreach (string entry in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        string[] device = entry.Split('=');
        string[] id = device[0].Split('/');
        int colon = device.Length == 2 ? device[1].LastIndexOf(':') : -1;
        if (id.Length != 2 || colon < 0)
          throw new FormatException(DevicesVariable + ": \"" + entry + "\" is not product/address=host:port");
        UsbDeviceInfo info = new UsbDeviceInfo
        {
          Product = id[0].Trim(),
          Address = id[1].Trim(),
          Host = device[1].Substring(0, colon).Trim(),
          Port = int.Parse(device[1].Substring(colon + 1))
        };
        if (product == null || string.Equals(product, info.Product, StringComparison.OrdinalIgnoreCase))
          devices.Add(info);
        string hardwareId;
        if (s_hardwareIds.TryGetValue(info.Product, out hardwareId))
        {
          string driver = UsbClass + "\\" + (instance++).ToString("0000");
          Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\" + hardwareId + "\\" + info.Address.Replace("USB-", ""), "Driver", driver);
          Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\" + driver, "DriverVersion", DriverVersion);
        }
      }
      return devices;
    }

    /// <summary>
    /// Opens the device of this product and address; null when no such device is attached.
    /// </summary>
    public static UsbDeviceHandle Open(string product, string address)
    {
      foreach (UsbDeviceInfo info in Attached(product))
      {
        if (string.Equals(info.Address, address, StringComparison.OrdinalIgnoreCase))
          return new UsbDeviceHandle(info);
      }
      return null;
    }
  }

  /// <summary>
  /// An open device: its bulk pipes, read without blocking, and its control requests.
  /// </summary>
  public sealed class UsbDeviceHandle : IDisposable
  {
    /// <summary>Bulk packet size of a high-speed USB device.</summary>
    public const int MaxPacketSize = 512;
    public const uint SelectBootConfiguration = 0x222028;
    public const uint SelectNormalConfiguration = 0x22202C;

    private static int s_lastHandle;
    private readonly TcpClient m_client;

    internal UsbDeviceHandle(UsbDeviceInfo info)
    {
      Info = info;
      m_client = new TcpClient(info.Host, info.Port);
      Handle = System.Threading.Interlocked.Increment(ref s_lastHandle);
    }

    public UsbDeviceInfo Info { get; }

    /// <summary>A number that names the open device, as a file handle would.</summary>
    public int Handle { get; }

    public string FriendlyName => Info.Product + " (" + Info.Address + ")";

    /// <summary>
    /// Returns the bytes that have arrived, at most count; 0 when none are waiting. A device that went
    /// away throws IOException.
    /// </summary>
    public int Read(byte[] buffer, int count)
    {
      Socket socket = m_client.Client;
      if (socket.Available == 0)
      {
        // readable with nothing to read is the end of the connection; data that came after the first
        // look makes it readable too
        if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
          throw new IOException(FriendlyName + " was unplugged");
        if (socket.Available == 0)
          return 0;
      }
      return socket.Receive(buffer, Math.Min(count, socket.Available), SocketFlags.None);
    }

    public int Write(byte[] buffer, int count)
    {
      return m_client.Client.Send(buffer, count, SocketFlags.None);
    }

    /// <summary>
    /// True as soon as data (or the end of the device) is there, false after timeout milliseconds.
    /// </summary>
    public bool WaitForData(uint timeout)
    {
      return m_client.Client.Poll((int)Math.Min(timeout * 1000L, int.MaxValue), SelectMode.SelectRead);
    }

    /// <summary>
    /// The device knows the two configuration requests and answers 0 (done) to them; any other code gets
    /// ERROR_INVALID_FUNCTION (1).
    /// </summary>
    public uint IoControl(uint code)
    {
      return code == SelectBootConfiguration || code == SelectNormalConfiguration ? 0U : 1U;
    }

    public void Dispose()
    {
      m_client.Close();
    }
  }
}
