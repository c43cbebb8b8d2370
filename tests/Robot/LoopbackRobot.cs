using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Robot.Tests
{
  /// <summary>
  /// Plays the robot's web service on 127.0.0.1 as far as the kit's availability check reaches: the
  /// HTTP request "/PalPlusWebservice?version" is answered with the service name and "version:X".
  /// </summary>
  internal sealed class LoopbackRobot : IDisposable
  {
    /// <summary>
    /// Shared by the constructor, the serving thread and Dispose; closing it is the only way the
    /// serving loop stops.
    /// </summary>
    private readonly HttpListener listener = new HttpListener();
    private readonly Version version;
    private readonly Thread thread;

    public LoopbackRobot(Version version)
    {
      this.version = version;
      Port = FreePort();
      listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
      listener.Start();
      thread = new Thread(Serve) { IsBackground = true };
      thread.Start();
    }

    public int Port { get; }

    /// <summary>
    /// Port 0 lets the OS choose a free loopback port. The probe is stopped before the port is
    /// returned, so the caller can bind it, or use it as a port where nothing listens.
    /// </summary>
    public static int FreePort()
    {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      var port = ((IPEndPoint) probe.LocalEndpoint).Port;
      probe.Stop();
      return port;
    }

    private void Serve()
    {
      try
      {
        // GetContext blocks until a request arrives. After Close it throws, and one of the two
        // empty catches below ends the thread quietly.
        while (listener.IsListening)
        {
          var context = listener.GetContext();
          var body = Encoding.ASCII.GetBytes("PalPlusWebservice\nversion:" + version + "\n");
          // Only an exact "?version" query gets 200; any other request gets 404, but the same body
          // is written either way.
          context.Response.StatusCode = context.Request.Url.Query == "?version" ? 200 : 404;
          context.Response.OutputStream.Write(body, 0, body.Length);
          context.Response.Close();
        }
      }
      catch (HttpListenerException)
      {
      }
      catch (ObjectDisposedException)
      {
      }
    }

    public void Dispose()
    {
      listener.Close();
    }
  }
}
