/*
 * Runs HelpManager with HHCTRL_LOG pointing the help viewer's log at a per-test temporary file,
 * then reads that log to see which command, topic and file reached the viewer. The registry key
 * holding the debug switch is recovered from HelpManager's own method body. This lets the tests
 * write and remove the same key the constructor reads. Tests in the HelpManager collection run one
 * after another, because they share the environment variable and the key.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace Parts.Tests
{
    // Part 006: context help through the help-viewer stand-in (stubs/hhctrl), which logs each call.
    [Collection("HelpManager")]
    public class HelpManagerTests : IDisposable
    {
        // the key the help manager reads its debug switch from, taken from its own code
        private static readonly string DebugKey = KeyReadBy(typeof(HelpManager).GetMethod("GetDebugMode",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic));
        /// <summary>
        /// xUnit creates the class once per test, so every test gets its own log name and never
        /// reads another test's calls.
        /// </summary>
        private readonly string m_Log = Path.Combine(Path.GetTempPath(), "hhctrl-" + Guid.NewGuid().ToString("N") + ".log");

        public HelpManagerTests()
        {
            Environment.SetEnvironmentVariable("HHCTRL_LOG", m_Log);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HHCTRL_LOG", null);
            // Removing the key after every test keeps the string value written by the constructor
            // test from failing the others; false means a missing key is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(DebugKey, false);
            File.Delete(m_Log);
        }

        /// <summary>
        /// Tries every byte offset as an instruction start: the byte must be 0x72 and the four
        /// bytes after it must be a user-string token, and the first such string starting with
        /// SOFTWARE\ is returned. The loop stops four bytes before the end, so the operand read
        /// stays inside the array. A method without such a string throws here, inside the static
        /// field's initializer, and that fails every test of the class.
        /// </summary>
        private static string KeyReadBy(System.Reflection.MethodInfo method)
        {
            byte[] il = method.GetMethodBody().GetILAsByteArray();
            for (int i = 0; i + 4 < il.Length; i++)
            {
                int token = BitConverter.ToInt32(il, i + 1);
                if (il[i] != 0x72 || (token >> 24) != 0x70) // ldstr of a user string
                    continue;
                string text = method.Module.ResolveString(token);
                if (text.StartsWith(@"SOFTWARE\"))
                    return text;
            }
            throw new InvalidOperationException("no registry key in " + method.Name);
        }

        private string Logged()
        {
            // A missing log reads as empty, which the out-of-range test relies on to show the
            // viewer was never called.
            return File.Exists(m_Log) ? File.ReadAllText(m_Log) : string.Empty;
        }

        [Fact]
        public void CallHelpSystem_OpensTheTopicWithTheDdkOffset()
        {
            var topic = HelpTopics.TopicId.HID_DDK_TELNELIXCONFIG_GENERAL;
            Assert.True(new HelpManager().CallHelpSystem(IntPtr.Zero, topic));
            Assert.Contains("command=" + (int)HtmlHelpCommand.HH_HELP_CONTEXT, Logged());
            // The viewer receives the enum value plus 0x2000000; a topic of 5, for example, would
            // be logged as 33554437.
            Assert.Contains("topic=" + (0x2000000 + (int)topic), Logged());
        }

        [Fact]
        public void CallHelpSystem_FallsBackToTheEnglishFileBesideTheHost()
        {
            var saved = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                // The German culture applies only to this call and is restored even if the call
                // throws; the log still names the English file in the folder of the host
                // executable.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                new HelpManager().CallHelpSystem(IntPtr.Zero, HelpTopics.TopicId.HID_DDK_VWD3000CONFIG_GENERAL);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = saved;
            }
            string host = Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName);
            Assert.Contains("file=" + Path.Combine(host, "InstrumentConfiguration_EN.CHM"), Logged());
        }

        [Fact]
        public void CallHelpSystem_RefusesTopicsOutOfRangeWithoutCallingTheViewer()
        {
            // Negative values and values from 0x1000000 upward are refused, the same 0 to 0xFFFFFF
            // range the TopicIds test checks.
            Assert.False(new HelpManager().CallHelpSystem(IntPtr.Zero, (HelpTopics.TopicId)(-1)));
            Assert.False(new HelpManager().CallHelpSystem(IntPtr.Zero, (HelpTopics.TopicId)0x1000000));
            Assert.Equal(string.Empty, Logged());
        }

        [Fact]
        public void DebugSwitch_ThatIsNotADword_FailsTheConstructor()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(DebugKey))
                key.SetValue("Show Help IDs", "1", RegistryValueKind.String);
            Assert.Throws<ArgumentException>(() => new HelpManager());
        }

        [Fact]
        public void TopicIds_AreDistinctAndWithinTheAcceptedRange()
        {
            // the HID_ names are the topics; the other names are the callers' aliases of them
            var values = Enum.GetNames(typeof(HelpTopics.TopicId)).Where(n => n.StartsWith("HID_"))
                .Select(n => (int)Enum.Parse(typeof(HelpTopics.TopicId), n)).ToArray();
            // A set of the values shrinks when two HID_ names share a value, so equal counts mean
            // every value is distinct.
            Assert.Equal(values.Length, new System.Collections.Generic.HashSet<int>(values).Count);
            Assert.All(values, v => Assert.InRange(v, 0, 0xFFFFFF));
        }
    }
}
