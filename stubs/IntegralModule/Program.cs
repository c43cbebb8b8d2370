// Stand-in for the Integral sample-prep module (a device on USB; the product's instrument, not among the parts).
// It listens on 127.0.0.1:<port> and answers the frames the driver (part 003, IRealComm) sends:
//   0x01, 0x5A, length (2 bytes, little-endian: command and data), command (2 bytes: sub-command in the low 12 bits,
//   system command in the high 4), data, CRC-32 (reflected 0xEDB88320, little-endian) over all bytes before it.
// Control commands (system command 1) read and write the module's values: a set code is its get code + 0x100, an
// actual position reads its commanded position; the options (0x301, 0x302) report every part installed, and the
// sample-prep module's pressure transducer is of type 1 (0x07E). Any other
// command (one with data, or one whose value the module does not keep) is done and answered without data. Download
// commands (system command 3) take a firmware image: 1 starts it, 2 adds a 1024-byte block, 3 ends it (status 1
// when an image arrived). Usage: IntegralModule.exe <port> [<serial number> [extractor|chatty]]
// Started with "chatty", the module follows each reply at once with a frame of its own (sub-command 0x7FF, 2000
// data bytes), which the driver is to pass over.
// The extraction module (the ASE 350 of driver 091) speaks the same protocol and is played by this stand-in too,
// started with "extractor": USB_DEVICES="ASE 350/<serial number>=127.0.0.1:<port>". It is idle (extraction, method
// and rinse state 1), its heaters are at their set points, a calibration (0x00C-0x019) keeps it in calibration mode
// for two seconds, and an extraction start (0x07C) walks the extraction states from CheckTrayType to Finished, three
// seconds each (the oven wait six, the running method through its states HeatOven to PressureRelief), then Idle; an
// abort (0x07B) ends it in Abort, then Idle.
namespace Stubs.IntegralModule
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    internal static class Program
    {
        private static readonly Dictionary<int, byte[]> s_Values = new Dictionary<int, byte[]>();
        private static readonly uint[] s_CrcTable = new uint[256];
        private static MemoryStream s_Image;
        private static bool s_Extractor;
        private static bool s_Chatty;
        private static volatile bool s_Abort;
        private static Thread s_Run;

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: IntegralModule.exe <port> [<serial number>]");
                return 1;
            }
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                s_CrcTable[i] = crc;
            }
            s_Values[0x000] = Encoding.ASCII.GetBytes(args.Length > 1 ? args[1] : "SN0001");
            s_Values[0x001] = new byte[] { 1, 0 };
            s_Values[0x002] = new byte[] { 2, 0 };
            s_Values[0x003] = new byte[] { 3, 0 };
            s_Values[0x301] = BitConverter.GetBytes(uint.MaxValue);
            s_Values[0x302] = BitConverter.GetBytes(uint.MaxValue);
            s_Extractor = args.Length > 2 && args[2] == "extractor";
            s_Chatty = args.Length > 2 && args[2] == "chatty";
            if (!s_Extractor)
                s_Values[0x07E] = BitConverter.GetBytes((short)1);
            if (s_Extractor)
            {
                foreach (int state in new[] { 0x009, 0x035, 0x03D, 0x052 })
                    s_Values[state] = BitConverter.GetBytes((short)(state == 0x009 ? 0 : 1));
            }

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("module listens on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        int start = stream.ReadByte();
                        if (start < 0)
                            return;
                        if (start != 0x01)
                            continue;
                        byte[] head = Read(stream, 3);
                        if (head[0] != 0x5A)
                            continue;
                        int length = head[1] | head[2] << 8;
                        byte[] rest = Read(stream, length + 4);
                        byte[] frame = new byte[4 + length];
                        frame[0] = 0x01;
                        Array.Copy(head, 0, frame, 1, 3);
                        Array.Copy(rest, 0, frame, 4, length);
                        if (BitConverter.ToUInt32(rest, length) != Crc(frame, frame.Length))
                            continue;
                        int command = frame[4] | frame[5] << 8;
                        byte[] data = new byte[length - 2];
                        Array.Copy(frame, 6, data, 0, data.Length);
                        byte[] answer;
                        lock (s_Values)
                            answer = Answer(command >> 12, command & 0xFFF, data);
                        byte[] reply = Frame(command, answer);
                        if (s_Chatty)
                        {
                            byte[] own = Frame(0x7FF, new byte[2000]);
                            Array.Resize(ref reply, reply.Length + own.Length);
                            Array.Copy(own, 0, reply, reply.Length - own.Length, own.Length);
                        }
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                    // the driver closed the link
                }
            }
        }

        private static byte[] Answer(int system, int command, byte[] data)
        {
            if (system == 3)
            {
                switch (command)
                {
                    case 1:
                        s_Image = new MemoryStream();
                        break;
                    case 2:
                        if (s_Image != null)
                            s_Image.Write(data, 0, data.Length);
                        break;
                    case 3:
                        bool received = s_Image != null && s_Image.Length > 0;
                        Console.WriteLine("firmware image received: " + (s_Image == null ? 0 : s_Image.Length) + " bytes");
                        s_Image = null;
                        return new byte[] { (byte)(received ? 1 : 0), 0 };
                }
                return new byte[0];
            }
            if (command >= 0x100 && command < 0x200)
            {
                s_Values[command - 0x100] = data;
                return new byte[0];
            }
            byte[] value;
            if (data.Length == 0 && s_Values.TryGetValue(ActualOf(command), out value))
                return value;
            if (s_Extractor && command >= 0x00C && command <= 0x019)
                Later(0x009, 2, 0, 2000);
            else if (s_Extractor && command == 0x07C && s_Run == null)
                (s_Run = new Thread(Extract) { IsBackground = true }).Start();
            else if (s_Extractor && command == 0x07B)
                s_Abort = true;
            return new byte[0];
        }

        // sets a state now and another one after some milliseconds
        private static void Later(int command, short now, short then, int milliseconds)
        {
            s_Values[command] = BitConverter.GetBytes(now);
            new Thread(() =>
            {
                Thread.Sleep(milliseconds);
                lock (s_Values)
                    s_Values[command] = BitConverter.GetBytes(then);
            }) { IsBackground = true }.Start();
        }

        // an extraction: its states in turn, with the total and step times (seconds) the module reports
        private static void Extract()
        {
            DateTime start = DateTime.Now;
            s_Abort = false;
            for (short state = 2; state <= 12 && !s_Abort; state++)
            {
                for (short step = 2; step <= (state == 8 ? 9 : 2) && !s_Abort; step++)
                {
                    DateTime begin = DateTime.Now;
                    lock (s_Values)
                    {
                        s_Values[0x035] = BitConverter.GetBytes(state);
                        s_Values[0x03D] = BitConverter.GetBytes(state == 8 ? step : (short)1);
                    }
                    while ((DateTime.Now - begin).TotalMilliseconds < (state == 5 ? 6000 : 3000) && !s_Abort)
                    {
                        Thread.Sleep(100);
                        lock (s_Values)
                        {
                            s_Values[0x037] = BitConverter.GetBytes((int)(DateTime.Now - start).TotalSeconds);
                            s_Values[0x036] = BitConverter.GetBytes((int)(DateTime.Now - begin).TotalSeconds);
                        }
                    }
                }
            }
            lock (s_Values)
            {
                s_Values[0x03D] = BitConverter.GetBytes((short)1);
                if (s_Abort)
                    Later(0x035, 0, 1, 1000);
                else
                    s_Values[0x035] = BitConverter.GetBytes((short)1);
                s_Run = null;
            }
        }

        // an actual position reads the commanded one: rotary valves 0x6C/0x6F/0x72, solenoids 0xAB..0xBD (odd);
        // the extractor's actual cell and plate heater temperatures (0x020, 0x043) read their set points
        private static int ActualOf(int command)
        {
            if (s_Extractor)
                return command == 0x020 ? 0x025 : command == 0x043 ? 0x048 : command;
            if (command == 0x6C || command == 0x6F || command == 0x72)
                return command - 1;
            if (command >= 0xAB && command <= 0xBD && command % 2 == 1)
                return command - 1;
            return command;
        }

        private static byte[] Frame(int command, byte[] data)
        {
            int length = 2 + data.Length;
            byte[] frame = new byte[4 + length + 4];
            frame[0] = 0x01;
            frame[1] = 0x5A;
            frame[2] = (byte)length;
            frame[3] = (byte)(length >> 8);
            frame[4] = (byte)command;
            frame[5] = (byte)(command >> 8);
            Array.Copy(data, 0, frame, 6, data.Length);
            Array.Copy(BitConverter.GetBytes(Crc(frame, 4 + length)), 0, frame, 4 + length, 4);
            return frame;
        }

        private static uint Crc(byte[] data, int size)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < size; i++)
                crc = (crc >> 8) ^ s_CrcTable[(crc ^ data[i]) & 0xFF];
            return ~crc;
        }

        private static byte[] Read(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count; )
            {
                int read = stream.Read(buffer, done, count - done);
                if (read <= 0)
                    throw new IOException("the link was closed");
                done += read;
            }
            return buffer;
        }
    }
}
