using System;
using System.Data.Common;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using SIEVE.Commons;

namespace Fiona.Commons
{
    /// <summary>What the main window tells its views and filters: the experiment, its database and which steps are done.</summary>
    public class SIEVEEventObj : EventArgs
    {
        public enum EvtType { NEW, CREATE, CLOSE, CLOSEALL, ANNOTATION, EVT_STATSUPDATED, EVT_ANNOTATED, EVT_MASCOTSEARCHSTATSUPDATED, EVT_CMPTSTATSUPDATED }

        public SIEVEEventObj(int sid, int eid) { SID = sid; EID = eid; }
        public SIEVEEventObj(EvtType type) { EventType = type; }
        public SIEVEEventObj(EvtType type, DbConnection conn, ref Experiment config)
        {
            EventType = type;
            SQLConn = conn;
            Config = config;
        }

        public EvtType EventType { get; set; }
        public Experiment Config { get; set; }
        public DbConnection SQLConn { get; set; }
        public int SID { get; set; }
        public int EID { get; set; }
        public int FrameID { get; set; }
        public object FrameNormalizer { get; set; }
        public bool IsNormEvent { get; set; }
        public bool IsAligned { get; set; }
        public bool IsFramed { get; set; }
        public bool IsSearched { get; set; }
        public bool IsExtracted { get; set; }
        public bool IsAnalyzed { get; set; }
        public bool IsBatch { get; set; }
        public bool IsSearchImport { get; set; }
    }

    /// <summary>Raises the experiment's open and close events.</summary>
    public interface IComponentSource
    {
        event EventHandler<SIEVEEventObj> OpenEvent;
        event EventHandler<SIEVEEventObj> CloseEvent;
    }

    /// <summary>Raises the filter event when the frame filters change the experiment.</summary>
    public interface IFilterSource
    {
        event EventHandler<SIEVEEventObj> FilterEvent;
    }

    /// <summary>Raises the frame event when a frame is selected (its FrameID).</summary>
    public interface IFrameSource
    {
        event EventHandler<SIEVEEventObj> FrameEvent;
    }

    /// <summary>Takes filter events and frame selections.</summary>
    public interface IFilterSink
    {
        void HandleFilterEvent(object sender, SIEVEEventObj e);
        void HandleFrameEvent(object sender, SIEVEEventObj e);
    }

    /// <summary>A view or filter that follows the experiment the window opens and closes.</summary>
    public interface IComponentSink
    {
        void HandleOpenEvent(object sender, SIEVEEventObj e);
        void HandleCloseEvent(object sender, SIEVEEventObj e);
    }

    /// <summary>The program's log (log4net): SIEVE.log in the folder Initialize names.</summary>
    public class Logger
    {
        private static readonly Logger s_instance = new Logger();
        private readonly ILog m_log = LogManager.GetLogger(typeof(Logger));

        public static Logger Instance { get { return s_instance; } }

        /// <summary>Sends the log to SIEVE.log in <paramref name="directory"/> through the named appender.</summary>
        public void Initialize(string appenderName, string directory)
        {
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Logger).Assembly);
            PatternLayout layout = new PatternLayout("%date %-5level %message%newline");
            layout.ActivateOptions();
            FileAppender appender = new FileAppender
            {
                Name = appenderName,
                File = Path.Combine(directory ?? string.Empty, "SIEVE.log"),
                AppendToFile = true,
                Layout = layout,
            };
            appender.ActivateOptions();
            hierarchy.Root.RemoveAllAppenders();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = log4net.Core.Level.All;
            hierarchy.Configured = true;
        }

        public void Info(string message) { m_log.Info(message); }
        public void Warn(string message) { m_log.Warn(message); }
        public void Warn(string message, Exception ex) { m_log.Warn(message, ex); }
        public void Error(string message) { m_log.Error(message); }
    }
}
