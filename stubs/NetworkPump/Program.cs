// Stand-in for the LC pump (see Pump.cs): listens on 127.0.0.1:<port> (default 2001) until Enter (or the end of
// standard input) and prints each setting it gets.
using System;
using System.Globalization;

namespace NetworkPump
{
  public static class Program
  {
    public static void Main(string[] args)
    {
      int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 2001;
      using (Pump pump = new Pump(port))
      {
        pump.CommandReceived += command => Console.WriteLine("pump: " + command);
        Console.WriteLine("LC pump stand-in on " + pump.Address + " (Enter ends it)");
        Console.ReadLine();
      }
    }
  }
}
