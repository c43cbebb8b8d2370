/*
 * Tests the inactivity monitor with short times. The first constructor argument is the idle time
 * after which Inactive fires, and the second governs InactiveClose. Time passes by pumping window
 * messages, and user input is simulated by handing a key-down message straight to the monitor's
 * message filter.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Mivotor.Torrerix.CommonControls.InactivityMonitor;
using Xunit;

namespace Platform.Tests
{
    // The programs lock the client after the policy's idle time.
    [Collection("WinForms")]
    public class InactivityMonitorTests
    {
        /// <summary>
        /// The Windows message code for a key press.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Processes window messages for the given time, so a monitor that counts time through the
        /// message loop can raise its events.
        /// </summary>
        private static void PumpFor(TimeSpan time)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < time)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        [Fact]
        public void Inactive_FiresOnceAfterTheIdleTime_AndInputStartsTheCountAgain()
        {
            using (var monitor = new InactivityMonitor(TimeSpan.FromMilliseconds(300), TimeSpan.Zero))
            {
                int locks = 0;
                monitor.Inactive += (sender, e) => locks++;
                monitor.Start();

                // Five rounds of 120 ms with a key press after each add up to 600 ms, twice the
                // 300 ms idle time. No gap is longer than 120 ms, though, so no lock fires.
                for (int i = 0; i < 5; i++)
                {
                    PumpFor(TimeSpan.FromMilliseconds(120));
                    var key = Message.Create(IntPtr.Zero, WM_KEYDOWN, IntPtr.Zero, IntPtr.Zero);
                    ((IMessageFilter)monitor).PreFilterMessage(ref key);
                }
                Assert.Equal(0, locks);

                // 900 ms without input is three idle times, yet Inactive fires only once per idle
                // period.
                PumpFor(TimeSpan.FromMilliseconds(900));
                Assert.Equal(1, locks);

                // With locking disabled, input followed by 600 ms of idleness raises no further
                // Inactive.
                monitor.LockEnabled = false;
                var input = Message.Create(IntPtr.Zero, WM_KEYDOWN, IntPtr.Zero, IntPtr.Zero);
                ((IMessageFilter)monitor).PreFilterMessage(ref input);
                PumpFor(TimeSpan.FromMilliseconds(600));
                Assert.Equal(1, locks);
            }
        }

        [Fact]
        public void InactiveClose_FiresAfterTheClosingTimeAlsoWhileLockingIsDisabled()
        {
            using (var monitor = new InactivityMonitor(TimeSpan.FromMilliseconds(100), TimeSpan.FromMilliseconds(400)))
            {
                int locks = 0, closes = 0;
                monitor.Inactive += (sender, e) => locks++;
                monitor.InactiveClose += (sender, e) => closes++;
                monitor.LockEnabled = false;
                // Locking is off, so the 100 ms idle time raises nothing; the 400 ms closing time
                // passes once within the 900 ms pump.
                monitor.Start();
                PumpFor(TimeSpan.FromMilliseconds(900));
                Assert.Equal(0, locks);
                Assert.Equal(1, closes);
            }
        }
    }
}
