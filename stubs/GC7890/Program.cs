// Stand-in for the GC 7890 gas chromatograph (a device reached over HTTP/SOAP, port 9110): starts the SOAP server of
// SoapServer.cs on 127.0.0.1 and logs each request. Usage: GC7890Device.exe [--port N] [--sampler] [--quiet]; it runs until
// killed (or until stdin closes when started with --stdin). --sampler plays a GC with a 7693A sampler (front
// injector and tray) instead of one without.
using System;
using System.Threading;

namespace Stubs.GC7890
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 9110;
            bool quiet = false, untilStdinCloses = false, sampler = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--quiet": quiet = true; break;
                    case "--stdin": untilStdinCloses = true; break;
                    case "--sampler": sampler = true; break;
                    default:
                        Console.Error.WriteLine("usage: GC7890Device.exe [--port N] [--sampler] [--quiet] [--stdin]");
                        return 2;
                }
            }
            var server = new SoapServer(new GCInstrument(sampler), port) { Log = quiet ? null : Console.Out };
            server.Start();
            Console.WriteLine("GC 7890 stand-in listening on {0}", server.Prefix);
            if (untilStdinCloses)
            {
                while (Console.In.ReadLine() != null)
                {
                }
            }
            else
            {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
            return 0;
        }
    }
}
