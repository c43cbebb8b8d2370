using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;

namespace Brimerel.Torrerix.Sdk.Addins.Instruments
{
    /// <summary>
    /// A sequence of the queue that a ready check runs over: where the instrument keeps its download
    /// (<see cref="LocalUrl"/>) and the sequence in its data vault.
    /// </summary>
    public interface IQueueItemInfo
    {
        Uri LocalUrl { get; }

        Uri SequenceUrl { get; }
    }

    /// <summary>
    /// What an add-in's ready check sees: the user, the instrument and the queued sequences in queue order.
    /// </summary>
    public interface IReadyCheckContext
    {
        IInstrument Instrument { get; }

        IEnumerable<IQueueItemInfo> QueueItems { get; }

        IUserData User { get; }
    }

    /// <summary>
    /// A ready check an add-in adds to those the instrument runs before it starts its queue; the items it
    /// returns are shown with the instrument's own.
    /// </summary>
    public interface IReadyCheckCommand
    {
        IEnumerable<IReadyCheckResultItem> Execute(IReadyCheckContext context);
    }
}

namespace Brimerel.Torrerix.Sdk.Addins.Workflow
{
    /// <summary>
    /// What the wizard that creates a sequence from an eWorkflow hands to an add-in.
    /// </summary>
    public interface IWizardRunContext
    {
    }

    /// <summary>
    /// An add-in step run at the end of the wizard, on the sequence the wizard created, before it is stored.
    /// </summary>
    public interface IWorkflowEndCommand
    {
        void BeforeCommit(IWizardRunContext context, ISequence sequence);
    }
}
