using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Mivotor.Common;
using Mivotor.Common.Serialization;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Utilities;
using Brimerel.DataImport.Utilities;

#pragma warning disable 612,618
#pragma warning disable 1591

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Class representing an injection data item within torrerix.
  /// </summary>
  /// <seealso cref="Brimerel.Torrerix.Sdk.Data.DataItem&lt;Mivotor.Torrerix.Data.IInjection&gt;" />
  /// <seealso cref="Brimerel.Torrerix.Sdk.Interfaces.Data.IInjection" />
  internal class Injection : InjectionBase<Mivotor.Torrerix.Data.IInjection>, IInjection
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Injection"/> class.
    /// </summary>
    /// <param name="adaptee">The adaptee.</param>
    public Injection(Mivotor.Torrerix.Data.IInjection adaptee)
      : base(adaptee)
    {
    }

    /// <summary>
    /// Gets the privilege identifiers used to check if the user has the privilege for a privileged operation on this item.
    /// </summary>
    /// <param name="operation">The privileged operation.</param>
    protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
    {
      // The base ids come first, and this item's ids are added after them. The caller needs to
      // hold every id in the returned list.
      var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
      switch (operation)
      {
        case PrivilegedOperation.Copy:
          privilegeIds.Add("CopyInjection");
          break;
        case PrivilegedOperation.Delete:
          // Injections with status finished or error can only be deleted by administrators
          if (Status == InjectionStatus.Finished || Status == InjectionStatus.Error)
          {
            // For statuses other than Finished and Error, Delete adds nothing here, so only the
            // base ids apply.
            privilegeIds.Add("DeleteFinishedInjection");
          }
          break;
        case PrivilegedOperation.Lock:
          privilegeIds.Add("LockInjections");
          break;
        // Unlock asks for the same privilege as Lock, so one privilege covers both directions.
        case PrivilegedOperation.Unlock:
          privilegeIds.Add("LockInjections");
          break;
        case PrivilegedOperation.Modify:
          // Injections with status finished or error can only be modified by administrators
          if (Status == InjectionStatus.Finished || Status == InjectionStatus.Error)
          {
            privilegeIds.Add("ModifyFinishedInjection");
          }
          break;
      }

      return privilegeIds;
    }

    /// <summary>
    /// Notifies the client of an pending property change.
    /// </summary>
    /// <param name="info">Name of the changed property.</param>
    protected override void NotifyPropertyChanging(string info)
    {
      // Injections with status finished can only be set to status calibrating by administrators
      if (CheckPropertyName(info, () => this.Status) &&
          (this.Status == InjectionStatus.Finished))
      {
        // This checks the status before the change, so it guards any new value set on a finished
        // injection. It runs before the base notification, so a missing privilege throws before
        // clients hear of a pending change.
        CheckPrivilege("ModifyFinishedInjectionStatus");
      }

      base.NotifyPropertyChanging(info);
    }

    /// <summary>
    /// Notifies the client of a property change.
    /// </summary>
    /// <param name="info">Name of the changed property.</param>
    protected override void NotifyPropertyChanged(string info)
    {
      // Automatically remove the raw data when entering idle status.
      // This is only for convenience, RemoveRawData will throw an exception if setting status.idle fails
      if (CheckPropertyName(info, () => this.Status) &&
         (this.Status == InjectionStatus.Idle))
      {
        // This runs when the new status is Idle. Clients get the base change notification only
        // after the raw data removal has returned.
        RemoveRawData();
      }

      base.NotifyPropertyChanged(info);
    }

    /// <summary>
    /// Gets the field definition by short name.
    /// </summary>
    /// <param name="shortName">The short name of the field.</param>
    /// <returns>
    /// The field definition with <paramref name="shortName"/>.
    /// </returns>
    /// <exception cref="System.ArgumentException">shortName is not the name of a field definition in the CustomFieldDefinitions collection.</exception>
    public override IFieldDefinition GetFieldDefinition(string shortName)
    {
      // Field definitions are looked up on the injection collection of the owning sequence. The
      // result is null if there is no parent sequence, if the parent has no SDK sequence wrapper,
      // or if the name is unknown.
      var owningSequence = ((Mivotor.Torrerix.Data.IDataItem)Adaptee).Parent as Mivotor.Torrerix.Data.ISequence;
      if (owningSequence != null)
      {
        var owningSdkSequence = owningSequence.GetSdkWrapper() as Interfaces.Data.ISequence;
        if (owningSdkSequence != null && owningSdkSequence.Injections.CustomFieldDefinitions.Contains(shortName))
            return owningSdkSequence.Injections.CustomFieldDefinitions[shortName];
      }

      return null;
    }
  }
}
