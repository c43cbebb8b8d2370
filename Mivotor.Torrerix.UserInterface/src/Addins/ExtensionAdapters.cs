using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Addins.Instruments;
using Brimerel.Torrerix.Sdk.Addins.Workflow;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client.Interfaces
{
    /// <summary>
    /// Runs an add-in's ready check for an instrument's queue (the SDK registers the implementation).
    /// </summary>
    public interface IReadyCheckExtensionAdapter
    {
        IEnumerable<ReadyCheckResultItem> Execute(LogonUserData user, Uri instrumentUri, IEnumerable<ISequenceQueueUiItem> items, IReadyCheckCommand readyCheckCommand);
    }
}

namespace Mivotor.Torrerix.VisualComponents.Procedures.ProcedureRun
{
    /// <summary>
    /// Runs an add-in's end step of the eWorkflow wizard on the sequence it created (the SDK registers the
    /// implementation).
    /// </summary>
    public interface IWizardRunExtensionAdapter
    {
        void BeforeSequenceCommit(IWorkflowEndCommand cmd, IWizardRunContext wizardRunContext, Mivotor.Torrerix.Data.ISequence createdSequence);
    }
}
