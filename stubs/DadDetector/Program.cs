// Stand-in for the UV/DAD detector (see Detector.cs): serves until Enter (or the end of standard input) and
// prints its port and each command it gets.
using System;

namespace DadDetector
{
  public static class Program
  {
    public static void Main()
    {
      using (Detector detector = new Detector())
      {
        detector.CommandReceived += command => Console.WriteLine("detector: " + command);
        Console.WriteLine("UV/DAD detector stand-in on " + detector.PortName + " (Enter ends it)");
        Console.ReadLine();
      }
    }
  }
}
