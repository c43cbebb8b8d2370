using System.Threading;
using Mivotor.Torrerix.Data;
using Xunit;

namespace Platform.Tests
{
    // Each thread works on its own item cache (075 main window, 077 refresh worker, 001 background schedulers).
    public class ItemCacheTests
    {
        [Fact]
        public void Current_IsPerThread_AndEndsWhenTheCacheIsDisposed()
        {
            using (var cache = new ItemCache())
            {
                ItemCache.Current = cache;
                ItemCache seenByWorker = cache;
                var worker = new Thread(() =>
                {
                    seenByWorker = ItemCache.Current;
                    ItemCache.Current = new ItemCache();
                });
                worker.Start();
                worker.Join();
                Assert.Null(seenByWorker);
                Assert.Same(cache, ItemCache.Current);
            }
            Assert.Null(ItemCache.Current);
        }
    }
}
