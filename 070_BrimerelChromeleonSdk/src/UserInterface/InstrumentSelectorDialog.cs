/*
 * Adapts an instrument selector form to the SDK's selector dialog interface. Title and
 * multi-select pass straight through to the form, and showing goes through
 * UserInterfaceExtensions.PerformAction. The form reports its own instrument objects, which are
 * turned into SDK instruments by looking each one up in the cache of the InstrumentAccess returned
 * by CmSdk.GetInstrumentAccess. Disposing releases the wrapped form once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using Iif = Mivotor.Torrerix.Instruments.Client.IInstrument;
using Ssi = Mivotor.Torrerix.UserInterface.InstrumentControls.InstrumentSelectorForm;
using Win32 = System.Windows.Forms.IWin32Window;


namespace Brimerel.Torrerix.Sdk.UserInterface
{

  internal class InstrumentSelectorDialog : AdapterItem<Ssi>, IInstrumentSelectorDialog
  {
    #region Construction & Destruction

    /// <summary>
    /// Each adapter creates its own selector form, and Dispose releases it.
    /// </summary>
    public InstrumentSelectorDialog () : base(new Ssi()) {}

    #endregion

    #region Public Properties

    public string Title
    {
      get { return Adaptee.Text; }
      set { Adaptee.Text = value; }
    }

    #endregion

    #region Public Methods

    public void Show ( Win32 window )
    {
      UserInterfaceExtensions.PerformAction(() => Adaptee.Show(window));
    }

    public void Show ()
    {
      UserInterfaceExtensions.PerformAction(() => Adaptee.Show());
    }

    public DialogResult ShowDialog ( Win32 window )
    {
      // Cancel is returned unless the lambda passed to PerformAction runs and assigns the form's
      // result.
      var result = DialogResult.Cancel;

      UserInterfaceExtensions.PerformAction(() => result = Adaptee.ShowDialog(window));
      
      return result;
    }

    public DialogResult ShowDialog ()
    {
      var result = DialogResult.Cancel;

      UserInterfaceExtensions.PerformAction(() => result = Adaptee.ShowDialog());
      
      return result;
    }

    #endregion

    #region IInstrumentSelectorDialog - Implementation of Interface

    public IInstrument SelectedInstrument
    {
      get
      {
        // There are two null cases: nothing was selected, or the access is not an
        // InstrumentAccess, which is the type the cache lookup needs.
        if (Adaptee.SelectedInstrument != null)
        {
          var iAccess = CmSdk.GetInstrumentAccess() as InstrumentAccess;
          if (null != iAccess)
          {
            return iAccess.GetInstrumentFromCache(Adaptee.SelectedInstrument);
          }
        }

        return null;
      }
    }

    public IEnumerable<IInstrument> SelectedInstruments
    {
      get
      {
        // The iterator is lazy, so the access lookup and translation run on each enumeration. A
        // non-InstrumentAccess access gives an empty sequence, not null.
        var iAccess = CmSdk.GetInstrumentAccess() as InstrumentAccess;
        if (null != iAccess)
        {
          foreach (Iif instrument in Adaptee.SelectedInstruments)
            yield return iAccess.GetInstrumentFromCache(instrument);
        }
      }
    }

    public bool MultiSelect
    {
      get { return Adaptee.MultiSelect; }
      set { Adaptee.MultiSelect = value; }
    }

    #endregion

    #region IDisposable - Support for clear destruction

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_Disposed",
      Justification = "This field is a event marker to indicate high level dispose only."), NonSerialized]
    private bool m_Disposed;

    protected virtual void Dispose ( bool disposing )
    {
      // The flag makes repeated calls harmless. The form is disposed only when the first call
      // passes disposing true.
      if (m_Disposed == false)
      {
        if (disposing == true)
        {
          var disp = Adaptee as IDisposable;
          if (null != disp)
            disp.Dispose();
        }

        m_Disposed = true;
      }
    }

    public void Dispose ()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
  
}
