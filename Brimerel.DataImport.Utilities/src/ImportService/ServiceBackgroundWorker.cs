using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using log4net;
using Mivotor.Torrerix.Common.UserManagement.Logon;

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
        InProgress = Started,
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
    /// "-guid &lt;task&gt; -endpoint &lt;endpoint&gt; -session &lt;the logon session of the caller&gt;"), which fetches
    /// the task from this worker at <see cref="ImportServiceAddress"/> and reports back there. A task ends Completed
    /// when its process fetched it, reported no error and did not end by an exception, else CompletedWithErrors.
    /// </summary>
    public class ServiceBackgroundWorker : BackgroundWorker
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ServiceBackgroundWorker));

        private const string DataImporterExecutable = "DataImporter.exe";

        private readonly ReadOnlyCollection<ImportTask> m_Tasks;
        private readonly string m_ServiceLocation;
        private readonly Guid m_Session;

        /// <summary>
        /// Runs the tasks in helper processes of the data importer of this program's folder.
        /// </summary>
        public ServiceBackgroundWorker(ReadOnlyCollection<ImportTask> tasks)
            : this(tasks, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataImporterExecutable))
        {
        }

        public ServiceBackgroundWorker(ReadOnlyCollection<ImportTask> tasks, string serviceLocation)
        {
            m_Tasks = tasks;
            m_ServiceLocation = serviceLocation;
            LogonUserData logon = LogonData.ThreadLocalLogonUserData ?? LogonData.GlobalLogonUserData;
            m_Session = logon == null ? Guid.Empty : logon.SessionId;
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }

        /// <summary>The sequence (or other item) that the last task that succeeded imported; null before one did.</summary>
        public Uri LastSuccessfulSequence { get; private set; }

        public event EventHandler<LogEventArgs> LogEventReceived;

        public event EventHandler<TaskStateChangedEventArgs> TaskStateChanged;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            foreach (ImportTask task in m_Tasks)
            {
                OnTaskStateChanged(task.Guid, TaskState.Scheduled);
            }
            var service = new Service(this);
            Guid endpoint = Guid.Empty;
            ServiceHost host = null;
            try
            {
                // a new endpoint (and so another port) when the port of one is taken
                for (int attempt = 1; host == null; attempt++)
                {
                    endpoint = Guid.NewGuid();
                    host = new ServiceHost(service, ImportServiceAddress.GetBaseUri(endpoint));
                    host.AddServiceEndpoint(typeof(IImportService), ImportServiceAddress.CreateBinding(), endpoint.ToString());
                    try
                    {
                        host.Open();
                    }
                    catch (CommunicationException) when (attempt < 10)
                    {
                        host.Abort();
                        host = null;
                    }
                }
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
                using (Process process = Process.Start(new ProcessStartInfo(m_ServiceLocation, string.Format("-guid {0} -endpoint {1}", task.Guid, endpoint) + (m_Session == Guid.Empty ? string.Empty : " -session " + m_Session)) { UseShellExecute = false }))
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
                    // the importer ends with 3 (or another code it sets) when it ran; a negative code tells of an
                    // exception, and a helper that did not fetch its task (no logon, bad arguments) imported nothing
                    failed = process.ExitCode < 0 || !service.WasFetched(task.Guid);
                    if (failed && !service.HasErrors(task.Guid))
                    {
                        OnLogEventReceived(task.Guid, LogEventArgs.EventSeverity.Error, string.Format(Properties.Resources.ServiceBackgroundWorker_TaskNotRun, process.ExitCode));
                    }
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
            private readonly System.Collections.Generic.HashSet<Guid> m_Fetched = new System.Collections.Generic.HashSet<Guid>();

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

            public bool WasFetched(Guid guid)
            {
                lock (m_Fetched)
                {
                    return m_Fetched.Contains(guid);
                }
            }

            public ImportTask GetTask(Guid guid)
            {
                lock (m_Fetched)
                {
                    m_Fetched.Add(guid);
                }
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
                m_Worker.LastSuccessfulSequence = sequenceUri;
                m_Worker.OnLogEventReceived(Guid.Empty, LogEventArgs.EventSeverity.Info, "Imported: " + sequenceUri);
            }
        }
    }
}
