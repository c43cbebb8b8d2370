// Stand-in for the light-scattering detector (ELSD) on RS-232 (hardware this machine lacks), for the driver of part
// 082. It plays the detector's side of the serial protocol on a pseudo-terminal pair (the computer opens PortName):
// it streams blocks of 8 packets of 9 bytes, one packet per 50 ms sample: a packet number (counting 0..255), the
// signal (3 bytes, 0.59599 uV a count), 4 bytes whose meaning depends on the packet number modulo 8, and the byte sum
// of the 8 before. Rows 0-3: temperature of the spray chamber, drift tube, optical chamber and exhaust tube ((hi, lo)
// as tenths of a degree + 100), their set point and, in byte 7, the input byte, the error code, register A (bit 3
// full scale, 5 gain, 6 ready) and register B (bit 3 gas valve). Row 4: the auxiliary channel asked for (hi, lo,
// channel; 0 = gas pressure in hundredths of psi + 1000; 255 = firmware version) and the filter weight. Row 5: laser
// number, laser POT, calibration factor. Row 6: the autozero value and one character of the serial number per block.
// Row 7: the baseline value and the status byte (bit 0 baseline tracking, 1 operation mode, 3 laser, 4 beeper,
// 5 filter type, 7 control mode). Commands come as 83, command, value, byte sum (LorraTix.ELSD.Master.Common.Commands).
// With laser and gas on, a peak passes the cell every 20 s on a 0.5 mV baseline. An error code set by SetError is
// reported in every block until it is set to 0.
using System;
using System.Collections.Generic;
using System.Threading;
using LorraTix.ELSD.Master.Common;
using PlateCharger;

namespace ElsdDetector
{
  public sealed class Detector : IDisposable
  {
    private const byte FrameStart = 83;
    private const double CountMillivolts = 5.9599e-4;

    private readonly object sync = new object();
    private readonly PseudoTerminal line = new PseudoTerminal();
    private readonly Thread reader, streamer;
    private readonly DateTime start = DateTime.UtcNow;
    private volatile bool stopping;

    private readonly int[] setPoints = { 40, 50, 45, 60 };
    private bool laser, gas, beeper, filterType, run, largeGain, fullScale10mV;
    private int aux = 0, filterWeight, calibration = 100, laserPot = 128, errorCode;
    private double autozero;
    private byte packet;
    private long block;

    public Detector(string serialNumber = "2300123B45", string firmware = "2301")
    {
      this.SerialNumber = serialNumber;
      this.Firmware = firmware;
      this.Commands = new List<string>();
      this.reader = new Thread(this.Read) { IsBackground = true, Name = "ELSD commands" };
      this.streamer = new Thread(this.Stream) { IsBackground = true, Name = "ELSD data" };
      this.reader.Start();
      this.streamer.Start();
    }

    /// <summary>Called with each command the computer sends (to show the traffic).</summary>
    public event Action<string> CommandReceived;

    /// <summary>The port name the computer opens (/dev/pts/N).</summary>
    public string PortName
    {
      get { return this.line.PortName; }
    }

    /// <summary>Ten characters, one letter among them.</summary>
    public string SerialNumber { get; private set; }

    /// <summary>Four hexadecimal digits.</summary>
    public string Firmware { get; private set; }

    /// <summary>Every command received ("CMD_SC_SETPOINT 50"), in order.</summary>
    public List<string> Commands { get; private set; }

    public bool Laser
    {
      get { lock (this.sync) return this.laser; }
    }

    /// <summary>The error code the detector reports (0: none), e.g. 0x5A: spray chamber sensor open.</summary>
    public void SetError(int code)
    {
      lock (this.sync)
        this.errorCode = code;
    }

    public void Dispose()
    {
      this.stopping = true;
      this.reader.Join();
      // a write that waits for a computer that no longer reads ends when the line closes
      this.streamer.Join(1000);
      this.line.Dispose();
    }

    private void Read()
    {
      var received = new List<byte>();
      byte[] buffer = new byte[64];
      while (!this.stopping)
      {
        int n = this.line.Read(buffer, 100);
        for (int i = 0; i < n; i++)
          received.Add(buffer[i]);
        while (received.Count >= 4)
        {
          if (received[0] != FrameStart || (byte)(received[0] + received[1] + received[2]) != received[3])
          {
            received.RemoveAt(0);
            continue;
          }
          this.Execute((Commands)received[1], received[2]);
          received.RemoveRange(0, 4);
        }
      }
    }

