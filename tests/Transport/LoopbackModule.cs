using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Transport.Tests
{
  /// <summary>
  /// Plays a module at the far end of a link: a listener on 127.0.0.1 that reads and writes text lines.
  /// As a USB module it is named in USB_DEVICES (the stand-in of stubs/UsbDevice).
  /// </summary>
  internal sealed class LoopbackModule : IDisposable
  {
    private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
    private TcpClient m_client;
    private StreamReader m_reader;

    public LoopbackModule()
    {
      m_listener.Start();
    }

    public int Port => ((IPEndPoint) m_listener.LocalEndpoint).Port;

    public void PlugIn(string product, string address)
    {
      Environment.SetEnvironmentVariable("USB_DEVICES", product + "/" + address + "=127.0.0.1:" + Port);
    }

    private NetworkStream Stream
    {
      get
      {
        if (m_client == null)
        {
          m_client = m_listener.AcceptTcpClient();
          m_client.ReceiveTimeout = 10000;
          m_reader = new StreamReader(m_client.GetStream(), Encoding.ASCII);
        }
        return m_client.GetStream();
      }
    }

    public string ReadLine()
    {
      return Stream != null ? m_reader.ReadLine() : null;
    }

    public void Send(string text)
    {
      byte[] bytes = Encoding.ASCII.GetBytes(text);
      Stream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>Drops the connection, as a module that is switched off.</summary>
    public void Unplug()
    {
      var unused = Stream;
      m_client.Close();
    }

    public void Dispose()
    {
      m_client?.Close();
      m_listener.Stop();
    }
  }
}
