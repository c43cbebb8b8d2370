/*
 * SDK wrapper for a workflow injection backed by an underlying procedure sample. It adds a
 * NumberOfInjections value that is built lazily and raises change notifications; ResetAdapters
 * unhooks and drops it. It also looks up custom field definitions through the injection list of
 * the parent sequence layout.
 */
using System;
using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Evaluation;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Functionality.Exporting;
using Mivotor.Torrerix.UserInterface.VisualComponents;
namespace Brimerel.Torrerix.Sdk.Data
{
  internal class WorkflowInjection : InjectionBase<Mivotor.Torrerix.Data.IProcedureSample>, Interfaces.Data.IWorkflowInjection
  {
    #region Constructor

    public WorkflowInjection(Mivotor.Torrerix.Data.IProcedureSample adaptee)
      : base(adaptee)
    {
    }

    #endregion

    #region Overrides

    protected override void ResetAdapters()
    {
      base.ResetAdapters();

      // Unhooking before clearing stops the old value from still raising notifications for this
      // item. The next read then builds and hooks a new one.
      if (m_NumberOfInjectionsAdapter != null)
      {
        this.UnHookChildPropertyNotification(m_NumberOfInjectionsAdapter, () => NumberOfInjections);

        m_NumberOfInjectionsAdapter = null;
      }
    }
    
    public override IFieldDefinition GetFieldDefinition(string shortName)
    {
      // Returns null when the parent is not a sequence layout, when its wrapper is not an SDK
      // sequence layout, or when the short name is not among the custom field definitions. The
      // base lookup is never called.
      var sequenceLayout = ((Mivotor.Torrerix.Data.IDataItem)Adaptee).Parent as Mivotor.Torrerix.Data.ISequenceLayout;
      if (sequenceLayout != null)
      {
        var parent = ((Mivotor.Torrerix.Data.IDataItem)sequenceLayout).GetSdkWrapper() as Interfaces.Data.ISequenceLayout;
        if (parent != null && parent.Injections.CustomFieldDefinitions.Contains(shortName))
        {
          return parent.Injections.CustomFieldDefinitions[shortName];
        }
      }

      return null;
    }
    #endregion

    #region IWorkflowInjection Members

    public INumericValue NumberOfInjections
    {
      get
      {
        if (m_NumberOfInjectionsAdapter == null)
        {
          m_NumberOfInjectionsAdapter = new NumericValue(Adaptee.NumberOfInjections);
          this.HookChildPropertyNotification(m_NumberOfInjectionsAdapter, () => NumberOfInjections);
        }
        return m_NumberOfInjectionsAdapter;
      }
    }

    #endregion

    #region Fields

    private NumericValue m_NumberOfInjectionsAdapter;

    #endregion
  }
}
