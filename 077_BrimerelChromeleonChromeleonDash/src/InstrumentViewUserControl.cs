/*
 * Shows instruments and their run queues in a grouped, two-level grid and refreshes them from a
 * background worker. LoadAndSetData creates the instrument access once and then starts the worker.
 * The worker waits for access initialization, connects every instrument, builds a plain list of
 * InstrumentItem objects with their queue items, and disconnects again. The completion handler
 * runs on the UI thread: it saves which groups, records and rows are expanded or selected, swaps
 * the contents of the bound list, sizes rows once, closes any waiting form, and restores the saved
 * expansions and selections. Helpers that touch the grid call themselves again on the UI thread
 * when they are called from another thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using Syncfusion.Drawing;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.UserManager.UserInterface;
using Brimerel.Chromeleon.ChromeleonDashboard.Data;
using Brimerel.Chromeleon.ChromeleonDashboard.Misc;
using Brimerel.Chromeleon.ChromeleonDashboard.Properties;

namespace Brimerel.Chromeleon.ChromeleonDashboard
{
    /// <summary>
    /// Hosts one GridGroupingControl. Its top level lists instruments grouped by IPC, and its child
    /// table lists each instrument's queue items.
    /// </summary>
    public class InstrumentViewUserControl : System.Windows.Forms.UserControl
    {
        #region #Members

        /// <summary>
        /// Delegate types the grid helpers use to call themselves again through Control.Invoke when
        /// they run off the UI thread.
        /// </summary>
        private delegate void ApplyExpansionGridDelegate();
        private delegate void BeginGridUpdateDelegate();
        private delegate void EndGridUpdateDelegate();
        private delegate void RefreshGridDelegate();
        private delegate void ResizeRowsDelegate(GridTableDescriptor td);
        private static readonly ILog s_Logger = log4net.LogManager.GetLogger(typeof(Program));
        private Brimerel.Chromeleon.ChromeleonDashboard.Misc.WaitingForm waitingForm;
        /// <summary>
        /// The list bound to the grid. It starts with one placeholder row and is updated in place,
        /// never replaced, so the grid keeps its binding.
        /// </summary>
        private BindingList<InstrumentItem> dataList = new BindingList<InstrumentItem>();
        /// <summary>
        /// Holds the last stored expansion keys under a single fixed key, so each StoreExpansions
        /// call overwrites the previous entry.
        /// </summary>
        private readonly Hashtable savedExpansions = new Hashtable();
        /// <summary>
        /// Null until the first StoreSelections call, which always assigns it. After that it holds
        /// the last non-empty row selection.
        /// </summary>
        private GridRangeInfoList selectedRanges;
        private System.ComponentModel.BackgroundWorker bkgQueueWorker;

        private Mivotor.Torrerix.Instruments.Client.InstrumentAccess access;
        /// <summary>
        /// Set by the access InitializationComplete event. The worker thread polls it once a second
        /// and goes no further until it is true.
        /// </summary>
        private bool initComplete = false;
        /// <summary>
        /// Ensures row heights are fitted only once, on the first result that contains queue items.
        /// </summary>
        private bool resizedRowsOnInit = false;

        public InstrumentViewUserControl()
        {
            InitializeComponent();

            // Placeholder row so the grid is not empty before the first load. The first completed
            // load removes it along with all other old rows.
            CreateDummyRow();

            // Must follow InitializeComponent, which bound the grid to a BindingSource. This line
            // replaces that source with the live list.
            instrumentGridGroupingControl.DataSource = this.dataList;
        }

        private void AccessInitializationComplete(object sender, EventArgs e)
        {
            initComplete = true;
        }

        /// <summary>
        /// NumberOfInjections of -1 marks the placeholder queue item. Real items get a count only
        /// when their sequence is found in the cache.
        /// </summary>
        private void CreateDummyRow()
        {
            InstrumentItem instrument = new InstrumentItem();
            instrument.InstrumentName = Resources.NO_INSTRUMENTS;
            instrument.QueueItems = new List<QueueItem>();

            QueueItem queueItem = new QueueItem();
            queueItem.SequenceName = Resources.NO_QUEUE_ITEMS;
            queueItem.SequenceState = Resources.NOT_APPLICABLE;
            queueItem.NumberOfInjections = -1;

            instrument.QueueItems.Add(queueItem);
            dataList.Add(instrument);
        }


        #endregion

        #region #Public

        /// <summary>
        /// The access object is created and initialized only on the first call, and later calls
        /// just start another refresh. Because initialization can finish asynchronously, the worker
        /// waits on initComplete before using the access.
        /// </summary>
        internal void LoadAndSetData(bool showWaitingForm = false)
        {
            if (access == null)
            {
                this.Cursor = Cursors.WaitCursor;
                access = new Mivotor.Torrerix.Instruments.Client.InstrumentAccess();
                access.InitializationComplete += new EventHandler(AccessInitializationComplete);
                access.Initialize();
                this.Cursor = Cursors.Default;
            }

            RunQueueWorker(showWaitingForm);
        }

        private void RunQueueWorker(bool showWaitingForm)
        {
            // If a refresh is already running, this call is dropped and no waiting form is
            // created.
            if (this.bkgQueueWorker.IsBusy)
            {
                return;
            }

            if (showWaitingForm)
            {
                CreateWaitingForm(Resources.QUERYING_INSTRUMENT_INFO, null, FormStartPosition.CenterParent);
            }

            if (!this.bkgQueueWorker.IsBusy)
            {
                this.bkgQueueWorker.RunWorkerAsync();

                if (showWaitingForm)
                {
                    // ShowDialog blocks here with its own message loop until OnRunWorkerCompleted
                    // closes the form. Progress and completion events still reach the UI thread
                    // meanwhile.
                    waitingForm.ShowDialog(this);
                }
            }
        }

        void bkgQueueWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. The list goes to OnRunWorkerCompleted through e.Result.
            List<InstrumentItem> instrumentList = GetCoreInstrumentList();
            e.Result = instrumentList;
        }

        private List<InstrumentItem> GetCoreInstrumentList()
        {
            // A new local list, not the bound field, so the grid's data is not touched from the
            // worker thread.
            List<InstrumentItem> dataList = new List<InstrumentItem>();
            using (var cache = new ItemCache())
            {
                // Makes this cache current for the sequence lookups below. It is disposed when the
                // using block ends.
                ItemCache.Current = cache;

                // Blocks the worker until the access has finished initializing. There is no
                // timeout.
                while (!initComplete)
                {
                    System.Threading.Thread.Sleep(1000);
                }
                try
                {
                    var instruments = this.access.Instruments.ToArray();
                    foreach (var instrument in instruments)
                    {
                        instrument.ConnectAsync(this);
                    }

                    // Wait for progress.
                    this.bkgQueueWorker.ReportProgress(20);
                    // Polls up to 10 times at 2-second intervals. At most about 20 seconds pass
                    // before the list is built from whatever has connected.
                    for (int i = 0; i < 10; i++)
                    {
                        if (instruments.All(instrument => instrument.Connection == Progress.Completed))
                            break;
                        System.Threading.Thread.Sleep(2000);
                    }

                    // Create queue list from all instruments.
                    this.bkgQueueWorker.ReportProgress(80);
                    System.Threading.Thread.Sleep(1000);

                    foreach (var instrument in instruments)
                    {
                        InstrumentItem inst = new InstrumentItem()
                        {
                            InstrumentName = instrument.Name,
                            InstrumentIPC = instrument.ServerName,
                            InstrumentStatus = instrument.RunState.ToString(),
                            QueueLength = instrument.QueueControl.QueueItems.Count,
                            QueueItems = new List<QueueItem>()
                        };

                        // Instruments still not connected after the wait keep their queue data but
                        // show an unknown status.
                        if (instrument.Connection != Progress.Completed)
                        {
                            inst.InstrumentStatus = Resources.IRS_UNKNOWN;
                        }

                        foreach (var queueItem in instrument.QueueControl.QueueItems)
                        {
                            QueueItem queue = new QueueItem()
                            {
                                SequenceName = queueItem.SequenceUri.ToString(),
                                SequenceState = queueItem.RunState.DecodeState()
                            };

                            ISequence sequence;
                            // A sequence not found in the cache leaves NumberOfInjections at its
                            // default.
                            if (ItemCache.TryGetItem(queueItem.SequenceUri, out sequence))
                            {
                                queue.NumberOfInjections = sequence.Injections.Count;
                            }

                            inst.QueueItems.Add(queue);
                        }

                        dataList.Add(inst);
                    }

                    this.bkgQueueWorker.ReportProgress(100);

                    // Disconnection runs only when building the list succeeded.
                    foreach (var instrument in instruments)
                    {
                        instrument.DisconnectAsync(this);
                    }
                }
                catch (Exception exception)
                {
                    // After an exception the error is logged, and the instruments added before it
                    // are still returned.
                    s_Logger.Error(exception);
                }
            }

            return dataList;
        }

        /// <summary>
        /// Runs on the UI thread after the worker finishes. New rows are appended before old ones
        /// are removed from the front, so the list is never empty in between. For example, with 3
        /// old rows and 4 new ones the list grows to 7, then three RemoveAt(0) calls leave the 4
        /// new rows.
        /// </summary>
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool toggleFlag = false;
            // Save the expansions as otherwise they seem to get destroyed when we update the BindingList below
            StoreExpansions();

            var clearOldInstruments = 0;

            // The as cast yields null for any other result type. In that case no rows are added,
            // but the old rows are still removed.
            var newInstruments = e.Result as List<InstrumentItem>;

            // Group changes of the datasource so that the grid only needs to be updated once.
            BeginGridUpdate();

            // Remember how many old instruments have to be removed afterwards
            if (this.dataList.Any())
            {
                clearOldInstruments = this.dataList.Count;
            }

            // Perform copy and populate our datasource again
            if (newInstruments != null)
            {
                foreach (var newInstrument in newInstruments)
                {
                    InstrumentItem item = new InstrumentItem(newInstrument.InstrumentName, newInstrument.InstrumentIPC, newInstrument.InstrumentStatus, newInstrument.QueueLength);

                    if (newInstrument.QueueItems.Any())
                    {
                        foreach (var t in newInstrument.QueueItems)
                        {
                            item.QueueItems.Add(new QueueItem(t.SequenceName, t.SequenceState, t.NumberOfInjections));
                        }

                        // Records that at least one instrument has queue items, which gates the
                        // one-time row resize.
                        toggleFlag = true;
                    }

                    this.dataList.Add(newInstrument);
                }
            }

            // Wait until we have completely filled the new binding list until we remove old binding objects.
            // This way the expanded list will still remain expanded when all new data has been instantiated.
            for (var i = 0; i < clearOldInstruments; i++)
            {
                this.dataList.RemoveAt(0);
            }

            EndGridUpdate();

            if (!this.resizedRowsOnInit & toggleFlag)
            {
                ResizeRows(this.instrumentGridGroupingControl.TableDescriptor);
                this.resizedRowsOnInit = true;
            }

            // Closes the dialog opened by RunQueueWorker, which lets its ShowDialog call return.
            if (waitingForm != null)
            {
                waitingForm.Close();
                waitingForm.Dispose();
                waitingForm = null;
            }
            // Fill our grid again with the expanded rows already unfolded.
            ApplyGridExpansions();
        }

        /// <summary>
        /// Each grid helper checks InvokeRequired. When called off the UI thread, it calls itself
        /// again through Invoke and returns.
        /// </summary>
        private void BeginGridUpdate()
        {
            if (this.instrumentGridGroupingControl.InvokeRequired)
            {
                BeginGridUpdateDelegate handler = BeginGridUpdate;
                this.Invoke(handler);
                return;
            }
            this.instrumentGridGroupingControl.BeginUpdate();
        }

        private void EndGridUpdate()
        {
            if (this.instrumentGridGroupingControl.InvokeRequired)
            {
                EndGridUpdateDelegate handler = EndGridUpdate;
                this.Invoke(handler);
                return;
            }
            this.instrumentGridGroupingControl.EndUpdate(true);
        }


        private void RefreshGrid()
        {
            if (this.instrumentGridGroupingControl.InvokeRequired)
            {
                RefreshGridDelegate handler = RefreshGrid;
                this.Invoke(handler);
                return;
            }
            this.instrumentGridGroupingControl.Refresh();
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (waitingForm != null)
            {
                waitingForm.ProgressValue = e.ProgressPercentage;
            }
        }

        /// <summary>
        /// A null cancelHandler hides the cancel button. Any start position other than Manual is
        /// applied to the form; with Manual, the form's own start position is left unchanged.
        /// </summary>
        private void CreateWaitingForm(string progressMessage, EventHandler<EventArgs> cancelHandler, FormStartPosition startPosition)
        {
            waitingForm = new Brimerel.Chromeleon.ChromeleonDashboard.Misc.WaitingForm();
            waitingForm.ProgressValue = 0;
            waitingForm.ProgressMessage = progressMessage;

            waitingForm.Location = Cursor.Position;

            if (cancelHandler != null)
            {
                waitingForm.Canceled += cancelHandler;
            }
            else
            {
                waitingForm.HideCancelButton();
            }

            if (startPosition != FormStartPosition.Manual)
            {
                waitingForm.StartPosition = startPosition;
            }
        }

        #endregion

        #region #Helper Methods

        /// <summary>
        ///   Adjust row heights to contents.
        /// </summary>
        private void ResizeRows(GridTableDescriptor td)
        {
            // Marshals to the UI thread first, then fits the table's row heights, including
            // headers, to their content.
            if (this.instrumentGridGroupingControl.InvokeRequired)
            {
                ResizeRowsDelegate handler = ResizeRows;
                this.Invoke(handler, td);
                return;
            }

            // false for Outlook style adjustment (adjust rows to current page) true: (adjust all records)
            td.AllowCalculateMaxColumnWidth = false;
            var tm = this.instrumentGridGroupingControl.GetTableModel(td.Name);
            tm.Table.FilteredChildTable = null;
            tm.RowHeights.ResizeToFit(GridRangeInfo.Table(), GridResizeToFitOptions.IncludeHeaders);

            // Recurses into each relation so the queue-item child tables are fitted too.
            foreach (GridRelationDescriptor rd in td.Relations)
            {
                ResizeRows(rd.ChildTableDescriptor);
            }
        }

        /// <summary>
        /// Cancels expansion of a record that has no nested table or whose first nested table has
        /// no records, so empty queues cannot be opened.
        /// </summary>
        private void OninstrumentGridGroupingControlRecordExpanding(object sender, RecordEventArgs e)
        {
            if (e.Record.NestedTables.Count == 0 || e.Record.NestedTables[0].Records.Count == 0)
            {
                e.Cancel = true;
            }
        }

        private void OninstrumentGridGroupingControlQueryCellStyleInfo(
            object sender,
            GridTableCellStyleInfoEventArgs e)
        {
            // Turns the plus/minus cell of a record with an empty child table into a static cell,
            // hiding an expander that RecordExpanding would refuse anyway.
            if (e.TableCellIdentity.TableCellType == GridTableCellType.RecordPlusMinusCell)
            {
                var record = e.TableCellIdentity.DisplayElement.ParentRecord;
                if (record != null && record.NestedTables.Count > 0 && record.NestedTables[0].ChildTable.Records.Count == 0)
                {
                    e.Style.CellType = "Static";
                    e.Handled = true;
                }
            }
        }


        ///   This methods iterate through all groups and keep hold of what's expanded in an ArrayList
        public void StoreExpansions()
        {
            // Only expanded top-level groups are stored. Group keys are Name_Category, and record
            // keys add the record's position; for example, the third record in group PC1_A becomes
            // PC1_A;2. Records are matched by position, not content, so reordered data restores a
            // different record.
            ArrayList storage = new ArrayList();
            foreach (Group gr in this.instrumentGridGroupingControl.Table.TopLevelGroup.Groups)
            {
                if (gr.IsExpanded)
                {
                    var id = gr.Name + "_" + gr.Category;
                    storage.Add(id);

                    var noRecord = 0;
                    foreach (Record r in gr.Records)
                    {
                        if (r.IsExpanded)
                            storage.Add(string.Format("{0};{1}", id, noRecord));

                        noRecord++;
                    }
                }
            }

            if (savedExpansions.ContainsKey("Test"))
            {
                savedExpansions["Test"] = storage;
            }
            else
            {
                savedExpansions.Add("Test", storage);
            }


            // Selections are captured together with expansions so both can be restored after the
            // list swap.
            StoreSelections();
        }

        private void StoreSelections()
        {
            var ranges = instrumentGridGroupingControl.TableModel.Selections.GetSelectedRows(true, true);
            // An empty selection does not overwrite a stored one, so a selection survives a
            // refresh during which nothing is selected.
            if (ranges.Count > 0 || selectedRanges == null)
            {
                selectedRanges = ranges;
            }
        }

        // Apply the expansions
        private void ApplyGridExpansions()
        {
            if (this.instrumentGridGroupingControl.InvokeRequired)
            {
                ApplyExpansionGridDelegate handler = ApplyGridExpansions;
                this.Invoke(handler);
                return;
            }

            // Rebuilds the table from the updated list before the saved state is reapplied.
            this.instrumentGridGroupingControl.Table.Reload();

            // Any exception while restoring expansions, refreshing or reselecting is swallowed by
            // the empty catch, leaving the grid as it was reloaded.
            try
            {
                if (savedExpansions.ContainsKey("Test"))
                {
                    ArrayList storage = savedExpansions["Test"] as ArrayList;
                    foreach (Group gr in this.instrumentGridGroupingControl.Table.TopLevelGroup.Groups)
                    {
                        var id = gr.Name + "_" + gr.Category;
                        if (storage != null && storage.IndexOf(id) > -1)
                        {
                            gr.IsExpanded = true;
                            var expandCount = 0;
                            foreach (Record r in gr.Records)
                            {
                                var recordId = string.Format("{0};{1}", id, expandCount);
                                if (storage.IndexOf(recordId) > -1)
                                {
                                    r.IsExpanded = true;
                                }

                                expandCount++;
                            }
                        }
                    }
                }

                RefreshGrid();
                ReapplySelections();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clears the current selections. For each stored range it then selects the record shown at
        /// the range's top row and scrolls it into view, so rows are matched by display position,
        /// not by record identity.
        /// </summary>
        private void ReapplySelections()
        {
            instrumentGridGroupingControl.TableModel.Selections.Clear();
            foreach (GridRangeInfo range in selectedRanges)
            {
                GridRangeInfo range2 = range;
                var element = instrumentGridGroupingControl.TableModel.GetDisplayElementAt(range2.Top);
                instrumentGridGroupingControl.Table.SelectedRecords.Add(element.GetRecord());
                element.GetRecord().SetSelected(true);
                instrumentGridGroupingControl.TableControl.ScrollInView(element);
            }
        }

        #endregion
        #region #Cleanup stuff
        public void Cleanup()
        {
            // Assumes LoadAndSetData has already created access.
            access.Reset();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region #Auto-generated code

        private System.ComponentModel.IContainer components = null;
        private Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl instrumentGridGroupingControl;
        private System.Windows.Forms.BindingSource instrumentItemBindingSource;

        /// <summary>
        /// Designer-built layout. The top level has columns for IPC, name, status and queue length,
        /// grouped by IPC ascending. A QueueItems relation adds a child table showing sequence
        /// name, state and injection count. Selection is off at the top level and by row in the
        /// child table. Editing, adding and removing are disabled at both levels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentViewUserControl));
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor1 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor2 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor3 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor4 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor gridRelationDescriptor1 = new Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor5 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor6 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor gridColumnDescriptor7 = new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor();
            this.bkgQueueWorker = new System.ComponentModel.BackgroundWorker();
            this.instrumentGridGroupingControl = new Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl();
            this.instrumentItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.instrumentGridGroupingControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.instrumentItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // bkgQueueWorker
            // 
            this.bkgQueueWorker.WorkerReportsProgress = true;
            this.bkgQueueWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgQueueWorker_DoWork);
            this.bkgQueueWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnProgressChanged);
            this.bkgQueueWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRunWorkerCompleted);
            // 
            // instrumentGridGroupingControl
            // 
            this.instrumentGridGroupingControl.Appearance.AnyCell.Borders.Bottom = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            this.instrumentGridGroupingControl.Appearance.AnyCell.Borders.Left = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            this.instrumentGridGroupingControl.Appearance.AnyCell.Borders.Right = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            this.instrumentGridGroupingControl.Appearance.AnyCell.Borders.Top = new Syncfusion.Windows.Forms.Grid.GridBorder(Syncfusion.Windows.Forms.Grid.GridBorderStyle.Solid);
            this.instrumentGridGroupingControl.BackColor = System.Drawing.SystemColors.Window;
            this.instrumentGridGroupingControl.CacheRecordValues = false;
            this.instrumentGridGroupingControl.ChildGroupOptions.ShowCaption = true;
            this.instrumentGridGroupingControl.ChildGroupOptions.ShowEmptyGroups = false;
            this.instrumentGridGroupingControl.ChildGroupOptions.ShowSummaries = false;
            this.instrumentGridGroupingControl.DataSource = this.instrumentItemBindingSource;
            resources.ApplyResources(this.instrumentGridGroupingControl, "instrumentGridGroupingControl");
            this.instrumentGridGroupingControl.Name = "instrumentGridGroupingControl";
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowCaption = false;
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowEmptyGroups = false;
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowGroupIndentAsCoveredRange = true;
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowStackedHeaders = false;
            this.instrumentGridGroupingControl.NestedTableGroupOptions.ShowSummaries = false;
            this.instrumentGridGroupingControl.RaiseSourceListChangedEventsOnEngineOnly = false;
            this.instrumentGridGroupingControl.ShowGroupDropArea = true;
            // 
            // 
            // 
            this.instrumentGridGroupingControl.TableDescriptor.AllowEdit = false;
            this.instrumentGridGroupingControl.TableDescriptor.AllowNew = false;
            this.instrumentGridGroupingControl.TableDescriptor.AllowRemove = false;
            resources.ApplyResources(gridColumnDescriptor1, "gridColumnDescriptor1");
            gridColumnDescriptor1.MappingName = "InstrumentIPC";
            gridColumnDescriptor1.Width = 186;
            resources.ApplyResources(gridColumnDescriptor2, "gridColumnDescriptor2");
            gridColumnDescriptor2.MappingName = "InstrumentName";
            gridColumnDescriptor2.Width = 128;
            resources.ApplyResources(gridColumnDescriptor3, "gridColumnDescriptor3");
            gridColumnDescriptor3.MappingName = "InstrumentStatus";
            gridColumnDescriptor3.Width = 84;
            resources.ApplyResources(gridColumnDescriptor4, "gridColumnDescriptor4");
            gridColumnDescriptor4.MappingName = "QueueLength";
            this.instrumentGridGroupingControl.TableDescriptor.Columns.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor[] {
            gridColumnDescriptor1,
            gridColumnDescriptor2,
            gridColumnDescriptor3,
            gridColumnDescriptor4});
            this.instrumentGridGroupingControl.TableDescriptor.GroupedColumns.AddRange(new Syncfusion.Grouping.SortColumnDescriptor[] {
            new Syncfusion.Grouping.SortColumnDescriptor("InstrumentIPC", System.ComponentModel.ListSortDirection.Ascending)});
            this.instrumentGridGroupingControl.TableDescriptor.Name = "";
            // 
            // 
            // 
            gridRelationDescriptor1.ChildTableDescriptor.AllowEdit = false;
            gridRelationDescriptor1.ChildTableDescriptor.AllowNew = false;
            gridRelationDescriptor1.ChildTableDescriptor.AllowRemove = false;
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyCell.Interior = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Info);
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyIndentCell.MaxLength = 0;
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyIndentCell.Text = "";
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyIndentCell.TextMargins.Left = 1;
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyIndentCell.TextMargins.Right = 1;
            gridRelationDescriptor1.ChildTableDescriptor.Appearance.AnyIndentCell.TextMargins.Top = 1;
            gridRelationDescriptor1.ChildTableDescriptor.ChildGroupOptions.ShowEmptyGroups = false;
            gridColumnDescriptor5.AllowGroupByColumn = false;
            gridColumnDescriptor5.AllowSort = false;
            resources.ApplyResources(gridColumnDescriptor5, "gridColumnDescriptor5");
            gridColumnDescriptor5.MappingName = "SequenceName";
            gridColumnDescriptor5.Width = 400;
            gridColumnDescriptor6.AllowGroupByColumn = false;
            gridColumnDescriptor6.AllowSort = false;
            resources.ApplyResources(gridColumnDescriptor6, "gridColumnDescriptor6");
            gridColumnDescriptor6.MappingName = "SequenceState";
            gridColumnDescriptor6.Width = 100;
            gridColumnDescriptor7.AllowGroupByColumn = false;
            gridColumnDescriptor7.AllowSort = false;
            resources.ApplyResources(gridColumnDescriptor7, "gridColumnDescriptor7");
            gridColumnDescriptor7.MappingName = "NumberOfInjections";
            gridRelationDescriptor1.ChildTableDescriptor.Columns.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridColumnDescriptor[] {
            gridColumnDescriptor5,
            gridColumnDescriptor6,
            gridColumnDescriptor7});
            gridRelationDescriptor1.ChildTableDescriptor.TableOptions.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row;
            gridRelationDescriptor1.ChildTableDescriptor.VisibleColumns.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptor[] {
            new Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptor("SequenceName"),
            new Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptor("SequenceState"),
            new Syncfusion.Windows.Forms.Grid.Grouping.GridVisibleColumnDescriptor("NumberOfInjections")});
            gridRelationDescriptor1.MappingName = "QueueItems";
            this.instrumentGridGroupingControl.TableDescriptor.Relations.AddRange(new Syncfusion.Windows.Forms.Grid.Grouping.GridRelationDescriptor[] {
            gridRelationDescriptor1});
            this.instrumentGridGroupingControl.TableDescriptor.TopLevelGroupOptions.ShowEmptyGroups = true;
            this.instrumentGridGroupingControl.TableOptions.AllowSelection = Syncfusion.Windows.Forms.Grid.GridSelectionFlags.None;
            this.instrumentGridGroupingControl.TableOptions.IndentWidth = 22;
            this.instrumentGridGroupingControl.TableOptions.ListBoxSelectionColorOptions = Syncfusion.Windows.Forms.Grid.Grouping.GridListBoxSelectionColorOptions.ApplySelectionColor;
            this.instrumentGridGroupingControl.TableOptions.ListBoxSelectionCurrentCellOptions = Syncfusion.Windows.Forms.Grid.Grouping.GridListBoxSelectionCurrentCellOptions.HideCurrentCell;
            this.instrumentGridGroupingControl.TableOptions.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
            this.instrumentGridGroupingControl.TableOptions.ShowRecordPlusMinus = true;
            this.instrumentGridGroupingControl.TableOptions.ShowRowHeader = false;
            this.instrumentGridGroupingControl.TableOptions.ShowTableIndentAsCoveredRange = true;
            this.instrumentGridGroupingControl.TableOptions.ShowTreeLines = true;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.CaptionText = "";
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowAddNewRecordBeforeDetails = false;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowCaption = false;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowColumnHeaders = true;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowEmptyGroups = false;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowStackedHeaders = false;
            this.instrumentGridGroupingControl.TopLevelGroupOptions.ShowSummaries = false;
            this.instrumentGridGroupingControl.VersionInfo = "11.3040.0.30";
            this.instrumentGridGroupingControl.QueryCellStyleInfo += new Syncfusion.Windows.Forms.Grid.Grouping.GridTableCellStyleInfoEventHandler(this.OninstrumentGridGroupingControlQueryCellStyleInfo);
            this.instrumentGridGroupingControl.RecordExpanding += new Syncfusion.Grouping.RecordEventHandler(this.OninstrumentGridGroupingControlRecordExpanding);
            // 
            // instrumentItemBindingSource
            // 
            this.instrumentItemBindingSource.DataSource = typeof(Brimerel.Chromeleon.ChromeleonDashboard.Data.InstrumentItem);
            // 
            // InstrumentViewUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.instrumentGridGroupingControl);
            this.Name = "InstrumentViewUserControl";
            ((System.ComponentModel.ISupportInitialize)(this.instrumentGridGroupingControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.instrumentItemBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
