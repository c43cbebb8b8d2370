/*
 * Adapts the underlying injection list to the SDK interface, built on ChildCollectionObserver.
 * Before an injection is added or deleted, and before its custom field definitions change, it
 * checks the matching privilege on the parent item. The custom field definitions are wrapped on
 * demand, and their change notifications pass through a NotificationHelper whose events this list
 * raises again with itself as sender. UpdateFieldDefinition retypes a sequence custom field, and
 * the values injections hold for it, to match the data vault's global definition. Dispose detaches
 * the helper subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Interfaces.Types.Collections;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Types.Collections;
using ICustomFieldCollection = Brimerel.Torrerix.Sdk.Interfaces.Types.Collections.ICustomFieldCollection;
using ICustomField = Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField;
using Brimerel.Torrerix.Sdk.Utilities;
using Wintellect.PowerCollections;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
  internal class InjectionList : ChildCollectionObserver<Mivotor.Torrerix.Data.IInjectionList, Mivotor.Torrerix.Data.IInjection, Interfaces.Data.IInjection>, Interfaces.Data.Collections.IInjectionList, ICustomFieldCollectionsProvider, IPropertyNotifications, IDisposable
  {
    #region Fields

    /// <summary>
    /// Stays null until CustomFieldDefinitions is first read; Dispose relies on that to decide
    /// whether to unhook it.
    /// </summary>
    private FieldDefinitionCollection m_CustomFieldDefinitionAdapter;
    private bool m_Disposed;
    /// <summary>
    /// The constructor subscribes to its two events and Dispose unsubscribes from them.
    /// </summary>
    private readonly NotificationHelper m_NotificationHelper = new NotificationHelper();
    private readonly ColumnVisibilityReader m_ColumnVisibilityReader;

    #endregion Fields

    #region 'Constructors'

    /// <summary>
    /// The column visibility reader is only stored here; it is handed to the field definition
    /// collection when that collection is first built.
    /// </summary>
    public InjectionList(Mivotor.Torrerix.Data.IInjectionList adaptee, Mivotor.Torrerix.Data.IParentItem parentItem, ChildCollection collection, ColumnVisibilityReader columnVisibilityReader)
      :base(adaptee, parentItem, collection)
    {
      m_NotificationHelper.PropertyChanging += OnNotificationHelperPropertyChanging;
      m_NotificationHelper.PropertyChanged += OnNotificationHelperPropertyChanged;
      m_ColumnVisibilityReader = columnVisibilityReader;
    }

    #endregion 'Constructors'


    #region 'Methods'

    /// <summary>
    /// Runs before the change is applied, and the privilege checks come before the base handler is
    /// invoked.
    /// </summary>
    protected override void OnListChanging(ListChangingEventArgs e)
    {
      // With no parent item, all privilege checks are skipped.
      if (Parent != null)
      {
        if (e.ListChangingType == ListChangingType.ItemAdding)
        {
          // Every add needs this privilege. An append, where e.Index equals the count, matches no
          // injection below, so only this check applies to it.
          Parent.CheckPrivilege("AddNewInjection");
          // Only injections at an index greater than or equal to e.Index count. Example: a finished
          // injection at index 5 makes an insert at index 4 need this privilege.
          if (this.Any(inj => IndexOf(inj) >= e.Index && (inj.Status == Interfaces.Data.InjectionStatus.Finished || inj.Status == Interfaces.Data.InjectionStatus.Aborted)))
          {
            Parent.CheckPrivilege("InsertInjectionBetweenFinished");
          }
        }
        else if (e.ListChangingType == ListChangingType.ItemDeleting)
        {
          // Reads the injection about to be removed, so e.Index must be a valid position in the
          // current list.
          var item = this[e.Index];
          if (item.Status == Interfaces.Data.InjectionStatus.Finished || item.Status == Interfaces.Data.InjectionStatus.Aborted)
          {
            Parent.CheckPrivilege("DeleteFinishedInjection");
          }
        }
      }
      base.OnListChanging(e);
    }

    /// <summary>
    /// Invalid arguments and an unsuitable data vault throw. A field that is missing from the vault
    /// or from the sequence does not throw; it is reported through SetError on the returned result.
    /// </summary>
    public IUpdateFieldDefinitionResult UpdateFieldDefinition(string name, IDataVault dataVault)
    {
      if (dataVault == null)
      {
        throw new ArgumentNullException(nameof(dataVault));
      }
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      // The data vault must be an IDataItemAdapter whose Adaptee is an IDataSource; otherwise an
      // SdkException with an internal error is thrown.
      var adapter = dataVault as IDataItemAdapter;

      if (!(dataVault is IDataItemAdapter))
      {
        throw new SdkException(ImplResources.InternalError);
      }

      var dataSource = adapter.Adaptee as IDataSource;
      if (dataSource == null)
      {
        throw new SdkException(ImplResources.InternalError);
      }

      var result = new UpdateFieldDefinitionResult();
      // The global field's ShortName is matched ignoring case under the invariant culture, while
      // the sequence lookup below uses the definition collection's own comparison.
      var globalCustomField = dataSource.GlobalCustomFields.FirstOrDefault(gcf => string.Equals(gcf.ShortName, name, StringComparison.InvariantCultureIgnoreCase));
      if (globalCustomField == null)
      {
        result.SetError(string.Format(ImplResources.CustomFieldNotFoundInDataVault, name));
      }
      else if (!CustomFieldDefinitions.Contains(name))
      {
        result.SetError(string.Format(ImplResources.CustomFieldNotFoundInSequence, name));
      }
      else
      {
        var customFieldDefinition = CustomFieldDefinitions[name];
        // The new type is the entry of the global field's type definitions keyed by its
        // MappingName.
        var newFieldType = globalCustomField.TypeDefinitionCollection[globalCustomField.MappingName];
        var customFields = new List<ICustomField>();
        // Only injections that carry the field are collected; injections without it are skipped
        // rather than causing an error.
        foreach (var inj in this)
        {
          if (inj.CustomFields.Contains(name))
          {
            customFields.Add(inj.CustomFields[name]);
          }
        }

        TypeExtensions.UpdateType(name, newFieldType, customFieldDefinition, customFields, result);
      }
      return result;
    }

    #endregion 'Methods'


    #region 'Properties'

    /// <summary>
    /// Built on the first read, and registered with the notification helper at that moment, keyed
    /// by this property, so later reads return the same instance.
    /// </summary>
    public IFieldDefinitionCollection CustomFieldDefinitions
    {
      get
      {
        if (m_CustomFieldDefinitionAdapter == null)
        {
          m_CustomFieldDefinitionAdapter = new FieldDefinitionCollection(Adaptee.CustomFields, this, FieldDefinitionContext.InjectionContext, m_ColumnVisibilityReader);
          m_NotificationHelper.HookListNotification(m_CustomFieldDefinitionAdapter, () => CustomFieldDefinitions);
        }
        return m_CustomFieldDefinitionAdapter;
      }
    }

    #endregion 'Properties'


    #region 'Events'

    public event PropertyChangedEventHandler PropertyChanged;

    public event PropertyChangingEventHandler PropertyChanging;

    #endregion 'Events'



    #region 'Non-public Methods'

    /// <summary>
    /// Copies the event to a local first, so a handler removed between the null check and the call
    /// cannot cause a null invocation.
    /// </summary>
    private void OnNotificationHelperPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      PropertyChangedEventHandler propertyChanged = PropertyChanged;
      if (propertyChanged != null)
      {
        propertyChanged(this, e);
      }
    }

    /// <summary>
    /// When the change concerns CustomFieldDefinitions and a parent exists, ManageSequenceVariables
    /// is checked before PropertyChanging is forwarded to subscribers.
    /// </summary>
    private void OnNotificationHelperPropertyChanging(object sender, PropertyChangingEventArgs e)
    {
      if (Parent != null)
      {
        if (PropertyChangeExtensions.CheckProperty(e, () => CustomFieldDefinitions))
        {
          Parent.CheckPrivilege("ManageSequenceVariables");
        }
      }

      var handler = PropertyChanging;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion 'Non-public Methods'


    /// <summary>
    /// Yields one custom field collection per injection, in list order, evaluated lazily.
    /// </summary>
    IEnumerable<ICustomFieldCollection> ICustomFieldCollectionsProvider.GetCustomFieldCollections()
    {
      return this.Select((injection) => injection.CustomFields);
    }

    /// <summary>
    /// m_Disposed makes repeated calls do nothing. The definition collection is unhooked only if it
    /// was ever created.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!m_Disposed)
      {
        if (disposing)
        {
          if (m_NotificationHelper != null)
          {
            m_NotificationHelper.PropertyChanging -= OnNotificationHelperPropertyChanging;
            m_NotificationHelper.PropertyChanged -= OnNotificationHelperPropertyChanged;

            if (m_CustomFieldDefinitionAdapter != null)
            {
              m_NotificationHelper.UnHookListNotification(m_CustomFieldDefinitionAdapter, () => CustomFieldDefinitions);
            }

          }
        }

        m_Disposed = true;
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
