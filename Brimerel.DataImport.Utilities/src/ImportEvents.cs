using System;
using System.Runtime.Serialization;
using Brimerel.DataImport.Utilities.Properties;

namespace Brimerel.DataImport.Utilities
{
    public enum ImportEventType
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// A message of an import: what happened and how bad it is.
    /// </summary>
    public class ImportEventArgs : EventArgs
    {
        public ImportEventArgs(ImportEventType eventType, string message, bool isAlreadyReportedToUser = false)
        {
            EventType = eventType;
            Message = message;
            IsAlreadyReportedToUser = isAlreadyReportedToUser;
        }

        public ImportEventType EventType { get; private set; }

        public string Message { get; private set; }

        /// <summary>True when the user saw the message already (it is not reported again).</summary>
        public bool IsAlreadyReportedToUser { get; private set; }

        public static ImportEventArgs GeneralInfo(string message)
        {
            return new ImportEventArgs(ImportEventType.Info, message);
        }

        public static ImportEventArgs GeneralError(string message)
        {
            return new ImportEventArgs(ImportEventType.Error, message);
        }

        public static ImportEventArgs ErrorOccurred(Exception exception, bool isAlreadyReportedToUser)
        {
            return new ImportEventArgs(ImportEventType.Error, exception.Message, isAlreadyReportedToUser);
        }

        /// <summary>A changed item name is reported as an error (see the task's name description).</summary>
        public static ImportEventArgs AutoRename(string givenName, string validName)
        {
            return new ImportEventArgs(ImportEventType.Error, string.Format(Resources.ImportEvent_AutoRename, givenName, validName));
        }

        public static ImportEventArgs PostImportActionsFailed(Exception exception)
        {
            return new ImportEventArgs(ImportEventType.Error, string.Format(Resources.ImportEvent_PostImportActionsFailed, exception.Message));
        }

        public static ImportEventArgs FailedToLock(Exception exception)
        {
            return new ImportEventArgs(ImportEventType.Error, string.Format(Resources.ImportEvent_FailedToLock, exception.Message));
        }
    }

    /// <summary>
    /// An item an import made, and whether it is locked once the import is done.
    /// </summary>
    public class ImportPluginResult
    {
        public ImportPluginResult(Uri uri, bool requiresLock)
        {
            Uri = uri;
            RequiresLock = requiresLock;
        }

        public Uri Uri { get; private set; }

        public bool RequiresLock { get; private set; }
    }

    /// <summary>
    /// An import task that makes an eWorkflow: the eWorkflow's type and its tags (comma-separated).
    /// </summary>
    [DataContract]
    public abstract class WorkflowImportTask : ImportTask
    {
        [DataMember] private string m_EWorkFlowType;
        [DataMember] private string m_EWorkFlowTags;

        public string EWorkFlowType
        {
            get { return m_EWorkFlowType; }
            set { m_EWorkFlowType = value; }
        }

        public string EWorkFlowTags
        {
            get { return m_EWorkFlowTags; }
            set { m_EWorkFlowTags = value; }
        }
    }
}
