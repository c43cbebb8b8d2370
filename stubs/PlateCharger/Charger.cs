// Stand-in for the plate charger: a plate mover with four axes (horizontal, vertical, the shovel and the
// gripper), a barcode reader and a temperature unit behind one "lightweight controller" at bus address 32,
// attached by USB as a serial port (hardware this machine lacks). It plays the controller's side of the
// protocol that part 068 speaks through Brimerel.Automation.Motion.Devices (framed requests, see Transport),
// on a pseudo-terminal pair: the computer opens PortName as its serial port. It keeps its settings and its
// location database in memory, stands still at its rear safe position (it takes no move commands), reports
// a steady 22.5 degC and 45 % humidity, and has read the codes handed to Scan. Mono's SerialPort opens the
// port only with libptymodem.so preloaded (see ptymodem.c).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace PlateCharger
{
  /// <summary>
  /// The stand-in charger, answering on its own pseudo-terminal from the moment it is made until it is
  /// disposed.
  /// </summary>
  public sealed class Charger : IDisposable
  {
    // module error codes it answers with
    private const byte UnknownCommand = 1;
    private const byte BadArguments = 2;
    private const byte UnknownSetting = 21;
    private const byte UnknownLocation = 22;
    private const byte NotFitted = 53;

    // status bits (mover, temperature unit) and location flags, as the controller reports them
    private const uint Available = 0x01, Alive = 0x02, Homed = 0x04, AtSafePosition = 0x08, Done = 0x80;
    private const ushort Closed = 0x01, Comms = 0x02, Ready = 0x04, Enabled = 0x08, AtSetPoint = 0x10;
    private const ushort FormFactors = 0x0001;

    private const byte FrameEnd = 0xC0, Escape = 0xDB, EscapedEnd = 0xDC, EscapedEscape = 0xDD;

    private static readonly string[] AxisNames = { "horizontal", "vertical", "shovel", "gripper" };

    private readonly object sync = new object();
    private readonly PseudoTerminal line = new PseudoTerminal();
    private readonly Thread worker;
    private volatile bool stopping;

    private readonly List<string> settingKeys = new List<string>();
    private readonly Dictionary<string, float> settings = new Dictionary<string, float>();
    private readonly List<Location> locations = new List<Location>();
    private readonly Queue<string> barcodes = new Queue<string>();
    private int keyCursor;
    private int locationCursor;
    private Location position;

    public Charger()
    {
      this.Address = 32;
      this.Set("nMotors", 4);
      this.Set("safeAxisMask", 4);
      this.Set("moverLinkMode", 0);
      this.Set("automatic", 0);
      this.Set("optimiseInventory", 0);
      this.Set("haveBarcodes", 1);
      this.Set("haveFormFactors", 1);
      float[] max = { 0.6f, 0.4f, 0.3f, 0.25f };
      for (int i = 0; i < 4; ++i)
      {
        string axis = "j[" + i + "]";
        this.Set(axis + ".flags", i < 3 ? 1 : 0);
        this.Set(axis + ".min", 0);
        this.Set(axis + ".max", max[i]);
        this.Set(axis + ".cal.offset", 0);
        this.Set(axis + ".cal.scale", 1);
      }

      this.position = new Location { Name = "safe", Axis = new[] { 0.3f, 0.35f, 0f, 0.1f } };
      this.locations.Add(this.position);
      this.locations.Add(new Location { Name = "plate[1]", Flags = FormFactors, Axis = new[] { 0.0143f, 0.0856f, 0.1276f, 0f } });

      this.worker = new Thread(this.Serve) { IsBackground = true, Name = "plate charger" };
      this.worker.Start();
    }

    /// <summary>The port name the computer opens (/dev/pts/N).</summary>
    public string PortName
    {
      get { return this.line.PortName; }
    }

    /// <summary>The bus address the controller answers to.</summary>
    public byte Address { get; set; }

    /// <summary>
    /// A plate's barcode passes the reader: the code waits in the reader until the computer takes it.
    /// </summary>
    public void Scan(string code)
    {
      lock (this.sync)
      {
        this.barcodes.Enqueue(code);
      }
    }

    public void Dispose()
    {
      this.stopping = true;
      this.worker.Join();
      this.line.Dispose();
    }

    private void Set(string key, float value)
    {
      this.settingKeys.Add(key);
      this.settings[key] = value;
    }

    private void Serve()
    {
      byte[] buffer = new byte[512];
      List<byte> frame = new List<byte>();
      bool escaped = false;
      while (!this.stopping)
      {
        int n = this.line.Read(buffer, 100);
        for (int i = 0; i < n; ++i)
        {
          byte b = buffer[i];
          if (b == FrameEnd)
          {
            if (frame.Count != 0)
            {
              this.Receive(frame);
            }

            frame.Clear();
            escaped = false;
          }
          else if (escaped)
          {
            frame.Add(b == EscapedEnd ? FrameEnd : b == EscapedEscape ? Escape : b);
            escaped = false;
          }
          else if (b == Escape)
          {
            escaped = true;
          }
          else
          {
            frame.Add(b);
          }
        }
      }
    }

    // A frame is address, sequence number, request and CRC-16; frames for other addresses, and
    // broken ones, get no answer.
    private void Receive(List<byte> frame)
    {
      if (frame.Count < 5 || frame[0] != this.Address
          || Crc16(frame, frame.Count - 2) != (ushort)(frame[frame.Count - 2] | (frame[frame.Count - 1] << 8)))
      {
        return;
      }

      MemoryStream reply = new MemoryStream();
      BinaryWriter w = new BinaryWriter(reply);
      w.Write((byte)0);
      byte status;
      try
      {
        lock (this.sync)
        {
          status = this.Execute(new BinaryReader(new MemoryStream(frame.GetRange(2, frame.Count - 4).ToArray())), w);
        }
      }
      catch (EndOfStreamException)
      {
        status = BadArguments;
      }

      byte[] data = status == 0 ? reply.ToArray() : new[] { status };
      List<byte> body = new List<byte> { frame[0], frame[1] };
      body.AddRange(data);
      ushort crc = Crc16(body, body.Count);
      body.Add((byte)crc);
      body.Add((byte)(crc >> 8));
      List<byte> output = new List<byte>();
      foreach (byte b in body)
      {
        if (b == FrameEnd || b == Escape)
        {
          output.Add(Escape);
          output.Add(b == FrameEnd ? EscapedEnd : EscapedEscape);
        }
        else
        {
          output.Add(b);
        }
      }

      output.Add(FrameEnd);
      this.line.Write(output.ToArray());
    }

    // Carries out one request; returns 0 with the results written, or the module error code.
    private byte Execute(BinaryReader r, BinaryWriter w)
    {
      byte command = r.ReadByte();
      switch (command)
      {
        case 0x01: // Version
          w.Write((ushort)2);
          w.Write((ushort)1);
          WriteString(w, "stand-in");
          return 0;
        case 0x02: // Protocol: maximum, minimum
          w.Write((ushort)2);
          w.Write((ushort)1);
          return 0;
        case 0x03: // Status
          w.Write((ushort)0);
          w.Write(Available | Alive | Homed | Done | (this.position.Name == "safe" ? AtSafePosition : 0));
          return 0;
        case 0x04: // PositionGet: actual or commanded, the same while standing still
          r.ReadBoolean();
          foreach (float value in this.position.Axis)
          {
            w.Write(value);
          }

          WriteString(w, this.position.Name);
          return 0;
        case 0x05: // AxisNameGet
          {
            ushort axis = r.ReadUInt16();
            if (axis >= this.settings["nMotors"] || axis >= AxisNames.Length)
            {
              return BadArguments;
            }

            WriteString(w, AxisNames[axis]);
            return 0;
          }

        case 0x10: // SettingGet
          {
            float value;
            if (!this.settings.TryGetValue(ReadString(r), out value))
            {
              return UnknownSetting;
            }

            w.Write(value);
            return 0;
          }

        case 0x11: // SettingSet
          {
            string key = ReadString(r);
            float value = r.ReadSingle();
            if (!this.settings.ContainsKey(key))
            {
              return UnknownSetting;
            }

            this.settings[key] = value;
            return 0;
          }

        case 0x12: // KeyRewind
          this.keyCursor = 0;
          return 0;
        case 0x13: // KeyGetNext
          WriteString(w, this.keyCursor < this.settingKeys.Count ? this.settingKeys[this.keyCursor++] : string.Empty);
          return 0;
        case 0x20: // LocDBRewind
          this.locationCursor = 0;
          return 0;
        case 0x21: // LocDBGetNext
          WriteString(w, this.locationCursor < this.locations.Count ? this.locations[this.locationCursor++].Name : string.Empty);
          return 0;
        case 0x22: // LocationGet
          {
            string name = ReadString(r);
            Location location = this.locations.Find(l => l.Name == name);
            if (location == null)
            {
              return UnknownLocation;
            }

            w.Write(location.Flags);
            foreach (float value in location.Axis)
            {
              w.Write(value);
            }

            return 0;
          }

        case 0x23: // LocationPut: replaces the location of that name
          {
            Location location = new Location { Name = ReadString(r), Flags = r.ReadUInt16() };
            location.Axis = new[] { r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle() };
            if (location.Name.Length == 0)
            {
              return BadArguments;
            }

            int index = this.locations.FindIndex(l => l.Name == location.Name);
            if (index < 0)
            {
              this.locations.Add(location);
            }
            else
            {
              this.locations[index] = location;
            }

            return 0;
          }

        case 0x24: // LocationDeleteAll
          this.locations.Clear();
          this.locationCursor = 0;
          return 0;
        case 0x25: // LocDBReinterpolate: it derives no locations
          return 0;
        case 0x30: // TCStatus
          w.Write((ushort)(Closed | Comms | Ready | Enabled | AtSetPoint));
          w.Write((ushort)0);
          w.Write(22.5f);
          w.Write(45f);
          w.Write(-10f);
          w.Write(60f);
          return 0;
        case 0x40: // BCRStatus
          if (this.settings["haveBarcodes"] == 0)
          {
            return NotFitted;
          }

          w.Write(true);
          w.Write(false);
          w.Write((ushort)this.barcodes.Count);
          return 0;
        case 0x41: // BCRNextRead
          if (this.settings["haveBarcodes"] == 0)
          {
            return NotFitted;
          }

          w.Write(this.barcodes.Count != 0);
          WriteString(w, this.barcodes.Count != 0 ? this.barcodes.Dequeue() : string.Empty);
          return 0;
        default:
          return UnknownCommand;
      }
    }

    private static void WriteString(BinaryWriter w, string s)
    {
      byte[] bytes = Encoding.ASCII.GetBytes(s);
      w.Write((byte)bytes.Length);
      w.Write(bytes);
    }

    private static string ReadString(BinaryReader r)
    {
      int length = r.ReadByte();
      byte[] bytes = r.ReadBytes(length);
      if (bytes.Length != length)
      {
        throw new EndOfStreamException();
      }

      return Encoding.ASCII.GetString(bytes);
    }

    private static ushort Crc16(List<byte> data, int count)
    {
      ushort crc = 0xFFFF;
      for (int i = 0; i < count; ++i)
      {
        crc ^= (ushort)(data[i] << 8);
        for (int bit = 0; bit < 8; ++bit)
        {
          crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
        }
      }

      return crc;
    }

    private sealed class Location
    {
      public string Name;
      public ushort Flags;
      public float[] Axis;
    }
  }
}
