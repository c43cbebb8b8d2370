/*
 * Tests the discovery notifications client end to end. The client assembly is loaded by name, and
 * its types are reached through reflection and dynamic calls. The hub runs as a separate dotnet
 * process on a loopback port. Hub starts that process, waits until it reports listening, reads the
 * line it prints for each connection, and posts broadcasts over HTTP. Each test builds its client
 * with NewClient, and a hub process is killed before the next one takes the same URL.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Brimerel.Torrerix.Discovery.Data;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace Dashboard.Tests
{
    // Part 050, the discovery change notifications: the client against the hub stand-in of
    // stubs/NotificationsHub (bin/NotificationsHub/), started on a free loopback port.
    public class NotificationsClientTests
    {
        private static readonly Assembly Client = Assembly.Load("Brimerel.Torrerix.Discovery.Notifications.Client");

        private static Type TypeOf(string name)
        {
            // Matches on the simple name only, so Single throws when no type, or more than one
            // type, in the assembly has that name.
            return Client.GetTypes().Single(type => type.Name == name);
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose an unused loopback port, and the listener is stopped at
            // once so the hub process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private sealed class Hub : IDisposable
        {
            private readonly Process m_Process;
            private readonly string m_Url;

            public Hub(string url)
            {
                m_Url = url;
                // The hub is expected in a NotificationsHub folder next to the test assembly and
                // is given --urls so that it listens on exactly this url.
                string hub = Path.Combine(Path.GetDirectoryName(typeof(NotificationsClientTests).Assembly.Location), "NotificationsHub", "NotificationsHub.dll");
                m_Process = Process.Start(new ProcessStartInfo("dotnet", "\"" + hub + "\" --urls " + url)
                    { UseShellExecute = false, RedirectStandardOutput = true });
                // Blocks on the first output line so the client never starts before the hub
                // listens; if the process exits early, ReadLine returns null and the assertion
                // fails.
                Assert.Contains("listening", m_Process.StandardOutput.ReadLine());
            }

            public string ReadLine()
            {
                return m_Process.StandardOutput.ReadLine();
            }

            public string Send(string sender, string data)
            {
                using (var web = new WebClient())
                {
                    // Posts data as the request body to /send with the sender in the query, and
                    // returns the hub's reply, which counts the clients reached.
                    return web.UploadString(m_Url + "/send?sender=" + sender, data);
                }
            }

            public void Dispose()
            {
                // Killing the process and waiting for it to exit frees the port before a new Hub
                // starts on the same URL.
                m_Process.Kill();
                m_Process.WaitForExit();
            }
        }

        private static dynamic NewClient(string url, int? retryMaxCount)
        {
            dynamic settings = Activator.CreateInstance(TypeOf("NotificationsClientSettings"));
            settings.NotificationsServerUrl = url;
            settings.ClientAuthKey = "key";
            // A null limit is passed straight through; the retry policy test shows that null lets
            // the delays go on without end.
            settings.RetryMaxCount = retryMaxCount;
            return Activator.CreateInstance(TypeOf("NotificationsClient"), settings, null);
        }

        private static DataChangeEventArgs Next(BlockingQueue changes)
        {
            DataChangeEventArgs change;
            Assert.True(changes.TryTake(out change, 30000), "no notification");
            return change;
        }

        /// <summary>
        /// A default BlockingCollection wraps a ConcurrentQueue, so changes come out in the order
        /// the DataChanged handler added them.
        /// </summary>
        private sealed class BlockingQueue : System.Collections.Concurrent.BlockingCollection<DataChangeEventArgs>
        {
        }

        // The client connects with its caller and auth headers, raises DataChanged for each
        // broadcast, and after the hub restarts reconnects by itself and receives again.
        [Fact]
        public void Client_ReceivesNotifications_AndReconnectsAfterTheHubRestarts()
        {
            string url = "http://127.0.0.1:" + FreePort();
            var changes = new BlockingQueue();
            // With no retry limit, the client keeps reconnecting while no hub runs between the two
            // using blocks.
            dynamic client = NewClient(url, null);
            ((IDataChangeEventProvider)client).DataChanged += (sender, e) => changes.Add(e);
            try
            {
                using (var hub = new Hub(url))
                {
                    ((System.Threading.Tasks.Task)client.StartMonitoring(true)).Wait(30000);
                    // Task.Wait(30000) returns false on a timeout rather than throwing, so the
                    // hub's connect line is what proves the client connected.
                    Assert.StartsWith("connected: caller ", hub.ReadLine());
                    Assert.Equal("sent to 1 client(s)\n", hub.Send("vault", "Sequence Run_1 changed"));
                    DataChangeEventArgs change = Next(changes);
                    Assert.Equal("Sequence Run_1 changed", change.DataChangeRecord);
                    Assert.Equal("vault", change.Sender);
                }
                // The first hub was killed when its block ended; this one reuses the URL, and the
                // client must reach it without another StartMonitoring call.
                using (var hub = new Hub(url))
                {
                    Assert.StartsWith("connected: caller ", hub.ReadLine());
                    hub.Send("vault", "Sequence Run_2 changed");
                    Assert.Equal("Sequence Run_2 changed", Next(changes).DataChangeRecord);
                }
            }
            finally
            {
                // Disposed in finally so the client stops reconnecting even when an assertion
                // fails.
                client.Dispose();
            }
        }

        // With a limit of 3 the first connection is tried three times, 0 s and 2 s apart, then it gives up.
        [Fact]
        public void StartMonitoring_WithoutHub_GivesUpAfterTheRetryLimit()
        {
            dynamic client = NewClient("http://127.0.0.1:" + FreePort(), 3);
            var clock = Stopwatch.StartNew();
            // Wait rethrows the task's failure wrapped in an AggregateException; the inner
            // TimeoutException is what the client reports after its last attempt.
            var error = Assert.Throws<AggregateException>(() => ((System.Threading.Tasks.Task)client.StartMonitoring(true)).Wait(30000));
            Assert.IsType<TimeoutException>(error.InnerException);
            // The lower bound fails a client that gives up without waiting between attempts, and
            // the upper bound fails one that keeps retrying.
            Assert.InRange(clock.ElapsedMilliseconds, 1500, 20000);
        }

        // Reconnect delays grow by the coefficient up to 100 s and stop after the limit.
        [Fact]
        public void RetryPolicy_GrowsLinearly_CapsAt100s_AndStopsAfterTheLimit()
        {
            Type policyType = TypeOf("NotificationsRetryPolicy");
            Func<object, long, TimeSpan?> next = (policy, previous) => ((IRetryPolicy)policy).NextRetryDelay(new RetryContext { PreviousRetryCount = previous });

            ConstructorInfo constructor = policyType.GetConstructor(new[] { typeof(int?), typeof(int) });
            object limited = constructor.Invoke(new object[] { 3, 2 });
            // With limit 3 and coefficient 2, counts 0 to 3 give 2, 4, 6 and 8 s, that is 2 × (n +
            // 1) s, and count 4 gives null, meaning no further retry.
            Assert.Equal(new double?[] { 2, 4, 6, 8, null }, Enumerable.Range(0, 5).Select(count => next(limited, count)?.TotalSeconds));

            // With a null limit and -1, count 0 still gives 2 s, and count 500, far beyond 100 s
            // on a linear rise, is capped at 100 s.
            object unlimited = constructor.Invoke(new object[] { null, -1 });
            Assert.Equal(TimeSpan.FromSeconds(2), next(unlimited, 0));
            Assert.Equal(TimeSpan.FromSeconds(100), next(unlimited, 500));
        }
    }
}
