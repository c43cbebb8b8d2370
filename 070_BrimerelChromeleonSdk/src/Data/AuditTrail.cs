/*
 * Exposes an underlying audit trail through the SDK interface, converts its severity to the SDK
 * type and wraps its message list lazily. It adds audit-trail-specific privilege ids to the base
 * ids for copy, move, delete and rename. The delete id depends on whether the parent is an
 * injection. ResetAdapters clears the cached message list, so the next Messages read builds a
 * fresh wrapper over the adaptee's current messages.
 */
using System;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Data;
using System.Collections.Generic;
using AuditTrailMessageList = Brimerel.Torrerix.Sdk.Data.Collections.AuditTrailMessageList;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class AuditTrail : DataItem<Mivotor.Torrerix.Data.IAuditTrail>, Interfaces.Data.IAuditTrail
  {
    #region Constructor

    public AuditTrail(Mivotor.Torrerix.Data.IAuditTrail adaptee) 
    {
      Initialize(adaptee);
    }
    #endregion

    #region IAuditTrail Members

    public AuditLevel HighestSeverity
    {
      get { return Adaptee.HighestSeverity.GetSdkWrapper(); }
    }

    public string Instrument
    {
      get { return Adaptee.Instrument; }
    }

    public Interfaces.Common.Collections.IReadOnlyList<IAuditTrailMessage> Messages
    {
      get
      {
        // The wrapper is built on the first read and reused until ResetAdapters clears it.
        if (m_MessageListAdapter == null)
          m_MessageListAdapter = new AuditTrailMessageList(Adaptee.Messages);

        return m_MessageListAdapter;
      }
    }

    public DateTimeOffset StartDateTime
    {
      get { return Adaptee.StartDateTime; }
    }
    #endregion

    #region Implementation

    protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
    {
      // The list starts from the base ids, so each added id is extra to them; any other operation
      // returns the base ids unchanged.
      List<string> privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
      switch (operation)
      {
        case PrivilegedOperation.Copy:
          privilegeIds.Add("CopyInstrumentAuditTrail");
          break;
        case PrivilegedOperation.Move:
          privilegeIds.Add("MoveInstrumentAuditTrail");
          break;
        case PrivilegedOperation.Delete:
          // For example, a trail whose parent is an injection gets
          // DeleteIndividualChannelAuditTrail, and a trail under any other parent gets
          // DeleteInstrumentAuditTrail.
          privilegeIds.Add(Parent is Interfaces.Data.IInjection
                             ? "DeleteIndividualChannelAuditTrail"
                             : "DeleteInstrumentAuditTrail");
          break;
        case PrivilegedOperation.Rename:
          privilegeIds.Add("RenameInstrumentAuditTrail");
          break;
      }

      return privilegeIds;
    }

    protected override void ResetAdapters()
    {
      base.ResetAdapters();
      m_MessageListAdapter = null;
    }
    #endregion

    #region Fields

    private AuditTrailMessageList m_MessageListAdapter;

    #endregion
  }
}
