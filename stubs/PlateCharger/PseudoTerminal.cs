// Part of the stand-in plate charger (see Charger.cs): the serial line between the charger and the
// computer, a pseudo-terminal pair. The computer opens the terminal end (PortName, /dev/pts/N) as its
// serial port; the charger reads and writes the other end.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PlateCharger
{
  /// <summary>
  /// A pseudo-terminal pair in raw mode, kept open on both ends for as long as it lives, so that the
  /// port can be opened and closed by the computer any number of times.
  /// </summary>
  internal sealed class PseudoTerminal : IDisposable
  {
    private const int O_RDWR = 2;
    private const int O_NOCTTY = 0x100;
    private const int TCSANOW = 0;
    private const short POLLIN = 1;

    private int master = -1;
    private int terminal = -1;

    public PseudoTerminal()
    {
      this.master = posix_openpt(O_RDWR | O_NOCTTY);
      if (this.master < 0 || grantpt(this.master) != 0 || unlockpt(this.master) != 0)
      {
        throw Failure("posix_openpt");
      }

      byte[] name = new byte[128];
      if (ptsname_r(this.master, name, (IntPtr)name.Length) != 0)
      {
        throw Failure("ptsname_r");
      }

      this.PortName = Encoding.ASCII.GetString(name, 0, Array.IndexOf(name, (byte)0));

      // Held open by the charger too: while no one else has it open, reading the other end fails.
      this.terminal = open(this.PortName, O_RDWR | O_NOCTTY);
      byte[] termios = new byte[256];
      if (this.terminal < 0 || tcgetattr(this.terminal, termios) != 0)
      {
        throw Failure("open " + this.PortName);
      }

      cfmakeraw(termios);
      tcsetattr(this.terminal, TCSANOW, termios);
    }

    /// <summary>The name of the terminal end, the port name for the computer.</summary>
    public string PortName { get; private set; }

    /// <summary>
    /// Waits up to timeout milliseconds for bytes from the computer.
    /// </summary>
    /// <returns>The number of bytes read into buffer, 0 when none came.</returns>
    public int Read(byte[] buffer, int timeout)
    {
      Pollfd[] fds = { new Pollfd { fd = this.master, events = POLLIN } };
      if (poll(fds, 1, timeout) <= 0 || (fds[0].revents & POLLIN) == 0)
      {
        return 0;
      }

      long n = (long)read(this.master, buffer, (IntPtr)buffer.Length);
      return n > 0 ? (int)n : 0;
    }

    /// <summary>Sends bytes to the computer.</summary>
    public void Write(byte[] data)
    {
      int done = 0;
      while (done < data.Length)
      {
        byte[] rest = new byte[data.Length - done];
        Array.Copy(data, done, rest, 0, rest.Length);
        long n = (long)write(this.master, rest, (IntPtr)rest.Length);
        if (n <= 0)
        {
          throw Failure("write");
        }

        done += (int)n;
      }
    }

    public void Dispose()
    {
      if (this.terminal >= 0)
      {
        close(this.terminal);
        this.terminal = -1;
      }

      if (this.master >= 0)
      {
        close(this.master);
        this.master = -1;
      }
    }

    private static Exception Failure(string call)
    {
      return new InvalidOperationException(call + " failed: error " + Marshal.GetLastWin32Error());
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct Pollfd
    {
      public int fd;
      public short events;
      public short revents;
    }

    [DllImport("libc", SetLastError = true)]
    private static extern int posix_openpt(int flags);

    [DllImport("libc", SetLastError = true)]
    private static extern int grantpt(int fd);

    [DllImport("libc", SetLastError = true)]
    private static extern int unlockpt(int fd);

    [DllImport("libc", SetLastError = true)]
    private static extern int ptsname_r(int fd, byte[] buf, IntPtr buflen);

    [DllImport("libc", SetLastError = true)]
    private static extern int open(string path, int flags);

    [DllImport("libc", SetLastError = true)]
    private static extern int close(int fd);

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr read(int fd, byte[] buf, IntPtr count);

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr write(int fd, byte[] buf, IntPtr count);

    [DllImport("libc", SetLastError = true)]
    private static extern int poll([In, Out] Pollfd[] fds, uint nfds, int timeout);

    [DllImport("libc", SetLastError = true)]
    private static extern int tcgetattr(int fd, byte[] termios);

    [DllImport("libc", SetLastError = true)]
    private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);

    [DllImport("libc")]
    private static extern void cfmakeraw(byte[] termios);
  }
}
