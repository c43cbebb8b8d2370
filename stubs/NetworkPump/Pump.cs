// Stand-in for the quaternary LC pump behind its network converter (hardware this machine lacks), for the driver
// of part 071. It listens on a loopback TCP port and plays the pump's side of the protocol: one message, one
// answer. "{C}" and "{D}" (connect, disconnect) are echoed; "{V}" gets "{B}<converter version>{E}"; "{S}" gets
// "{B}<status bits, decimal>{E}" (1 error, 4 motor on, 8 program running, 0x10 degasser ready, 0x40 flow stable);
// "{B}<command>{E}" gets "{B}", the command's first two letters, the transmission error (space: none, 2: invalid
// value, 4: function error) and, for a G.. or M.. query, "=" and the value as a float in eight hex digits (most
// significant byte first) or, for MMON, flow, pressure, %A, %B, %C and %D as raw floats; "{E}" ends it. An
// unknown message gets "{F}". K.. commands set the flow (KFLOW), the composition (KBCONC, KCCONC, KDCONC; A takes
// the rest), the pressure limits, the motor (KPON, KPOFF), the purge settings, clear the error (KERRCD) and store
// a program (KPROG, binary) or clear it (KCLPRG). The pressure follows the flow (40 bar per ml/min while the
// motor runs); a pressure above the upper limit stops the motor with error 5.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NetworkPump
{
  public sealed class Pump : IDisposable
  {
    private const int PressureTooHigh = 5;
    private readonly object sync = new object();
    private readonly TcpListener listener;
    private readonly Thread worker;
    private volatile bool stopping;

    private float flow;
    private float[] composition = { 100, 0, 0, 0 };
    private float lowLimit;
    private float highLimit = 400;
    private bool motorOn;
    private byte error;
    private float purgeTime = 2.5f;
    private float purgeValve = 1;
    private float compressibility = 1.0f;

    public Pump() : this(0)
    {
    }

    public Pump(int port)
    {
      this.Commands = new List<string>();
      this.listener = new TcpListener(IPAddress.Loopback, port);
      this.listener.Start();
      this.worker = new Thread(this.Serve) { IsBackground = true, Name = "LC pump" };
      this.worker.Start();
    }

    /// <summary>Called with each K.. command (a setting) the computer sends.</summary>
    public event Action<string> CommandReceived;

    /// <summary>"127.0.0.1:port", what the driver's Address is set to.</summary>
    public string Address
    {
      get { return "127.0.0.1:" + ((IPEndPoint)this.listener.LocalEndpoint).Port.ToString(CultureInfo.InvariantCulture); }
    }

    /// <summary>Every K.. command received, in order (a program as "KPROG" and its number of points).</summary>
    public List<string> Commands { get; private set; }

    public float Flow
    {
      get { lock (this.sync) { return this.flow; } }
    }

    /// <summary>%A, %B, %C, %D.</summary>
    public float[] Composition
    {
      get { lock (this.sync) { return (float[])this.composition.Clone(); } }
    }

    public bool MotorOn
    {
      get { lock (this.sync) { return this.motorOn; } }
    }

    /// <summary>The points of the last program (time in minutes, parameter 0 flow .. 3 %D, value).</summary>
    public List<Tuple<double, int, float>> Program { get; private set; }

    public void Dispose()
    {
      this.stopping = true;
      this.listener.Stop();
      this.worker.Join();
    }

    private float Pressure
    {
      get { return this.motorOn ? 40f * this.flow : 0f; }
    }

    private void Serve()
    {
      while (!this.stopping)
      {
        TcpClient client;
        try
        {
          client = this.listener.AcceptTcpClient();
        }
        catch (SocketException)
        {
          return;
        }

        using (client)
        {
          NetworkStream stream = client.GetStream();
          List<byte> message = new List<byte>();
          byte[] buffer = new byte[512];
          int n;
          try
          {
            while (!this.stopping && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
              for (int i = 0; i < n; ++i)
              {
                message.Add(buffer[i]);
              }

              while (Complete(message))
              {
                byte[] answer = this.Answer(message.ToArray());
                message.Clear();
                stream.Write(answer, 0, answer.Length);
              }
            }
          }
          catch (IOException)
          {
          }
        }
      }
    }

    // a token of three characters, or "{B}" ... "{E}"
    private static bool Complete(List<byte> message)
    {
      if (message.Count < 3)
      {
        return false;
      }

      if (message[1] != 'B')
      {
        return true;
      }

      int count = message.Count;
      return count >= 6 && message[count - 3] == '{' && message[count - 2] == 'E' && message[count - 1] == '}';
    }

    private byte[] Answer(byte[] message)
    {
      string text = Encoding.ASCII.GetString(message);
      lock (this.sync)
      {
        switch (text)
        {
          case "{C}":
          case "{D}":
            return Encoding.ASCII.GetBytes(text);
          case "{V}":
            return Encoding.ASCII.GetBytes("{B}NC stand-in 1.0{E}");
          case "{S}":
            int status = (this.error != 0 ? 0x01 : 0) | (this.motorOn ? 0x04 | 0x40 : 0) | 0x10;
            return Encoding.ASCII.GetBytes("{B}" + status.ToString(CultureInfo.InvariantCulture) + "{E}");
        }

        if (!text.StartsWith("{B}", StringComparison.Ordinal))
        {
          return Encoding.ASCII.GetBytes("{F}");
        }

        if (text.StartsWith("{B}KPROG=", StringComparison.Ordinal))
        {
          return this.Reply("KP", this.Download(message, 9) ? ' ' : '2');
        }

        string command = text.Substring(3, text.Length - 6);
        string head = command.Length >= 2 ? command.Substring(0, 2) : command;
        if (command.StartsWith("K", StringComparison.Ordinal))
        {
          char result = this.Set(command);
          Action<string> received = this.CommandReceived;
          if (received != null)
          {
            received(command);
          }

          return this.Reply(head, result);
        }

        float value;
        switch (command)
        {
          case "MMON":
            List<byte> monitor = new List<byte>(Encoding.ASCII.GetBytes("{B}MM "));
            foreach (float item in new[] { this.motorOn ? this.flow : 0f, this.Pressure, this.composition[0], this.composition[1], this.composition[2], this.composition[3] })
            {
              monitor.AddRange(BitConverter.GetBytes(item));
            }

            monitor.AddRange(Encoding.ASCII.GetBytes("{E}"));
            return monitor.ToArray();
          case "MTIME": value = 0; break;
          case "MERRCD": value = this.error; break;
          case "MLSEAL": value = 12.5f; break;
          case "MRSEAL": value = 13.25f; break;
          case "MOPTM": value = 7200; break;
          case "GCOMP": value = this.compressibility; break;
          case "GID": value = 1.02f; break;
          case "GPMIN": value = this.lowLimit; break;
          case "GPMAX": value = this.highLimit; break;
          case "GPTIME": value = this.purgeTime; break;
          case "GSV": value = this.purgeValve; break;
          default: return Encoding.ASCII.GetBytes("{F}");
        }

        byte[] bytes = BitConverter.GetBytes(value);
        Array.Reverse(bytes);
        return Encoding.ASCII.GetBytes("{B}" + head + " =" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "{E}");
      }
    }

    private byte[] Reply(string head, char result)
    {
      return Encoding.ASCII.GetBytes("{B}" + head + result + "{E}");
    }

    // carries out a K.. command; the transmission error character of the answer
    private char Set(string command)
    {
      string[] parts = command.Split('=');
      float value = 0;
      if (parts.Length == 2 && !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
      {
        return '2';
      }

      this.Commands.Add(command);
      switch (parts[0])
      {
        case "KFLOW":
          if (value < 0 || value > 10)
          {
            return '2';
          }

          this.flow = value;
          break;
        case "KBCONC":
        case "KCCONC":
        case "KDCONC":
          int index = parts[0][1] - 'A';
          float rest = 100 - value;
          for (int i = 1; i < 4; ++i)
          {
            if (i != index)
            {
              rest -= this.composition[i];
            }
          }

          if (value < 0 || rest < 0)
          {
            return '2';
          }

          this.composition[index] = value;
          this.composition[0] = rest;
          break;
        case "KPMIN": this.lowLimit = value; break;
        case "KPMAX": this.highLimit = value; break;
        case "KPON": this.motorOn = true; break;
        case "KPOFF": this.motorOn = false; break;
        case "KERRCD": this.error = 0; break;
        case "KPTIME": this.purgeTime = value; break;
        case "KSV": this.purgeValve = value; break;
        case "KCOMP": this.compressibility = value; break;
        case "KCLPRG": this.Program = null; break;
        case "KSTOP":
        case "KEXTS":
        case "KEVENT":
        case "KPURGE":
          break;
        default:
          return '4';
      }

      if (this.motorOn && this.Pressure > this.highLimit)
      {
        this.motorOn = false;
        this.error = PressureTooHigh;
      }

      return ' ';
    }

    // a program: number of points, initial flow, %B, %C, %D, pressure limits, then the points
    private bool Download(byte[] message, int start)
    {
      BinaryReader reader = new BinaryReader(new MemoryStream(message, start, message.Length - start - 3));
      try
      {
        int count = reader.ReadUInt16();
        float[] initial = new float[6];
        for (int i = 0; i < 6; ++i)
        {
          initial[i] = reader.ReadSingle();
        }

        List<Tuple<double, int, float>> points = new List<Tuple<double, int, float>>();
        for (int i = 0; i < count; ++i)
        {
          double minutes = reader.ReadUInt16() / 100.0;
          int parameter = reader.ReadByte();
          points.Add(Tuple.Create(minutes, parameter, reader.ReadSingle()));
        }

        this.Program = points;
        this.Commands.Add("KPROG " + count.ToString(CultureInfo.InvariantCulture));
        return true;
      }
      catch (EndOfStreamException)
      {
        return false;
      }
    }
  }
}
