using System.Windows.Forms;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.UserInterface;
using Brimerel.Torrerix.Sdk.Utilities;
using Dataff = Mivotor.Torrerix.Functionality.DataItemUtilities;
using BRILETEC = Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportView.Wizard;
using CDATA = Mivotor.Torrerix.Data;
using CERD = Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition;

namespace Brimerel.Torrerix.Sdk.UserInterface
{
    /// <summary>
    /// Wraps the creation wizard. A report is produced only when the wizard closes with OK.
    /// </summary>
    internal class ElectronicReportDialog : AdapterItem<BRILETEC.ElectronicReportCreationWizardForm>, IElectronicReportDialog
    {
        private ISequence m_Sequence;

        private IElectronicReport m_ElectronicReport;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElectronicReportDialog"/> class.
        /// </summary>
        /// <param name="sequence">The object that the electronic report item should be exporting report for.</param>
        public ElectronicReportDialog(ISequence sequence) :
            base(new BRILETEC.ElectronicReportCreationWizardForm(sequence.GetAdaptee()))
        {
            this.m_Sequence = sequence;
        }

        /// <summary>
        /// Displays the dialog box.
        /// </summary>
        /// <param name="window">The owner of the dialog.</param>
        /// <returns>Whether the user clicked OK.</returns>
        public DialogResult ShowDialog(IWin32Window window)
        {
            // The sequence is locked recursively for as long as the wizard is open. The finally
            // block releases that lock whether the user cancels, confirms or the dialog throws.
            var seq = this.m_Sequence.GetAdaptee();

            try
            {
                Dataff.SequenceExtensions.LockRecursive(seq);
                var result = Adaptee.ShowDialog(window);

                if (result == DialogResult.OK)
                {
                    var er = Adaptee.ElectronicReport;
                    // The new report is parented to the sequence and then locked before it is
                    // wrapped for callers.
                    er.Parent = seq;
                    CERD.ElectronicReportExtensions.Lock(er);
                    // The as cast yields null if the wrapper is not an IElectronicReport.
                    this.m_ElectronicReport = er.GetSdkWrapper() as IElectronicReport;
                }

                return result;
            }
            finally
            {
                Dataff.SequenceExtensions.TryReleaseRecursiveLock(seq);
            }
        }

        /// <inheritdoc />
        public DialogResult ShowDialog()
        {
            // A null owner shows the wizard without an owner window.
            return ShowDialog(null);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets/sets the title of the dialog.
        /// </summary>
        public string Title
        {
            get
            {
                return Adaptee.Title;
            }

            set
            {
                Adaptee.Title = value;
            }
        }

        /// <summary>
        /// Gets the electronic report item created by the dialog.
        /// </summary>
        /// <remarks>If user clicked cancel, this will return null.</remarks>
        public IElectronicReport ElectronicReport
        {
            get { return this.m_ElectronicReport; }
        }

    }
}
