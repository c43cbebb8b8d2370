/*
 * Wraps an extended print settings form for a sequence and, if chosen at construction, prints when
 * the user closes the form with OK. The constructor builds the form in edit-and-print or edit-only
 * mode with injections taken from the sequence's internal adaptee, then subscribes to FormClosed.
 * On an OK close with printing enabled, Print shows a progress dialog and runs a batch print
 * engine over the selected report definition and channel. It then shows a log dialog if the engine
 * recorded anything. PrintSettings serializes the edited settings, channel and report definition,
 * and is valid only after an OK result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Mivotor.Common.Controls.ProgressControls;
using Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Mivotor.Torrerix.UserInterface.VisualComponents.PrinterLayout.Views;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;
using Comp = Mivotor.Torrerix.UserInterface.VisualComponents.PrinterLayout.Views.PrintSettingsFormExtended;
using Win32 = System.Windows.Forms.IWin32Window;
using ISequence = Brimerel.Torrerix.Sdk.Interfaces.Data.ISequence;


namespace Brimerel.Torrerix.Sdk.UserInterface
{
  internal class PrintDialog : AdapterItem<Comp>, IPrintDialog
  {
    #region Construction & Destruction

    public PrintDialog(ISequence sequence) : 
      this(sequence, true) 
    {}

    /// <summary>
    /// With printOnClose true the form opens in EditAndPrint mode and the close handler calls
    /// Print. With false it uses EditOnly and the close handler prints nothing.
    /// </summary>
    public PrintDialog(ISequence sequence, bool printOnClose) :
      base(new Comp(printOnClose ? PrintSettingsControl.EditMode.EditAndPrint : PrintSettingsControl.EditMode.EditOnly, new BatchReportInjectionCollection(sequence.GetAdaptee(), false)))
    {
      m_Sequence = sequence;
      m_PrintOnClose = printOnClose;

      Adaptee.FormClosed += OnAdapteeFormClosed;
    }
    #endregion

    #region Data Storage & Access

    private readonly ISequence m_Sequence;
    private readonly bool m_PrintOnClose;

    public string PrintSettings
    {
      get 
      {
        // A Cancel close, or reading before the form has returned any result, throws, so callers
        // should check for OK first.
        if (Adaptee.DialogResult == DialogResult.OK)
        {
          return new BatchReportHelper.PrintSettingsEx(Adaptee.EditingObject, Adaptee.SelectedChannel, Adaptee.SelectedReportDefinition).Serialize();
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    #endregion

    #region Context and data cleaning

    private void Print()
    {
      var adapteeSequence = m_Sequence.GetAdaptee();
      // A fresh injection collection is built from the sequence for this print run, separate from
      // the one given to the form at construction.
      var injections = new BatchReportInjectionCollection(adapteeSequence, false);

      var reportDefinition = Adaptee.SelectedReportDefinition;
      if (reportDefinition != null)
      {
        var channelName = Adaptee.SelectedChannel;
        // Settings edited in the form take priority; without them the report definition's own
        // print settings apply.
        var printSettings = Adaptee.EditingObject ?? reportDefinition.PrintSettings;

        BatchPrintEngine engine = null;
        using (var dlg = new WindowsProgressDialog())
        {
          // The form is already hidden here, so its owner is preferred as the progress dialog's
          // owner.
          dlg.Show(Adaptee.Owner ?? Adaptee);

          engine = new BatchPrintEngine(dlg);

          if (printSettings.CreateElectronicReport == true)
          {
            try
            {
              // The sequence stays recursively locked while the electronic report is created and
              // attached, and finally releases the lock even if printing throws.
              adapteeSequence.LockRecursive();

              // create electronic report
              var electronicReport = engine.Print(reportDefinition, injections, channelName,
                                    printSettings, BatchMode.Off, null, BatchPrintEngine.EngineOptions.None);
              if (electronicReport != null)
              {
                // The new electronic report is parented under the sequence before it is locked.
                electronicReport.Parent = adapteeSequence;

                electronicReport.Lock();
              }

            }
            finally
            {
              adapteeSequence.TryReleaseRecursiveLock();
            }
          }
          else
          {
            engine.Print(reportDefinition, injections, channelName,
                                printSettings, BatchMode.Off, null, BatchPrintEngine.EngineOptions.None);
          }
        }

        // The log dialog opens only after the progress dialog is disposed, and only when the
        // engine recorded at least one log item.
        if (engine != null && engine.Log.LogItems.Count() > 0)
        {
          using (var log = new PrintLogDialog(engine.Log))
            log.ShowDialog(Adaptee.Owner);
        }
      }
      // The selected report definition is disposed after printing. With no selection, Print does
      // nothing.
      if (reportDefinition != null)
        reportDefinition.Dispose(true);
    }
    #endregion

    #region IPrintDialog member - Implementation of Interface

    public void Show(Win32 window)
    {
      // Unlike the other dialog adapters, these calls go to the form directly, without
      // PerformAction.
      Adaptee.Show(window);
    }

    public void Show()
    {
      // The parameterless overloads pass a null owner.
      Show(null);
    }

    public DialogResult ShowDialog(Win32 window)
    {
      return Adaptee.ShowDialog(window);
    }

    public DialogResult ShowDialog()
    {
      return ShowDialog(null);
    }

    #endregion

    #region IDialog Member - Implementation of Interface

    public string Title
    {
      get { return Adaptee.Title; }
      set { Adaptee.Title = value; }
    }

    #endregion

    #region Event-handling members - Support for EventsHelper

    private void OnAdapteeFormClosed(object sender, FormClosedEventArgs e)
    {
      // Only an OK close acts. The form is hidden first so it does not stay visible behind the
      // progress and log dialogs.
      if (Adaptee.DialogResult == DialogResult.OK)
      {
        Adaptee.Visible = false;
        if (m_PrintOnClose)
        {
          Print();
        }
      }
    }

    #endregion

    #region IDisposable - Support for clear destruction

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_Disposed",
      Justification = "This field is a event marker to indicate high level dispose only."), NonSerialized]
    private bool m_Disposed;

    protected virtual void Dispose(bool disposing)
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

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }

}
