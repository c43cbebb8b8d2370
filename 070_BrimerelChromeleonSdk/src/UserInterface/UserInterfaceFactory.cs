/*
 * Creates the SDK's dialog adapters. Print, export and electronic report dialogs are constructed
 * inside a FormulaOneSideBySideActivationContextScope, which is disposed as soon as the
 * constructor returns. The instrument dialogs first call AssureInstrumentAccessInitialized, which
 * fetches the instrument access from CmSdk once and keeps it for the factory's lifetime. The
 * method wizard also checks the CreateInstrumentMethod privilege before its dialog is built.
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.UserManagement;
using Brimerel.Torrerix.Sdk.Utilities;
using log4net;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Torrerix.UserInterface.SDKBackwardCompatibility;


namespace Brimerel.Torrerix.Sdk.UserInterface
{
  internal class UserInterfaceFactory : IUserInterfaceFactory
  {

    #region Logging
    
    private static readonly ILog s_Logger = LogManager.GetLogger(typeof(UserInterfaceFactory));

    #endregion

    #region Construction & Destruction

    public UserInterfaceFactory(IItemFactory factory)
    {
      // Creating the factory off the WinForms GUI thread only logs a warning; construction still
      // completes.
      if (SdkHelper.IsWinFormsGuiThread() == false)
      {
        s_Logger.Warn("It seems the user interface factory was created on a non UI thread.");
      }
    }
    #endregion

    #region Context and data cleaning

    
    /// <summary>
    /// Filled lazily by AssureInstrumentAccessInitialized and null until the first instrument
    /// dialog is requested.
    /// </summary>
    private IInstrumentAccess m_InstrumentAccess;

    #endregion

    #region IUserInterfaceFactory - Implementation of Interface

    public IObjectPickerDialog CreateObjectPickerDialog()
    {
      return new ObjectPickerDialog();
    }

    public IPrintDialog CreatePrintDialog(ISequence sequence)
    {
      // The single-argument print and export overloads default to acting on close.
      return CreatePrintDialog(sequence, true);
    }

    public IPrintDialog CreatePrintDialog(ISequence sequence, bool printOnClose)
    {
      using (new FormulaOneSideBySideActivationContextScope())
      {
        return new PrintDialog(sequence, printOnClose);
      }
    }

    public IExportDialog CreateExportDialog(ISequence sequence)
    {
      return CreateExportDialog(sequence, true);
    }

    public IExportDialog CreateExportDialog(ISequence sequence, bool exportOnClose)
    {
      using (new FormulaOneSideBySideActivationContextScope())
      {
        return new ExportDialog(sequence, exportOnClose);
      }
    }

    public IElectronicReportDialog CreateElectronicReportDialog(ISequence sequence)
    {
      using (new FormulaOneSideBySideActivationContextScope())
      {
        return new ElectronicReportDialog(sequence);
      }
    }

    public IInstrumentMethodWizardDialog CreateInstrumentMethodWizardDialog(IInstrument instrument)
    {
      AssureInstrumentAccessInitialized();

      // The privilege is checked by its enum name, via ToString, after instrument access is
      // fetched and before the wizard is built.
      UserManagementHelper.CheckPrivilege(ServicePrivilege.CreateInstrumentMethod.ToString());
      
      return new InstrumentMethodWizardDialog(instrument);
    }

    public IInstrumentSelectorDialog CreateInstrumentSelectorDialog()
    {
      AssureInstrumentAccessInitialized();

      return new InstrumentSelectorDialog();
    }

    public IInstrumentCommandDialog CreateInstrumentCommandDialog(IInstrument instrument)
    {
      AssureInstrumentAccessInitialized();

      return new InstrumentCommandDialog { Instrument = instrument };
    }

    #endregion

    private void AssureInstrumentAccessInitialized()
    {
      // Only the first call reaches CmSdk and later calls reuse the field. A null result leaves
      // the field null, so the next call tries again.
      if (m_InstrumentAccess == null)
      {
        m_InstrumentAccess = CmSdk.GetInstrumentAccess();
      }
    }
  }
}
