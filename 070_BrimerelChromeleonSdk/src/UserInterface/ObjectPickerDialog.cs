/*
 * Adapts an object picker dialog to the SDK picker interface. Most properties pass straight
 * through to the wrapped dialog. View and pick mode are converted between SDK and internal enum
 * values by extension methods. Showing, setting the initial URL and adding filters go through
 * UserInterfaceExtensions.PerformAction, while the other setters write to the dialog directly.
 * Once the dialog closes, the choice is read back from SelectedUrls, SelectedParentUrl and
 * SelectedChannel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using Comp = Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker.ObjectPickerDialog;
using Win32 = System.Windows.Forms.IWin32Window;
using Brimerel.Torrerix.Sdk.Common;


namespace Brimerel.Torrerix.Sdk.UserInterface
{

  internal class ObjectPickerDialog : AdapterItem<Comp>, IObjectPickerDialog
  {
    #region Construction & Destruction

    public ObjectPickerDialog () : 
      base(new Comp()) 
    {
      // This adapter offers no property for this flag, so every picker it creates starts with
      // legacy data vaults hidden.
      Adaptee.HideLegacyDataVaults = true;
    }

    #endregion

    #region Public Properties

    public string Title
    {
      get { return Adaptee.Title; }
      set { Adaptee.Title = value; }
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
      // Cancel is returned unless the lambda passed to PerformAction runs and assigns the dialog's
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


    #region IObjectPickerDialog member - Implementation of Interface
    public Uri InitialUrl
    {
      get
      {
        return Adaptee.InitialUrl;
      }

      set
      {
        UserInterfaceExtensions.PerformAction(() => Adaptee.InitialUrl = value);
      }
    }

    public void AddFilter(Type itemType)
    {
      // The SDK type is mapped to an internal item type id. A type with no mapping comes back as
      // Unknown and is rejected with an ArgumentException before the dialog sees it.
      var filterType = itemType.GetInternalTypeId();

      if (Mivotor.Torrerix.Data.ItemTypeId.Unknown == filterType)
        throw new ArgumentException(Properties.ImplResources.InvalidFilterType);

      // A valid filter is handed to the dialog through PerformAction, like the initial URL setter.
      UserInterfaceExtensions.PerformAction(() => Adaptee.AddFilter(filterType));
    }

    public string SelectedChannel
    {
      get { return Adaptee.SelectedChannel; }
    }

    public Uri SelectedParentUrl
    {
      get { return Adaptee.SelectedParentUrl; }
    }

    public IEnumerable<Uri> SelectedUrls
    {
      get { return Adaptee.SelectedUrls; }
    }

    public ObjectPickerView DefaultView
    {
      // The getter converts the dialog's internal view with GetSdkView and the setter converts
      // back with GetInternalView, so SDK callers only handle ObjectPickerView values.
      get { return Adaptee.DefaultView.GetSdkView();  }
      set { Adaptee.DefaultView = value.GetInternalView(); }
    }

    public bool HideLockedObjects
    {
      get { return Adaptee.HideLockedObjects; }
      set { Adaptee.HideLockedObjects = value; }
    }

    public bool HideReadOnlyDataVaults
    {
      get { return Adaptee.HideReadOnlyDataVaults; }
      set { Adaptee.HideReadOnlyDataVaults = value; }
    }

    public bool MultiSelect
    {
      get { return Adaptee.MultiSelect; }
      set { Adaptee.MultiSelect = value; }
    }

    public bool OverwritePrompt
    {
      get { return Adaptee.OverwritePrompt; }
      set { Adaptee.OverwritePrompt = value; }
    }

    public string PickButtonText
    {
      get { return Adaptee.PickButtonText; }
      set { Adaptee.PickButtonText = value; }
    }

    public ObjectPickerMode PickerMode
    {
      // Same pattern as DefaultView: the internal pick mode is converted to and from
      // ObjectPickerMode at this boundary.
      get { return Adaptee.PickMode.GetSdkMode(); }
      set { Adaptee.PickMode = value.GetInternalMode(); }
    }

    #endregion

    #region IDisposable - Support for clear destruction

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_Disposed",
      Justification = "This field is a event marker to indicate high level dispose only."), NonSerialized]
    private bool m_Disposed;

    protected virtual void Dispose ( bool disposing )
    {
      // The flag makes repeated calls harmless. The dialog is disposed only when the first call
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
