using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DataVault.Tests
{
    /// <summary>
    /// Runs the data-vault manager (001) as its Main does, on a vault folder and Windows services of its own,
    /// logs on as admin and hands its main window to the test; message boxes are answered and remembered.
    /// </summary>
    public sealed class DataVaultManager : IDisposable
    {
        private static readonly Assembly s_Program = Assembly.Load("Mivotor.Torrerix.DataVaultSetup");
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "DataVault.Tests." + Guid.NewGuid().ToString("N"));
        private readonly List<string> m_Messages = new List<string>();
        private Exception m_Error;

        public DataVaultManager()
        {
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", Path.Combine(m_Folder, "vaults"));
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", Path.Combine(m_Folder, "services"));
        }

        public string Folder
        {
            get { return m_Folder; }
        }

        /// <summary>The texts of the message boxes shown so far.</summary>
        public IList<string> Messages
        {
            get { return m_Messages; }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DATA_VAULTS_FOLDER", null);
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", null);
            if (Directory.Exists(m_Folder))
            {
                Directory.Delete(m_Folder, true);
            }
        }

        /// <summary>
        /// Starts the program's Main, logs on through its logon dialog and runs <paramref name="drive"/> on the main
        /// window, then closes it.
        /// </summary>
        public void Run(Action<Form> drive)
        {
            var answer = new System.Windows.Forms.Timer { Interval = 50 };
            answer.Tick += (s, e) => AnswerMessageBoxes();
            answer.Start();
            WhenShown("LogonForm", logon =>
            {
                Find<TextBox>(logon, "textBoxUserName").Text = "admin";
                Find<TextBox>(logon, "textBoxPassword").Text = "admin";
                Find<Button>(logon, "buttonLogOn").PerformClick();
            });
            WhenShown("DataVaultSetupForm", main =>
            {
                try
                {
                    // Xvfb has no window manager to activate the window; the first activation fills the list
                    typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { EventArgs.Empty });
                    PumpFor(500);
                    drive(main);
                }
                finally
                {
                    main.Close();
                }
            });
            s_Program.GetType("Mivotor.Torrerix.DataVaultSetup.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            answer.Stop();
            answer.Dispose();
            Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.DoLogoff();
            if (m_Error != null)
            {
                throw new Exception("The drive failed: " + m_Error.Message, m_Error);
            }
        }

        /// <summary>
        /// Runs <paramref name="drive"/> on the first visible form of the type named <paramref name="formType"/> once it shows.
        /// </summary>
        public void WhenShown(string formType, Action<Form> drive)
        {
            Forms.WhenShown(formType, drive, exception => m_Error = m_Error ?? exception);
        }

        public static void PumpFor(int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>Pumps until <paramref name="condition"/> holds (at most 10 s).</summary>
        public static void PumpUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition() && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>The names in the list of data vaults with their schema column.</summary>
        public static string[] Vaults(Form main)
        {
            return Field<ListView>(main, "m_ListViewDataVaults").Items.Cast<ListViewItem>().Select(item => item.Text + " | " + item.SubItems[1].Text).ToArray();
        }

        private void AnswerMessageBoxes()
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
            {
                string text = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(t => !string.IsNullOrEmpty(t) && t != box.Text)
                    .FirstOrDefault();
                m_Messages.Add(text);
                box.DialogResult = DialogResult.OK;
                box.Close();
            }
        }
    }
}
