/*
 * Writes the instrumentation file into the test binaries' directory and calls the console's static
 * Apply, with the type looked up by name. It then reads the URI options Apply left in UriHelper.
 * Dispose deletes the file and resets the options to null, so later tests start without them.
 */
using System;
using System.IO;
using System.Reflection;
using Mivotor.Common.Utilities;
using Xunit;

namespace Platform.Tests
{
    // 075 start, step 1: InstrumentationConfiguration.Apply reads AdminConsole.exe.Instrumentation.xml beside the
    // program (ConfigurationHelper.ReadRootElement) and hands its URI options to UriHelper.
    public class InstrumentationConfigurationTests : IDisposable
    {
        /// <summary>
        /// The test binaries' base directory is where Apply looks for the file beside the program.
        /// </summary>
        private static readonly string s_File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdminConsole.exe.Instrumentation.xml");

        public void Dispose()
        {
            File.Delete(s_File);
            UriHelper.UriInstrumentationOptions = null;
        }

        private static void Apply(string content)
        {
            File.WriteAllText(s_File, content);
            Type configuration = typeof(Mivotor.AdminConsole.MainWindow).Assembly.GetType("Mivotor.AdminConsole.InstrumentationConfiguration");
            // An exception inside Apply would surface here as a TargetInvocationException and fail
            // the test, so the unfit files below must be handled inside Apply.
            configuration.GetMethod("Apply", BindingFlags.Static | BindingFlags.Public).Invoke(null, null);
        }

        [Fact]
        public void Apply_SetsTheUriOptionsOfTheRootElement_AndKeepsThemWhenTheFileIsUnfit()
        {
            Apply("<InstrumentationConfiguration><UriOptions Trace=\"true\" /></InstrumentationConfiguration>");
            // The attribute's value is kept as the string "true".
            Assert.Equal("true", UriHelper.UriInstrumentationOptions["Trace"]);

            // Under a different root element the file is ignored, and the options from the
            // previous call remain.
            Apply("<OtherConfiguration><UriOptions Trace=\"false\" /></OtherConfiguration>");
            Assert.Equal("true", UriHelper.UriInstrumentationOptions["Trace"]);

            // A truncated file is ignored the same way.
            Apply("<InstrumentationConfiguration><UriOptions");
            Assert.Equal("true", UriHelper.UriInstrumentationOptions["Trace"]);
        }
    }
}
