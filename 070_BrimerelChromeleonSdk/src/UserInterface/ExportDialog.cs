using System;
using System.Linq;
using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using BatchReportHelper = Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities.BatchReportHelper;
using BatchReportSettings = Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings;
using ProgressControls = Mivotor.Common.Controls.ProgressControls;
using PrinterLayout = Mivotor.Torrerix.UserInterface.VisualComponents.PrinterLayout.Views;
using ReportDefinition = Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using BatchReporting = Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;

namespace Brimerel.Torrerix.Sdk.UserInterface
{
    /// <summary>
    /// This class provides an implementation of the IExportDialog interface.
    /// </summary>
    internal class ExportDialog : AdapterItem<PrinterLayout.ExportSettingsFormExtended>, IExportDialog, IDisposable
    {
        #region Private Fields
        private ISequence m_Sequence;
        private bool m_ExportOnClose;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialog"/> class.
        /// </summary>
        /// <param name="sequence">The sequence object.</param>
        public ExportDialog(ISequence sequence) : this(sequence, true)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportDialog"/> class.
        /// </summary>
        /// <param name="sequence">The sequence object.</param>
        /// <param name="exportOnClose">if true, export immediately when user clicks OK.</param>
        public ExportDialog(ISequence sequence, bool exportOnClose) : 
            base(new PrinterLayout.ExportSettingsFormExtended(exportOnClose ? PrinterLayout.ExportSettingsControl.EditMode.EnabledWithOnlyDocumentTypes : PrinterLayout.ExportSettingsControl.EditMode.EnabledWith3Modes, 
                new BatchReporting.BatchReportInjectionCollection(sequence.GetAdaptee(),false), BatchReportSettings.BatchMode.PerInjection))
        {
            // exportOnClose also chose the form's edit mode in the base call: true limits it to
            // document types, false enables all three modes.
            m_Sequence = sequence;
            m_ExportOnClose = exportOnClose;
            // This is how OK triggers an export. The handler stays attached for the lifetime of
            // Adaptee.
            Adaptee.FormClosed += OnAdapteeFormClosed;
        }
        #endregion

        #region IExportDialog Implementation
        /// <summary>
        /// Gets the serialized export settings.
        /// </summary>
        /// <remarks>
        /// The returned XML includes more than export settings. To load XML, create a ExportSettingsEx class first then
        /// deserialize.
        /// </remarks>
        /// <example>
        /// ExportSettingsEx settings = new ExportSettingsEx();<br/>
        /// settings.Deserialize(dialog.ExportSettings);<br/>
        /// settings.Settings.ExportFileName = ...
        /// </example>
        public string ExportSettings
        {
            get
            {
                // The check is needed to avoid unintended calls on getter, 
                // because calling on Adaptee.OK is a no-op when in read-only mode.
                if (Adaptee.DialogResult == DialogResult.OK)
                {
                    // Only valid after the form closed with OK; otherwise
                    // InvalidOperationException is thrown. The serialized text also records the
                    // selected channel and report definition.
                    var es = new BatchReportHelper.ExportSettingsEx(Adaptee.EditingExportSettings, Adaptee.SelectedChannel, Adaptee.SelectedReportDefinition);
                    return es.Serialize();
                }
                throw new InvalidOperationException();
            }
        }

        private void Export()
        {
            // A fresh injection collection is built for each export instead of reusing the one
            // handed to the form.
            BatchReporting.BatchReportInjectionCollection coll = new BatchReporting.BatchReportInjectionCollection(m_Sequence.GetAdaptee(), false);

            ReportDefinition.IReportDefinition reportDefinition = Adaptee.SelectedReportDefinition;
            // Without a selected report definition, nothing is exported and no log is shown.
            if (reportDefinition != null)
            {
                string ch = Adaptee.SelectedChannel;

                BatchReportSettings.IExportSettings exportSettings = Adaptee.EditingExportSettings;
                // Falls back to the definition's own export settings when the form holds no edited
                // ones.
                if (exportSettings == null)
                {
                    exportSettings = reportDefinition.ExportSettings;
                }

                BatchReporting.BatchExportEngine exportEngine = null;

                // The progress dialog is disposed as soon as Export returns, before any log dialog
                // appears.
                using (var windowsProgressDialog = new ProgressControls.WindowsExportFileProgressDialog())
                {
                    // The form is already hidden at this point. Its owner is preferred, with the
                    // form itself used only when there is no owner.
                    var owner = Adaptee.Owner ?? Adaptee;
                    windowsProgressDialog.Show(owner);

                    exportEngine = new BatchReporting.BatchExportEngine(windowsProgressDialog);
                    exportEngine.Export(reportDefinition, coll, ch, exportSettings, BatchReportSettings.BatchMode.PerInjection, null);
                }

                // The log dialog appears only when the engine recorded at least one item.
                if (exportEngine != null && exportEngine.Log.LogItems.Count() > 0)
                {
                    using (var exportLogDialog = new PrinterLayout.ExportLogDialog(exportEngine.Log))
                    {
                        // When Owner is null, the log dialog is shown without an owner.
                        exportLogDialog.ShowDialog(Adaptee.Owner);
                    }
                }
            }
            // Disposes the selected definition once the export is done. Nothing happens when none
            // was selected.
            reportDefinition?.Dispose(true);
        }
        #endregion

        #region IDialog Implementation
        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        /// <param name="window">The owner of the dialog box; null for a top-level dialog box.</param>
        public void Show(IWin32Window window)
        {
            // Non-modal display still exports on close, because FormClosed is handled the same way
            // for both display modes.
            this.Adaptee.Show(window);
        }

        /// <summary>
        /// Shows the dialog box.
        /// </summary>
        public void Show()
        {
            Show(null);
        }

        /// <summary>
        /// Shows the dialog box modally.
        /// </summary>
        /// <param name="window">The owner of the dialog box; null for a top-level dialog box.</param>
        /// <returns>The result of the dialog box.</returns>
        public DialogResult ShowDialog(IWin32Window window)
        {
            return Adaptee.ShowDialog(window);
        }

        /// <summary>
        /// Shows the dialog box modally.
        /// </summary>
        /// <returns>The result of the dialog box.</returns>
        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Gets or sets the title of the dialog box.
        /// </summary>
        public string Title
        {
            get { return Adaptee.Title; }
            set { Adaptee.Title = value; }
        }
        #endregion

        #region Event Handling
        private void OnAdapteeFormClosed(object sender, FormClosedEventArgs e)
        {
            // With exportOnClose false, OK only closes the form and the caller reads
            // ExportSettings. Any other result never exports.
            if (this.Adaptee.DialogResult == DialogResult.OK)
            {
                // Need to reset the form, or we get access violation for multiple dialog.
                this.Adaptee.Visible = false;
                if(m_ExportOnClose)
                    Export();
            }
        }
        #endregion

        #region Dispose

        private bool m_Disposed;

        /// <summary>
        /// Safe to call repeatedly: Adaptee is disposed on the first call only, and only when
        /// disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    this.Adaptee?.Dispose();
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
