using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities;
using Mivotor.Common.Controls;
using Mivotor.Common.Controls.SpreadsheetControl;
using Brimerel.Torrerix.Sdk.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.UserManagement;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
  /// <summary>
  /// Implementation of the <see cref="IReportTemplate"/> interface.
  /// </summary>
  internal class ReportTemplate : DataItem<Mivotor.Torrerix.Data.IReportDefinition>, IReportTemplate
  {
    /// <summary>
    /// The internal definition renders into this spreadsheet. It is created in
    /// CreateInternalReportDefinition and disposed in DisposeInternalReportDefinition.
    /// </summary>
    private FormulaOneSpreadsheet m_FormulaOneSpreadSheet;
    /// <summary>
    /// Print, export and electronic report creation render their cloned definitions into this
    /// spreadsheet. It is created and disposed together with the one above, so it exists exactly
    /// when the internal definition does.
    /// </summary>
    private FormulaOneSpreadsheet m_BatchReportingFormulaOneSpreadsheet;
    private ISheetCollection m_SheetsAdapter;
    private IReportDefinition m_InternalReportDefinition;
    private bool m_Disposed;

    public ReportTemplate(Mivotor.Torrerix.Data.IReportDefinition adaptee)
    {
      Initialize(adaptee);
    }

    /// <summary>
    /// The definition and both spreadsheets are created lazily on first access. ResetAdapters and
    /// Dispose release them, and the next access creates them again from the adaptee.
    /// </summary>
    private IReportDefinition InternalReportDefinition
    {
      get
      {
        if (m_InternalReportDefinition == null)
        {
          m_InternalReportDefinition = CreateInternalReportDefinition(Adaptee);
        }
        return m_InternalReportDefinition;
      }
    }

    protected override IEnumerable<string> OnGetPrivilegeIds(PrivilegedOperation operation)
    {
      // The base privileges are always kept. Operations not listed here get only those.
      var privilegeIds = new List<string>(base.OnGetPrivilegeIds(operation));
      switch (operation)
      {
        case PrivilegedOperation.Create:
          privilegeIds.Add("CreateReportTemplate");
          break;
        case PrivilegedOperation.Copy:
          privilegeIds.Add("CopyReportTemplate");
          break;
        case PrivilegedOperation.Move:
          privilegeIds.Add("MoveReportTemplate");
          break;
        case PrivilegedOperation.Delete:
          privilegeIds.Add("DeleteReportTemplate");
          break;
        case PrivilegedOperation.Rename:
          privilegeIds.Add("RenameReportTemplate");
          break;
        case PrivilegedOperation.Modify:
          privilegeIds.Add("ModifyReportTemplate");
          break;
      }
      return privilegeIds;
    }

    /// <summary>
    /// Releases the adapter objects wrapping the underlying data item's child objects.
    /// </summary>
    protected override void ResetAdapters()
    {
      base.ResetAdapters();
      // The sheet adapter wraps the sheet collection of the disposed definition, so it is dropped
      // as well. The next Sheets access rebuilds it on the new definition.
      DisposeInternalReportDefinition();
      m_SheetsAdapter = null;
    }

    // See http://msdn.microsoft.com/de-de/library/fs2xkftw.aspx for standard implementation.
    protected override void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls release the definition only once. base.Dispose is
      // still called every time.
      if (!m_Disposed)
      {
        if (disposing)
        {
          DisposeInternalReportDefinition();
        }
        m_Disposed = true;
      }

      base.Dispose(disposing);
    }

    protected override void OnAdapteeCommitting(object sender, Mivotor.Torrerix.Data.DataItemCommittingEventArgs e)
    {
      base.OnAdapteeCommitting(sender, e);
      // The cache is saved only for a loaded, modified definition. Because of how IsModified
      // works, a commit never creates the definition just to save it.
      if (IsModified)
      {
        InternalReportDefinition.SaveToCache();
      }
    }
    
    #region IReportTemplate Members

    /// <summary>
    /// Gets the sheets of the report template.
    /// </summary>
    public ISheetCollection Sheets
    {
      get
      {
        if (m_SheetsAdapter == null)
        {
          // The adapter is cached until ResetAdapters. Creating it also creates the definition and
          // spreadsheets, so IsModified reflects it from then on.
          m_SheetsAdapter = new SheetCollection(InternalReportDefinition.SheetCollection, reportTemplate: this);
        }
        return m_SheetsAdapter;
      }
    }

    /// <summary>
    /// Retrieves a value indicating whether the report template is modified.
    /// Returns true in the following cases:
    ///   - The report template is new.
    ///   - One or multiple properties of the report template have changed.
    ///   - One or multiple sheets of the report template are added or deleted.
    ///   - The content of one or multiple sheets have changed.
    /// </summary>
    public bool IsModified
    {
      // The field is checked before the property so this query never creates the definition or its
      // spreadsheets. A template whose definition was never loaded reports unmodified.
      get { return (m_InternalReportDefinition != null) && (InternalReportDefinition.IsModified); }
    }

    /// <summary>
    /// Renders the report template.
    /// </summary>
    /// <param name="injection">This injection is used to render the report template.</param>
    /// <param name="channel">Name of the channel that is represented by the injection.</param>
    public void Render(IInjection injection, string channel)
    {
      // The context helper is built on the definition's environment context.
      var dataPresentationContext = new DataPresentationContextHelper(InternalReportDefinition.Environment.Context, false);
      // This is null when the injection is not an IDataItemAdapter, and then the current sample is
      // null.
      var itemAdaptee = GetItemAdaptee(injection);

      // A sequence parent supplies its injections as the sample list. The cast requires that
      // collection to implement IList.
      if (Parent is ISequence parentSequence)
      {
        dataPresentationContext.CurrentSequence = parentSequence.GetAdaptee();
        dataPresentationContext.CurrentSampleList = (IList<Mivotor.Torrerix.Data.IInjection>)parentSequence.GetAdaptee().Injections;
      }
      else if (Parent is IInjectionQuery injectionQuery)
      {
        dataPresentationContext.CurrentInjectionQuery = injectionQuery.GetAdaptee();
        IList<Mivotor.Torrerix.Data.IInjection> injections = new List<Mivotor.Torrerix.Data.IInjection>();
        // The query is executed on every Render, and its results are copied into a new list.
        foreach (var injQueryInjection in injectionQuery.Execute())
        {
          injections.Add(injQueryInjection.GetAdaptee());
        }
        dataPresentationContext.CurrentSampleList = injections;
      }

      dataPresentationContext.CurrentSample = itemAdaptee;
      dataPresentationContext.CurrentChannelName = channel;

      // The spreadsheet component is created and rendered inside the same kind of activation
      // scope.
      using (new FormulaOneSideBySideActivationContextScope())
      {
        InternalReportDefinition.Render(RenderOptions.Formatting | RenderOptions.Printing);
      }
    }

    /// <summary>
    /// Sends the specified injections to the printer as a report.
    /// The printer settings and print preferences are obtained from the preferences that are stored with the report template.
    /// </summary>
    /// <param name="injections">The injections to print.</param>
    /// <param name="channel">The channel to print.</param>
    /// <returns>The result of the print operation.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="injections"/> is <c>null</c> or <paramref name="channel"/> contains only white spaces or is <c>null</c>.
    /// </exception>
    public IPrintReportResult Print(IEnumerable<IInjection> injections, string channel)
    {
      // The template's own printer settings are passed on. The overload writes them into a clone
      // of the same print settings.
      return Print(injections, channel, InternalReportDefinition.PrintSettings.ReadPrinterSettings(), null);
    }

    /// <summary>
    /// Sends the specified injections to the printer as a report.
    /// The printer settings and print preferences are obtained from the preferences that are stored with the report template or from the specified parameters.
    /// </summary>
    /// <param name="injections">The injections to print.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="printerSettings">The settings of the printer. Can be <c>null</c> to use the ones from the template preferences.</param>
    /// <param name="sheetsToReportDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be printed in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get printed.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets printed.
    /// </param>
    /// <returns>The result of the print operation.</returns>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="injections"/> is <c>null</c> or <paramref name="channel"/> contains only white spaces or is <c>null</c>.
    /// </exception>
    public IPrintReportResult Print(IEnumerable<IInjection> injections, string channel, PrinterSettings printerSettings,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToReportDelegate)
    {
      if (injections == null)
      {
        throw new ArgumentNullException("injections");
      }
      // An empty channel also throws ArgumentNullException.
      if (string.IsNullOrEmpty(channel))
      {
        throw new ArgumentNullException("channel");
      }
      CheckPrivilege("GeneralPrint");
      // The unsaved-data check runs before the reload below, so it sees in-memory modifications.
      CheckPrintExportUnsavedDataPrivilege(injections);
      // Writing printer settings into a clone keeps the template's stored print settings
      // unchanged.
      var printSettings = ((ICloneable)InternalReportDefinition.PrintSettings).Clone() as IPrintSettings;
      if (printerSettings != null)
      {
        printSettings.WritePrinterSettings(printerSettings);
      }

      // A null delegate builds the engine without one, so the engine's default sheet selection
      // applies.
      SheetsToReportDelegateAdapter sheetsToReportAdapter = null;
      if (sheetsToReportDelegate != null)
      {
        sheetsToReportAdapter = new SheetsToReportDelegateAdapter(this, sheetsToReportDelegate);
      }

      var injectionCollection = new BatchReportInjectionCollection(ConvertToInternalInjections(injections));
      ReloadParent(injectionCollection);

      using (var cloned = ((ICloneable)InternalReportDefinition).Clone() as IReportDefinition)
      {
        // The clone renders into the batch spreadsheet and leaves the internal definition and its
        // spreadsheet unchanged. The batch spreadsheet exists here only because the internal
        // definition was created earlier in this method, at the print settings clone. Moving that
        // access below this line would leave the field null.
        cloned.Renderer = m_BatchReportingFormulaOneSpreadsheet.Workbook;

        // The engine instance is per call. Its log is read after Print and wrapped in the result.
        var printEngine = sheetsToReportAdapter != null ? new BatchPrintEngine(sheetsToReportAdapter.GetSheetsToReport) : new BatchPrintEngine();
        printEngine.Print(cloned, injectionCollection, channel, printSettings, BatchMode.Single, null, BatchPrintEngine.EngineOptions.None);
        return new PrintReportResult(printEngine.Log);
      }
    }

    public IExportReportResult Export(IEnumerable<IInjection> injections, string channel)
    {
      // The argument checks, privilege checks and the export all run inside the export activation
      // scope.
      using (new ExportingSideBySideActivationContextScope())
      {
        if (injections == null)
        {
          throw new ArgumentNullException("injections");
        }
        if (string.IsNullOrEmpty(channel))
        {
          throw new ArgumentNullException("channel");
        }

        // The template's stored export settings drive this overload. They are cloned before use,
        // and each enabled format needs its own privilege.
        var exportSettings = ((ICloneable)InternalReportDefinition.ExportSettings).Clone() as IExportSettings;
        if (exportSettings.ExportRawDataToText || exportSettings.ExportResultsToText)
        {
          CheckPrivilege("ExportText");
        }
        if (exportSettings.ExportResultsToPDF)
        {
          CheckPrivilege("ExportPDF");
        }
        if (exportSettings.ExportResultsToExcel)
        {
          CheckPrivilege("ExportXLS");
        }
        if (exportSettings.ExportResultsToGAML)
        {
          CheckPrivilege("ExportGAML");
        }
        if (exportSettings.ExportResultsToAnDI)
        {
          CheckPrivilege("ExportAnDI");
        }
        if (exportSettings.ExportDataToRaw)
        {
          CheckPrivilege("ExportRAW");
        }
        if (exportSettings.ExportResultsToCmbx)
        {
          CheckPrivilege("ExportTorrerixData");
        }
        if (exportSettings.ExportResultsToADF)
        {
          CheckPrivilege("ExportADF");
        }
        if (exportSettings.CallExternalProgram)
        {
          CheckPrivilege("CallExternalProgram");
        }
        // The unsaved-data check comes after every format privilege check, so a missing format
        // privilege is reported first.
        CheckPrintExportUnsavedDataPrivilege(injections);
        var injectionCollection = new BatchReportInjectionCollection(ConvertToInternalInjections(injections));

        ReloadParent(injectionCollection);

        using (var cloned = ((ICloneable)InternalReportDefinition).Clone() as IReportDefinition)
        {
          cloned.Renderer = m_BatchReportingFormulaOneSpreadsheet.Workbook;

          // No sheet selection delegate is given, so all formats use the engine's default
          // selection.
          var exportEngine = new BatchExportEngine();
          exportEngine.Export(cloned, injectionCollection, channel, exportSettings, BatchMode.Single, null);
          return new ExportReportResult(exportEngine.Log);
        }
      }
    }

    /// <summary>
    /// Exports the report template to Excel.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the Excel workbook into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.xls"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToExcelDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to Excel in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to Excel.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to Excel.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToExcel(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToExcelDelegate)
    {
      // The format privilege is checked before any argument validation in the shared Export
      // method.
      CheckPrivilege("ExportXLS");
      return Export(ExportFormat.Excel, injections, channel, fileName, sheetsToExportToExcelDelegate);
    }

    /// <summary>
    /// Exports the report template to PDF.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the PDF workbook into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.pdf"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToPdfDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to PDF in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to PDF.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to PDF.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToPdf(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToPdfDelegate)
    {
      CheckPrivilege("ExportPDF");
      return Export(ExportFormat.Pdf, injections, channel, fileName, sheetsToExportToPdfDelegate);
    }

    /// <summary>
    /// Exports the report template to text.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the text file into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.txt"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToTextDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to text in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to text.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to text.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToText(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToTextDelegate)
    {
      CheckPrivilege("ExportText");
      return Export(ExportFormat.Text, injections, channel, fileName, sheetsToExportToTextDelegate);
    }

    /// <summary>
    /// Exports the report template to GAML.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the GAML file(s) into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.gaml"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToGamlDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to GAML in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to GAML.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to GAML.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToGaml(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToGamlDelegate)
    {
      CheckPrivilege("ExportGAML");
      // Only the GAML and AnDI exports wrap the shared Export in the export activation scope.
      using (new ExportingSideBySideActivationContextScope())
      {
        return Export(ExportFormat.Gaml, injections, channel, fileName, sheetsToExportToGamlDelegate);
      }
    }

    /// <summary>
    /// Exports the report template to AnDI.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the AnDI files into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToAndiDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to AnDI in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to AnDI.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to AnDI.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToAndi(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToAndiDelegate)
    {
      CheckPrivilege("ExportAnDI");
      using (new ExportingSideBySideActivationContextScope())
      {
        return Export(ExportFormat.Andi, injections, channel, fileName, sheetsToExportToAndiDelegate);
      }
    }

    /// <summary>
    /// Exports the report template to RAW format.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the RAW file into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.raw"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToRawDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to RAW in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to RAW.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to RAW.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToRaw(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToRawDelegate)
    {
      CheckPrivilege("ExportRAW");
      return Export(ExportFormat.Raw, injections, channel, fileName, sheetsToExportToRawDelegate);
    }

    /// <summary>
    /// Exports the report template to CMBX format.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the CMBX file into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.cmbx"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToCmbxDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to CMBX in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to CMBX.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to CMBX.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToCmbx(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToCmbxDelegate)
    {
      CheckPrivilege("ExportTorrerixData");
      return Export(ExportFormat.Cmbx, injections, channel, fileName, sheetsToExportToCmbxDelegate);
    }

    /// <summary>
    /// Exports the report template to ADF format.
    /// The export settings are not read from the preferences of the report template.
    /// </summary>
    /// <param name="injections">The injections whose data is to be exported.</param>
    /// <param name="channel">The channel to print.</param>
    /// <param name="fileName">Specifies the file name of the ADF file into which the injection data is exported.
    /// Note that if the name of an existing target report is chosen and the global file overwrite mode is to prompt (see <see cref="IWorkstation.FileOverwriteMode"/>), the overwrite is performed without prompting for confirmation.
    /// You can specify a complete path (e.g. specify <c>"C:\Test\Report1.adf"</c>), a relative path or no path at all.
    /// If you specify a relative path or you do not specify a path at all, the instrument method folder of the Torrerix console installation is used as the folder location.
    /// Torrerix variables are not supported for the specification of the file name of the report.
    /// </param>
    /// <param name="sheetsToExportToAdfDelegate">
    /// The execution of the delegate returns the names of the sheets that shall be exported to ADF in the element order shown in the batch report tree.
    /// The execution rule of the delegate is:
    ///   - For a sheet during formatting:  Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    ///   - For a sheet during printing:    Return those sheets whose names are returned by the evaluation of the formula and which are checked in the tree list.
    /// If the delegate returns <c>null</c> or fails to do so due to errors in the formula then by default all sheets of the report definition get exported to ADF.
    /// If the delegate returns an empty list (i.e. has no current elements) then no sheet gets exported to ADF.
    /// </param>
    /// <returns>The result of the export operation.</returns>
    public IExportReportResult ExportToAdf(IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportToAdfDelegate)
    {
      CheckPrivilege("ExportADF");
      return Export(ExportFormat.Adf, injections, channel, fileName, sheetsToExportToAdfDelegate);
    }

    /// <summary>
    /// Callers check the privilege for the format before calling here. Channel and file name must
    /// be non-null and non-empty.
    /// </summary>
    private IExportReportResult Export(ExportFormat exportFormat, IEnumerable<IInjection> injections, string channel, string fileName,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToExportDelegate)
    {

      // An empty channel also throws ArgumentNullException, not ArgumentException.
      if (string.IsNullOrEmpty(channel))
      {
        throw new ArgumentNullException("channel");
      }
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("fileName");
      }

      // This check runs before ReloadParent, so it sees the in-memory modified state of the
      // template and sequences.
      CheckPrintExportUnsavedDataPrivilege(injections);

      // The template's own export settings are cloned so this call never changes the stored
      // preferences.
      var exportSettings = ((ICloneable)InternalReportDefinition.ExportSettings).Clone() as IExportSettings;

      // Every format and the external program call are switched off first. This makes only the
      // requested format run, even if the template enables others.
      exportSettings.ExportRawDataToText = false;
      exportSettings.ExportResultsToExcel = false;
      exportSettings.ExportResultsToPDF = false;
      exportSettings.ExportResultsToText = false;
      exportSettings.ExportResultsToAnDI = false;
      exportSettings.ExportResultsToGAML = false;
      exportSettings.ExportDataToRaw = false;
      exportSettings.ExportResultsToCmbx = false;
      exportSettings.ExportResultsToADF = false;
      exportSettings.CallExternalProgram = false;
      // Location and directory formula are cleared, so fileName alone decides where the file goes.
      exportSettings.Location = string.Empty;
      exportSettings.DirectoryFormula = string.Empty;

      // Exactly one of these blocks matches, and it turns on the requested format and sets its
      // file name formula.
      if (exportFormat == ExportFormat.Excel)
      {
        exportSettings.ExportResultsToExcel = true;
        exportSettings.ExcelResultParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Pdf)
      {
        exportSettings.ExportResultsToPDF = true;
        exportSettings.PDFResultParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Text)
      {
        exportSettings.ExportResultsToText = true;
        exportSettings.TextResultParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Gaml)
      {
        exportSettings.ExportResultsToGAML = true;
        exportSettings.GAMLExportParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Andi)
      {
        exportSettings.ExportResultsToAnDI = true;
        exportSettings.AnDIExportParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Raw)
      {
        exportSettings.ExportDataToRaw = true;
        exportSettings.RawFormatExportParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Cmbx)
      {
        exportSettings.ExportResultsToCmbx = true;
        exportSettings.CmbxExportParameters.FileNameFormula = fileName;
      }

      if (exportFormat == ExportFormat.Adf)
      {
        exportSettings.ExportResultsToADF = true;
        exportSettings.ADFExportParameters.FileNameFormula = fileName;
      }

      SheetsToReportDelegateAdapter sheetsToReportAdapter = null;
      if (sheetsToExportDelegate != null)
      {
        sheetsToReportAdapter = new SheetsToReportDelegateAdapter(this, sheetsToExportDelegate);
      }

      var injectionCollection = new BatchReportInjectionCollection(ConvertToInternalInjections(injections));

      ReloadParent(injectionCollection);

      using (var cloned = ((ICloneable)InternalReportDefinition).Clone() as IReportDefinition)
      {
        cloned.Renderer = m_BatchReportingFormulaOneSpreadsheet.Workbook;

        BatchExportEngine exportEngine;

        // With no delegate, every format uses the engine's default sheet selection. With a
        // delegate, it is passed only for the requested format.
        if (sheetsToReportAdapter == null)
        {
          exportEngine = new BatchExportEngine();
        }
        else if (exportFormat == ExportFormat.Pdf)
        {
          exportEngine = new BatchExportEngine(pdfSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Excel)
        {
          exportEngine = new BatchExportEngine(xlsSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Text)
        {
          exportEngine = new BatchExportEngine(textSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Gaml)
        {
          exportEngine = new BatchExportEngine(gamlSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Andi)
        {
          exportEngine = new BatchExportEngine(andiSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Raw)
        {
          exportEngine = new BatchExportEngine(rawSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Cmbx)
        {
          exportEngine = new BatchExportEngine(cmbxSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else if (exportFormat == ExportFormat.Adf)
        {
          exportEngine = new BatchExportEngine(adfSheetsToReportDelegate: sheetsToReportAdapter.GetSheetsToReport);
        }
        else
        {
          // This is reached only when a delegate was given and the value is outside the eight
          // members above.
          throw new ArgumentException(string.Format("Invalid file format '{0}'", exportFormat));
        }

        exportEngine.Export(cloned, injectionCollection, channel, exportSettings, BatchMode.Single, null);
        return new ExportReportResult(exportEngine.Log);
      }
    }

    /// <summary>
    /// A null collection does nothing. If the collection has a sequence backed by a data source,
    /// only that sequence is reloaded. Otherwise each injection's parent with a data source is
    /// reloaded, once per injection, so a parent shared by several injections is reloaded several
    /// times.
    /// </summary>
    private void ReloadParent(BatchReportInjectionCollection collection)
    {
      if (collection == null)
      {
        return;
      }

      if ((collection.Sequence != null) && (collection.Sequence.DataSource != null))
      {
        collection.Sequence.Reload();
      }
      else
      {
        foreach (var injection in collection.AllInjections)
        {
          if ((injection.Parent != null) && (injection.Parent.DataSource != null))
          {
            injection.Parent.Reload();
          }
        }
      }
    }
    #endregion

    /// <summary>
    /// The privilege is checked before the sequence is touched, so a denial leaves no lock behind.
    /// The print log is assigned only when creation returns normally. If an exception is thrown, it
    /// propagates and the caller gets no log.
    /// </summary>
    internal IElectronicReport CreateElectronicReport(ISequence sequence, string channel,
      Func<IReportTemplate, IInjection, IEnumerable<string>> sheetsToFreezeDelegate, out PrintLog printLog)
    {
      CheckPrivilege("CreateElectronicReport");
      var sequenceDataItem = sequence.GetAdaptee();
      try
      {
        // The recursive lock is held for the whole rendering, which reads the sequence and its
        // injections. The finally block attempts the release even when LockRecursive itself or the
        // engine throws.
        sequenceDataItem.LockRecursive();
        var printSettings = ((ICloneable)InternalReportDefinition.PrintSettings).Clone() as IPrintSettings;
        printSettings.CreateElectronicReport = true;
        
        SheetsToReportDelegateAdapter adapterDelegate = null;
        if (sheetsToFreezeDelegate != null)
        {
          adapterDelegate = new SheetsToReportDelegateAdapter(this, sheetsToFreezeDelegate);
        }

        using (var cloned = ((ICloneable)InternalReportDefinition).Clone() as IReportDefinition)
        {
          cloned.Renderer = m_BatchReportingFormulaOneSpreadsheet.Workbook;
          var printEngine = adapterDelegate != null ? new BatchPrintEngine(adapterDelegate.GetSheetsToReport) : new BatchPrintEngine();

          var electronicReport = printEngine.CreateElectronicReport(cloned,
            new BatchReportInjectionCollection(sequenceDataItem, false), channel, sequenceDataItem, printSettings, BatchMode.Single) as Mivotor.Torrerix.Data.ElectronicReport;

          printLog = printEngine.Log;

          // A null result still hands the engine log back through printLog, so the caller can see
          // why nothing was created.
          if (electronicReport == null)
          {
            return null;
          }
          // The new electronic report is attached to the sequence it was rendered from before
          // being wrapped.
          electronicReport.Parent = sequenceDataItem;
          return new ElectronicReport(electronicReport);
        }
      }
      finally
      {
        sequenceDataItem.TryReleaseRecursiveLock();
      }
    }

    /// <summary>
    /// These values are used only to pick the settings and the engine delegate in Export. The error
    /// message formats the name, not the number.
    /// </summary>
    private enum ExportFormat
    {
      Excel = 0,
      Pdf = 1,
      Text = 2,
      Gaml = 3,
      Andi = 4,
      Raw = 5,
      Cmbx = 6,
      Adf = 7
    }
    
    /// <summary>
    /// The internal definition renders into the first spreadsheet. The second is kept for clones
    /// used by batch printing and exporting. Each definition gets a freshly created environment.
    /// </summary>
    private IReportDefinition CreateInternalReportDefinition(Mivotor.Torrerix.Data.IReportDefinition adaptee)
    {
      IReportDefinition reportDefinition;

      using (new FormulaOneSideBySideActivationContextScope())
      {
        // create render and report formula one spreadsheets
        m_FormulaOneSpreadSheet = new FormulaOneSpreadsheet();
        m_BatchReportingFormulaOneSpreadsheet = new FormulaOneSpreadsheet();
        reportDefinition = ReportDefinitionFactory.CreateReportDefinition(adaptee: adaptee, environment: Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.Utilities.CreateEnvironment(), changeCommandTarget: null, renderer: m_FormulaOneSpreadSheet.Workbook);
      }

      return reportDefinition;
    }

    /// <summary>
    /// The definition is disposed before the spreadsheets it renders into. Every field is nulled,
    /// so repeated calls do nothing and the lazy getter can recreate everything.
    /// </summary>
    private void DisposeInternalReportDefinition()
    {
      var disposable = m_InternalReportDefinition;
      if (disposable != null)
      {
        disposable.Dispose();
        m_InternalReportDefinition = null;
      }

      if (m_FormulaOneSpreadSheet != null)
      {
        m_FormulaOneSpreadSheet.Dispose();
        m_FormulaOneSpreadSheet = null;
      }

      if (m_BatchReportingFormulaOneSpreadsheet != null)
      {
        m_BatchReportingFormulaOneSpreadsheet.Dispose();
        m_BatchReportingFormulaOneSpreadsheet = null;
      }
    }

    /// <summary>
    /// With the PrintExportUnsavedData privilege nothing is checked and the injections are not
    /// enumerated. Without it, a modified template or any modified parent sequence throws.
    /// Injections whose parent is not an ISequence are not checked.
    /// </summary>
    private void CheckPrintExportUnsavedDataPrivilege(IEnumerable<IInjection> injections)
    {
      if (!HasPrivilege("PrintExportUnsavedData"))
      {
        if (IsModified)
        {
          throw UserManagementHelper.CreateException("PrintExportUnsavedData");
        }

        foreach (var sequence in GetSequencesOfInjections(injections))
        {
          if (sequence.IsModified)
          {
            throw UserManagementHelper.CreateException("PrintExportUnsavedData");
          }
        }
      }
    }

    /// <summary>
    /// Each sequence is kept once, in the order of first appearance. For example, three injections
    /// from sequences A, A and B give [A, B]. Contains uses the sequences' own equality.
    /// </summary>
    private IEnumerable<ISequence> GetSequencesOfInjections(IEnumerable<IInjection> injections)
    {
      IList<ISequence> sequences = new List<ISequence>();
      foreach (var injection in injections)
      {
        if (injection.Parent is ISequence parentSequence && !sequences.Contains(parentSequence))
        {
          sequences.Add(parentSequence);
        }
      }
      return sequences;
    }

    private static Mivotor.Torrerix.Data.IInjection GetItemAdaptee(IInjection adapter)
    {
      // This returns null for a null adapter, a non-adapter, or an adaptee of another type.
      return (adapter as IDataItemAdapter)?.Adaptee as Mivotor.Torrerix.Data.IInjection;
    }

    /// <summary>
    /// The result has the same length and order as the input. An injection that is not an
    /// IDataItemAdapter becomes a null entry. The callers enumerate the injections once for the
    /// unsaved-data check and once here, so a lazy sequence runs twice.
    /// </summary>
    private static IEnumerable<Mivotor.Torrerix.Data.IInjection> ConvertToInternalInjections(IEnumerable<IInjection> injections)
    {
      IList<Mivotor.Torrerix.Data.IInjection> internalInjections = new List<Mivotor.Torrerix.Data.IInjection>();
      foreach (var injection in injections)
      {
        internalInjections.Add(GetItemAdaptee(injection));
      }
      return internalInjections;
    }

    /// <summary>
    /// This returns the first Error item's message and drops any later errors. It returns null when
    /// there is no error or HasError is set without an Error item. reportLog must not be null.
    /// </summary>
    public static SdkException CreateException(ReportLog reportLog)
    {
      // Get the first error in the report log, if any
      if (reportLog.HasError)
      {
        var firstErrorItem = reportLog.LogItems.FirstOrDefault(l => l.LogItemType ==
                                                                LogItemType.Error);
        if (firstErrorItem != null)
        {
          return new SdkException(firstErrorItem.Message);
        }
      }
      return null;
    }
  }
}
