using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// The drivers' trace: every line goes to the trace listeners and, while file logging is on, into
    /// %ProgramData%\Mivotor\Torrerix\Logs\&lt;file name&gt;.log. Lines carry the time, the name of the
    /// writer (driver, device or symbol group) and, where given, the calling method.
    /// </summary>
    public static class Log
    {
        /// <summary>Marks a line as a point of interest.</summary>
        public const string POI = "*** ";

        private static readonly object s_Lock = new object();
        private static string s_FileName;

        /// <summary>True while lines are also written into the log file.</summary>
        public static bool LogInFile { get; private set; }

        public static void Init(string name)
        {
            WriteLine(name, "Log started");
        }

        public static void Init(string name, bool logInFile, string fileName)
        {
            s_FileName = fileName;
            InitFileLogging(name, logInFile);
        }

        public static void InitFileLogging(string name, bool logInFile)
        {
            LogInFile = logInFile && !string.IsNullOrEmpty(s_FileName);
            WriteLine(name, "Log in file " + (LogInFile ? "\"" + FilePath + "\"" : "off"));
        }

        public static string GetMethodName(MethodBase method)
        {
            return method == null ? string.Empty : method.DeclaringType?.Name + "." + method.Name;
        }

        public static void WriteLine(string name, string text)
        {
            Write(name, text);
        }

        public static void WriteLine(string name, string text, string methodName)
        {
            Write(name, text, methodName);
        }

        public static void WriteLine(string name, Exception ex)
        {
            Write(name, "Exception: " + ex);
        }

        public static void WriteLine(string name, Exception ex, string methodName)
        {
            Write(name, "Exception: " + ex, methodName);
        }

        public static void WriteLine(string name, AuditLevel auditLevel, string message, string methodName)
        {
            Write(name, "[" + auditLevel + "] " + message, methodName);
        }

        public static void WriteLine(string name, AuditLevel auditLevel, Exception ex, string methodName)
        {
            Write(name, "[" + auditLevel + "] " + ex, methodName);
        }

        public static void TaskBegin(string name, string text = null, string methodName = null, bool isPolling = false)
        {
            Write(name, "Begin" + (string.IsNullOrEmpty(text) ? string.Empty : " " + text), methodName);
        }

        public static void TaskEnd(string name, string text = null, string methodName = null)
        {
            Write(name, "End" + (string.IsNullOrEmpty(text) ? string.Empty : " " + text), methodName);
        }

        public static void TaskEnd(string name, Exception ex, string methodName = null)
        {
            Write(name, "End with exception: " + ex, methodName);
        }

        public static void TaskEnd(string name, AuditLevel auditLevel, Exception ex, string methodName)
        {
            Write(name, "End [" + auditLevel + "] " + ex, methodName);
        }

        public static void SendCommand(string name, string text, string methodName = null)
        {
            Write(name, "Send " + text, methodName);
        }

        public static void PropertyChanged(string name, string propertyName, object value, string methodName = null)
        {
            Write(name, propertyName + " = " + Convert.ToString(value, CultureInfo.InvariantCulture), methodName);
        }

        public static void PropertyChanged(string name, IIntProperty property, string methodName = null)
        {
            PropertyChanged(name, property.Name, property.Value, methodName);
        }

        public static void PropertyChanged(string name, IDoubleProperty property, string methodName = null)
        {
            PropertyChanged(name, property.Name, property.Value, methodName);
        }

        public static void PropertyChanged(string name, IStringProperty property, string methodName = null)
        {
            PropertyChanged(name, property.Name, property.Value, methodName);
        }

        public static void PropertyChangedBool(string name, IIntProperty property, string methodName = null)
        {
            PropertyChanged(name, property.Name, property.Value.HasValue ? (object)Property.GetBool(property.Value.Value) : null, methodName);
        }

        public static void PropertyChangedEnum(string name, IIntProperty property, string valueText, string methodName = null)
        {
            PropertyChangedEnum(name, property.Name, property.Value.GetValueOrDefault(), valueText, methodName);
        }

        public static void PropertyChangedEnum(string name, string propertyName, int value, string valueText, string methodName = null)
        {
            PropertyChanged(name, propertyName, value + " (" + valueText + ")", methodName);
        }

        public static void PropertyChangedBinary(string name, string propertyName, object value, string binaryDisplayText)
        {
            PropertyChanged(name, propertyName, value + " = " + binaryDisplayText);
        }

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mivotor", "Torrerix", "Logs", s_FileName + ".log");

        private static void Write(string name, string text, string methodName = null)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + name + ": " + text
                          + (string.IsNullOrEmpty(methodName) ? string.Empty : " [" + methodName + "]");
            Trace.WriteLine(line);
            if (!LogInFile)
            {
                return;
            }

            lock (s_Lock)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.AppendAllText(FilePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                    // the trace keeps the line
                }
                catch (UnauthorizedAccessException)
                {
                    // the trace keeps the line
                }
            }
        }
    }
}
