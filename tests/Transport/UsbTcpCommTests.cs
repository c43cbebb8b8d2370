/*
 * Covers MUsbTcpComm links over TCP and USB, the MUsbTcpDeviceId that addresses them, the
 * MEnumUsbUdpDevices search and the MScanSRecHexFile firmware scanner. Failures of the native
 * layer surface as SEHException, whose inner ExternalException carries the error code. The search
 * reads attached USB modules from the process-wide USB_DEVICES environment variable and otherwise
 * asks the LAN by UDP. Firmware files are built from S-record lines into temporary files that are
 * deleted in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Xunit;

namespace Transport.Tests
{
  /// <summary>
  /// Part 028: links to modules over TCP and USB, the module id, the search for modules and the firmware
  /// file scanner.
  /// </summary>
  [Collection("USB devices")]
  public class UsbTcpCommTests
  {
    /// <summary>
    /// A TCP id pointing at the LoopbackModule's port on the local host.
    /// </summary>
    private static MUsbTcpDeviceId TcpId(int port)
    {
      var id = new MUsbTcpDeviceId();
      id.SetAddress("127.0.0.1");
      id.SetPort(port);
      return id;
    }

    private static string ReadText(MUsbTcpComm comm)
    {
      // A read returns at most one MTU, and read tells how many bytes arrived; with nothing
      // pending the result is an empty string.
      var buffer = new byte[comm.GetMTU()];
      uint read = 0;
      comm.Read(buffer, (uint) buffer.Length, ref read);
      return Encoding.ASCII.GetString(buffer, 0, (int) read);
    }

    // A TCP link sends and receives.
    [Fact]
    public void TcpLinkSendsAndReceives()
    {
      using (var module = new LoopbackModule())
      using (var id = TcpId(module.Port))
      using (var comm = new MUsbTcpComm())
      {
        comm.Open(id);
        Assert.True(comm.IsOpen());
        Assert.False(comm.IsOpenUSB());

        byte[] ping = Encoding.ASCII.GetBytes("0001~Version?\n");
        uint written = 0;
        comm.Write(ping, (uint) ping.Length, ref written);
        Assert.Equal((uint) ping.Length, written);
        Assert.Equal("0001~Version?", module.ReadLine());

        // Nothing has been sent yet, so the read returns at once with no bytes.
        Assert.Equal("", ReadText(comm));
        module.Send("0001~Version=\"1.2\"\n");
        Assert.True(comm.WaitForIO(5000));
        Assert.Equal("0001~Version=\"1.2\"\n", ReadText(comm));

        comm.Close();
        Assert.False(comm.IsOpen());
      }
    }

    [Fact]
    public void SilentModuleIsWarnedOnceThenDisconnected()
    {
      using (var module = new LoopbackModule())
      using (var id = TcpId(module.Port))
      using (var comm = new MUsbTcpComm())
      {
        comm.Open(id);
        // No data comes from the silent module, so each wait times out.
        Assert.False(comm.WaitForIO(30));
        Assert.False(comm.WaitForIO(30));

        // About 60 ms of silence exceed the 50 ms limit, so the first warning throws; the second
        // call stays quiet because a link is warned only once.
        var warning = Assert.Throws<SEHException>(() => comm.WarnNoResponse(50));
        Assert.Equal(1460, ((ExternalException) warning.InnerException).ErrorCode);
        comm.WarnNoResponse(50);
        // 1000 ms of silence have not passed yet, so the link stays open.
        comm.DisconnectNoResponse(1000);
        Assert.True(comm.IsOpen());

        // Past the 50 ms limit the link is dropped: the call throws and the link is closed.
        Assert.Throws<SEHException>(() => comm.DisconnectNoResponse(50));
        Assert.False(comm.IsOpen());
      }
    }

    [Fact]
    public void LinkThatIsClosedOrLostThrows()
    {
      using (var module = new LoopbackModule())
      using (var id = TcpId(module.Port))
      using (var comm = new MUsbTcpComm())
      {
        // Without an Open there is neither a link to read nor an id to reopen.
        Assert.Throws<SEHException>(() => ReadText(comm));
        Assert.Throws<SEHException>(() => comm.ReOpen());

        comm.Open(id);
        // Configurations are selected on USB links only.
        Assert.Equal(6u, comm.SelectNormCfg());
        module.Unplug();
        // The lost connection counts as I/O, so the wait returns true and the following read
        // throws.
        Assert.True(comm.WaitForIO(5000));
        Assert.Throws<SEHException>(() => ReadText(comm));
        Assert.False(comm.IsOpen());

        // ReOpen uses the id given to the earlier Open.
        comm.ReOpen();
        Assert.True(comm.IsOpen());
      }
    }

    [Fact]
    public void UsbModuleOpensByProductAndAddress()
    {
      using (var module = new LoopbackModule())
      using (var id = new MUsbTcpDeviceId())
      using (var comm = new MUsbTcpComm())
      {
        module.PlugIn("FLD-3400", "SN17");
        id.SetProduct("FLD-3400");
        // On USB the serial goes into SetAddress2, next to the product.
        id.SetAddress2("SN17");
        comm.Open(id);
        Assert.True(comm.IsOpenUSB());
        // Unlike the TCP link, this USB link selects its configuration and returns 0.
        Assert.Equal(0u, comm.SelectBootCfg());

        id.SetAddress2("SN18");
        // Opening a serial that is not plugged in throws and leaves the comm without its earlier
        // USB link.
        var missing = Assert.Throws<SEHException>(() => comm.Open(id));
        Assert.Equal(2, ((ExternalException) missing.InnerException).ErrorCode);
        Assert.False(comm.IsOpenUSB());
      }
    }

    // The search lists the attached USB modules of one product, from its own copy of the id.
    [Fact]
    public void SearchListsTheUsbModulesOfTheProduct()
    {
      // Entries are product/serial=host:port separated by semicolons; only the two DAD-3000
      // entries match the search, and they come back in their listed order.
      Environment.SetEnvironmentVariable("USB_DEVICES", "DAD-3000/A1=127.0.0.1:1;PUMP-3000RS/P1=127.0.0.1:2;DAD-3000/A2=127.0.0.1:3");
      using (var search = new MEnumUsbUdpDevices())
      {
        using (var id = new MUsbTcpDeviceId())
        {
          id.SetProduct("DAD-3000");
          search.Attach(id);
        }
        search.DevQueryStart();
        var found = new List<string>();
        string product = null, serial = null, ethernet = null, address = null, lookup = null;
        // DevQueryRead returns 0 for each module found; the serial after the slash comes back in
        // address, so the list reads DAD-3000 A1 and DAD-3000 A2.
        while (search.DevQueryRead(ref product, ref serial, ref ethernet, ref address, ref lookup) == 0)
          found.Add(product + " " + address);
        search.DevQueryClose();

        Assert.Equal(new[] { "DAD-3000 A1", "DAD-3000 A2" }, found);
        // The read that ends the list clears the values it returns.
        Assert.Equal("", address);
      }
    }

    // The search asks the LAN by UDP for modules of its product.
    [Fact]
    public void SearchAsksTheLanByUdp()
    {
      // Clearing USB_DEVICES, which the other search test leaves set, makes the search ask the
      // LAN.
      Environment.SetEnvironmentVariable("USB_DEVICES", null);
      using (var lan = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
      using (var id = new MUsbTcpDeviceId())
      using (var search = new MEnumUsbUdpDevices())
      {
        // A receive timeout makes a missing query fail the test instead of blocking it.
        lan.Client.ReceiveTimeout = 5000;
        id.SetProduct("ASE 350");
        id.SetAddress("127.0.0.1");
        // The id's address and port point the search's UDP query at this local socket.
        id.SetPort(((IPEndPoint) lan.Client.LocalEndPoint).Port);
        search.Attach(id);
        search.DevQueryStart();

        IPEndPoint from = null;
        // The query is the product name.
        Assert.Equal("ASE 350", Encoding.ASCII.GetString(lan.Receive(ref from)));
        // The reply lists product, serial, Ethernet address, address and lookup, comma-separated;
        // the empty address field is filled with the sender's IP, 127.0.0.1.
        byte[] answer = Encoding.ASCII.GetBytes("ASE 350,SN9,00-11-22-33-44-55,,LABPC");
        lan.Send(answer, answer.Length, from);

        string product = null, serial = null, ethernet = null, address = null, lookup = null;
        Assert.Equal(0, search.DevQueryRead(ref product, ref serial, ref ethernet, ref address, ref lookup));
        Assert.Equal(new[] { "ASE 350", "SN9", "00-11-22-33-44-55", "127.0.0.1", "LABPC" },
          new[] { product, serial, ethernet, address, lookup });
        // Only one reply came, so the next read reports the end.
        Assert.NotEqual(0, search.DevQueryRead(ref product, ref serial, ref ethernet, ref address, ref lookup));
        search.DevQueryClose();
      }
    }

    /// <summary>An S-record line: type, address, data and checksum.</summary>
    private static string Record(char type, int addressSize, uint address, params byte[] data)
    {
      // The count byte covers the address bytes, the data and the checksum.
      var bytes = new List<byte> { (byte) (addressSize + data.Length + 1) };
      // The address is written most significant byte first, addressSize bytes long.
      for (int i = addressSize - 1; i >= 0; i--)
        bytes.Add((byte) (address >> (8 * i)));
      bytes.AddRange(data);
      // The checksum is the complement of the low byte of the sum: for Record('1', 2, 0x1002, 3)
      // the bytes 04 10 02 03 sum to 0x19, giving E6 and the line S104100203E6.
      bytes.Add((byte) ~bytes.Sum(b => b));
      return "S" + type + string.Concat(bytes.Select(b => b.ToString("X2")));
    }

    private static string FirmwareFile(params string[] records)
    {
      string path = Path.GetTempFileName();
      File.WriteAllLines(path, records);
      return path;
    }

    // The firmware file gives its tags and its bytes with their addresses.
    [Fact]
    public void FirmwareFileGivesItsTagsAndBytes()
    {
      // Three S0 header records, two S1 records with 16-bit addresses, one S2 record with a 24-bit
      // address, and an S9 end record.
      string path = FirmwareFile(
        Record('0', 2, 0, Encoding.ASCII.GetBytes("DAD3000.HEX")),
        Record('0', 2, 0, Encoding.ASCII.GetBytes("Product=DAD-3000")),
        Record('0', 2, 0, Encoding.ASCII.GetBytes("Version=1.2.3   ")),
        Record('1', 2, 0x1000, 1, 2),
        Record('1', 2, 0x1002, 3),
        Record('2', 3, 0x12000, 4),
        Record('9', 2, 0x1000));
      try
      {
        using (var srec = new MScanSRecHexFile())
        {
          srec.rewind(path);
          // ScanFirstTag reads the first header, the file name, which is not listed as a tag; the
          // following headers are read as name=value pairs.
          Assert.True(srec.ScanFirstTag());
          var tags = new List<string>();
          string tag = "", value = "";
          while (srec.ScanNextTag(ref tag, ref value))
            tags.Add(tag + "=" + value);
          // The trailing spaces of the version value are dropped.
          Assert.Equal(new[] { "Product=DAD-3000", "Version=1.2.3" }, tags);

          var bytes = new List<string>();
          while (srec.ScanNextByte())
            bytes.Add(srec.Address().ToString("X") + ":" + srec.Byte() + (srec.Hop() ? " hop" : ""));
          Assert.Equal(new[] { "1000:1 hop", "1001:2", "1002:3", "12000:4 hop" }, bytes);
        }
      }
      finally
      {
        File.Delete(path);
      }
    }

    [Fact]
    public void BrokenFirmwareFileIsRefused()
    {
      string good = Record('1', 2, 0x1000, 1);
      // The second line keeps its data but has its checksum replaced by 00, so it no longer
      // checks.
      string path = FirmwareFile(good, good.Substring(0, good.Length - 2) + "00", Record('9', 2, 0));
      try
      {
        using (var srec = new MScanSRecHexFile())
        {
          // A missing file already throws at rewind.
          Assert.Throws<SEHException>(() => srec.rewind(path + ".missing"));
          srec.rewind(path);
          // The file has no S0 header, so there is no first tag.
          Assert.False(srec.ScanFirstTag());
          Assert.True(srec.ScanNextByte());
          var broken = Assert.Throws<SEHException>(() => srec.ScanNextByte());
          Assert.Contains("Line 2", broken.Message);
        }
      }
      finally
      {
        File.Delete(path);
      }
    }
  }
}
