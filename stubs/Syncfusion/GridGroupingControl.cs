// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// GridGroupingControl shows the records of its DataSource in a TreeView: one node per group of
// the first grouped column, under it one node per record (its visible column values side by
// side), and under a record the records of its relations' child lists. A header line names the
// columns. It rebuilds when the source list changes (once at EndUpdate while updates are held).
// Rows are counted from 1 over the nodes in display order; row 0 is the header line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Windows.Forms.Grid
{
    public enum GridResizeToFitOptions
    {
        IncludeHeaders
    }

    public class GridRangeInfo
    {
        private GridRangeInfo(int top)
        {
            Top = top;
        }

        /// <summary>The first row of the range; -1 for the whole table.</summary>
        public int Top { get; }

        public static GridRangeInfo Table() => new GridRangeInfo(-1);

        public static GridRangeInfo Row(int rowIndex) => new GridRangeInfo(rowIndex);
    }

    public class GridRangeInfoList : List<GridRangeInfo>
    {
    }
}

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    public enum GridListBoxSelectionColorOptions
    {
        ApplySelectionColor
    }

    public enum GridListBoxSelectionCurrentCellOptions
    {
        HideCurrentCell
    }

    public enum GridTableCellType
    {
        RecordPlusMinusCell
    }

    public class GridColumnDescriptor
    {
        public string MappingName { get; set; }

        public int Width { get; set; }

        public bool AllowGroupByColumn { get; set; } = true;

        public bool AllowSort { get; set; } = true;
    }

    public class GridVisibleColumnDescriptor
    {
        public GridVisibleColumnDescriptor(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class GridRelationDescriptor
    {
        private string m_MappingName;

        /// <summary>The property of a record that holds its child list.</summary>
        public string MappingName
        {
            get { return m_MappingName; }
            set
            {
                m_MappingName = value;
                if (string.IsNullOrEmpty(ChildTableDescriptor.Name))
                {
                    ChildTableDescriptor.Name = value;
                }
            }
        }

        public GridTableDescriptor ChildTableDescriptor { get; } = new GridTableDescriptor();
    }

    public class GridGroupOptions
    {
        public bool ShowCaption { get; set; } = true;

        public bool ShowEmptyGroups { get; set; }

        public bool ShowSummaries { get; set; }

        public bool ShowAddNewRecordBeforeDetails { get; set; }

        public bool ShowGroupIndentAsCoveredRange { get; set; }

        public bool ShowStackedHeaders { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        public string CaptionText { get; set; }
    }

    public class GridTableOptions
    {
        public GridSelectionFlags AllowSelection { get; set; } = GridSelectionFlags.Row;

        public int IndentWidth { get; set; }

        public GridListBoxSelectionColorOptions ListBoxSelectionColorOptions { get; set; }

        public GridListBoxSelectionCurrentCellOptions ListBoxSelectionCurrentCellOptions { get; set; }

        public SelectionMode ListBoxSelectionMode { get; set; }

        public bool ShowRecordPlusMinus { get; set; } = true;

        public bool ShowRowHeader { get; set; }

        public bool ShowTableIndentAsCoveredRange { get; set; }

        public bool ShowTreeLines { get; set; }
    }

    public class GridAppearance
    {
        public GridStyleInfo AnyCell { get; } = new GridStyleInfo();

        public GridStyleInfo AnyIndentCell { get; } = new GridStyleInfo();
    }

    public class GridTableDescriptor
    {
        public string Name { get; set; } = string.Empty;

        public bool AllowEdit { get; set; } = true;

        public bool AllowNew { get; set; } = true;

        public bool AllowRemove { get; set; } = true;

        public bool AllowCalculateMaxColumnWidth { get; set; }

        public DescriptorCollection<GridColumnDescriptor> Columns { get; } = new DescriptorCollection<GridColumnDescriptor>();

        public DescriptorCollection<GridVisibleColumnDescriptor> VisibleColumns { get; } = new DescriptorCollection<GridVisibleColumnDescriptor>();

        public DescriptorCollection<SortColumnDescriptor> GroupedColumns { get; } = new DescriptorCollection<SortColumnDescriptor>();

        public DescriptorCollection<GridRelationDescriptor> Relations { get; } = new DescriptorCollection<GridRelationDescriptor>();

        public GridGroupOptions TopLevelGroupOptions { get; } = new GridGroupOptions();

        public GridGroupOptions ChildGroupOptions { get; } = new GridGroupOptions();

        public GridTableOptions TableOptions { get; } = new GridTableOptions();

        public GridAppearance Appearance { get; } = new GridAppearance();

        /// <summary>The columns shown: the visible ones when named, else all.</summary>
        internal IEnumerable<GridColumnDescriptor> ShownColumns
        {
            get
            {
                if (VisibleColumns.Count == 0)
                {
                    return Columns;
                }

                return VisibleColumns.Select(visible => Columns.FirstOrDefault(column => column.MappingName == visible.Name)
                                                        ?? new GridColumnDescriptor { MappingName = visible.Name });
            }
        }
    }

    public class GridTableCellStyleInfo : GridStyleInfo
    {
    }

    public class GridTableCellStyleInfoIdentity
    {
        internal GridTableCellStyleInfoIdentity(GridTableCellType tableCellType, Element displayElement)
        {
            TableCellType = tableCellType;
            DisplayElement = displayElement;
        }

        public GridTableCellType TableCellType { get; }

        public Element DisplayElement { get; }
    }

    public class GridTableCellStyleInfoEventArgs : EventArgs
    {
        internal GridTableCellStyleInfoEventArgs(GridTableCellStyleInfoIdentity identity, GridTableCellStyleInfo style)
        {
            TableCellIdentity = identity;
            Style = style;
        }

        public GridTableCellStyleInfoIdentity TableCellIdentity { get; }

        public GridTableCellStyleInfo Style { get; }

        public bool Handled { get; set; }
    }

    public delegate void GridTableCellStyleInfoEventHandler(object sender, GridTableCellStyleInfoEventArgs e);

    public class GridSelectedRecordsCollection
    {
        internal GridSelectedRecordsCollection()
        {
        }

        public void Add(Record record)
        {
            record?.SetSelected(true);
        }
    }

    public class GridTable
    {
        private readonly GridGroupingControl m_Grid;

        internal GridTable(GridGroupingControl grid)
        {
            m_Grid = grid;
            SelectedRecords = new GridSelectedRecordsCollection();
        }

        public Group TopLevelGroup { get; internal set; } = new Group(null, null);

        public GridSelectedRecordsCollection SelectedRecords { get; }

        public GridTable FilteredChildTable { get; set; }

        /// <summary>Builds the groups and records again from the data source.</summary>
        public void Reload()
        {
            m_Grid.Reload();
        }
    }

    public class GridRowHeights
    {
        private readonly GridGroupingControl m_Grid;

        internal GridRowHeights(GridGroupingControl grid)
        {
            m_Grid = grid;
        }

        /// <summary>Makes the rows as high as their one line of text needs.</summary>
        public void ResizeToFit(GridRangeInfo range, GridResizeToFitOptions options)
        {
            TreeView tree = m_Grid.Tree;
            // Both arguments are ignored here: every row of the tree gets one height, a line of
            // text in the tree's font plus 4 pixels. Syncfusion's ResizeToFit instead fits the
            // rows of the given range to their content.
            tree.ItemHeight = TextRenderer.MeasureText("Xg", tree.Font).Height + 4;
        }
    }

    public class GridTableSelections
    {
        private readonly GridGroupingControl m_Grid;

        internal GridTableSelections(GridGroupingControl grid)
        {
            m_Grid = grid;
        }

        public GridRangeInfoList GetSelectedRows(bool rangesOnly, bool considerCurrentCell)
        {
            // Both arguments are ignored, and at most the one selected node comes back, as a
            // one-row range counted from 1. Syncfusion's GetSelectedRows can return several ranges
            // of selected rows.
            var ranges = new GridRangeInfoList();
            TreeNode selected = m_Grid.Tree.SelectedNode;
            if (selected != null)
            {
                int row = m_Grid.DisplayedNodes().IndexOf(selected);
                if (row >= 0)
                {
                    ranges.Add(GridRangeInfo.Row(row + 1));
                }
            }

            return ranges;
        }

        public void Clear()
        {
            m_Grid.Tree.SelectedNode = null;
        }
    }

    public class GridTableModel
    {
        private readonly GridGroupingControl m_Grid;

        internal GridTableModel(GridGroupingControl grid)
        {
            m_Grid = grid;
            RowHeights = new GridRowHeights(grid);
            Selections = new GridTableSelections(grid);
        }

        public GridTable Table => m_Grid.Table;

        public GridRowHeights RowHeights { get; }

        public GridTableSelections Selections { get; }

        /// <summary>The group caption or record shown in a row; null past the last row.</summary>
        public Element GetDisplayElementAt(int rowIndex)
        {
            List<TreeNode> nodes = m_Grid.DisplayedNodes();
            return rowIndex >= 1 && rowIndex <= nodes.Count ? nodes[rowIndex - 1].Tag as Element : null;
        }
    }

    public class GridTableControl
    {
        internal GridTableControl()
        {
        }

        public void ScrollInView(Element element)
        {
            element?.Node?.EnsureVisible();
        }
    }

    public class GridGroupingControl : Control, ISupportInitialize
    {
        private readonly Label m_Header = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Dictionary<Record, GridTableDescriptor> m_Descriptors = new Dictionary<Record, GridTableDescriptor>();
        private object m_DataSource;
        private IBindingList m_BoundList;
        private int m_UpdateDepth;
        private bool m_ReloadPending;
        private bool m_Initializing;

        public GridGroupingControl()
        {
            Tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false, FullRowSelect = true };
            Tree.BeforeExpand += OnTreeBeforeExpand;
            Tree.BeforeSelect += OnTreeBeforeSelect;
            Controls.Add(Tree);
            Controls.Add(m_Header);
            Table = new GridTable(this);
            TableModel = new GridTableModel(this);
        }

        public event GridTableCellStyleInfoEventHandler QueryCellStyleInfo;

        public event RecordEventHandler RecordExpanding;

        /// <summary>A list of records: an IList, an IListSource or a BindingSource.</summary>
        public object DataSource
        {
            get { return m_DataSource; }
            set
            {
                if (m_BoundList != null)
                {
                    m_BoundList.ListChanged -= OnSourceListChanged;
                }

                m_DataSource = value;
                m_BoundList = value as IBindingList ?? ListBindingHelper.GetList(value) as IBindingList;
                if (m_BoundList != null)
                {
                    m_BoundList.ListChanged += OnSourceListChanged;
                }

                Reload();
            }
        }

        public GridTableDescriptor TableDescriptor { get; } = new GridTableDescriptor();

        public GridTableOptions TableOptions => TableDescriptor.TableOptions;

        public GridGroupOptions TopLevelGroupOptions => TableDescriptor.TopLevelGroupOptions;

        public GridGroupOptions ChildGroupOptions => TableDescriptor.ChildGroupOptions;

        public GridGroupOptions NestedTableGroupOptions { get; } = new GridGroupOptions();

        public GridAppearance Appearance => TableDescriptor.Appearance;

        public GridTable Table { get; }

        public GridTableModel TableModel { get; }

        public GridTableControl TableControl { get; } = new GridTableControl();

        public bool CacheRecordValues { get; set; }

        public bool RaiseSourceListChangedEventsOnEngineOnly { get; set; }

        public bool ShowGroupDropArea { get; set; }

        public string VersionInfo { get; set; }

        internal TreeView Tree { get; }

        /// <summary>The model of the table with the given descriptor name (all tables share one view).</summary>
        public GridTableModel GetTableModel(string name) => TableModel;

        /// <summary>Holds rebuilding until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            m_UpdateDepth++;
        }

        public void EndUpdate(bool invalidate)
        {
            if (m_UpdateDepth > 0 && --m_UpdateDepth == 0 && m_ReloadPending)
            {
                Reload();
            }

            if (invalidate)
            {
                Invalidate(true);
            }
        }

        void ISupportInitialize.BeginInit()
        {
            m_Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            m_Initializing = false;
            Reload();
        }

        internal List<TreeNode> DisplayedNodes()
        {
            var nodes = new List<TreeNode>();
            AddDisplayed(Tree.Nodes, nodes);
            return nodes;
        }

        internal void Reload()
        {
            if (m_Initializing || m_UpdateDepth > 0)
            {
                m_ReloadPending = true;
                return;
            }

            m_ReloadPending = false;
            m_Descriptors.Clear();
            GridTableDescriptor descriptor = TableDescriptor;
            m_Header.Visible = TopLevelGroupOptions.ShowColumnHeaders;
            m_Header.Text = string.Join(" | ", descriptor.ShownColumns.Select(column => column.MappingName));

            var topLevelGroup = new Group(null, null);
            IList items = ListBindingHelper.GetList(m_DataSource) as IList ?? new object[0];
            Tree.BeginUpdate();
            try
            {
                Tree.Nodes.Clear();
                // Only the first grouped column is used, which gives a single level of groups.
                // Syncfusion nests one level of groups for each grouped column.
                SortColumnDescriptor groupBy = descriptor.GroupedColumns.FirstOrDefault();
                if (groupBy == null)
                {
                    foreach (object item in items)
                    {
                        AddRecord(topLevelGroup.RecordList, Tree.Nodes, item, descriptor);
                    }
                }
                else
                {
                    var categories = items.Cast<object>().GroupBy(item => ValueOf(item, groupBy.Name));
                    categories = groupBy.SortDirection == ListSortDirection.Ascending
                        ? categories.OrderBy(group => group.Key == null ? string.Empty : Convert.ToString(group.Key))
                        : categories.OrderByDescending(group => group.Key == null ? string.Empty : Convert.ToString(group.Key));
                    foreach (var category in categories)
                    {
                        var group = new Group(groupBy.Name, category.Key);
                        group.Node = new TreeNode(groupBy.Name + ": " + Convert.ToString(category.Key)) { Tag = group };
                        topLevelGroup.GroupList.Add(group);
                        Tree.Nodes.Add(group.Node);
                        foreach (object item in category)
                        {
                            AddRecord(group.RecordList, group.Node.Nodes, item, descriptor);
                        }
                    }
                }
            }
            finally
            {
                Tree.EndUpdate();
            }

            Table.TopLevelGroup = topLevelGroup;
        }

        private static void AddDisplayed(TreeNodeCollection level, List<TreeNode> nodes)
        {
            foreach (TreeNode node in level)
            {
                nodes.Add(node);
                if (node.IsExpanded)
                {
                    AddDisplayed(node.Nodes, nodes);
                }
            }
        }

        private static object ValueOf(object item, string propertyName)
        {
            PropertyDescriptor property = item == null ? null : TypeDescriptor.GetProperties(item).Find(propertyName, true);
            return property?.GetValue(item);
        }

        private Record AddRecord(List<Record> records, TreeNodeCollection nodes, object item, GridTableDescriptor descriptor)
        {
            var record = new Record(item);
            m_Descriptors[record] = descriptor;
            string text = string.Join(" | ", descriptor.ShownColumns.Select(column => Convert.ToString(ValueOf(item, column.MappingName))));
            record.Node = new TreeNode(text) { Tag = record };
            records.Add(record);
            nodes.Add(record.Node);

            var childDescriptors = new List<GridTableDescriptor>();
            foreach (GridRelationDescriptor relation in descriptor.Relations)
            {
                var children = new List<Record>();
                var childItems = ValueOf(item, relation.MappingName) as IEnumerable;
                if (childItems != null)
                {
                    foreach (object childItem in childItems)
                    {
                        var child = new Record(childItem);
                        m_Descriptors[child] = relation.ChildTableDescriptor;
                        children.Add(child);
                    }
                }

                record.NestedTableList.Add(new NestedTable(children));
                childDescriptors.Add(relation.ChildTableDescriptor);
            }

            // The plus/minus cell may be turned into a plain cell, which leaves the record without
            // an expander.
            var style = new GridTableCellStyleInfo();
            var args = new GridTableCellStyleInfoEventArgs(new GridTableCellStyleInfoIdentity(GridTableCellType.RecordPlusMinusCell, record), style);
            // Syncfusion raises QueryCellStyleInfo for every cell whenever that cell's style is
            // needed. This stub raises it once per top-level record at reload, only for the
            // plus/minus cell, and reads back nothing but CellType.
            QueryCellStyleInfo?.Invoke(this, args);
            if (style.CellType == "Static" || !descriptor.TableOptions.ShowRecordPlusMinus)
            {
                return record;
            }

            for (int i = 0; i < record.NestedTableList.Count; i++)
            {
                GridTableDescriptor childDescriptor = childDescriptors[i];
                foreach (Record child in record.NestedTableList[i].Records)
                {
                    string childText = string.Join(" | ", childDescriptor.ShownColumns.Select(column => Convert.ToString(ValueOf(child.Item, column.MappingName))));
                    child.Node = new TreeNode(childText) { Tag = child };
                    record.Node.Nodes.Add(child.Node);
                }
            }

            return record;
        }

        private void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            Reload();
        }

        private void OnTreeBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            var record = e.Node.Tag as Record;
            if (record != null)
            {
                var args = new RecordEventArgs(record);
                RecordExpanding?.Invoke(this, args);
                e.Cancel = args.Cancel;
            }
        }

        private void OnTreeBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Rows of a table that allows no selection (and group captions, which belong to the
            // top level) cannot be selected.
            GridTableDescriptor descriptor;
            var record = e.Node.Tag as Record;
            if (record == null || !m_Descriptors.TryGetValue(record, out descriptor))
            {
                descriptor = TableDescriptor;
            }

            e.Cancel = descriptor.TableOptions.AllowSelection == GridSelectionFlags.None;
        }
    }
}
