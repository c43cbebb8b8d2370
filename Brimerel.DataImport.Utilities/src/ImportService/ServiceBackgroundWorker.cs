using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using log4net;

namespace Brimerel.DataImport.Utilities.ImportService
{
    /// <summary>
    /// What the data importer's helper process asks of the process that started it: the task to run, and where
    /// its messages and progress go.
    /// </summary>
    [ServiceContract]
    public interface IImportService
    {
        [OperationContract]
        ImportTask GetTask(Guid guid);

        [OperationContract]
        void LogError(Guid guid, string message);

        [OperationContract]
        void LogWarning(Guid guid, string message);

        [OperationContract]
        void LogInfo(Guid guid, string message);

        [OperationContract]
        void UpdateProgress(Guid guid, int progress);

        [OperationContract]
        void SequenceImported(Uri sequenceUri);
    }

    public enum TaskState
    {
        Scheduled,
        Started,
        Cancelling,
        Cancelled,
        Completed,
        CompletedWithErrors
    }

    public class TaskStateChangedEventArgs : EventArgs
    {
        public TaskStateChangedEventArgs(Guid guid, TaskState state)
        {
            Guid = guid;
            State = state;
        }

        public Guid Guid { get; private set; }

        public TaskState State { get; private set; }
    }

    public class LogEventArgs : EventArgs
    {
        public enum EventSeverity
        {
            Info,
            Warning,
            Error
        }

        public LogEventArgs(Guid guid, EventSeverity severity, string message)
        {
            Guid = guid;
            Severity = severity;
            Message = message;
        }

        public Guid Guid { get; private set; }

        public EventSeverity Severity { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Runs import tasks one after the other, each in its own helper process (the data importer started with
    /// "-guid &lt;task&gt; -endpoint &lt;endpoint&gt;"), which fetches the task from this worker over a named pipe
    /// (net.pipe://localhost/&lt;endpoint&gt;) and reports back there. A task ends Completed when its process exits
    /// with 0 and reported no error, else CompletedWithErrors.
    /// </summary>
    public class ServiceBackgroundWorker : BackgroundWorker
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ServiceBackgroundWorker));

        private readonly ReadOnlyCollection<ImportTask> m_Tasks;
        private readonly string m_ServiceLocation;

        public ServiceBackgroundWorker(ReadOnlyCollection<ImportTask> tasks, string serviceLocation)
        {
            m_Tasks = tasks;
            m_ServiceLocation = serviceLocation;
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        public event EventHandler<LogEventArgs> LogEventReceived;

        public event EventHandler<TaskStateChangedEventArgs> TaskStateChanged;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            foreach (ImportTask task in m_Tasks)
            {
                OnTaskStateChanged(task.Guid, TaskState.Scheduled);
            }
            var service = new Service(this);
            Guid endpoint = Guid.NewGuid();
            ServiceHost host = null;
            try
            {
                host = new ServiceHost(service, new Uri("net.pipe://localhost/"));
                host.AddServiceEndpoint(typeof(IImportService), new NetNamedPipeBinding { MaxReceivedMessageSize = 99999999 }, endpoint.ToString());
                host.Open();
            }
            catch (Exception ex)
            {
                s_Logger.Error("Import service not opened", ex);
                host = null;
                foreach (ImportTask task in m_Tasks)
                {
                    OnLogEventReceived(task.Guid, LogEventArgs.EventSeverity.Error, ex.Message);
                    OnTaskStateChanged(task.Guid, TaskState.CompletedWithErrors);
                }
                return;
            }
            try
            {
                foreach (ImportTask task in m_Tasks)
                {
                    if (CancellationPending)
                    {
                        e.Cancel = true;
                        OnTaskStateChanged(task.Guid, TaskState.Cancelled);
                        continue;
                    }
                    Run(task, endpoint, service);
                }
            }
            finally
            {
                host.Close();
            }
        }

        private void Run(ImportTask task, Guid endpoint, Service service)
        {
            OnTaskStateChanged(task.Guid, TaskState.Started);
            bool failed;
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(m_ServiceLocation, string.Format("-guid {0} -endpoint {1}", task.Guid, endpoint)) { UseShellExecute = false }))
                {
                    while (!process.WaitForExit(200))
                    {
                        if (CancellationPending)
                        {
                            OnTaskStateChanged(task.Guid, TaskState.Cancelling);
                            process.Kill();
                            process.WaitForExit();
                            OnTaskStateChanged(task.Guid, TaskState.Cancelled);
                            return;
                        }
                    }
                    failed = process.ExitCode != 0;
                }
            }
            catch (Exception ex)
            {
                s_Logger.Error("Import process not run: " + m_ServiceLocation, ex);
                OnLogEventReceived(task.Guid, LogEventArgs.EventSeverity.Error, ex.Message);
                failed = true;
            }
            OnTaskStateChanged(task.Guid, failed || service.HasErrors(task.Guid) ? TaskState.CompletedWithErrors : TaskState.Completed);
        }

        private void OnTaskStateChanged(Guid guid, TaskState state)
        {
            EventHandler<TaskStateChangedEventArgs> handler = TaskStateChanged;
            if (handler != null)
            {
                handler(this, new TaskStateChangedEventArgs(guid, state));
            }
        }

        private void OnLogEventReceived(Guid guid, LogEventArgs.EventSeverity severity, string message)
        {
            EventHandler<LogEventArgs> handler = LogEventReceived;
            if (handler != null)
            {
                handler(this, new LogEventArgs(guid, severity, message));
            }
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private sealed class Service : IImportService
        {
            private readonly ServiceBackgroundWorker m_Worker;
            private readonly System.Collections.Generic.HashSet<Guid> m_Failed = new System.Collections.Generic.HashSet<Guid>();

            public Service(ServiceBackgroundWorker worker)
            {
                m_Worker = worker;
            }

            public bool HasErrors(Guid guid)
            {
                lock (m_Failed)
                {
                    return m_Failed.Contains(guid);
                }
            }

            public ImportTask GetTask(Guid guid)
            {
                return m_Worker.m_Tasks.FirstOrDefault(task => task.Guid == guid);
            }

            public void LogError(Guid guid, string message)
            {
                lock (m_Failed)
                {
                    m_Failed.Add(guid);
                }
                m_Worker.OnLogEventReceived(guid, LogEventArgs.EventSeverity.Error, message);
            }

            public void LogWarning(Guid guid, string message)
            {
                m_Worker.OnLogEventReceived(guid, LogEventArgs.EventSeverity.Warning, message);
            }

            public void LogInfo(Guid guid, string message)
            {
                m_Worker.OnLogEventReceived(guid, LogEventArgs.EventSeverity.Info, message);
            }

            public void UpdateProgress(Guid guid, int progress)
            {
                m_Worker.ReportProgress(progress, guid);
            }

            public void SequenceImported(Uri sequenceUri)
            {
                m_Worker.OnLogEventReceived(Guid.Empty, LogEventArgs.EventSeverity.Info, "Imported: " + sequenceUri);
            }
        }
    }
}
