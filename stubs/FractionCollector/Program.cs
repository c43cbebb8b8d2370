// Stand-in for the AFC3000 fraction collector (see Collector.cs) as a program: it opens its pseudo-terminal,
// prints the port name for the driver's configuration (Communication/Port), then each line the driver sends,
// until its standard input ends (or for the given number of seconds).
using System;
using System.Threading;

namespace FractionCollector
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      using (var collector = new Collector())
      {
        collector.Log += command => Console.WriteLine("collector got: " + command);
        Console.WriteLine("fraction collector on " + collector.PortName);
        if (args.Length > 0)
          Thread.Sleep(int.Parse(args[0]) * 1000);
        else
          while (Console.ReadLine() != null) { }
      }

      return 0;
    }
  }
}
