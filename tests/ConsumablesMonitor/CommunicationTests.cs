/*
 * Tests for the module link, run against a module played in memory, and for the master list's
 * mutex. Communication sends a command through IDataProvider.Write and matches the packet read
 * back to the command. Context records audits and disconnects as text, so a test can assert that
 * none happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.Symbols;
using Xunit;

namespace ConsumablesMonitor.Tests
{
    // The module link of 098's Common library (Common.Communication) on a module played here: it answers each
    // command with its id and the data 1 2 3 4, or, once silent, nothing.
    public class CommunicationTests
    {
        private sealed class Context : ICommunicationContext
        {
            /// <summary>
            /// Audit and disconnect entries are stored as text so tests can assert that none
            /// occurred.
            /// </summary>
            public readonly List<string> Audits = new List<string>();

            public void AuditMessage(AuditLevel auditLevel, string message)
            {
                Audits.Add(auditLevel + ": " + message);
            }

            public void DisconnectDriver()
            {
                Audits.Add("disconnected");
            }

            public IEnumerable<ISymbolGroup> SymbolGroups
            {
                get { return Enumerable.Empty<ISymbolGroup>(); }
            }

            /// <summary>
            /// Always false for every command.
            /// </summary>
            public bool DriverProcessResponse(Command cmd)
            {
                return false;
            }
        }

        private sealed class Module : IDataProvider
        {
            /// <summary>
            /// Packets queued by Write, waiting to be drained by Read.
            /// </summary>
            private readonly Queue<byte> m_Reply = new Queue<byte>();

            public bool Silent { get; set; }

            public void Open() { }
            public void Close() { }
            public void ReOpen() { }
            public bool IsOpen() { return true; }
            public bool IsOpenUsb() { return true; }
            public uint SelectBootCfg() { return 0; }
            public void Dispose() { }

            public void Read(byte[] buffer, uint size, ref uint bytes)
            {
                // With nothing queued the read returns zero bytes, which is how a silent module
                // looks to the link.
                bytes = 0;
                while (bytes < size && m_Reply.Count > 0)
                    buffer[bytes++] = m_Reply.Dequeue();
            }

            public void Write(byte[] buffer, uint size, ref uint written)
            {
                // Every write reports all bytes as sent, even when silent, so a failure can come
                // only from the missing reply.
                written = size;
                if (!Silent)
                {
                    // Bytes 4 and 5 of the written packet are echoed as the command id, so the
                    // reply matches the command just sent.
                    foreach (byte b in CommunicationHelper.CreateDeviceToHostPacket(new byte[] { buffer[4], buffer[5], 1, 2, 3, 4 }))
                        m_Reply.Enqueue(b);
                }
            }
        }

        [Fact]
        public void Communication_OpensAgainAfterAClose()
        {
            var context = new Context();
            using (var communication = new Communication(context, new Module(), "Test"))
            {
                Assert.True(communication.Open());
                communication.Close();
                Assert.True(communication.Open());
                // An open, close and open cycle writes no audit and causes no disconnect.
                Assert.Empty(context.Audits);
            }
        }

        // every command that times out fails, also after the timeout counter has reached its maximum (3): none is
        // given the reply of an earlier command
        [Fact]
        public void Communication_CommandsThatTimeOutGetNoEarlierReply()
        {
            var module = new Module();
            // The short timeout keeps the five timed-out commands below quick.
            using (var communication = new Communication(new Context(), module, "Test") { ResponseTimeout = TimeSpan.FromMilliseconds(100) })
            {
                Assert.True(communication.Open());
                byte[] reply = null;
                // The command's callback receives the reply's data bytes.
                Assert.True(communication.Execute(new Command(1, 4, data => reply = data)));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, reply);

                module.Silent = true;
                // Five timeouts go past the counter's maximum of 3.
                for (int i = 0; i < 5; i++)
                {
                    reply = null;
                    Assert.False(communication.Execute(new Command(1, 4, data => reply = data)));
                    // The callback is not called for a command without a reply.
                    Assert.Null(reply);
                }
            }
        }

        // the master list's named mutex is released after each use: a thread reads the list while another thread
        // that read it before still runs
        [Fact]
        public void MasterList_IsReadWhileAnotherThreadThatReadItRuns()
        {
            using (var read = new ManualResetEventSlim())
            using (var end = new ManualResetEventSlim())
            {
                // The first thread reads the list, signals, then stays alive until the test ends.
                var first = new Thread(() => { MasterList.GetConfiguredSerialNumbers("VID_0000"); read.Set(); end.Wait(); });
                first.Start();
                try
                {
                    // The five-second waits turn a mutex that is still held into a failure instead
                    // of a hang.
                    Assert.True(read.Wait(5000));
                    Assert.True(Task.Run(() => MasterList.GetConfiguredSerialNumbers("VID_0000")).Wait(5000));
                }
                finally
                {
                    // Releasing and joining in finally ends the first thread even when an
                    // assertion fails.
                    end.Set();
                    first.Join();
                }
            }
        }
    }
}
