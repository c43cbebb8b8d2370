// Stand-in for the AFC3000 fraction collector (hardware this machine lacks): an arm over six rack places with a
// drain/collect valve, on a serial line (9600 8N1, XOn/XOff, lines ended by CR), here a pseudo-terminal pair: the
// computer opens PortName as its serial port. It answers the commands the driver of part 061 sends (VER,
// GETRACKS, SETRACK, SETRACKS, NEXTMODE, SOLMODE, POS, SOL, ABS, HOME) with "OK", the firmware line or the rack
// list, or with "Error:0nn" as the device does for a value out of range; after HOME it reports "a" (arm homed)
// unasked and waits for the computer's "+". It keeps its state in memory and writes each line it gets to Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using PlateCharger;

namespace FractionCollector
{
  public sealed class Collector : IDisposable
  {
    private readonly PseudoTerminal line = new PseudoTerminal();
    private readonly Thread worker;
    private readonly List<string> received = new List<string>();
    private volatile bool stopping;

    public Collector()
    {
      this.Firmware = "1.05";
      this.Racks = new[] { 96, 0, 0, 0, 0, 0 };
      this.worker = new Thread(this.Serve) { IsBackground = true, Name = "fraction collector" };
      this.worker.Start();
    }

    /// <summary>The port name the computer opens (/dev/pts/N).</summary>
    public string PortName
    {
      get { return this.line.PortName; }
    }

    /// <summary>The firmware version VER reports.</summary>
    public string Firmware { get; set; }

    /// <summary>The rack types on places 1 to 6 (0 none, 6 a bottle, else the rack's positions).</summary>
    public int[] Racks { get; private set; }

    /// <summary>The tube the arm is over (1-based), the valve (0 drain, 1 collect), the modes.</summary>
    public int Tube { get; private set; }

    public int Valve { get; private set; }

    public int CollectMode { get; private set; }

    public int MovementMode { get; private set; }

    /// <summary>Called with each line the collector gets.</summary>
    public event Action<string> Log;

    /// <summary>The lines the collector got, in order.</summary>
    public string[] Received
    {
      get { lock (this.received) return this.received.ToArray(); }
    }

    public void Dispose()
    {
      this.stopping = true;
      this.worker.Join();
      this.line.Dispose();
    }

    private void Serve()
    {
      byte[] buffer = new byte[256];
      StringBuilder text = new StringBuilder();
      while (!this.stopping)
      {
        int n = this.line.Read(buffer, 100);
        for (int i = 0; i < n; ++i)
        {
          char c = (char)buffer[i];
          if (c != '\r')
          {
            text.Append(c);
            continue;
          }

          string command = text.ToString();
          text.Clear();
          lock (this.received) this.received.Add(command);
          Action<string> log = this.Log;
          if (log != null) log(command);
          if (command == "+")
          {
            continue;    // the computer's acknowledgement of an unasked message
          }

          this.Send(this.Answer(command));
          if (command == "HOME")
          {
            this.Send("a");
          }
        }
      }
    }

    private void Send(string reply)
    {
      this.line.Write(Encoding.ASCII.GetBytes(reply + "\r"));
    }

    private string Answer(string command)
    {
      string[] parts = command.Split(new[] { '=' }, 2);
      string[] values = parts.Length > 1 ? parts[1].Split('-') : new string[0];
      int[] numbers;
      try
      {
        numbers = values.Select(v => (int)Math.Round(double.Parse(v, CultureInfo.InvariantCulture))).ToArray();
      }
      catch (FormatException)
      {
        return "Error:001 bad value";
      }

      switch (parts[0])
      {
        case "VER":
          return "AFC3000 V DX " + this.Firmware + " stand-in";
        case "GETRACKS":
          return string.Join(",", this.Racks.Select(r => r.ToString(CultureInfo.InvariantCulture)));
        case "SETRACK":
          if (numbers.Length != 2 || numbers[0] < 0 || numbers[0] > 5)
            return "Error:017 invalid rack setup";
          this.Racks[numbers[0]] = numbers[1];
          return "OK";
        case "SETRACKS":
          if (numbers.Length != 6)
            return "Error:017 invalid rack setup";
          this.Racks = numbers;
          return "OK";
        case "NEXTMODE":
          this.CollectMode = numbers.Single();
          return "OK";
        case "SOLMODE":
          this.MovementMode = numbers.Single();
          return "OK";
        case "SOL":
          this.Valve = numbers.Single();
          return "OK";
        case "POS":
          // positions are 0-based on the line; past the racks' last tube the arm stays. A rack type is its tube
          // count, but for a bottle (6: one) and the 40Pos_WPS, 60Pos_Foxy and 96Pos_Foxy racks (41, 61, 97)
          if (numbers.Single() >= this.Racks.Sum(r => r == 6 ? 1 : r == 41 || r == 61 || r == 97 ? r - 1 : r))
            return "Error:006 last tube reached";
          this.Tube = numbers.Single() + 1;
          return "OK";
        case "ABS":
          // tenths of a millimetre: 212.5 mm by 262.5 mm
          if (numbers[0] < 0 || numbers[0] > 2125)
            return "Error:002 x out of range";
          if (numbers[1] < 0 || numbers[1] > 2625)
            return "Error:003 y out of range";
          this.Tube = 0;
          return "OK";
        case "HOME":
          this.Tube = 0;
          return "OK";
        default:
          return "Error:001 unknown command";
      }
    }
  }
}
