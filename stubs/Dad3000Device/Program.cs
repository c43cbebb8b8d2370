// Stand-in for the DAD-3000 diode-array detector (a device on USB; the product's instrument, not among the parts).
// It listens on 127.0.0.1:<port> and speaks the text protocol that driver 073 (DAD3000_Comm_Real) sends through
// the USB stand-in: one ASCII line a command, "id", "id=value" or "id?", answered by "~id=value" lines.
// When the driver opens the device it reports its values and ends with "~Firmware=OK". A value that is set is kept
// (an empty field of a comma list keeps the field it had) and echoed; "id?" answers the kept value. "Run=3D" starts
// an acquisition: one "@3DD" frame per 1/DataRate s (time in ms since the start, 8 hex digits, payload length, 4 hex
// digits, then base64 of the sample count and 1024 big-endian diode counts: a lamp spectrum, absorbed around
// 250 nm by a peak every ten seconds); "Stop" ends it ("~Stop=OK"), "AutoZero" sends one "@3DZ" spectrum.
// Commands the detector does not know answer "!generic,2,3,...". Usage: Dad3000Device.exe <port> [<serial number>]
namespace Stubs.Dad3000Device
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    internal static class Program
    {
        private static readonly object s_Lock = new object();
        private static readonly List<KeyValuePair<string, string>> s_Values = new List<KeyValuePair<string, string>>();
        private static NetworkStream s_Stream;
        private static Thread s_Acquisition;
        private static volatile bool s_Acquiring;
        private static string s_Number = string.Empty;

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Dad3000Device.exe <port> [<serial number>]");
                return 1;
            }
            foreach (string value in new[] { "Model=\"DAD-3000\"", "Serial=" + (args.Length > 1 ? args[1] : "SN0001"),
                "FWVersion=\"01.10.0\"", "ProtocolVersion=1.0", "Calibration=187000000,730000,-1220000,0", "3DField=1900,8000,*,10,10",
                "Range3D=0,1023", "ADCMode=0", "DataRate=10", "ResponseTime=1000,100", "Wavelength=2300,2540,2700,3000,3200,3400,3500,3700",
                "Wavelength.BandWidth=10,10,10,10,10,10,10,10", "Reference=*,*,*,*,*,*,*,*", "Reference.BandWidth=10,10,10,10,10,10,10,10",
                "SlitWidth=0", "StandBy=0", "UVLamp=1", "VISLamp=1", "UVLamp.AutoOn=1", "VISLamp.AutoOn=1", "Leak=0", "Door=0" })
            {
                int equals = value.IndexOf('=');
                s_Values.Add(new KeyValuePair<string, string>(value.Substring(0, equals), value.Substring(equals + 1)));
            }
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("DAD-3000 {0} on 127.0.0.1:{1}", Get("Serial"), args[0]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Console.WriteLine("detector: opened");
                    lock (s_Lock)
                        s_Stream = client.GetStream();
                    s_Number = string.Empty;
                    foreach (KeyValuePair<string, string> value in s_Values.ToArray())
                        Answer(value.Key, value.Value);
                    Answer("Firmware", "OK");
                    try
                    {
                        var reader = new StreamReader(s_Stream, Encoding.ASCII);
                        string line;
                        while ((line = reader.ReadLine()) != null)
                            Command(line.Trim());
                    }
                    catch (IOException)
                    {
                    }
                    s_Acquiring = false;
                    lock (s_Lock)
                        s_Stream = null;
                    Console.WriteLine("detector: closed");
                }
            }
        }

        private static void Command(string line)
        {
            if (line.Length == 0)
                return;
            Console.WriteLine("detector: " + line);
            // an answer starts with the command's number ("0001~"), which the driver waits for
            s_Number = line.Substring(0, line.IndexOf('~') + 1);
            string id = line.Substring(line.IndexOf('~') + 1);
            string value = null;
            int equals = id.IndexOf('=');
            if (equals >= 0)
            {
                value = id.Substring(equals + 1);
                id = id.Substring(0, equals);
            }
            bool query = value == null && id.EndsWith("?");
            if (query)
                id = id.TrimEnd('?');
            switch (id)
            {
                case "Run":
                    Answer("Run", "3D");
                    StartAcquisition();
                    return;
                case "Stop":
                    s_Acquiring = false;
                    Answer("Stop", "OK");
                    return;
                case "AutoZero":
                    Answer("AutoZero", ".");
                    Frame("3DZ", 0);
                    Answer("AutoZero", "OK");
                    return;
                case "Service.Lock":
                    Answer(id, "OK");
                    return;
            }
            if (value != null)
            {
                Set(id, value);
                Answer(id, Get(id));
            }
            else if (query && Get(id) != null)
                Answer(id, Get(id));
            else
                Answer(id, "!generic,2,3,\"Unknown command.\"");
        }

        // a comma list keeps each field that the new value leaves empty
        private static void Set(string id, string value)
        {
            string old = Get(id);
            if (old != null)
            {
                string[] fields = value.Split(','), oldFields = old.Split(',');
                if (fields.Length == oldFields.Length)
                {
                    for (int i = 0; i < fields.Length; i++)
                        if (fields[i].Length == 0)
                            fields[i] = oldFields[i];
                    value = string.Join(",", fields);
                }
            }
            lock (s_Lock)
            {
                s_Values.RemoveAll(pair => pair.Key == id);
                s_Values.Add(new KeyValuePair<string, string>(id, value));
            }
        }

        private static string Get(string id)
        {
            lock (s_Lock)
                return s_Values.Find(pair => pair.Key == id).Value;
        }

        private static void StartAcquisition()
        {
            if (s_Acquiring)
                return;
            s_Acquiring = true;
            s_Acquisition = new Thread(() =>
            {
                DateTime start = DateTime.Now;
                for (int frame = 0; s_Acquiring; frame++)
                {
                    Frame("3DD", (int)(DateTime.Now - start).TotalMilliseconds);
                    int next = (frame + 1) * 1000 / Rate() - (int)(DateTime.Now - start).TotalMilliseconds;
                    if (next > 0)
                        Thread.Sleep(next);
                }
            }) { IsBackground = true };
            s_Acquisition.Start();
        }

        // one spectrum: the sample count of the integration, 2 bytes reserved, then 1024 diode counts
        private static void Frame(string type, int milliseconds)
        {
            byte[] payload = new byte[4 + 1024 * 4];
            int samples = (Get("ADCMode") == "1" ? 100 : 200) / Rate();
            payload[0] = (byte)(samples >> 8);
            payload[1] = (byte)samples;
            double t = (milliseconds / 1000.0) % 10.0;
            double peak = 0.4 * Math.Exp(-Math.Pow((t - 5.0) / 0.8, 2));
            for (int diode = 0; diode < 1024; diode++)
            {
                double lamp = 200000 + 700000 * Math.Exp(-Math.Pow((diode - 250) / 300.0, 2));
                double absorbance = peak * Math.Exp(-Math.Pow((diode - 90) / 40.0, 2));
                int counts = (int)(lamp * Math.Pow(10, -absorbance));
                for (int b = 0; b < 4; b++)
                    payload[4 + diode * 4 + b] = (byte)(counts >> (24 - 8 * b));
            }
            Send(string.Format(CultureInfo.InvariantCulture, "@{0}{1:x8}{2:x4}{3}", type, milliseconds, payload.Length, Convert.ToBase64String(payload)));
        }

        private static int Rate()
        {
            return Math.Max(1, int.Parse(Get("DataRate"), CultureInfo.InvariantCulture));
        }

        private static void Answer(string id, string value)
        {
            Send((s_Number.Length > 0 ? s_Number : "~") + id + "=" + value);
        }

        private static void Send(string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
            lock (s_Lock)
            {
                try
                {
                    if (s_Stream != null)
                        s_Stream.Write(bytes, 0, bytes.Length);
                }
                catch (IOException)
                {
                    s_Acquiring = false;
                }
            }
        }
    }
}
