/*
 * Shows the logged-on user and a one-line description of the current console selection in a status
 * strip. The control subscribes to the console environment's PropertyChanged event and to the
 * Committed event of the selected data item. Both setters move the subscription whenever the
 * reference changes, and Dispose clears both, so neither source keeps the control alive. Every
 * property change and commit ends in SetConsoleStatusText, which picks a formatter by the selected
 * category; the one exception is a "StatusText" change, which copies the environment's own text.
 * The user label is filled once, on load.
 */
namespace Mivotor.Torrerix.Shell
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows.Forms;
  using Mivotor.Torrerix.Common.UserManagement.Logon;
  using Mivotor.Torrerix.ConsoleFramework;
  using Mivotor.Torrerix.Data;
  using Mivotor.Torrerix.Shell.Properties;

  /// <summary>
  /// The MainStatus provides a status strip showing the logged on user
  /// and the <see cref="StatusText"/> of the current selection.
  /// </summary>
  public partial class MainStatus : UserControl
  {
    #region Fields

    /// <summary>
    /// Null when the parameterless constructor is used; SetConsoleStatusText and the
    /// property-changed handler check it before use.
    /// </summary>
    private IConsoleEnvironment m_ConsoleEnvironment;
    /// <summary>
    /// Mirrors ConsoleEnvironment.SelectedDataItem only so that its Committed event can be hooked;
    /// it is assigned in the SelectedDataItem branch of the property-changed handler.
    /// </summary>
    private IDataItem m_SelectedItem;
    
    #endregion Fields

    #region Properties

    private IConsoleEnvironment ConsoleEnvironment
    {
      get
      {
        return m_ConsoleEnvironment;
      }
      set
      {
        // Assigning the same instance does nothing, so the handler is never attached twice;
        // assigning null just detaches it.
        if (value != m_ConsoleEnvironment)
        {
          if (m_ConsoleEnvironment != null)
          {
            m_ConsoleEnvironment.PropertyChanged -= OnConsoleEnvironmentPropertyChanged;
          }
          m_ConsoleEnvironment = value;
          if (m_ConsoleEnvironment != null)
          {
            m_ConsoleEnvironment.PropertyChanged += OnConsoleEnvironmentPropertyChanged;
          }
        }
      }
    }
    /// <summary>
    /// Passes straight through to the status label, so it returns whatever was last written, either
    /// by the formatters below or copied from the environment.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK here")]
    public string StatusText
    {
      get
      {
        return m_StatusLabel.Text;
      }
      set
      {
        m_StatusLabel.Text = value;
      }
    }
    
    public IDataItem SelectedItem
    {
      get
      {
        return m_SelectedItem;
      }
      set
      {
        // Detaching from the old item before attaching to the new one means only the current
        // selection can trigger a refresh on commit.
        if (m_SelectedItem != value)
        {          
          if (m_SelectedItem != null)
          {
            m_SelectedItem.Committed -= OnSelectedDataItemCommitted;
          }
          m_SelectedItem = value;
          if (m_SelectedItem != null)
          {
            m_SelectedItem.Committed += OnSelectedDataItemCommitted;
          }          
        }
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Chains with a null environment, so nothing is subscribed and the text stays empty unless
    /// something sets StatusText directly.
    /// </summary>
    public MainStatus() : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MainStatus"/> class.
    /// </summary>
    public MainStatus(IConsoleEnvironment consoleEnvironment)
    {
      this.ConsoleEnvironment = consoleEnvironment;
      InitializeComponent();
      m_StatusStrip.ContextMenuStrip = null;
      // Clears any text the resources put on the label, so nothing shows until a selection is
      // reported.
      m_StatusLabel.Text = string.Empty;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Load is also raised in the designer; skipping there keeps LogonData out of design time.
      if ( !DesignMode )
      {
        // With user mode on and a logon role present the label reads "<user>: <role>"; otherwise
        // it shows only the user name.
        m_UserName.Text = LogonData.IsUserModeEnabled && LogonData.LogonUserData != null && LogonData.LogonUserData.LogonRole != null
                            ? string.Format("{0}: {1}", LogonData.LoggedOnUser.Name, LogonData.LogonUserData.LogonRole.Name)
                            : LogonData.LoggedOnUser.Name;
      }
    }
    #endregion //  Constructors

    #region Methods

    /// <summary>
    /// Set status text for desktop mode: Vault/Folder/Sequence and Clear Status Text.
    /// </summary>
    private void SetDataStatusText()
    {
      // itemMessage holds a resource format string whose {0} receives the item's name, or the
      // recycle bin's display name when the item is the recycle bin; left empty, it clears the
      // status text.
      string itemMessage = string.Empty;

      // Branches are tested in order and the first match wins, so an item that is both an IFolder
      // and an ISequence gets the folder message, and an item matching none gets empty text.
      if (ConsoleEnvironment.SelectedDataItem != null)
      {
        if (ConsoleEnvironment.SelectedDataItem is IDataSource)
        {
          itemMessage = Resources.DataVaultSelected;          
        }
        else if (ConsoleEnvironment.SelectedDataItem is IFolder)
        {
          itemMessage = Resources.FolderSelected;          
        }
        else if (ConsoleHelper.IsLargeDataTransfers(ConsoleEnvironment.SelectedDataItem))
        {
          // Items the helper classes as large data transfers reuse the folder message.
          itemMessage = Resources.FolderSelected;          
        }        
        else if (ConsoleEnvironment.SelectedDataItem is ISequence)
        {          
          itemMessage = Resources.SequenceSelected;          
        }
        else if (ConsoleEnvironment.SelectedDataItem is IInjectionQueryDataItem)
        {          
          itemMessage = Resources.QuerySelected;
        }
      }

      //Display Text as Selected Data Vault/Folder/Sequence: <Name>. Display empty if Text is empty
      this.StatusText = !string.IsNullOrEmpty(itemMessage) 
                        ? String.Format(System.Globalization.CultureInfo.CurrentCulture, itemMessage , 
                                        RecycleBin.IsRecycleBin(ConsoleEnvironment.SelectedDataItem) ? RecycleBin.DisplayName : ConsoleEnvironment.SelectedDataItem.Name) 
                        : string.Empty;
    }

    /// <summary>
    /// Same pattern as the data and instrument formatters: a resource format string filled with the
    /// selected name, or empty text when nothing is selected.
    /// </summary>
    private void SetEworkflowStatusText()
    {      
      this.StatusText = ConsoleEnvironment.SelectedEworkflow != null
                        ? String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.eWorkflowSelected, ConsoleEnvironment.SelectedEworkflow.Name)
                        : string.Empty;
    }

    private void SetInstrumentStatusText()
    {      
      this.StatusText = ConsoleEnvironment.SelectedInstrumentListItem != null
                        ? String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.InstrumentSelected, ConsoleEnvironment.SelectedInstrumentListItem.Name)
                        : string.Empty;
    }

    private void SetConsoleStatusText()
    {
      // Called from both event handlers; the IsDisposed check stops a late event from writing into
      // a disposed label.
      if (!this.IsDisposed && ConsoleEnvironment != null)
      {
        switch(ConsoleEnvironment.SelectedCategory)
        {
          case ConsoleCategory.Data:
            SetDataStatusText();
            break;
          case ConsoleCategory.Instrument:
            SetInstrumentStatusText();
            break;
          case ConsoleCategory.Eworkflow:
            SetEworkflowStatusText();
            break;
          default:
            this.StatusText = string.Empty;
            break;
        }
      }
      
    }

    /// <summary>
    /// Handle property changes of the <see cref="IConsoleEnvironment"/>.
    /// Tracks the <see cref="IConsoleEnvironment.SelectedDataItem"/> and updates <see cref="StatusText"/>.
    /// </summary>
    private void OnConsoleEnvironmentPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!this.IsDisposed && ConsoleEnvironment != null)
      {
        switch(e.PropertyName)
        {
          // An explicit message from the environment replaces the category-derived text until
          // another property change recomputes it.
          case "StatusText":
            this.StatusText = ConsoleEnvironment.StatusText;
            break;
          // The new item is hooked before recomputing, so later commits on this selection refresh
          // the text as well.
          case "SelectedDataItem":            
            this.SelectedItem = ConsoleEnvironment.SelectedDataItem;
            SetConsoleStatusText();
            break;
          // Any other property, such as a category change, recomputes the text from scratch.
          default:
            SetConsoleStatusText();
            break;
        }
      }     
    }

    /// <summary>
    /// Raised only by the item currently held in SelectedItem.
    /// </summary>
    private void OnSelectedDataItemCommitted(object sender, DataItemCommittedEventArgs e)
    {
      SetConsoleStatusText();
    }
    
    /// <summary>
    /// Releases the resources used by this <see cref="MainStatus"/>
    /// </summary>
    /// <param name="disposing">Flag for determining if the release is from the IDisposable interface.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Going through the setters detaches both handlers before the base class disposes the
        // child controls.
        this.SelectedItem = null;
        this.ConsoleEnvironment = null;
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