    private void Execute(Commands command, byte value)
    {
      string text = command + " " + value;
      lock (this.sync)
      {
        this.Commands.Add(text);
        switch (command)
        {
          case LorraTix.ELSD.Master.Common.Commands.FirmwareRequest: this.aux = 255; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_AUX_READ: this.aux = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_SC_SETPOINT: this.setPoints[0] = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_DT_SETPOINT: this.setPoints[1] = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_OC_SETPOINT: this.setPoints[2] = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_ET_SETPOINT: this.setPoints[3] = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_CONTROL_LASER: this.laser = value != 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_CONTROL_GAS: this.gas = value != 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_CONTROL_BEEPER: this.beeper = value != 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_CONTROL_MODE: this.run = value != 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_LASER_POT: this.laserPot = value; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_AUTOZERO: this.autozero = this.Signal(DateTime.UtcNow); break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_FILTER_TYPE: this.filterType = value != 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_FILTER_WEIGHT: this.filterWeight = value; break;
          // the driver sends 0 for the large gain and the 10 mV scale; the registers show them as 1
          case LorraTix.ELSD.Master.Common.Commands.CMD_SET_GAIN: this.largeGain = value == 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_SET_FS: this.fullScale10mV = value == 0; break;
          case LorraTix.ELSD.Master.Common.Commands.CMD_CALIBRATION_FACTOR: this.calibration = value; break;
        }
      }
      Action<string> handler = this.CommandReceived;
      if (handler != null)
        handler(text);
    }

    /// <summary>Sends a block every 400 ms (a write waits while the computer's input buffer is full).</summary>
    private void Stream()
    {
      try
      {
        while (!this.stopping)
        {
          this.line.Write(this.NextBlock());
          Thread.Sleep(400);
        }
      }
      catch (Exception)
      {
        // the line was closed by Dispose
      }
    }

    private byte[] NextBlock()
    {
      var data = new byte[72];
      lock (this.sync)
      {
        DateTime now = DateTime.UtcNow;
        for (int row = 0; row < 8; row++)
        {
          var p = new byte[9];
          p[0] = this.packet++;
          Put24(p, 1, this.Signal(now.AddMilliseconds(row * 50)) / CountMillivolts);
          switch (row)
          {
            case 0: case 1: case 2: case 3:
              Put16(p, 4, (this.setPoints[row] + 10) * 10);
              p[6] = (byte)this.setPoints[row];
              p[7] = (byte)(row == 1 ? this.errorCode : row == 2 ? (this.fullScale10mV ? 8 : 0) | (this.largeGain ? 32 : 0) | 64 : row == 3 && this.gas ? 8 : 0);
              break;
            case 4:
              if (this.aux == 255)
              {
                p[4] = Convert.ToByte(this.Firmware.Substring(0, 2), 16);
                p[5] = Convert.ToByte(this.Firmware.Substring(2, 2), 16);
              }
              else if (this.aux == 0)
                Put16(p, 4, ((this.gas ? 45 : 0) + 10) * 100);
              p[6] = (byte)this.aux;
              p[7] = (byte)this.filterWeight;
              break;
            case 5:
              p[4] = 80;
              p[5] = (byte)this.laserPot;
              p[7] = (byte)this.calibration;
              break;
            case 6:
              Put24(p, 4, this.autozero / CountMillivolts);
              p[7] = (byte)this.SerialNumber[(int)(this.block % 10)];
              break;
            case 7:
              p[7] = (byte)((this.filterType ? 1 : 0) | (this.run ? 2 : 0) | (this.laser ? 8 : 0) | (this.beeper ? 16 : 0) | (this.filterType ? 32 : 0) | 128);
              break;
          }
          int sum = 0;
          for (int i = 0; i < 8; i++)
            sum += p[i];
          p[8] = (byte)sum;
          Array.Copy(p, 0, data, row * 9, 9);
        }
        this.block++;
      }
      return data;
    }

    /// <summary>The signal in mV: a peak every 20 s on a 0.5 mV baseline while laser and gas are on.</summary>
    private double Signal(DateTime time)
    {
      if (!this.laser || !this.gas)
        return 0;
      double t = (time - this.start).TotalSeconds % 20 - 10;
      return 0.5 + 80 * Math.Exp(-t * t / 0.36);
    }

    private static void Put16(byte[] p, int at, double value)
    {
      int v = Math.Max(0, (int)Math.Round(value));
      p[at] = (byte)(v >> 8);
      p[at + 1] = (byte)v;
    }

    private static void Put24(byte[] p, int at, double value)
    {
      int v = Math.Max(0, Math.Min(0xFFFFFF, (int)Math.Round(value)));
      p[at] = (byte)(v >> 16);
      p[at + 1] = (byte)(v >> 8);
      p[at + 2] = (byte)v;
    }
  }
}
