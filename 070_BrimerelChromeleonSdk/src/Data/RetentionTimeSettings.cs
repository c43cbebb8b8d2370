using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Properties;
using IComponent = Brimerel.Torrerix.Sdk.Interfaces.Data.IComponent;
namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Implements the retention time settings that are associated with a component. The type returned from a component from the <see cref="IComponent.RetentionTime"/> property getter.
  /// </summary>
  internal class RetentionTimeSettings : NotificationAdapterItem<IRetention>, IRetentionTimeSettings
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="RetentionTimeSettings"/> class.
    /// </summary>
    /// <param name="parent">The parent <see cref="Component"/> of this <see cref="RetentionTimeSettings"/> instance.</param>
    /// <param name="adaptee">The adaptee to initialize the instance with.</param>
    public RetentionTimeSettings(Component parent, IRetention adaptee)
      : base(adaptee)
    {
      // Kept so that components can be wrapped through the owning component's ComponentList.
      m_Parent = parent;
    }

    #endregion

    #region IRetentionTimeSettings Members

    /// <summary>
    /// Gets the retention time interpretation.
    /// </summary>
    public RetentionTimeInterpretation Interpretation
    {
      get
      {
        // Expected and the two relative values map by name. Every other value, including any added
        // later, comes back as Absolute.
        switch (Adaptee.Interpretation)
        {
          case RetentionInterpretation.Expected: return RetentionTimeInterpretation.Expected;
          case RetentionInterpretation.RelativeToComponent: return RetentionTimeInterpretation.RelativeToComponent;
          case RetentionInterpretation.RelativeSpacingToComponent:
            return RetentionTimeInterpretation.RelativeSpacingToComponent;
          default: return RetentionTimeInterpretation.Absolute;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="IRetentionTimeSettings"/> is used as reference component.
    /// </summary>
    public bool IsReferenceComponent
    {
      get { return Adaptee.IsReferenceComponent; }
      set
      {
        SetPropertyValue(value, () => IsReferenceComponent, newValue => Adaptee.IsReferenceComponent = newValue);
      }
    }

    /// <summary>
    /// Gets the reference component if <see cref="IsReferenceComponent"/> is false.
    /// </summary>
    public IComponent ReferenceComponent
    {
      get
      {
        // Clearing the cache when there is no reference means a reference assigned later gets a
        // new wrapper.
        if (Adaptee.ReferenceComponent == null)
        {
          m_ReferenceComponentAdapter = null;
        }
        // If we don't have an adapter in place because there is currently no reference component
        // associated then we need to create one
        else if (m_ReferenceComponentAdapter == null)
        {
          // Wrappers come from the owning component's list, not from a new adapter built here.
          m_ReferenceComponentAdapter = m_Parent.ComponentList.GetSdkWrapper(Adaptee.ReferenceComponent);
        }
        // If we already have an adapter in place check whether it's still in sync with the adaptee
        // by comparing instance IDs (adaptee) with the ID of the adapter. If they are not identical
        // we need to recreate the adapter.
        else if (!Adaptee.ReferenceComponent.Id.Equals(m_ReferenceComponentAdapter.Id))
        {
          m_ReferenceComponentAdapter = m_Parent.ComponentList.GetSdkWrapper(Adaptee.ReferenceComponent);
        }

        return m_ReferenceComponentAdapter;
      }
    }

    /// <summary>
    /// Gets the retention time according to the specified <see cref="Interpretation"/> value.
    /// If <see cref="Interpretation"/> is <see cref="RetentionTimeInterpretation.Expected"/> or <see cref="RetentionTimeInterpretation.Absolute"/>,
    /// the value is interpreted as a absolute time from the beginning of the chromatogram.
    /// If <see cref="Interpretation"/> is <see cref="RetentionTimeInterpretation.RelativeToComponent"/>,
    /// the value is interpreted as a relative time between this component and the <see cref="Component"/>.
    /// If <see cref="Interpretation"/> is <see cref="RetentionTimeInterpretation.RelativeSpacingToComponent"/>,
    /// the value is interpreted as a relative time between this component and the last component in the <see cref="ComponentList"/>.
    /// </summary>     
    public INumericValue Time
    {
      get
      {
        if (m_TimeAdapter == null)
        {
          // Created on first access and hooked so that changes to the value raise a notification
          // for Time.
          m_TimeAdapter = new NumericValue(Adaptee.Time);
          this.HookChildPropertyNotification(m_TimeAdapter, () => Time);
        }
        return m_TimeAdapter;
      }
    }

    /// <summary>
    /// For reference components, returns the absolute retention time in minutes. For non-reference components, <value>Null</value>is returned.
    /// </summary>
    public double? AbsoluteRetentionTime
    {
      get { return Adaptee.AbsoluteRetentionTime; }
    }

    /// <summary>
    /// Throws ArgumentNullException for a null component. RelativeToPrevious selects
    /// RelativeSpacingToComponent. Any other timeDifference selects RelativeToComponent.
    /// </summary>
    public void AssociateWithReferenceComponent(IComponent referenceComponent, 
      ReferenceComponentTimeDifference timeDifference)
    {
      if (referenceComponent == null)
        throw new ArgumentNullException("referenceComponent");


      var newInterpretation = timeDifference == ReferenceComponentTimeDifference.RelativeToPrevious
        ? RetentionInterpretation.RelativeSpacingToComponent
        : RetentionInterpretation.RelativeToComponent;

      // Clears the cache so the next ReferenceComponent read wraps the new component, without
      // relying on the Id comparison in the getter.
      m_ReferenceComponentAdapter = null;
      // The interpretation is set before the reference is assigned.
      Adaptee.Interpretation = newInterpretation;
      Adaptee.ReferenceComponent = GetItemAdaptee(referenceComponent);
    }


    /// <summary>
    /// Only the reference is cleared. Interpretation keeps whatever value it had, including a
    /// relative one.
    /// </summary>
    public void DetachFromReferenceComponent()
    {
      m_ReferenceComponentAdapter = null;
      Adaptee.ReferenceComponent = null;
    }

    /// <summary>
    /// Gets the list of available components that can be set as <see cref="IRetentionTimeSettings.ReferenceComponent"/>
    /// </summary>
    public IEnumerable<IComponent> GetAvailableReferenceComponents()
    {
      // Builds a new list on every call, so later changes to the available components are not
      // reflected in a list already returned.
      var availableReferenceComponents = new List<IComponent>();
      
      foreach (var cmComponent in Adaptee.GetAvailableReferenceComponents())
      {
        availableReferenceComponents.Add(m_Parent.ComponentList.GetSdkWrapper(cmComponent));
      }

      return availableReferenceComponents;
    }
    #endregion

    #region Helpers

    /// <summary>
    /// Returns the underlying component only for implementations that expose an IComponent adaptee.
    /// Any other IComponent gives null.
    /// </summary>
    private static Mivotor.Torrerix.Data.IComponent GetItemAdaptee(IComponent adapter)
    {
      var adapterItem = adapter as IAdapterItem<Mivotor.Torrerix.Data.IComponent>;
      if (adapterItem != null)
      {
        return adapterItem.Adaptee;
      }

      return null;
    }
    #endregion

    #region Fields

    private readonly Component m_Parent;
    private NumericValue m_TimeAdapter;
    private IComponent m_ReferenceComponentAdapter;

    #endregion
  }
}
