using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Norrato.TOFDS.TracerUtils
{
    /// <summary>The message box a failing trace reports through (the application's localized one).</summary>
    public delegate DialogResult TraceMessageBox(Form frmParent, string sMsgId, params object[] @params);

    /// <summary>
    /// Trace log of the application: lines with time and thread go to &lt;data path&gt;\&lt;application&gt;.trace
    /// (buffered; WriteTrace writes them out). Before Initialize nothing is written.
    /// </summary>
    public static class Tracer
    {
        private static readonly object s_lock = new object();
        private static readonly StringBuilder s_pending = new StringBuilder();
        private static string s_file;
        private static bool s_showExceptions;
        private static TraceMessageBox s_messageBox;

        public static string TraceFile
        {
            get { return s_file; }
        }

        /// <summary>bAppend false starts a new file; bShowExceptions lets Exception(e, true, ...) show the message box.</summary>
        public static void Initialize(string sApplication, string sDataPath, bool bAppend, bool bShowExceptions, TraceMessageBox messageBox)
        {
            lock (s_lock)
            {
                s_file = Path.Combine(sDataPath ?? ".", (string.IsNullOrEmpty(sApplication) ? "TOFDS" : sApplication) + ".trace");
                s_showExceptions = bShowExceptions;
                s_messageBox = messageBox;
                s_pending.Length = 0;
                if (!bAppend && File.Exists(s_file))
                    File.Delete(s_file);
            }
        }

        public static void Info(string sText)
        {
            lock (s_lock)
            {
                if (s_file == null)
                    return;
                s_pending.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}\r\n", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, sText);
            }
        }

        public static void InfoFormat(string sFormat, params object[] args)
        {
            Info(string.Format(sFormat, args));
        }

        public static void Exception(Exception ex)
        {
            Exception(ex, true, false);
        }

        /// <summary>Traces the exception; bWrite writes the log out at once, bShow also reports it in the message box.</summary>
        public static void Exception(Exception ex, bool bWrite, bool bShow)
        {
            Info("Exception: " + ex);
            if (bWrite)
                WriteTrace();
            if (bShow && s_showExceptions && s_messageBox != null)
                s_messageBox(null, ex.Message);
        }

        public static void FunctionPrologue()
        {
            Info("Enter " + new StackFrame(1).GetMethod().Name);
        }

        public static void FunctionEpilogue()
        {
            Info("Leave " + new StackFrame(1).GetMethod().Name);
        }

        public static void WriteTrace()
        {
            lock (s_lock)
            {
                if (s_file == null || s_pending.Length == 0)
                    return;
                try
                {
                    File.AppendAllText(s_file, s_pending.ToString());
                    s_pending.Length = 0;
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
