// Stand-in for the two-channel UV/DAD detector on RS-232 (hardware this machine lacks), for the driver of part 094.
// It plays the detector's side of the serial protocol on a pseudo-terminal pair: commands end with a carriage
// return; the answer is ACK (0x06) and text, or NAK (0x15) "0E" and an error digit, ended by a carriage return.
// CRn starts (bit 0: channel 1, bit 1: channel 2) or stops the data packages: 0x0E (channel 1) or 0x0F (channel 2),
// three value characters (base-100 digits plus 28, least significant first, of counts / 10 + 100000) and 0x05,
// one every time step of the channel. The absorbance is that of a sample passing the cell: a peak every 30 s on
// a slowly drifting baseline, largest at 254 nm and falling off with the distance of the wavelength from it,
// less that of the reference wavelength; AZn makes the present value of channel n its zero.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using PlateCharger;

namespace DadDetector
{
  public sealed class Detector : IDisposable
  {
    private const char Ack = '\u0006', Nak = '\u0015', End = '\u0005';
    private const int IllegalCommand = 3, ErrorInParameter = 6;
    private static readonly Regex Parameters = new Regex(@"^C([12])C(\d{3})R(\d{3})T(\d+\.\d+)B(\d{3})$");

    private readonly object sync = new object();
    private readonly PseudoTerminal line = new PseudoTerminal();
    private readonly Thread worker;
    private readonly Channel[] channels = { new Channel(), new Channel() };
    private readonly DateTime start = DateTime.UtcNow;
    private volatile bool stopping;

    public Detector()
    {
      this.Firmware = "LC200 1.0";
      this.Range = 1;
      this.Commands = new List<string>();
      this.worker = new Thread(this.Serve) { IsBackground = true, Name = "UV/DAD detector" };
      this.worker.Start();
    }

    /// <summary>Called with each command the computer sends (to show the traffic).</summary>
    public event Action<string> CommandReceived;

    /// <summary>The port name the computer opens (/dev/pts/N).</summary>
    public string PortName
    {
      get { return this.line.PortName; }
    }

    public string Firmware { get; set; }

    /// <summary>How long each answer takes, in milliseconds (0: at once).</summary>
    public int ReplyDelay { get; set; }

    /// <summary>The range set by RAnn.</summary>
    public int Range { get; private set; }

    /// <summary>Every command received, in order.</summary>
    public List<string> Commands { get; private set; }

    /// <summary>The wavelength of channel 0 or 1 set by its parameter command.</summary>
    public int Wavelength(int channel)
    {
      return this.channels[channel].Wavelength;
    }

    /// <summary>Whether channel 0 or 1 sends data packages.</summary>
    public bool Sending(int channel)
    {
      return this.channels[channel].Sending;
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
      StringBuilder command = new StringBuilder();
      while (!this.stopping)
      {
        int n = this.line.Read(buffer, 10);
        for (int i = 0; i < n; ++i)
        {
          if (buffer[i] == '\r')
          {
            this.Answer(command.ToString());
            command.Clear();
          }
          else if (buffer[i] != '\n')
          {
            command.Append((char)buffer[i]);
          }
        }

        this.SendData();
      }
    }

    private void Answer(string command)
    {
      string reply;
      lock (this.sync)
      {
        this.Commands.Add(command);
        reply = this.Execute(command);
      }

      Action<string> received = this.CommandReceived;
      if (received != null)
      {
        received(command);
      }

      Thread.Sleep(this.ReplyDelay);
      this.Write(reply + "\r");
    }

    private string Execute(string command)
    {
      Match match = Parameters.Match(command);
      int number;
      if (command == "RY")
      {
        return Ack + this.Firmware;
      }

      if (command == "RE")
      {
        foreach (Channel channel in this.channels)
        {
          channel.Sending = false;
          channel.Zero = 0;
        }

        return Ack + "OK";
      }

      if (command.StartsWith("RA", StringComparison.Ordinal) && int.TryParse(command.Substring(2), out number) && number >= 1 && number <= 10)
      {
        this.Range = number;
        return Ack + "OK";
      }

      if (command.StartsWith("AZ", StringComparison.Ordinal) && int.TryParse(command.Substring(2), out number) && (number == 1 || number == 2))
      {
        Channel channel = this.channels[number - 1];
        channel.Zero += this.Absorbance(channel, this.Now());
        return Ack + "OK";
      }

      if (command.StartsWith("CR", StringComparison.Ordinal) && int.TryParse(command.Substring(2), out number) && number >= 0 && number <= 3)
      {
        for (int i = 0; i < 2; ++i)
        {
          bool on = (number & (1 << i)) != 0;
          if (on && !this.channels[i].Sending)
          {
            this.channels[i].Next = this.Now();
          }

          this.channels[i].Sending = on;
        }

        return Ack + "OK";
      }

      if (match.Success)
      {
        int wavelength = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
        int reference = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
        double step = double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
        int bandwidth = int.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
        if (wavelength < 190 || wavelength > 700 || (reference != 0 && (reference < 190 || reference > 700)) || step < 0.01 || bandwidth < 1)
        {
          return Nak + "0E" + ErrorInParameter;
        }

        Channel channel = this.channels[match.Groups[1].Value[0] - '1'];
        channel.Wavelength = wavelength;
        channel.Reference = reference;
        channel.Step = step;
        return Ack + "OK";
      }

      return Nak + "0E" + IllegalCommand;
    }

    private double Now()
    {
      return (DateTime.UtcNow - this.start).TotalSeconds;
    }

    // the absorbance (in 0.001 mAU) the channel reads at time t, before its zero
    private double Absorbance(Channel channel, double t)
    {
      double phase = t % 30.0;
      double sample = 80000.0 * Math.Exp(-0.5 * Math.Pow((phase - 15.0) / 1.5, 2));
      double baseline = 2000.0 + 300.0 * Math.Sin(t / 20.0);
      double reading = (sample + baseline) * Response(channel.Wavelength);
      if (channel.Reference != 0)
      {
        reading -= sample * Response(channel.Reference);
      }

      return reading;
    }

    private static double Response(int wavelength)
    {
      return Math.Exp(-0.5 * Math.Pow((wavelength - 254) / 60.0, 2));
    }

    private void SendData()
    {
      double now = this.Now();
      StringBuilder packages = new StringBuilder();
      lock (this.sync)
      {
        for (int i = 0; i < 2; ++i)
        {
          Channel channel = this.channels[i];
          while (channel.Sending && channel.Next <= now)
          {
            long n = (long)Math.Round((this.Absorbance(channel, channel.Next) - channel.Zero) / 10.0) + 100000;
            n = Math.Max(0, Math.Min(999999, n));
            packages.Append((char)(0x0E + i)).Append((char)(n % 100 + 28)).Append((char)(n / 100 % 100 + 28)).Append((char)(n / 10000 + 28)).Append(End);
            channel.Next += channel.Step;
          }
        }
      }

      if (packages.Length > 0)
      {
        this.Write(packages.ToString());
      }
    }

    private void Write(string text)
    {
      lock (this.line)
      {
        this.line.Write(Encoding.ASCII.GetBytes(text));
      }
    }

    private sealed class Channel
    {
      public int Wavelength = 254;
      public int Reference;
      public double Step = 0.1;
      public double Zero;
      public bool Sending;
      public double Next;
    }
  }
}
