using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using Brimerel.Torrerix.License.Core;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.UserManagement;
using Brimerel.Torrerix.Sdk.Utilities;


namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Data item base class of all implementation classes.
  /// </summary>
  /// <remarks>
  /// The implementation of this class is thread-safe.
  /// </remarks>
  internal abstract class DataItem<T> : NotificationAdapterItem<T>, IDataItem, IDataItemAdapter, ISupportCheckPrivileges, ISupportPropertyNotification
    where T : class, Mivotor.Torrerix.Data.IDataItem
  {
    /// <summary>
    /// This member overrides default dispose implementation.
    /// </summary>
    bool m_Disposed;
    /// <summary>
    /// The RedirectInfo adapter object.
    /// </summary>    
    IRedirectInfo m_RedirectInfoAdapter;
    /// <summary>
    /// The Creation log entry adapter object.
    /// </summary>    
    ITransactionLogEntry m_CreationLogAdapter;
    /// <summary>
    /// The LastUpdate log entry adapter object.
    /// </summary>    
    ITransactionLogEntry m_LastUpdateLogAdapter;
    /// <summary>
    /// AuditTrail log entries.
    /// </summary>    
    ItemAuditTrailList m_AuditTrailEntriesAdapter;
    /// <summary>
    /// Represent if the compliance license checked.
    /// </summary> 
    bool m_ComplianceChecked = false;

    #region Static common methods

    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(DataItem<T>));

    static readonly object s_SynchRoot = new object();

    /// <summary>
    /// Parent property name.
    /// </summary>
    private static readonly string s_ParentPropertyName = Utilities.DataItemImplExtensions.GetPropertyName((IDataItem di) => di.Parent);

    #endregion
    /// <summary>
    /// Constructor.
    /// </summary>
    protected DataItem()
    {
    }


    /// <summary>
    /// Flag that this item is locked for itself, so it is allowed to delete the item that is actually locked.
    /// (i.e. self locking)
    /// </summary>
    internal bool IsSelfLocked
    {
      get
      {
        // The item counts as self-locked when the topmost locking item is the item itself. MoveTo
        // then allows moving it even though IsReadOnly is true.
        return Adaptee.TopLockingItem == Adaptee;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the data item is deleted.
    /// </summary>
    protected bool DeleteInProgress { get; set; }

    /// <summary>
    /// Gets or sets the factory instance of the data item.
    /// </summary>
    internal ItemFactory Factory { get; set; }

    /// <summary>
    /// Gets the Parent Property Name.
    /// </summary>
    protected static string ParentPropertyName { get { return s_ParentPropertyName; } }

    private static HashSet<string> s_SkipModifyPrivilegeChecks = null;

    /// <summary>
    /// The set is built once, lazily, under s_SynchRoot, so concurrent first calls share one
    /// instance. NotifyPropertyChanging uses it to exempt Parent and IsDeleted from the Modify
    /// privilege check.
    /// </summary>
    private static HashSet<string> SkipModifyPrivilegeChecks
    {
      get
      {
        lock (s_SynchRoot)
        {
          if (s_SkipModifyPrivilegeChecks == null)
          {
            // setting the Parent changes one use case constellation: parent/child reassignment entity (renaming)
            string parentProp = Utilities.DataItemImplExtensions.GetPropertyName((IDataItem di) => di.Parent);
            // changing IsDeleted is explicitly checked by the framework, but not intended for SDK data items (but for SP)
            string isDeletedProp = Utilities.DataItemImplExtensions.GetPropertyName((IDataItem di) => di.IsDeleted);

            s_SkipModifyPrivilegeChecks = new HashSet<string> { parentProp, isDeletedProp };
          }
          return s_SkipModifyPrivilegeChecks;
        }
      }
    }

    #region Implementation of IDataItem

    /// <summary>
    /// Flag that this item is locked for transaction, so it is not allowed to move/copy/delete by other items.
    /// </summary>
    public bool IsInTransaction
    {
      get { return Adaptee.Transaction != null; }
    }

    /// <summary>
    /// Gets information about this item's relocation from an earlier data vault.
    /// </summary>
    public IRedirectInfo RedirectInfo
    {
      get
      {
        // The wrapper is created only when the adaptee has redirect info. While there is none the
        // property returns null and looks again on the next call.
        if (m_RedirectInfoAdapter == null)
        {
          // need to wrap in a safe call, since volume access may cause problems (SDK-415)
          Utilities.DataItemImplExtensions.PerformAction(() =>
          {
            if (Adaptee.RedirectInfo != null)
            {
              m_RedirectInfoAdapter = new RedirectInfo(Adaptee.RedirectInfo);
            }
          });
        }
        return m_RedirectInfoAdapter;
      }
    }


    /// <summary>
    /// Returns the audit trail entries associated with this data item.
    /// </summary>
    public Interfaces.Common.Collections.IReadOnlyList<IItemAuditTrailEntry> ItemAuditTrail
    {
      get
      {
        // The wrapper is cached until ResetAdapters clears it, which happens when the adaptee is
        // disposed.
        if (m_AuditTrailEntriesAdapter == null)
        {
          m_AuditTrailEntriesAdapter = new ItemAuditTrailList(Adaptee.ItemAuditTrail);
        }
        return m_AuditTrailEntriesAdapter;
      }
    }


    public IDataVault DataVault
    {
      get
      {
        // Returns null when the adaptee has no data source.
        if (Adaptee.DataSource == null)
        {
          return null;
        }

        return Adaptee.DataSource.GetSdkWrapper() as IDataVault;
      }
    }

    public virtual void MoveTo(IParentItem parent)
    {
      if (parent == null)
      {
        throw new ArgumentNullException("parent");
      }

      // A read-only item may still be moved when it is self-locked. A read-only target is always
      // rejected.
      if (IsReadOnly && !IsSelfLocked)
      {
        throw new DataException(ImplResources.ModifyReadOnlyDataItem);
      }

      if (parent.IsReadOnly)
      {
        throw new DataException(ImplResources.ModifyReadOnlyDataItem);
      }

      var privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Move);
      // Normal moves check the Move privileges on this item and then on the target. An item with
      // no parent is being undeleted, so only the Create privileges are checked, and only on the
      // target.
      if (Parent != null) //if Parent == null then undeleting
      {
        foreach (var privilegeId in privilegeIds)
        {
          CheckPrivilege(privilegeId);
        }
      }
      else
      {
        privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Create);
      }

      foreach (var privilegeId in privilegeIds)
      {
        parent.CheckPrivilege(privilegeId);
      }

      // The move itself happens by adding this item to the target's children with
      // AddOperation.Move.
      Utilities.DataItemImplExtensions.PerformAction(() => parent.Children.Add(this, AddOperation.Move));
    }

    public virtual void Reload()
    {
      Utilities.DataItemImplExtensions.PerformAction(() =>
      {
        if (Adaptee != null)
        {
          var itemKey = new ItemKey(Adaptee.Id, Adaptee.VersionTransactionNumber);
          Adaptee.Reload();
          // This drops the cached wrapper entry, using the id and version transaction number as
          // read before the reload.
          Factory.ItemCache.RemoveCachedItem(itemKey);
        }
      });

    }

    /// <summary>
    /// Returns the creation log entry associated with this data item.
    /// </summary>
    public ITransactionLogEntry Creation
    {
      get
      {
        // The entry is wrapped lazily and stays null while the adaptee has none. ResetAdapters
        // clears it.
        if (m_CreationLogAdapter == null)
        {
          Utilities.DataItemImplExtensions.PerformAction(() =>
          {
            if (Adaptee.CreationLogEntry != null)
            {
              m_CreationLogAdapter = new TransactionLogEntry(Adaptee.CreationLogEntry);
            }
          });
        }
        return m_CreationLogAdapter;
      }
    }

    /// <summary>
    /// Returns the latest update log entry associated with this data item.
    /// </summary>
    public ITransactionLogEntry LastUpdate
    {
      get
      {
        // The entry is wrapped lazily and stays null while the adaptee has none. ResetAdapters
        // clears it.
        if (m_LastUpdateLogAdapter == null)
        {
          Utilities.DataItemImplExtensions.PerformAction(() =>
          {
            if (Adaptee.LastUpdateLogEntry != null)
            {
              m_LastUpdateLogAdapter = new TransactionLogEntry(Adaptee.LastUpdateLogEntry);
            }
          });
        }
        return m_LastUpdateLogAdapter;
      }
    }

    /// <summary>
    /// This method throws an exception, when the item is locked for deletion.
    /// </summary>
    /// <remarks>
    /// This base implementation only checks if the item is generally read-only
    /// and throws a data exception in that case.
    /// </remarks>
    protected virtual void CheckLockedForDelete()
    {
      // The base check rejects any read-only item. Unlike MoveTo, it makes no exception for a
      // self-locked item.
      if (IsReadOnly)
      {
        throw new DataException(ImplResources.ModifyReadOnlyDataItem);
      }
    }

    /// <summary>
    /// Deletes the item.
    /// </summary>
    /// <exception cref="DataException">Thrown if this object or the parent object is locked (already deleted, maybe).</exception>
    /// <exception cref="DataException">Thrown if an operation failed due to a data source vault indicating a connection problem.</exception>
    public virtual void Delete()
    {
      try
      {
        CheckLockedForDelete();
        // The flag is set before the privilege checks. The finally block always clears it, even
        // when a check or the delete throws.
        DeleteInProgress = true;
        var privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Delete);
        foreach (var privilegeId in privilegeIds)
        {
          CheckPrivilege(privilegeId);
        }

        //INotifyPropertyChanged implementation
        var parentPropName = Utilities.DataItemImplExtensions.GetPropertyName(() => Parent);
        var isDeletedPropName = Utilities.DataItemImplExtensions.GetPropertyName(() => IsDeleted);

        // changing IsDeleted can only be done internally, hence we do not check for privileges

        NotifyPropertyChanging(isDeletedPropName);
        NotifyPropertyChanging(parentPropName);
        FireDescendantsPropertyChanging(parentPropName);
        Utilities.DataItemImplExtensions.PerformAction(() => Adaptee.Delete());
        FireDescendantsPropertyChanged(parentPropName);
        NotifyPropertyChanged(isDeletedPropName);
        NotifyPropertyChanged(parentPropName);
      }
      finally
      {
        DeleteInProgress = false;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the data item is deleted.
    /// </summary>
    public bool IsDeleted
    {
      get { return Adaptee.Deleted; }
    }

    /// <summary>
    /// Copies the item to another item entity.
    /// </summary>
    /// <param name="parent">Parent item's data item adapter.</param>
    /// <param name="copyOptions">Specify copy options.</param>
    /// <returns>Returns new copied item's data item adapter.</returns>
    /// <exception cref="DataException">Thrown if this object or the parent object is locked (already deleted, maybe).</exception>
    /// <exception cref="DataException">Thrown if it is attempted to copy all versions of a temporary item.</exception>
    public virtual IDataItem CopyTo(IParentItem parent, CopyOptions copyOptions)
    {
      return CopyTo(parent, Name, copyOptions);
    }

    /// <summary>
    /// Copies the item to another item entity.
    /// </summary>
    /// <param name="parent">Parent item's data item adapter.</param>
    /// <param name="name">Specify name for new copied item.</param>
    /// <param name="copyOptions">Specify copy options.</param>  
    /// <returns>Returns new copied item's data item adapter.</returns>
    /// <exception cref="DataException">Thrown if this object or the parent object is locked (already deleted, maybe).</exception>
    /// <exception cref="DataException">Thrown if it is attempted to copy all versions of a temporary item.</exception>
    public virtual IDataItem CopyTo(IParentItem parent, string name, CopyOptions copyOptions)
    {
      if (parent == null)
      {
        throw new ArgumentNullException("parent");
      }
      if (parent.IsReadOnly)
      {
        throw new DataException(ImplResources.ModifyReadOnlyDataItem);
      }

      //if copy all versions of temporary report template, throw exception (SDK-447)
      //If all versions are to be copied, it must exist in the database (not temporary).
      if ((IsTemporary()) && (copyOptions == CopyOptions.AllVersions))
      {
        throw new DataException(ImplResources.CopyAllVersionsTemporaryItem);
      }

      var privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Copy);
      // An item with no parent is a deleted item. Copying it checks only the Create privileges on
      // the target; otherwise the Copy privileges are checked on this item and then on the target.
      if (Parent != null)
      {
        foreach (var privilegeId in privilegeIds)
        {
          CheckPrivilege(privilegeId);
        }
      }
      else //if Parent == null then copying a deleted item
      {
        privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Create);
      }

      foreach (var privilegeId in privilegeIds)
      {
        parent.CheckPrivilege(privilegeId);
      }

      IDataItem copiedItem = null;
      Utilities.DataItemImplExtensions.PerformAction(() =>
      {
        parent.Children.Add(this, name, copyOptions.Transform());
        // The copy is located afterwards by case-insensitive name and exact runtime type. If the
        // target already held a matching child, the last match is taken. The result is null when
        // nothing matches.
        copiedItem = parent.Children.LastOrDefault(ci => string.Equals(ci.Name, name, StringComparison.OrdinalIgnoreCase) && ci.GetType() == this.GetType());
      });

      return copiedItem;
    }

    /// <summary>
    /// Parent
    /// </summary>
    public virtual IParentItem Parent
    {
      get
      {
        if (Adaptee.Parent != null)
        {
          return Adaptee.Parent.GetSdkWrapper() as IParentItem;
        }

        return null;
      }
    }

    /// <summary>
    /// Gets/Sets the name of a Torrerix object.
    /// </summary>
    public string Name
    {
      get
      {
        return Adaptee.Name;
      }
      set
      {
        Utilities.DataItemImplExtensions.PerformAction(() =>
        {
          // SetPropertyValue goes through NotifyPropertyChanging, so renaming requires the Rename
          // privileges.
          SetPropertyValue(
              value,
              () => Name,
              newValue => Adaptee.Name = newValue);
        });
      }
    }


    /// <summary>
    /// Gets the url of the Torrerix data item.
    /// </summary>
    public Uri Url
    {
      get { return Adaptee.Url; }
    }

    /// <summary>
    /// Gets the id of the Torrerix object.
    /// </summary>
    public Guid Id
    {
      get { return Adaptee.Id; }
    }

    /// <summary>
    /// Checks wether the data item or one of its parents are read-only.
    /// </summary>
    public bool IsReadOnly
    {
      get { return Adaptee.Locked; }
    }

    /// <summary>
    /// Propagates notification that this data item will be disposed.
    /// </summary>
    /// <remarks>
    /// This event is fired before the actual dispose operation is initiated, thus giving event listeners
    /// a chance to do some cleanup operations prior to the disposal of the items.
    /// </remarks>
    public event EventHandler<DisposeEventArgs> DataDisposing;

    /// <summary>
    /// Propagates notification that this data item will be disposed.
    /// </summary>
    /// <remarks>
    /// This event is fired after the actual dispose operation is done. This means, the event arguments
    /// only carry the passive part of a data item.
    /// </remarks>
    public event EventHandler<DisposeEventArgs> DataDisposed;

    /// <summary>
    /// Check if item has the specified privilege.
    /// </summary>
    /// <param name="privilegeId">The identifier of the item with privilege.</param>
    /// <returns>True: has, False: has not.</returns>
    public bool HasPrivilege(string privilegeId)
    {
      return Mivotor.Torrerix.Data.AccessCheck.HasPrivilege(Adaptee, privilegeId);
    }

    /// <summary>
    /// Check if item has the specified privilege.
    /// IT is not allowed to specify a privilege which is managed by another application (i.e. nugen)
    /// 
    /// The Torrerix system privileges can be checked with this method as well.
    /// 
    /// </summary>
    /// <param name="privilegeId">The identifier of the item with privilege. 
    /// The system privilege ids can be found on <see cref="Mivotor.Torrerix.Security.Privileges"/>.
    /// </param>
    /// <exception cref="PrivilegeException">Thrown if the user does not have the specified privilege (or if the item is not available at all).</exception>
    public void CheckPrivilege(string privilegeId)
    {
      if (!HasPrivilege(privilegeId))
      {
        throw UserManagementHelper.CreateException(privilegeId);
      }
    }

    /// <summary>
    /// Checks if the user has access to the item.
    /// If the user has no access an Exception will be thrown.
    /// </summary>
    /// <exception cref="NotInAnyAccessGroupException">Thrown if the user has no access to the item.</exception>
    public void CheckAccess()
    {
      if (!HasAccess())
      {
        throw new NotInAnyAccessGroupException();
      }
    }

    /// <summary>
    /// Using this methode it can be checked if the user has access to the item.
    /// </summary>
    /// <returns>True: if user has access; otherwise false</returns>
    public bool HasAccess()
    {
      return Mivotor.Torrerix.Data.AccessCheck.HasAccess(Adaptee);
    }

    #endregion


    #region Other helper methods
    /// <summary>
    /// A temporary item is an item that is disconnected from its data source.
    /// </summary>
    /// <returns>True when the item is temporary, False otherwise.</returns>
    protected bool IsTemporary()
    {
      Mivotor.Torrerix.Data.DataItem castAdaptee = Adaptee as Mivotor.Torrerix.Data.DataItem;
      if (castAdaptee == null)
      {
        throw new SdkException(ImplResources.InternalError);
      }

      // The item is temporary only when both its old and its current data source are null.
      return ((castAdaptee.OldDataSource == null) && (castAdaptee.DataSourceInternal == null));
    }

    /// <summary>
    /// Fires PropertyChanging event for descendant child items
    /// </summary>
    /// <param name="propertyName">Changing property name</param>
    protected void FireDescendantsPropertyChanging(string propertyName)
    {
      var parentItem = this as IParentItem;
      //if this item is a parent item
      if (parentItem != null)
      {
        foreach (var child in parentItem.Children)
        {
          // Only children of this exact DataItem<T> are notified and searched. A child wrapping a
          // different adaptee type is skipped together with all of its descendants.
          var dataItem = child as DataItem<T>;
          if (dataItem != null)
          {
            dataItem.NotifyPropertyChanging(propertyName);
            dataItem.FireDescendantsPropertyChanging(propertyName);
          }
        }
      }
    }

    /// <summary>
    /// Fires PropertyChanged event for descendant child items
    /// </summary>
    /// <param name="propertyName">Passed property name.</param>
    protected void FireDescendantsPropertyChanged(string propertyName)
    {
      var parentItem = this as IParentItem;
      //if this item is a parent item
      if (parentItem != null)
      {
        foreach (var child in parentItem.Children)
        {
          // Only children of this exact DataItem<T> are notified and searched. A child wrapping a
          // different adaptee type is skipped together with all of its descendants.
          var dataItem = child as DataItem<T>;
          if (dataItem != null)
          {
            dataItem.NotifyPropertyChanged(propertyName);
            dataItem.FireDescendantsPropertyChanged(propertyName);
          }
        }
      }
    }

    /// <summary>
    /// Resets some internal adapter objects that shall be recreated
    /// before they can be used again.
    /// </summary>
    protected virtual void ResetAdapters()
    {
      // Clearing the flag makes the compliance licence check run again the next time Adaptee is
      // read after the data is loaded.
      m_ComplianceChecked = false;
      m_CreationLogAdapter = null;
      m_LastUpdateLogAdapter = null;
      m_AuditTrailEntriesAdapter = null;
    }

    /// <summary>
    /// Initializes the adapter.
    /// </summary>
    /// <param name="adaptee">Torrerix adaptee object.</param>
    internal void Initialize(T adaptee)
    {
      // Adaptee has to be assigned first, because the cache key is read from it.
      Adaptee = adaptee;
      var factory = CmSdk.GetItemFactory() as ItemFactory;
      if (factory == null)
      {
        throw new SdkException(ImplResources.InternalError);
      }
      Factory = factory;

      //Add item to cache.           
      var itemKey = new ItemKey(Adaptee.Id, Adaptee.VersionTransactionNumber);

      // A second wrapper for the same id and version is rejected. In that case the exception is
      // thrown before the adaptee events are subscribed.
      if (!Factory.ItemCache.ContainsCachedItem(itemKey))
      {
        Factory.ItemCache.AddItemToCache(itemKey, this);
      }
      else
      {
        throw new SdkException(string.Format("Item with key {0} is already contained in the item cache.", itemKey));
      }


      Adaptee.DataDisposing += OnAdapteeDataDisposing;
      Adaptee.DataDisposed += OnAdapteeDataDisposed;
      Adaptee.Committing += OnAdapteeCommitting;
    }

    /// <summary>
    /// Raises the data disposing event.
    /// </summary>
    protected virtual void OnDataDisposing(DisposeEventArgs args)
    {
      // The handler is copied to a local first, so an unsubscribe on another thread cannot null it
      // between the check and the call.
      var localEvent = DataDisposing;
      if (localEvent != null)
      {
        localEvent(this, args);
      }
    }

    /// <summary>
    /// Raises the data disposed event.
    /// </summary>
    protected virtual void OnDataDisposed(DisposeEventArgs args)
    {
      // The cached wrappers are cleared before listeners run, so a DataDisposed handler never sees
      // stale entries.
      ResetAdapters();
      var localEvent = DataDisposed;
      if (localEvent != null)
      {
        localEvent(this, args);
      }
    }

    #endregion

    /// <summary>
    /// Gets the underlying adaptee object.
    /// </summary>
    public override T Adaptee
    {
      get
      {
        var dataItem = base.Adaptee as Mivotor.Torrerix.Data.DataItem;
        // The licence check runs once per load, only after the data is loaded and only for
        // versioned items. The flag is set before the check, so a check that throws is not
        // repeated on later reads. Every member that reads Adaptee can therefore throw the licence
        // failure.
        if (dataItem != null && dataItem.DataLoaded && !m_ComplianceChecked)
        {
          m_ComplianceChecked = true;

          if (dataItem.IsVersioned())
          {
            s_Logger.Info("Check compliance license");
            Utilities.DataItemImplExtensions.CheckComplianceLicense(SdkHelper.CurrentLicenseInfo);
          }
        }
        return base.Adaptee;
      }
    }

    /// <summary>
    /// Notifies property changing and ensures that the privilege to modify/rename the item (i.e. property) is available
    /// for the currently logged in user.
    /// </summary>
    /// <param name="info">The property name.</param>
    protected override void NotifyPropertyChanging(string info)
    {
      var privilegeIds = Enumerable.Empty<string>();
      // Name changes require the Rename privileges and IsReadOnly changes require the lock or
      // unlock privileges. Properties in the skip set require none, and everything else requires
      // Modify. The checks run before the base notification, so a missing privilege stops both the
      // event and the change.
      if (this.CheckPropertyName(info, () => Name))
      {
        privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Rename);
      }
      else if (this.CheckPropertyName(info, () => IsReadOnly))
      {
        // The IsReadOnly flag provides a process-internal lock, which is not relevant
        // for security checks. Let the framework privilege check guard access to the share.
        // IsReadOnly still holds the old value here: a read-only item is being unlocked.
        PrivilegedOperation privOp = IsReadOnly ? PrivilegedOperation.UnlockReadOnly : PrivilegedOperation.LockReadOnly;
        privilegeIds = OnGetPrivilegeIds(privOp);
      }
      else if (!SkipModifyPrivilegeChecks.Contains(info))
      {
        privilegeIds = OnGetPrivilegeIds(PrivilegedOperation.Modify);
      }

      foreach (var privilegeId in privilegeIds)
      {
        CheckPrivilege(privilegeId);
      }

      base.NotifyPropertyChanging(info);
    }

    /// <summary>
    /// Gets the string that can be used for translating the data item.
    /// </summary>
    /// <returns>The string that shall be used for data item translation.</returns>
    [SuppressMessage("Sonar", "S2074:Cookies should be \"secure\"", Justification="False positive")]
    public override string ToString()
    {
      return Adaptee.ToString();
    }

    /// <summary>
    /// Actions that should happen upon save.
    /// ReportTemplate, ReportResult will override it.
    /// </summary>
    protected virtual void OnAdapteeCommitting(object sender, Mivotor.Torrerix.Data.DataItemCommittingEventArgs e)
    {
      //bug fix 93401: share direct/relocated or licensed field code issue
      if (Adaptee != null)
      {
        //verify versioned items only
        if (Adaptee.IsVersioned())
        {
          // Versioned items are checked against the compliance licence again on every commit.
          Utilities.DataItemImplExtensions.CheckComplianceLicense(SdkHelper.CurrentLicenseInfo);
        }
      }
    }

    #region Event Implementations
    /// <summary>
    /// Propagates the data disposing event.
    /// </summary>
    /// <param name="sender">The adaptee object.</param>
    /// <param name="e">The event arguments.</param>
    private void OnAdapteeDataDisposing(object sender, Mivotor.Torrerix.Data.DisposeEventArgs e)
    {
      OnDataDisposing(new DisposeEventArgs(e.Reason.GetSdkWrapper()));
    }

    /// <summary>
    /// Propagates the data disposed event.
    /// </summary>
    /// <param name="sender">The adaptee object.</param>
    /// <param name="e">The event arguments.</param>
    private void OnAdapteeDataDisposed(object sender, Mivotor.Torrerix.Data.DisposeEventArgs e)
    {
      OnDataDisposed(new DisposeEventArgs(e.Reason.GetSdkWrapper()));
    }
    #endregion

    #region IDisposable members
    /// <summary>
    /// Releases all managed and unmanaged resources.
    /// </summary>
    /// <param name="disposing">Indicates if managed resources shall be destroyed.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Dispose is idempotent. Reading Adaptee here can still trigger the compliance licence
      // check.
      if (!m_Disposed)
      {
        if (disposing)
        {
          if (Adaptee != null)
          {
            ((Mivotor.Torrerix.Data.IDataItem)Adaptee).DataDisposing -= OnAdapteeDataDisposing;
            ((Mivotor.Torrerix.Data.IDataItem)Adaptee).DataDisposed -= OnAdapteeDataDisposed;
            Adaptee.Committing -= OnAdapteeCommitting;
          }

          var disposableAdaptee = Adaptee as IDisposable;
          if (disposableAdaptee != null)
          {
            disposableAdaptee.Dispose();
          }
        }

        m_Disposed = true;
      }
    }

    /// <summary>
    /// Disposes the data item.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // The finalizer is suppressed because all cleanup is done here.
      GC.SuppressFinalize(this);
    }
    #endregion

    #region IDataItemAdapter Members

    Mivotor.Torrerix.Data.IDataItem IDataItemAdapter.Adaptee
    {
      get
      {
        return Adaptee;
      }
    }
    #endregion

    #region ISupportCheckPrivileges
    /// <summary>
    /// The default returns no privilege ids, so the privileged operations in this class perform no
    /// checks unless a subclass supplies ids.
    /// </summary>
    protected virtual IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation) { return Enumerable.Empty<string>(); }

    IEnumerable<string> ISupportCheckPrivileges.GetPrivilegeIds(PrivilegedOperation operation)
    {
      return OnGetPrivilegeIds(operation);
    }
    #endregion

    #region ISupportPropertyNotification

    void ISupportPropertyNotification.RaisePropertyChanging(string propertyName)
    {
      // Changes raised through the interface also pass through the privilege-checking override.
      NotifyPropertyChanging(propertyName);
    }

    void ISupportPropertyNotification.RaisePropertyChanged(string propertyName)
    {
      NotifyPropertyChanged(propertyName);
    }

    #endregion
  }
}
