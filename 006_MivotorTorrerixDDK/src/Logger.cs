using System;
using System.IO;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// Severity of a log message. The first names are the ones a user can pick as logging level;
    /// a message is written when its level is at or below the chosen one. Some levels carry two
    /// names, because the DDK and its loader spell them differently.
    /// </summary>
    public enum LogLevel
    {
        Error = 0,
        RED = Error,
        Warning = 1,
        Warn = Warning,
        Info = 2,
        Service = 3,
        StartStop = 4,
        Debug = 5,
        FinerDebug = 6,
        Value = 7,
        Verbose = 8
    }

    /// <summary>
    /// The log a driver reaches through IDDK.Logger.
    /// </summary>
    public interface ILogger
    {
        void LogMessage(LogLevel level, string source, string message);

        void LogException(string source, Exception exception);
    }

    /// <summary>
    /// The log of the DDK itself and of its loader.
    /// </summary>
    public interface IDDKLogger : ILogger
    {
        /// <param name="alwaysLog">true writes the message whatever the current logging level.</param>
        void LogDDKMessage(LogLevel level, string source, string message, bool alwaysLog = false);

        void LogDDKException(string source, Exception exception);

        /// <summary>
        /// Sets the level up to which messages are written.
        /// </summary>
        void UpdateLogLevel(LogLevel level);
    }

    /// <summary>
    /// Writes log messages as lines of text: time, level, source and message. Starts at level
    /// Error, as the DDK's logging level property does.
    /// </summary>
    public class LoggerImpl : IDDKLogger
    {
        private readonly TextWriter m_Writer;
        private LogLevel m_Level = LogLevel.Error;

        public LoggerImpl(TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            m_Writer = writer;
        }

        public void UpdateLogLevel(LogLevel level)
        {
            m_Level = level;
        }

        public void LogDDKMessage(LogLevel level, string source, string message, bool alwaysLog = false)
        {
            if (!alwaysLog && level > m_Level)
                return;
            lock (m_Writer)
            {
                m_Writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level, source, message);
                m_Writer.Flush();
            }
        }

        public void LogDDKException(string source, Exception exception)
        {
            LogDDKMessage(LogLevel.Error, source, exception == null ? string.Empty : exception.ToString());
        }

        public void LogMessage(LogLevel level, string source, string message)
        {
            LogDDKMessage(level, source, message);
        }

        public void LogException(string source, Exception exception)
        {
            LogDDKException(source, exception);
        }
    }

    /// <summary>
    /// A logger that drops every message; used where no logger is handed in.
    /// </summary>
    public class DummyLogger : IDDKLogger
    {
        public void LogDDKMessage(LogLevel level, string source, string message, bool alwaysLog = false)
        {
        }

        public void LogDDKException(string source, Exception exception)
        {
        }

        public void UpdateLogLevel(LogLevel level)
        {
        }

        public void LogMessage(LogLevel level, string source, string message)
        {
        }

        public void LogException(string source, Exception exception)
        {
        }
    }
}
