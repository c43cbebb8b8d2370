using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Server;
using Mivotor.Torrerix.UserManager.UserInterface;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Xunit;

namespace Dashboard.Tests
{
    // Part 077, the dashboard: the instruments and queues of the instrument controllers that discovery names
    // (stubs/Servers, from the list file that INSTRUMENT_LIST points at), read through the instrument client.
    [Collection("WinForms")]
    public class DashboardTests : IDisposable
    {
        private const string Lab = @"<InstrumentServers>
  <InstrumentServer Name='LabPC1'>
    <Instrument Name='HPLC_1' RunState='Running'>
      <Sequence Uri='chrom://localhost/Lab/Assay/Run_1' State='Running' Injections='12' />
      <Sequence Uri='chrom://localhost/Lab/Assay/Run_2' State='Pending' Injections='8' />
    </Instrument>
    <Instrument Name='GC_1' RunState='Idle' />
  </InstrumentServer>
  <InstrumentServer Name='LabPC2'>
    <Instrument Name='IC_1' RunState='Ready'>
      <Sequence Uri='chrom://localhost/Lab/Anions/Run_9' State='WaitingForStart' Injections='20' />
    </Instrument>
  </InstrumentServer>
</InstrumentServers>";

        private static readonly Assembly Dashboard = Assembly.Load("Brimerel.Torrerix.TorrerixDashboard");
        private readonly string m_List = Path.Combine(Path.GetTempPath(), "Dashboard.instruments." + Guid.NewGuid().ToString("N") + ".xml");
        private Exception m_UiError;
        private int m_WaitingFormsShown;

        public DashboardTests()
        {
            File.WriteAllText(m_List, Lab);
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", m_List);
            Application.ThreadException += OnThreadException;
        }

        public void Dispose()
        {
            Application.ThreadException -= OnThreadException;
            Environment.SetEnvironmentVariable("INSTRUMENT_LIST", null);
            File.Delete(m_List);
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            m_UiError = e.Exception;
        }

