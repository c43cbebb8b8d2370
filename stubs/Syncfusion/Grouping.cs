// Stand-in for the Syncfusion WinForms controls, built on plain WinForms.
// The grouping engine's pieces that a GridGroupingControl shows: groups of records, records with
// the nested tables of their related child lists, and the descriptors that say how to group.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Grouping
{
    /// <summary>A collection that the designer fills with AddRange.</summary>
    public class DescriptorCollection<T> : Collection<T>
    {
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }

    public class SortColumnDescriptor
    {
        public SortColumnDescriptor(string name, ListSortDirection sortDirection)
        {
            Name = name;
            SortDirection = sortDirection;
        }

        public string Name { get; }

        public ListSortDirection SortDirection { get; }
    }

    /// <summary>Something shown as a row: a group's caption or a record.</summary>
    public class Element
    {
        internal TreeNode Node { get; set; }

        /// <summary>The record this row belongs to, or null for a group caption.</summary>
        public virtual Record ParentRecord => null;

        public Record GetRecord() => ParentRecord;

        public bool IsExpanded
        {
            get { return Node != null && Node.IsExpanded; }
            set
            {
                if (Node == null)
                {
                    return;
                }

                if (value)
                {
                    Node.Expand();
                }
                else
                {
                    Node.Collapse();
                }
            }
        }
    }

    public class Group : Element
    {
        internal Group(string name, object category)
        {
            Name = name;
            Category = category;
        }

        /// <summary>The name of the column grouped by.</summary>
        public string Name { get; }

        /// <summary>The value shared by the group's records.</summary>
        public object Category { get; }

        public ReadOnlyCollection<Group> Groups => new ReadOnlyCollection<Group>(GroupList);

        public ReadOnlyCollection<Record> Records => new ReadOnlyCollection<Record>(RecordList);

        internal List<Group> GroupList { get; } = new List<Group>();

        internal List<Record> RecordList { get; } = new List<Record>();
    }

    public class Record : Element
    {
        internal Record(object item)
        {
            Item = item;
        }

        public override Record ParentRecord => this;

        public ReadOnlyCollection<NestedTable> NestedTables => new ReadOnlyCollection<NestedTable>(NestedTableList);

        internal object Item { get; }

        internal List<NestedTable> NestedTableList { get; } = new List<NestedTable>();

        /// <summary>Selects or clears the record's row.</summary>
        public void SetSelected(bool selected)
        {
            TreeView tree = Node?.TreeView;
            if (tree == null)
            {
                return;
            }

            if (selected)
            {
                tree.SelectedNode = Node;
            }
            else if (tree.SelectedNode == Node)
            {
                tree.SelectedNode = null;
            }
        }
    }

    /// <summary>The child records that a relation gives one record.</summary>
    public class NestedTable
    {
        internal NestedTable(List<Record> records)
        {
            ChildTable = new ChildTable(records);
        }

        public ChildTable ChildTable { get; }

        public ReadOnlyCollection<Record> Records => ChildTable.Records;
    }

    public class ChildTable
    {
        private readonly List<Record> m_Records;

        internal ChildTable(List<Record> records)
        {
            m_Records = records;
        }

        public ReadOnlyCollection<Record> Records => new ReadOnlyCollection<Record>(m_Records);
    }

    public class RecordEventArgs : CancelEventArgs
    {
        public RecordEventArgs(Record record)
        {
            Record = record;
        }

        public Record Record { get; }
    }

    public delegate void RecordEventHandler(object sender, RecordEventArgs e);
}
