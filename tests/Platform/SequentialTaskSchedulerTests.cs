using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.Common.Utilities;
using Xunit;

namespace Platform.Tests
{
    // 001 queries the data vaults' schema versions on two background schedulers, each with its own item cache
    // set up on the scheduler's thread before the first task and released when the scheduler is disposed.
    public class SequentialTaskSchedulerTests
    {
        [Fact]
        public void Tasks_RunInOrderOnOneStaThread_BetweenSetupAndCleanup()
        {
            var log = new List<string>();
            var cleanedUp = new ManualResetEventSlim();
            var scheduler = new SequentialTaskScheduler("test",
                () => log.Add("setup " + Thread.CurrentThread.ManagedThreadId),
                () => { log.Add("cleanup " + Thread.CurrentThread.ManagedThreadId); cleanedUp.Set(); });
            var factory = new TaskFactory(scheduler);
            Task first = factory.StartNew(() => log.Add("task " + Thread.CurrentThread.ManagedThreadId));
            Task<ApartmentState> second = factory.StartNew(() => { log.Add("task " + Thread.CurrentThread.ManagedThreadId); return Thread.CurrentThread.GetApartmentState(); });
            Assert.Equal(ApartmentState.STA, second.Result);
            Assert.True(first.IsCompleted);

            scheduler.Dispose();
            Assert.True(cleanedUp.Wait(5000));
            string thread = " " + log[0].Split(' ')[1];
            Assert.Equal(new[] { "setup" + thread, "task" + thread, "task" + thread, "cleanup" + thread }, log);
        }
    }
}