        private void PumpUntil(Func<bool> condition, int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Null(m_UiError);
            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// Runs <paramref name="drive"/> on each form of the type <paramref name="formType"/> that shows, until it
        /// returns true.
        /// </summary>
        private void WhenShown(string formType, Func<Form, bool> drive)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            Form handled = null;
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType && f.Visible && f != handled);
                if (form == null)
                {
                    return;
                }
                handled = form;
                try
                {
                    if (drive(form))
                    {
                        timer.Stop();
                        timer.Dispose();
                    }
                }
                catch (Exception exception)
                {
                    m_UiError = exception;
                    timer.Stop();
                    form.Close();
                }
            };
            timer.Start();
        }

        private void Answer(DialogResult answer)
        {
            WhenShown("MessageBoxForm", form =>
            {
                form.Controls.OfType<Button>().Single(button => button.Text.Replace("&", string.Empty) == answer.ToString()).PerformClick();
                return true;
            });
        }

        private void CountWaitingForms()
        {
            WhenShown("WaitingForm", form =>
            {
                m_WaitingFormsShown++;
                return false;
            });
        }

        private void LogOnThroughTheDialog()
        {
            WhenShown("LogonForm", form =>
            {
                form.Controls.Find("textBoxUserName", true).Single().Text = "operator";
                form.Controls.Find("textBoxPassword", true).Single().Text = "operator";
                ((Button)form.Controls.Find("buttonLogOn", true).Single()).PerformClick();
                return true;
            });
        }

        private static Type TypeOf(string name)
        {
            return Dashboard.GetTypes().Single(type => type.Name == name);
        }

        private void CloseConfirmed(Form form)
        {
            Answer(DialogResult.Yes);
            form.Close();
            Assert.False(form.Visible);
            form.Dispose();
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);
        }

        private static string Value(object item, string property)
        {
            return Convert.ToString(item.GetType().GetProperty(property).GetValue(item));
        }

        /// <summary>
        /// The rows the view shows: "controller | instrument | state | queue length" and each queued sequence as
        /// "  sequence | state | injections".
        /// </summary>
        private static string[] Rows(Control view)
        {
            return ((IEnumerable)Field(view, "dataList")).Cast<object>().SelectMany(instrument =>
                new[] { string.Join(" | ", Value(instrument, "InstrumentIPC"), Value(instrument, "InstrumentName"), Value(instrument, "InstrumentStatus"), Value(instrument, "QueueLength")) }
                .Concat(((IEnumerable)instrument.GetType().GetProperty("QueueItems").GetValue(instrument)).Cast<object>()
                    .Select(queued => "  " + string.Join(" | ", Value(queued, "SequenceName"), Value(queued, "SequenceState"), Value(queued, "NumberOfInjections")))))
                .ToArray();
        }

        private static bool Loaded(Control view)
        {
            return !((System.ComponentModel.BackgroundWorker)Field(view, "bkgQueueWorker")).IsBusy && Rows(view).Any(row => row.StartsWith("LabPC"));
        }

        private Form ShowMainForm(out Control view)
        {
            if (!LogonData.IsLoggedOn)
            {
                LogOnThroughTheDialog();
                Assert.True(UserInterface.DoLogonDialog(null, LogonOptions.Standalone));
            }
            var form = (Form)Activator.CreateInstance(TypeOf("MainForm"));
            Control shownView = (Control)Field(form, "instrumentViewUserControl1");
            form.Show();
            PumpUntil(() => Loaded(shownView), 30000);
            view = shownView;
            return form;
        }

        private static readonly string[] LabRows =
        {
            "LabPC1 | HPLC_1 | Running | 2",
            "  chrom://localhost/Lab/Assay/Run_1 | Running | 12",
            "  chrom://localhost/Lab/Assay/Run_2 | Pending | 8",
            "LabPC1 | GC_1 | Idle | 0",
            "LabPC2 | IC_1 | Ready | 1",
            "  chrom://localhost/Lab/Anions/Run_9 | Waiting for start | 20",
        };

        // After the logon the window shows the instruments and queues of the list, grouped by controller.
        [Fact]
        public void MainForm_ShowsTheInstrumentsAndQueuesOfTheList()
        {
            Control view;
            Form form = ShowMainForm(out view);
            try
            {
                Assert.Equal(LabRows, Rows(view));
            }
            finally
            {
                CloseConfirmed(form);
            }
        }

        // F5 reloads with the waiting form and shows what the list holds now; the poll reloads silently, and
        // an instrument whose controller stops answering shows as unknown.
        [Fact]
        public void Refresh_F5WithWaitingForm_AndSilentPoll_FollowTheList()
        {
            Control view;
            Form form = ShowMainForm(out view);
            try
            {
                File.WriteAllText(m_List, Lab.Replace("<Instrument Name='GC_1' RunState='Idle' />",
                    "<Instrument Name='GC_1' RunState='Running'><Sequence Uri='chrom://localhost/Lab/Solvents/Run_7' State='Paused' Injections='3' /></Instrument>"));
                CountWaitingForms();
                var message = new Message();
                Assert.False((bool)Call(form, "ProcessCmdKey", message, Keys.F4));
                Assert.True((bool)Call(form, "ProcessCmdKey", message, Keys.F5));
                PumpUntil(() => Loaded(view), 30000);
                Assert.Equal(1, m_WaitingFormsShown);
                Assert.Contains("LabPC1 | GC_1 | Running | 1", Rows(view));
                Assert.Contains("  chrom://localhost/Lab/Solvents/Run_7 | Paused | 3", Rows(view));

                File.WriteAllText(m_List, Lab.Replace("Name='LabPC2'", "Name='LabPC2' Online='false'"));
                ThreadPool.QueueUserWorkItem(state => Call(form, "PollInstrumentQueue", form, EventArgs.Empty));
                PumpUntil(() => Rows(view).Contains("LabPC2 | IC_1 | Unknown | 1"), 40000);
                Assert.Equal(LabRows.Take(4), Rows(view).Take(4));
                Assert.Equal(1, m_WaitingFormsShown);
            }
            finally
            {
                CloseConfirmed(form);
            }
        }

        [Fact]
        public void DecodeState_GivesEachQueueStateItsText_AndUnknownForOthers()
        {
            var decode = TypeOf("CoreExtensions").GetMethod("DecodeState");
            // the states the controller reports to the dashboard (the SDK's queue has more, which it names Unknown)
            string[] texts = Enum.GetValues(typeof(SequenceQueueItemState)).Cast<SequenceQueueItemState>().Where(state => state <= SequenceQueueItemState.Failed)
                .Select(state => (string)decode.Invoke(null, new object[] { state })).ToArray();

            Assert.Equal(14, texts.Distinct().Count());
            Assert.DoesNotContain("Unknown", texts);
            Assert.Equal("Pending start after download", decode.Invoke(null, new object[] { SequenceQueueItemState.PendingStartAfterDownload }));
            Assert.Equal("Unknown", decode.Invoke(null, new object[] { (SequenceQueueItemState)99 }));
        }

        // A refresh keeps the expanded groups and instruments.
        [Fact]
        public void Refresh_KeepsExpansions()
        {
            Control view;
            Form form = ShowMainForm(out view);
            try
            {
                var grid = (GridGroupingControl)Field(view, "instrumentGridGroupingControl");
                Group labPc1 = grid.Table.TopLevelGroup.Groups.Cast<Group>().Single(group => Equals(group.Category, "LabPC1"));
                labPc1.IsExpanded = true;
                Syncfusion.Grouping.Record hplc = labPc1.Records.Cast<Syncfusion.Grouping.Record>().First();
                hplc.IsExpanded = true;

                Call(view, "LoadAndSetData", false);
                PumpUntil(() => Loaded(view), 30000);

                labPc1 = grid.Table.TopLevelGroup.Groups.Cast<Group>().Single(group => Equals(group.Category, "LabPC1"));
                Group labPc2 = grid.Table.TopLevelGroup.Groups.Cast<Group>().Single(group => Equals(group.Category, "LabPC2"));
                Assert.True(labPc1.IsExpanded);
                Assert.False(labPc2.IsExpanded);
                Assert.Equal(new[] { true, false }, labPc1.Records.Cast<Syncfusion.Grouping.Record>().Select(record => record.IsExpanded));
            }
            finally
            {
                CloseConfirmed(form);
            }
        }

        // Closing asks first; "No" keeps the window and its connections, "Yes" closes it and resets the
        // instrument access.
        [Fact]
        public void Closing_AsksFirst_AndDisconnectsOnYes()
        {
            Control view;
            Form form = ShowMainForm(out view);
            var access = (InstrumentAccess)Field(view, "access");

            Answer(DialogResult.No);
            form.Close();
            Assert.True(form.Visible);
            Assert.Equal(3, access.Instruments.Count());

            CloseConfirmed(form);
            Assert.Empty(access.Instruments);
        }
    }
}
