/*
 * Static helpers that open creation dialogs for sequences, worklist-imported sequences, instrument
 * methods, processing methods, electronic reports and report definitions. Each returns the created
 * item through an out parameter, and the bool result is true exactly when that item is non-null.
 * All paths except the report-definition one first check a named user privilege and otherwise
 * return false without showing anything. Items identified by a URI are looked up in ItemCache, so
 * a result missing from the cache counts as failure. Electronic report creation also locks the
 * sequence recursively around the wizard and saves either in its own transaction or into an
 * existing frame transaction.
 */
using System;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Functionality.DataItemUtilities;
using Mivotor.Torrerix.Functionality.Exporting.WorklistImport;
using Mivotor.Torrerix.InstrumentMethodEditor;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Shell.Properties;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;
using Mivotor.Torrerix.UserInterface.CommonControls.ProcessingMethodControls.ProcessingMethodCreationWizard;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions;
using Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition;
using Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportView.Wizard;
using Brimerel.Torrerix.UserInterface.VisualComponents.ReportDesigner;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// Helper to invoke Wizards.
    /// </summary>
    internal class WizardInvokeHelper
    {
        /// <summary>
        /// Creates sequence using Sequence Wizard.
        /// </summary>
        public static bool TryInvokeSequenceWizard(IFolder folder, out ISequence sequence)
        {
            // Passes no default instrument, so the wizard opens without a preselected instrument.
            return TryInvokeSequenceWizard(folder, null, out sequence);
        }

        /// <summary>
        /// Creates sequence using <see cref="SequenceWizard"/>.
        /// </summary>
        public static bool TryInvokeSequenceWizard(IFolder folder, IInstrument defaultInstrument, out ISequence sequence)
        {
            // The out parameter stays null when the privilege check fails, which makes the method
            // return false.
            sequence = null;
            if (ContainedObjectsHelper.HasUserPrivilege("CreateSequenceViaWizard"))
            {
                using (var wizard = new SequenceWizard(folder, defaultInstrument))
                {
                    // Both conditions must hold. An OK result whose URI is not in the cache still
                    // yields false, and the as-cast gives null if the cached item is not a
                    // sequence.
                    if (wizard.ShowDialog() == DialogResult.OK &&
                        ItemCache.Exists(wizard.SequenceUri))
                    {
                        sequence = ItemCache.GetItem(wizard.SequenceUri) as ISequence;
                    }
                }
            }
            return sequence != null;
        }

        /// <summary>
        /// Lets the user pick a single worklist file, imports it into the folder and returns the
        /// sequence the import produced.
        /// </summary>
        public static bool TryInvokeWorklistImport(IWin32Window owner, IFolder folder, out ISequence sequence)
        {
            sequence = null;
            if (ContainedObjectsHelper.HasUserPrivilege("CreateSequenceFromWorklist"))
            {
                using (var fldOpen = new OpenFileDialog())
                {
                    fldOpen.Filter = XmlWorklistImport.XmlWorklistAllFilesFilter;
                    fldOpen.Multiselect = false;
                    if (fldOpen.ShowDialog(owner) == DialogResult.OK)
                    {
                        var filename = fldOpen.FileName;
                        XmlWorklistImport import = new XmlWorklistImport();
                        Uri sequenceUri;
                        // A null folder passes a null target location to the import. The import's
                        // results are reported to the user whether or not the import succeeded,
                        // but a missing or non-sequence result returns false.
                        if (import.TryImport(filename, folder?.Url, out sequenceUri))
                        {
                            if (ItemCache.Exists(sequenceUri))
                                sequence = ItemCache.GetItem(sequenceUri) as ISequence;
                        }
                        import.ReportResults(owner, true);
                    }
                }
            }
            return sequence != null;
        }

        /// <summary>
        /// Opens the instrument-method wizard with the given instrument and preferred location and
        /// returns the method it produced.
        /// </summary>
        public static bool TryInvokeInstrumentMethodWizard(IWin32Window owner, IInstrument defaultInstrument, Uri defaultLocation,
            out IInstrumentMethod instrumentMethod)
        {
            // The owner is mandatory here and is checked before the privilege, so a null owner
            // throws even for users without the privilege.
            if (owner == null) throw new ArgumentNullException(nameof(owner));

            instrumentMethod = null;
            if (ContainedObjectsHelper.HasUserPrivilege("CreateInstrumentMethod"))
            {
                using (InstrumentMethodWizardForm wiz = new InstrumentMethodWizardForm())
                {
                    // Options and preferred location are set before ShowWizard so they are in
                    // place when the wizard opens.
                    wiz.WizardControl.Options.FinishOptions = InstrumentMethodWizardFinishOptions.ImdExpert;
                    wiz.WizardControl.PreferredLocation = defaultLocation;
                    if (wiz.ShowWizard(owner, defaultInstrument) == DialogResult.OK)
                    {
                        // The wizard's data item is taken only on OK. If it is null, the method
                        // still reports failure.
                        instrumentMethod = wiz.WizardControl.DataItem;
                    }
                }
            }
            return instrumentMethod != null;
        }

        /// <summary>
        /// Creates a processing method under parentItem through the creation wizard and, on
        /// success, opens it in a frame.
        /// </summary>
        public static bool TryInvokeProcessingMethodWizard(IWin32Window owner, IInstrument defaultInstrument,IParentItem parentItem, out IProcessingMethod processingMethod)
        {
            if (parentItem == null) throw new ArgumentNullException(nameof(parentItem));
            // The runtime type of parentItem must be allowed to contain processing methods.
            // Otherwise the call fails before any privilege check or dialog.
            if (!DataItem.IsParentOfType(parentItem.GetType(), typeof(IProcessingMethod))) throw new ArgumentOutOfRangeException(nameof(parentItem));

            processingMethod = null;
            if (ContainedObjectsHelper.HasUserPrivilege("CreateProcessingMethod"))
            {
                // Without a default instrument, no preferred application location is passed to the
                // wizard.
                Uri preferredApplicationUri = defaultInstrument?.ApplicationUri;
                using (var wiz = new ProcessingMethodCreationWizardForm(
                           parentItem: parentItem,
                           defaultApplicationLocation: preferredApplicationUri,
                           showCreateOptions: true))
                {
                    if (((Form)wiz).ShowDialog(owner) == DialogResult.OK)
                    {
                        // The method is created or replaced inside a transaction only after OK, so
                        // cancelling creates nothing.
                        processingMethod = wiz.Context.CreateOrReplaceProcessingMethodUsingTransaction();
                    }
                }
            }

            if (processingMethod != null)
            {
                FrameInfo frame = FrameManager.OpenProcessingMethod(processingMethod);
                // FrameManager may return no frame, in which case nothing is activated but the
                // method still returns true.
                frame?.ActivateFrame();
            }

            return processingMethod != null;
        }

        /// <summary>
        /// Creates an electronic report for a sequence after checking external library references
        /// and pending changes. The sequence is locked while the wizard is open, and the result is
        /// saved or attached depending on whether a frame transaction exists.
        /// </summary>
        public static bool TryInvokeElectronicReportWizard(IWin32Window owner, IInstrument defaultInstrument, IParentItem parentItem, out IElectronicReport electronicReport)
        {
            if (parentItem == null) throw new ArgumentNullException(nameof(parentItem));
            if (!DataItem.IsParentOfType(parentItem.GetType(), typeof(IElectronicReport))) throw new ArgumentOutOfRangeException(nameof(parentItem));

            // The type check above is not enough: only a sequence parent is accepted, and any
            // other parent type throws.
            ISequence sequence = parentItem as ISequence;
            if (sequence == null)
                throw new ArgumentException("parentItem must be a sequence");

            electronicReport = null;
            // A sequence that is already locked skips everything and the method returns false.
            if (ContainedObjectsHelper.HasUserPrivilege("CreateElectronicReport") && !sequence.Locked)
            {
                try
                {
                    // Check for library annotations to external libraries
                    LibraryReferenceStatus status =
                        ExternalReferenceHelper.CheckForExternalSpectralLibraries(sequence);

                    if (status.AffectedItemsFound)
                    {
                        var result = LibraryReferenceDlg.ShowContinueWithExternalLibraryReferencesDlg(
                            status.AffectedItems, owner);
                        // Declining to continue returns before the lock is taken, so there is
                        // nothing to release.
                        if (result == DialogResult.No || result == DialogResult.Cancel)
                            return false;
                    }

                    FrameTransactionContext txContext = DataTransactionContext.GetTxContext(parentItem);
                    // Pending modifications in the parent's transaction context abort creation.
                    // The exception is caught by the general handler below and reported as a
                    // technical error.
                    if (txContext != null && txContext.AllModifiedDataItems.Count() > 0)
                        throw new Exception(Resources.Err_CannotCreateEReportWithPendingChanges);

                    // Loading an eReport with missing spectra library files fails at runtime if no feedback
                    // message is given. By providing a feedback location from calling to electronic report creation wizard
                    // both places (here, and in the wizard) are able to display and remove such messages.
                    IMultiMessageBarController consoleMessageBarController = Application.OpenForms.OfType<IConsoleEnvironmentProvider>()
                        .Where(provider => provider.ConsoleEnvironment.SelectedCategory ==
                                           ConsoleCategory.SequenceExplorer)
                        .Select(provider => provider.ConsoleEnvironment.MessageBarController)
                        .FirstOrDefault();

                    // The message bar passed to the wizard belongs to the first open console form
                    // whose selected category is the Sequence Explorer, or is null if there is
                    // none.
                    Uri preferedApplicationUri = defaultInstrument != null ? defaultInstrument.ApplicationUri : null;
                    using (var ereportWiz = new ElectronicReportCreationWizardForm(parentItem, preferedApplicationUri, consoleMessageBarController))
                    {
                        // The lock is taken just before the dialog. Every branch below releases it
                        // except the one that attaches the report to an existing transaction
                        // context.
                        sequence.LockRecursive();
                        if (ereportWiz.ShowDialog(owner) == DialogResult.OK)
                        {
                            // If the wizard returns no location, or the location is not in the
                            // cache, nothing is saved and the sequence lock is released.
                            if (ereportWiz.WizardContext.Location != null &&
                                ItemCache.TryExists(ereportWiz.WizardContext.Location))
                            {
                                // Save the new electronic report to the respective location
                                IParentItem folderOrSequence = ItemCache.GetItem(ereportWiz.WizardContext.Location) as IParentItem;
                                if (folderOrSequence != null)
                                {
                                    electronicReport = ereportWiz.ElectronicReport;

                                    // With no existing transaction context, the report is saved
                                    // immediately in its own authorized transaction.
                                    if (DataTransactionContext.GetTxContext(folderOrSequence) == null)
                                    {
                                        PrivilegedActionResult authorizationResult = ContainedObjectsHelper.AuthorizeAndComment(folderOrSequence, "CreateElectronicReport", null);
                                        if (!authorizationResult.IsAuthorized)
                                        {
                                            sequence.TryReleaseRecursiveLock();
                                            // electronicReport is already assigned at this point,
                                            // so the out value is non-null even though false is
                                            // returned.
                                            return false;
                                        }

                                        // RequiresNew runs the save in a new transaction
                                        // independent of any ambient one, with no practical
                                        // timeout.
                                        using (var scope = new TransactionScope(TransactionScopeOption.RequiresNew , TimeSpan.MaxValue))
                                        {
                                            // Setting Parent inside the scope makes attaching the
                                            // report part of this transaction. A non-empty
                                            // authorization comment is recorded on the same
                                            // transaction.
                                            electronicReport.Parent = folderOrSequence;

                                            if (!string.IsNullOrEmpty(authorizationResult.Comment))
                                            {
                                                TransactionHelper.SetTransactionComment(Transaction.Current, authorizationResult.Comment);
                                            }

                                            // Without Complete, disposing the scope would roll
                                            // back the parent assignment.
                                            scope.Complete();
                                        }
                                        sequence.TryReleaseRecursiveLock();
                                    }
                                    else
                                    {
                                        // With an existing transaction context, the report joins
                                        // its pending changes instead of being committed. It is
                                        // locked and opened in a frame, and the sequence lock is
                                        // kept.
                                        electronicReport.Parent = folderOrSequence;
                                        electronicReport.Lock();
                                        FrameInfo frame = FrameManager.OpenElectronicReport(electronicReport);
                                        frame?.ActivateFrame();
                                    }
                                }
                                else
                                {
                                    sequence.TryReleaseRecursiveLock();
                                }
                            }
                            else
                            {
                                sequence.TryReleaseRecursiveLock();
                            }
                        }
                        else
                        {
                            sequence.TryReleaseRecursiveLock();
                        }
                    }
                }
                catch (RecursiveLockException e)
                {
                    // The sequence lock is not released on this path, and the error is reported in
                    // verbose mode.
                    ChromeleonExceptionHandler.ReportError(e, ErrorReportMode.Verbose);
                }
                catch (Exception e)
                {
                    // Exceptions thrown before the lock was taken also reach here, for example the
                    // pending-changes check, so the release is attempted rather than assumed.
                    sequence.TryReleaseRecursiveLock();
                    ChromeleonExceptionHandler.ReportError(e, ErrorReportMode.Technical);
                }
            }

            // True when a report was produced and no early return occurred, including when it was
            // only attached to an existing transaction context.
            return electronicReport != null;
        }

      
        /// <summary>
        /// Delegates report-definition creation to the report designer, with no privilege check in
        /// this method.
        /// </summary>
        public static bool TryInvokeReportDefinitionWizard(IWin32Window owner, IInstrument defaultInstrument,IParentItem parentItem, out IReportDefinition reportDefinition)
        {
            if (parentItem == null) throw new ArgumentNullException(nameof(parentItem));
            if (!DataItem.IsParentOfType(parentItem.GetType(), typeof(IReportDefinition))) throw new ArgumentOutOfRangeException(nameof(parentItem));

            // check if we have an instrument from caller - if not then see if it is a sequence and pull from there
            var preferredApplicationUri = defaultInstrument?.ApplicationUri;
            // For example, with no default instrument and a sequence parent, the sequence's
            // instrument URI is used. With neither, the wizard gets null.
            if (preferredApplicationUri == null)
            {
                // see if it is a sequence and get its instrument
                var sequence = parentItem as ISequence;
                if (sequence != null)
                {
                    preferredApplicationUri = sequence.InstrumentUri;
                }

            }

            // A null result, such as from a cancelled wizard, is returned as false.
            reportDefinition = ReportDesignerCategory.CreateReportByWizard(owner, parentItem, preferredApplicationUri);
            return reportDefinition != null;
        }

        /// <summary>
        /// A sequence parent takes precedence. An injection query is used only when the parent is
        /// not a sequence, and any other parent is left unchanged.
        /// </summary>
        private static void SetReportTemplateAsDefault(IParentItem parent, IReportDefinition reportDefinition)
        {
            ISequence sequence = parent as ISequence;
            if (sequence != null)
            {
                sequence.PreferredReportDefinition = reportDefinition;
                return;
            }
            IInjectionQueryDataItem injQuery = parent as IInjectionQueryDataItem;
            if (injQuery != null)
            {
                injQuery.PreferredReportDefinition = reportDefinition;
            }
        }
    }
}
