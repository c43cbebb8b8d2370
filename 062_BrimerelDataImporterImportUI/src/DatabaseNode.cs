using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// Tree node for a database source: its import task, made by a database import plug-in, is imported as it is.
    /// </summary>
    internal class DatabaseNode : ImportFormKeyedTreeNodeAdv
    {
        private readonly ImportTask m_Task;

        public DatabaseNode(ImportTask task)
            : base(ImportControlImageList.DatabaseKey)
        {
            m_Task = task;
            Text = task.Name ?? System.Linq.Enumerable.FirstOrDefault(task.Sources);
        }

        public ImportTask Task
        {
            get { return m_Task; }
        }

        public override bool IsDraggable
        {
            get { return false; }
        }

        public override ImportPluginWrapper PluginWrapper
        {
            get { return new ImportPluginWrapper(m_Task.Plugin); }
            set { throw new System.NotSupportedException(); }
        }
    }
}
