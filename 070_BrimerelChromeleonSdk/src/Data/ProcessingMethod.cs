using System.Collections.Generic;
using System.ComponentModel;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;

/* Suppress warning for...: "Missing XML comment for publicly visible type or member" */
#pragma warning disable 612,618
#pragma warning disable 1591

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Class representing a processing method data item.
  /// </summary>
  internal class ProcessingMethod : DataItem<Mivotor.Torrerix.Data.IProcessingMethod>, IProcessingMethod
  {
    /// <summary>
    /// Both adapters are created on first access. ResetAdapters unhooks and drops them.
    /// </summary>
    private ComponentList m_ComponentListAdapter;
    private StringValue m_DescriptionAdapter;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessingMethod"/> class.
    /// </summary>
    /// <param name="adaptee">The adaptee.</param>
    public ProcessingMethod(Mivotor.Torrerix.Data.IProcessingMethod adaptee)
    {
      Initialize(adaptee);
    }

    #region protected overrides

    /// <summary>
    /// Gets the privilege identifiers used to check if the user has the privilege for a privileged operation on this item.
    /// </summary>
    /// <param name="operation">The privileged operation.</param>
    protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
    {
      // The base ids come first; the operation-specific id is appended.
      var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
      switch (operation)
      {
        case PrivilegedOperation.Create:
          privilegeIds.Add("CreateProcessingMethod");
          break;
        case PrivilegedOperation.Copy:
          privilegeIds.Add("CopyProcessingMethod");
          break;
        case PrivilegedOperation.Move:
          privilegeIds.Add("MoveProcessingMethod");
          break;
        case PrivilegedOperation.Delete:
          privilegeIds.Add("DeleteProcessingMethod");
          break;
        case PrivilegedOperation.Rename:
          privilegeIds.Add("RenameProcessingMethod");
          break;
        case PrivilegedOperation.Modify:
          privilegeIds.Add("ModifyProcessingMethod");
          break;
      }

      return privilegeIds;
    }

    /// <summary>
    /// Resets the adapters.
    /// Before calling this method any event handlers of the adapters must be removed and the adapter disposed, if necessary.
    /// Any references to the adapters must be removed.
    /// </summary>
    protected override void ResetAdapters()
    {
      // The base adapters are reset first, then this type's own adapters.
      base.ResetAdapters();
      
      if (m_DescriptionAdapter != null)
      {
        // Unhook before dropping the reference, so the old adapter no longer raises Description
        // notifications. The next getter call creates and hooks a new one.
        UnHookChildPropertyNotification<IStringValue>(m_DescriptionAdapter, () => this.Description);
        m_DescriptionAdapter = null;
      }

      if (m_ComponentListAdapter != null)
      {
        // The getter hooks both property and list notifications. Both must be unhooked, or
        // handlers stay attached to the discarded adapter.
        UnHookChildPropertyNotification<IComponentList>(
          m_ComponentListAdapter, () => this.Components);
        UnHookChildListNotification<ComponentList, IComponentList>(
          m_ComponentListAdapter, () => this.Components);
        m_ComponentListAdapter = null;
      }
    }

    #endregion protected overrides

    #region IProcessingMethod Members

    /// <summary>
    /// Gets the component list.
    /// </summary>
    /// <value>
    /// The components.
    /// </value>
    public IComponentList Components
      {
        get
        {
          // The null check ensures each adapter instance is hooked exactly once.
          if (m_ComponentListAdapter == null)
          {
            m_ComponentListAdapter = new ComponentList(this, this.Adaptee.Components);
            HookChildPropertyNotification<IComponentList>(
              m_ComponentListAdapter, () => this.Components);
            HookChildListNotification<ComponentList, IComponentList>(
              m_ComponentListAdapter, () => this.Components);
          }

          return m_ComponentListAdapter;
        }
      }

      /// <summary>
    /// Gets description of the processing method.
    /// </summary>
    public IStringValue Description
      {
        get
        {
          if (m_DescriptionAdapter == null)
          {
            // The value is taken from Title at first access. A later Title shows up only after
            // ResetAdapters drops this adapter.
            m_DescriptionAdapter = new StringValue(this.Adaptee.Title);
            HookChildPropertyNotification<IStringValue>(
                  m_DescriptionAdapter, () => this.Description);
          }

          return m_DescriptionAdapter;
        }
      }

    #endregion
  }
}
