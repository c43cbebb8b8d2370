/*
 * Backs up data items into an XML archive file and restores them from one, each run on a worker
 * thread that reports through events. BackupEngine looks each requested URI up in the item cache,
 * writes the item and its children as nested Item elements under one Archive element, saves the
 * file, and only then deletes the items if BackupOptions asks for it. RestoreEngine reads the
 * archive's top-level Item elements and recreates each one below a destination container, deleting
 * or renaming on a name clash as OverwriteOptions says. ArchiveEngine shares the cancellation
 * source, the progress and error events, and the Run method that carries the caller's ItemCache
 * onto the worker thread. Backup and Restore only build the engines; nothing happens until Start
 * is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using CmbxExportOptions = Brimerel.Torrerix.Sdk.Interfaces.Data.CmbxExportOptions;
using Mivotor.Torrerix.Data;

namespace Mivotor.BackupRestore.Engine
{
    /// <summary>
    /// What a backup does besides writing the archive; converts to and from the SDK's export options.
    /// </summary>
    public struct BackupOptions
    {
        /// <summary>
        /// : this() first sets every field to its default, because a struct constructor must assign
        /// all of them before it may call the private property setter.
        /// </summary>
        public BackupOptions(bool deleteItemsAfterBackup)
            : this()
        {
            DeleteItemsAfterBackup = deleteItemsAfterBackup;
        }

        public bool DeleteItemsAfterBackup { get; private set; }

        /// <summary>
        /// Only the delete flag crosses over: true becomes DeleteExportedItemAfter and false
        /// becomes None.
        /// </summary>
        public static implicit operator CmbxExportOptions(BackupOptions options)
        {
            return options.DeleteItemsAfterBackup ? CmbxExportOptions.DeleteExportedItemAfter : CmbxExportOptions.None;
        }

        /// <summary>
        /// HasFlag tests just DeleteExportedItemAfter, so any other flag set in the SDK options is
        /// dropped and a round trip keeps only that one.
        /// </summary>
        public static implicit operator BackupOptions(CmbxExportOptions options)
        {
            return new BackupOptions(options.HasFlag(CmbxExportOptions.DeleteExportedItemAfter));
        }
    }

    public enum OverwriteActions
    {
        Overwrite,
        GenerateNewName
    }

    /// <summary>
    /// What a restore does with an item whose name the target already holds.
    /// </summary>
    public class OverwriteOptions
    {
        public OverwriteOptions(OverwriteActions action, bool applyToAll)
        {
            Action = action;
            ApplyToAll = applyToAll;
        }

        public OverwriteActions Action { get; private set; }

        public bool ApplyToAll { get; private set; }
    }

    public class ProgressUpdatedEventArgs : EventArgs
    {
        public ProgressUpdatedEventArgs(double progress)
        {
            Progress = progress;
        }

        /// <summary>0 - 100.</summary>
        public double Progress { get; private set; }
    }

    public class ErrorOccurredEventArgs : EventArgs
    {
        public ErrorOccurredEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class MissingPrivilegeEventArgs : EventArgs
    {
        public MissingPrivilegeEventArgs(Exception missingPrivilegeException)
        {
            MissingPrivilegeException = missingPrivilegeException;
        }

        public Exception MissingPrivilegeException { get; private set; }
    }

    /// <summary>
    /// The part of backup and restore engines alike: a run on a worker thread that reports progress, an error
    /// or its cancellation by events.
    /// </summary>
    public abstract class ArchiveEngine
    {
        internal const string ArchiveElement = "Archive";
        internal const string ItemElement = "Item";
        /// <summary>
        /// There is one source per engine and it is never replaced. After Cancel the token stays
        /// cancelled, so any later Start of the same engine stops at its first check.
        /// </summary>
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        public event EventHandler<ProgressUpdatedEventArgs> ProgressUpdated;

        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;

        /// <summary>
        /// Only requests a stop. The run notices at the next ThrowIfCancellationRequested, which
        /// both engines call before each top-level item, so the item in progress is finished first.
        /// </summary>
        public void Cancel()
        {
            m_Cancel.Cancel();
        }

        protected CancellationToken CancellationToken
        {
            get { return m_Cancel.Token; }
        }

        /// <summary>
        /// Runs <paramref name="work"/> on a worker thread that works with the item cache of the calling thread, so
        /// the caller's items are found and the ones made are known to it.
        /// </summary>
        protected void Run(Action work, Action finished, Action cancelled)
        {
            // Read on the calling thread before Task.Run, so that the worker can be given the
            // caller's cache.
            ItemCache cache = ItemCache.Current;
            // The task is neither returned nor awaited, so Run returns at once. The outcome is
            // known only through the finished, cancelled and error callbacks, and every event
            // handler runs on the worker thread.
            Task.Run(() =>
            {
                try
                {
                    ItemCache.Current = cache;
                    work();
                    // finished runs only if work returned normally. An exception thrown by
                    // finished itself is caught below just like one from work.
                    finished();
                }
                catch (OperationCanceledException)
                {
                    // ThrowIfCancellationRequested throws OperationCanceledException, so a
                    // cancelled run lands here and raises the cancelled event instead of an error.
                    cancelled();
                }
                catch (Exception e)
                {
                    OnError(e);
                }
                finally
                {
                    // Cleared in every outcome, so the pool thread does not keep the cache once
                    // the run is over.
                    ItemCache.Current = null;
                }
            });
        }

        /// <summary>
        /// Virtual so that RestoreEngine can route some exceptions elsewhere. With no ErrorOccurred
        /// handler attached, the exception is dropped.
        /// </summary>
        protected virtual void OnError(Exception e)
        {
            // The delegate is copied to a local first, so a handler removed by another thread
            // between the null check and the call cannot leave a null to invoke; Report does the
            // same.
            EventHandler<ErrorOccurredEventArgs> handler = ErrorOccurred;
            if (handler != null)
            {
                handler(this, new ErrorOccurredEventArgs(e));
            }
        }

        /// <summary>
        /// Progress runs from 0 to 100. Both engines pass 90 × done / total, so the last item
        /// reports 90.
        /// </summary>
        protected void Report(double progress)
        {
            EventHandler<ProgressUpdatedEventArgs> handler = ProgressUpdated;
            if (handler != null)
            {
                handler(this, new ProgressUpdatedEventArgs(progress));
            }
        }

        /// <summary>
        /// Static and given an explicit sender because the finished and cancelled events are
        /// declared in the derived classes, which may invoke only their own events; they pass the
        /// event's current delegate in here.
        /// </summary>
        protected static void Raise(EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Writes items with all they hold into an archive file: &lt;Archive Version=".." Description=".."&gt; with one
    /// nested &lt;Item Type=".." Name=".."&gt; per item.
    /// </summary>
    public class BackupEngine : ArchiveEngine
    {
        private readonly Version m_ContainerVersion;

        internal BackupEngine(Version containerVersion)
        {
            m_ContainerVersion = containerVersion;
        }

        public event EventHandler BackupFinished;

        public event EventHandler BackupCancelled;

        /// <param name="password">Not used: archives are not encrypted.</param>
        /// <param name="runAsync">The backup always runs on a worker thread.</param>
        public void Start(IEnumerable<Uri> items, string targetFile, string password, string description, BackupOptions options, bool runAsync)
        {
            // Enumerated once, on the caller's thread, so that Count is fixed for the progress
            // figures.
            List<Uri> urls = items.ToList();
            Run(() =>
            {
                // ?? string.Empty keeps XAttribute from throwing on a null description. The
                // Version attribute is written as the Version's text, for example 2.0.
                var archive = new XElement(ArchiveElement, new XAttribute("Version", m_ContainerVersion), new XAttribute("Description", description ?? string.Empty));
                var done = new List<IDataItem>();
                // With no URIs the loop does nothing, and an archive holding no Item elements is
                // still saved.
                foreach (Uri url in urls)
                {
                    CancellationToken.ThrowIfCancellationRequested();
                    IDataItem item;
                    // A URI that is missing from the cache ends the whole run through OnError. The
                    // save comes after the loop, so no file is written in that case.
                    if (!ItemCache.TryGetItem(url, out item))
                    {
                        throw new InvalidOperationException("No item at " + url + ".");
                    }
                    archive.Add(Write(item));
                    done.Add(item);
                    // Example: with 4 URIs the reports are 22.5, 45, 67.5 and 90; the save and
                    // deletions that follow report nothing further.
                    Report(90.0 * done.Count / urls.Count);
                }
                // Saved only after every item has been written, so a cancelled or failed run
                // leaves any existing target file untouched.
                new XDocument(archive).Save(targetFile);
                // Deleting after the save means items are removed only once the archive holding
                // them is on disk. Items that are not IEditableDataItem are kept.
                if (options.DeleteItemsAfterBackup)
                {
                    foreach (IEditableDataItem item in done.OfType<IEditableDataItem>())
                    {
                        item.Delete();
                    }
                }
            }, () => Raise(BackupFinished, this), () => Raise(BackupCancelled, this));
        }

        /// <summary>
        /// Recursive: an IParentItem's children become nested Item elements in the order Children
        /// yields them. Only Type and Name are written, and an item with no children becomes an
        /// empty element.
        /// </summary>
        private static XElement Write(IDataItem item)
        {
            var element = new XElement(ItemElement, new XAttribute("Type", ItemTypeOf(item)), new XAttribute("Name", item.Name));
            var parent = item as IParentItem;
            if (parent != null)
            {
                foreach (IDataItem child in parent.Children)
                {
                    element.Add(Write(child));
                }
            }
            return element;
        }

        /// <summary>
        /// The first matching interface wins, so an item that implements several of them is
        /// archived with the earliest type in this list. Any other item throws, which fails the
        /// whole backup before the save.
        /// </summary>
        private static ItemTypeId ItemTypeOf(IDataItem item)
        {
            if (item is IFolder) return ItemTypeId.Folder;
            if (item is ISequence) return ItemTypeId.Sequence;
            if (item is IProcedure) return ItemTypeId.Procedure;
            if (item is IInjection) return ItemTypeId.Injection;
            if (item is IInstrumentMethod) return ItemTypeId.InstrumentMethod;
            if (item is IProcessingMethod) return ItemTypeId.ProcessingMethod;
            if (item is IReportDefinition) return ItemTypeId.ReportDefinition;
            if (item is IElectronicReport) return ItemTypeId.ElectronicReport;
            throw new InvalidOperationException("Items like " + item.Url + " can't be archived.");
        }
    }

    /// <summary>
    /// Recreates the items of an archive below a data vault or folder; each is stored as it is made.
    /// </summary>
    public class RestoreEngine : ArchiveEngine
    {
        private readonly string m_File;

        internal RestoreEngine(string file)
        {
            m_File = file;
        }

        public event EventHandler<MissingPrivilegeEventArgs> MissingPrivilege;

        public event EventHandler RestoreFinished;

        public event EventHandler RestoreCancelled;

        /// <param name="runAsync">The restore always runs on a worker thread.</param>
        /// <param name="itemsToRestore">The URIs of the archive's items to restore; null for all.</param>
        public void Start(Uri destination, OverwriteOptions overwriteOptions, bool runAsync, IEnumerable<Uri> itemsToRestore)
        {
            Run(() =>
            {
                // Only the root's direct Item children are taken here; deeper ones are made by
                // Create's recursion. The count of these top-level items alone drives progress.
                List<XElement> items = XDocument.Load(m_File).Root.Elements(ItemElement).ToList();
                IItemContainer target;
                // The destination must resolve to an item container, or the run fails through
                // OnError before anything is created.
                if (!ItemCache.TryGetItem(destination, out target))
                {
                    throw new InvalidOperationException("No data vault or folder at " + destination + ".");
                }
                for (int i = 0; i < items.Count; i++)
                {
                    CancellationToken.ThrowIfCancellationRequested();
                    // Items already created remain when a later one fails or the run is cancelled;
                    // nothing is rolled back.
                    Create(target, items[i], overwriteOptions);
                    Report(90.0 * (i + 1) / items.Count);
                }
            }, () => Raise(RestoreFinished, this), () => Raise(RestoreCancelled, this));
        }

        /// <summary>
        /// An UnauthorizedAccessException goes to MissingPrivilege only when that event has a
        /// subscriber. Otherwise it falls through to ErrorOccurred like any other exception.
        /// </summary>
        protected override void OnError(Exception e)
        {
            EventHandler<MissingPrivilegeEventArgs> handler = MissingPrivilege;
            if (e is UnauthorizedAccessException && handler != null)
            {
                handler(this, new MissingPrivilegeEventArgs(e));
                return;
            }
            base.OnError(e);
        }

        private static void Create(IItemContainer parent, XElement element, OverwriteOptions overwriteOptions)
        {
            // Type must be an ItemTypeId member name, as BackupEngine writes it, or Enum.Parse
            // throws. A missing attribute casts to null, which Enum.Parse rejects as well.
            var type = (ItemTypeId)Enum.Parse(typeof(ItemTypeId), (string)element.Attribute("Type"));
            string name = (string)element.Attribute("Name");
            // Names are compared ignoring case, so "Run" in the archive clashes with an existing
            // "RUN".
            IDataItem existing = parent.Children.FirstOrDefault(child => string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                // Overwrite deletes only an item that can be edited. A clash with one that cannot,
                // or the action GenerateNewName, gives the new item a fresh name instead.
                if (overwriteOptions.Action == OverwriteActions.Overwrite && existing is IEditableDataItem)
                {
                    ((IEditableDataItem)existing).Delete();
                }
                else
                {
                    name = NewName(parent, name);
                }
            }
            IDataItem item = parent.CreateItem(type, name);
            var container = item as IItemContainer;
            // Children are created inside the item just made, and the same name-clash rules apply
            // among that item's own children.
            foreach (XElement child in element.Elements(ItemElement))
            {
                Create(container, child, overwriteOptions);
            }
        }

        /// <summary>The name an item named <paramref name="name"/> gets in <paramref name="parent"/> where that is in use.</summary>
        public static string NewName(IItemContainer parent, string name)
        {
            // Counts up from 1 with no upper bound and never returns the bare name. Example:
            // "Run", where "Run_1" exists but "Run_2" does not, yields "Run_2". Like Create, it
            // compares names ignoring case.
            for (int i = 1; ; i++)
            {
                string candidate = name + "_" + i;
                if (!parent.Children.Any(child => string.Equals(child.Name, candidate, StringComparison.OrdinalIgnoreCase)))
                {
                    return candidate;
                }
            }
        }
    }

    public static class Backup
    {
        /// <param name="interactive">Not used: the engine asks nothing.</param>
        /// <param name="containerVersion">The archive format's version (1.0 or 2.0).</param>
        /// <param name="includeAuditTrail">Not used: items carry no audit trail of their own here.</param>
        public static BackupEngine GetBackupEngine(bool interactive, Version containerVersion, bool includeAuditTrail)
        {
            // The version is written unchanged as the archive's Version attribute.
            return new BackupEngine(containerVersion);
        }
    }

    public static class Restore
    {
        /// <param name="file">The archive to restore.</param>
        public static RestoreEngine GetRestoreEngine(string file, bool interactive, string password, bool restoreAuditTrail, bool restoreVersions)
        {
            // Checked here, on the caller's thread, so a missing file fails at once as an
            // exception rather than later through ErrorOccurred. The file itself is read only when
            // Start runs.
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("No archive " + file + ".", file);
            }
            return new RestoreEngine(file);
        }
    }
}
