/*
 * Runs both ends of a named shared-memory FIFO in one process: one SharedFifo creates it, the
 * other opens it by name, and each side reads what the other writes. The checks cover connection
 * signalling and the ordered delivery of typed elements with text or binary payloads. They also
 * cover refusal of a record larger than the free ring, and that deleting one end is reported to
 * the other and removes the backing file. The finally block deletes both ends whichever assertion
 * fails.
 */
using System;
using System.IO;
using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
using Mivotor.Torrerix.SharedFifoNameSpace;
using SharedFifoAPI;
using Xunit;

namespace DriverKit.Tests
{
    // The shared-memory FIFO library: two SharedFifo objects on one name are the two processes of the driver kit.
    public class SharedFifoTests
    {
        [Fact]
        public void ElementsTextAndDataCrossBothWaysInOrder_AndAFullRingRefuses()
        {
            // A fresh name keeps the test from attaching to a FIFO left by another run.
            string name = "FifoTest" + Guid.NewGuid().ToString("N");
            var creator = new SharedFifo();
            var opener = new SharedFifo();
            // A ring of 256 bytes is small enough that twenty records wrap around it.
            Assert.Equal(SharedFifo_Result.Success, creator.Create(name, 256, 0));
            // Before any Open, a zero-timeout WaitForConnection reports no peer.
            Assert.False(creator.WaitForConnection(0));
            Assert.Equal(SharedFifo_Result.Success, opener.Open(name, 1000));
            Assert.True(creator.WaitForConnection(0));
            try
            {
                // many small elements wrap around the 256-byte ring; each keeps its own fields, text and data
                for (int i = 0; i < 20; i++)
                {
                    Assert.Equal(SharedFifo_Result.Success, creator.Write(new SetIntPropertyFE(i, 7, 2), "t" + i));
                    // Each record is read before the next write, so the ring holds at most one
                    // record while it wraps.
                    Assert.Equal(SharedFifo_Result.Success, opener.WaitForData(1000, IntPtr.Zero));
                    FifoElement element = null;
                    string text = null;
                    byte[] data = null;
                    Assert.Equal(SharedFifo_Result.Success, opener.Read(ref element, ref text, ref data));
                    // The reader gets the concrete subclass back, with value i, index 7 and device
                    // index 2 in their own fields.
                    var setInt = Assert.IsType<SetIntPropertyFE>(element);
                    Assert.Equal(new[] { i, 7, 2 }, new[] { setInt.Value, setInt.Index, setInt.DeviceIndex });
                    Assert.Equal("t" + i, text);
                    Assert.Null(data);
                }

                // The doubles travel as raw bytes, eight per value, read back with BitConverter at
                // offsets 0 and 8.
                Assert.Equal(SharedFifo_Result.Success, opener.Write(new FifoElement(FifoElement_Type.DevSetTimeTable, 0, 1), new[] { 1.5, -2.0 }));
                Assert.Equal(SharedFifo_Result.Success, opener.Write(new BlobFE("key", new byte[] { 1, 2, 3 })));
                Assert.Equal(2, creator.GetTotalInUse());
                FifoElement first = null, second = null;
                // Preset to "old" to show that Read sets the text to null for an element written
                // without text.
                string noText = "old";
                byte[] bytes = null;
                creator.Read(ref first, ref noText, ref bytes);
                Assert.Null(noText);
                Assert.Equal(new[] { 1.5, -2.0 }, new[] { BitConverter.ToDouble(bytes, 0), BitConverter.ToDouble(bytes, 8) });
                creator.Read(ref second, ref noText, ref bytes);
                Assert.Equal(new byte[] { 1, 2, 3 }, ((BlobFE)second).Data());
                // Reading an empty FIFO returns Timeout instead of blocking.
                Assert.Equal(SharedFifo_Result.Timeout, creator.Read(ref first, ref noText, ref bytes));

                // a record larger than the free ring is refused whole, nothing half-written
                Assert.Equal(SharedFifo_Result.BufferOverflow, creator.Write(new FifoElement(FifoElement_Type.DefineSymbols, 0, 0), new string('x', 300)));
                // After the refused 300-character write, the reader finds no data, so nothing of
                // the record was written.
                Assert.Equal(SharedFifo_Result.Timeout, opener.WaitForData(0, IntPtr.Zero));

                // deleting one side tells the other that its peer is gone, and removes the file
                creator.Delete();
                // The opener learns that its peer is gone as ConsumerBailed, not as a timeout.
                Assert.Equal(SharedFifo_Result.ConsumerBailed, opener.WaitForData(1000, IntPtr.Zero));
                Assert.False(File.Exists(creator.FilePath));
            }
            finally
            {
                // Both ends are deleted here even if an assertion failed first; creator may
                // already have been deleted above.
                opener.Delete();
                creator.Delete();
            }
        }
    }
}
