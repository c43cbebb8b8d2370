/*
 * Tree node for one source file. It asks the plugin to create a task for the file and destination,
 * shows the task's name, and keeps its text in step by handling the task's Name change events. The
 * base node is keyed by the file's extension, e.g. ".raw". The plugin's custom control is created
 * on first request, and once it exists, every read of Task first calls UpdateTask on it.
 */
using System;
using System.ComponentModel;
using System.IO;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal class FileNode : ImportFormKeyedTreeNodeAdv, IHasCustomControl
    {
        private readonly DefaultImportTask m_Task;
        private IImportControl m_Control;

        public FileNode(IImportPluginInfo plugin, FileInfo source, Uri destination)
            : base(Path.GetExtension(source.FullName))
        {
            // The plugin must return a DefaultImportTask. The as-cast gives null for any other
            // type, and reading Name on the next line would then throw.
            m_Task = plugin.Instance.CreateImportTask(plugin, destination, source.FullName) as DefaultImportTask;
            Text = m_Task.Name;
            m_Task.PropertyChanged += OnPropertyChanged;
        }

        public ImportTask Task
        {
            get
            {
                // this will allow the interface to be updated when a properties grid for the task is updated.
                if (m_Control != null)
                {
                    m_Control.UpdateTask();
                }
                return m_Task;
            }
        }

        public IImportControl ImportControl
        {
            get
            {
                if (m_Control == null)
                {
                    // Passes Task, not m_Task. On this first call m_Control is still null, so no
                    // UpdateTask happens yet.
                    m_Control = m_Task.Plugin.Instance.GetCustomControl(Task);
                }
                return m_Control;
            }
        }

        public override Boolean IsDraggable
        {
            // Because this reads Task, checking draggability also runs UpdateTask once the control
            // exists.
            get { return Task != null && Task.Plugin != null && Task.Plugin.Instance.SupportsMultiFileImport; }
        }

        public override ImportPluginWrapper PluginWrapper
        {
            get { return m_Task.PluginWrapper; }
            // The plugin is fixed by the task, so assigning a wrapper always throws.
            set { throw new NotSupportedException(); }
        }

        public FileInfo Source
        {
            // Builds a new FileInfo from the task's first source on every read.
            get { return new FileInfo(m_Task.Source); }
        }

        public Uri Destination
        {
            get { return m_Task.Destination; }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DefaultImportTask.PropertyNameName)
            {
                Text = m_Task.Name;
            }
        }

        /// <summary>
        /// Builds a standalone node from a grouped one, using its plugin, its source and its
        /// group's destination. The new node creates its own task with a new Guid.
        /// </summary>
        public static FileNode FromGroupedFileNode(GroupedFileNode groupedFileNode)
        {
            return new FileNode(groupedFileNode.PluginWrapper.Plugin, groupedFileNode.Source, groupedFileNode.Group.Destination);
        }
    }
}
