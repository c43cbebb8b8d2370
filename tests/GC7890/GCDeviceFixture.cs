using System;
using System.Net;
using System.Net.Sockets;
using Stubs.GC7890;
using Xunit;

namespace GC7890.Tests
{
    /// <summary>One GC stand-in (with a sampler) on a free loopback port for all tests that talk to a GC.</summary>
    public sealed class GCDeviceFixture : IDisposable
    {
        public GCDeviceFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new SoapServer(new GCInstrument(sampler: true), Port);
            Server.Start();
        }

        public int Port { get; private set; }
        public SoapServer Server { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    /// <summary>The communication layer (047) is one shared instance per process: its tests run one at a time.</summary>
    [CollectionDefinition("GC")]
    public class GCCollection : ICollectionFixture<GCDeviceFixture>
    {
    }
}
