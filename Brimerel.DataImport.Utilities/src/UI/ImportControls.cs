using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// A plug-in's own editor of an import task, shown instead of the settings grid.
    /// </summary>
    public interface IImportControl
    {
        Control ImportControl { get; }

        /// <summary>Writes the editor's values into its task.</summary>
        void UpdateTask();
    }

    /// <summary>
    /// An item of the import list that a plug-in's own editor may edit.
    /// </summary>
    public interface IHasCustomControl
    {
        IImportControl ImportControl { get; }
    }

    /// <summary>
    /// A dialog around a plug-in's own editor (e.g. of a database source): the editor above OK and Cancel.
    /// </summary>
    public class ImportControlHost : Form
    {
        public ImportControlHost(string title, Control control)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(System.Math.Max(control.Width, 300), control.Height + 40);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// Lets the user choose which of several database import plug-ins to use.
    /// </summary>
    public class DatabaseTypeSelectionDialog : Form
    {
        private readonly ListBox m_ListBox = new ListBox { Name = "listBoxPlugins", Dock = DockStyle.Fill, DisplayMember = "Name" };

        public DatabaseTypeSelectionDialog(IEnumerable<IImportPluginInfo> plugins)
        {
            Text = "Select the database type";
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            m_ListBox.Items.AddRange(plugins.Cast<object>().ToArray());
            if (m_ListBox.Items.Count > 0)
            {
                m_ListBox.SelectedIndex = 0;
            }
            m_ListBox.DoubleClick += (sender, e) => { DialogResult = DialogResult.OK; };
            Controls.Add(m_ListBox);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public IImportPluginInfo SelectedPlugin
        {
            get { return m_ListBox.SelectedItem as IImportPluginInfo; }
        }
    }
}
