// Stand-in for the light-scattering detector (see Detector.cs) as a program: it opens its pseudo-terminal, prints the
// port name (with a path argument it also makes that path a link to the port, for a configuration that names a fixed
// port), then each command the driver sends (a repeated one once). A line "error <code>" sets the error code it reports ("error 0" clears
// it); it ends at the end of standard input or "quit".
using System;
using System.Diagnostics;
using System.IO;

namespace ElsdDetector
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      using (var detector = new Detector())
      {
        string last = null;
        detector.CommandReceived += command =>
        {
          // a repeated command (the driver asks for the gas pressure until it comes) is shown once
          if (command != last)
            Console.WriteLine("detector got: " + command);
          last = command;
        };
        if (args.Length > 0)
        {
          File.Delete(args[0]);
          Process.Start("ln", "-s " + detector.PortName + " " + args[0]).WaitForExit();
        }
        Console.WriteLine("light-scattering detector on " + detector.PortName + (args.Length > 0 ? " (" + args[0] + ")" : ""));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
          string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          if (words.Length == 2 && words[0] == "error")
          {
            detector.SetError(Convert.ToInt32(words[1], 0x10));
            Console.WriteLine("detector reports error 0x" + words[1]);
          }
        }
      }
      return 0;
    }
  }
}
