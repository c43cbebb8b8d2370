/*
 * Builds the dialogs for choosing how a batch of reports is printed or exported, and turns the
 * choice into XML text. ReportSettingsForm lays out a template list, a channel box and a property
 * grid. Picking a template opens it through ReportDefinitionFactory, disposes the one opened
 * before, and puts a subclass-made clone of its print or export settings into the grid. After an
 * OK, the caller reads SelectedReportDefinition, SelectedChannel and the edited settings object.
 * BatchReportHelper can write these into one element, with the settings serialized by
 * XmlSerializer, and the log dialogs list what a batch run recorded.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities;

namespace Mivotor.Torrerix.UserInterface.VisualComponents.PrinterLayout.Views
{
    /// <summary>
    /// Edits print settings.
    /// </summary>
    public class PrintSettingsControl : PropertyGrid
    {
        /// <summary>
        /// The print dialog reads the mode only for its OK button: EditAndPrint labels it Print and
        /// EditOnly labels it OK.
        /// </summary>
        public enum EditMode
        {
            EditAndPrint,
            EditOnly
        }
    }

    /// <summary>
    /// Edits export settings.
    /// </summary>
    public class ExportSettingsControl : PropertyGrid
    {
        /// <summary>
        /// The export dialog labels its OK button Export for EnabledWithOnlyDocumentTypes and OK
        /// for EnabledWith3Modes.
        /// </summary>
        public enum EditMode
        {
            EnabledWithOnlyDocumentTypes,
            EnabledWith3Modes
        }
    }

    /// <summary>
    /// The common part of the print and export settings dialogs: the report templates below the sequence, the
    /// channel, and the settings of the chosen template, edited on a copy. The chosen template stays open for the
    /// caller (<see cref="SelectedReportDefinition"/>), who disposes it.
    /// </summary>
    public abstract class ReportSettingsForm : Form
    {
        private readonly ComboBox m_Templates = new ComboBox { Name = "m_Templates", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly TextBox m_Channel = new TextBox { Name = "m_Channel", Dock = DockStyle.Top };
        private readonly Button m_ButtonOk = new Button { Name = "m_ButtonOk", Text = "OK", DialogResult = DialogResult.OK };
        /// <summary>
        /// Kept for its Sequence, whose report-definition children fill the template list.
        /// </summary>
        private readonly BatchReportInjectionCollection m_Injections;

        protected ReportSettingsForm(BatchReportInjectionCollection injections, PropertyGrid settingsEditor, string okText)
        {
            m_Injections = injections;
            SettingsEditor = settingsEditor;
            ClientSize = new Size(460, 480);
            StartPosition = FormStartPosition.CenterParent;
            m_ButtonOk.Text = okText;
            settingsEditor.Dock = DockStyle.Fill;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(m_ButtonOk);
            // Docked controls are laid out in reverse order of adding, so this order stacks from
            // the top: template label, template list, channel label, channel box. The buttons,
            // added last, take the bottom first, and the settings editor fills what is left.
            Controls.Add(settingsEditor);
            Controls.Add(m_Channel);
            Controls.Add(new Label { Text = "Channel:", Dock = DockStyle.Top });
            Controls.Add(m_Templates);
            Controls.Add(new Label { Text = "Report template:", Dock = DockStyle.Top });
            Controls.Add(buttons);
            AcceptButton = m_ButtonOk;
            CancelButton = cancel;
            // Without a sequence the list stays empty, no template is ever opened, and the editor
            // stays blank.
            if (injections.Sequence != null)
            {
                m_Templates.Items.AddRange(injections.Sequence.Children.OfType<Mivotor.Torrerix.Data.IReportDefinition>().Cast<object>().ToArray());
            }
            m_Templates.SelectedIndexChanged += (sender, e) => OpenTemplate();
            // The first template is chosen on Load rather than in the constructor, so
            // TakeSettings, which subclasses override, runs only after the whole form has been
            // constructed. Setting the index fires the handler above, which opens the template.
            Load += (sender, e) =>
            {
                if (m_Templates.SelectedIndex < 0 && m_Templates.Items.Count > 0)
                {
                    m_Templates.SelectedIndex = 0;
                }
            };
            // On OK, the opened definition stays with the caller. On Cancel or any other close, it
            // is disposed here and the property is reset to null.
            FormClosed += (sender, e) =>
            {
                if (DialogResult != DialogResult.OK && SelectedReportDefinition != null)
                {
                    SelectedReportDefinition.Dispose();
                    SelectedReportDefinition = null;
                }
            };
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string SelectedChannel
        {
            // An empty box reads as null, and null writes as empty text, so no channel and an
            // empty channel are the same.
            get { return m_Channel.Text.Length == 0 ? null : m_Channel.Text; }
            set { m_Channel.Text = value ?? string.Empty; }
        }

        public IReportDefinition SelectedReportDefinition { get; private set; }

        protected PropertyGrid SettingsEditor { get; private set; }

        /// <summary>
        /// The copy of the template's settings the dialog edits.
        /// </summary>
        protected abstract object TakeSettings(IReportDefinition definition);

        private void OpenTemplate()
        {
            // Only one opened definition exists at a time: the previous one is disposed before the
            // next is opened.
            if (SelectedReportDefinition != null)
            {
                SelectedReportDefinition.Dispose();
            }
            // The list holds data-item report definitions, and the factory turns the chosen one
            // into the opened IReportDefinition the dialog hands out. With no choice, nothing is
            // open and the editor is emptied.
            var item = (Mivotor.Torrerix.Data.IReportDefinition)m_Templates.SelectedItem;
            SelectedReportDefinition = item == null ? null : ReportDefinitionFactory.CreateReportDefinition(item, Utilities.CreateEnvironment(), null, null);
            SettingsEditor.SelectedObject = SelectedReportDefinition == null ? null : TakeSettings(SelectedReportDefinition);
        }
    }

    /// <summary>
    /// Chooses the report template, channel and print settings of a batch print.
    /// </summary>
    public class PrintSettingsFormExtended : ReportSettingsForm
    {
        public PrintSettingsFormExtended(PrintSettingsControl.EditMode mode, BatchReportInjectionCollection injections)
            : base(injections, new PrintSettingsControl { Name = "m_PrintSettings" }, mode == PrintSettingsControl.EditMode.EditAndPrint ? "Print" : "OK")
        {
            Text = "Print";
        }

        public IPrintSettings EditingObject { get; private set; }

        protected override object TakeSettings(IReportDefinition definition)
        {
            // The grid edits this clone, so edits in the dialog leave the template's own print
            // settings untouched. The caller reads the edited copy from EditingObject.
            EditingObject = (IPrintSettings)definition.PrintSettings.Clone();
            return EditingObject;
        }
    }

    /// <summary>
    /// Chooses the report template, channel and export settings of a batch export.
    /// </summary>
    public class ExportSettingsFormExtended : ReportSettingsForm
    {
        public ExportSettingsFormExtended(ExportSettingsControl.EditMode mode, BatchReportInjectionCollection injections, BatchMode batchMode)
            : base(injections, new ExportSettingsControl { Name = "m_ExportSettings" }, mode == ExportSettingsControl.EditMode.EnabledWithOnlyDocumentTypes ? "Export" : "OK")
        {
            Text = "Export";
            // Stored only for the caller to read; the dialog itself does not use it.
            BatchMode = batchMode;
        }

        public BatchMode BatchMode { get; private set; }

        public IExportSettings EditingExportSettings { get; private set; }

        protected override object TakeSettings(IReportDefinition definition)
        {
            // As with printing, the grid edits a clone, and the caller reads it from
            // EditingExportSettings.
            EditingExportSettings = (IExportSettings)definition.ExportSettings.Clone();
            return EditingExportSettings;
        }
    }

    /// <summary>
    /// Lists what a batch print or export logged.
    /// </summary>
    public class ReportLogDialog : Form
    {
        protected ReportLogDialog(ReportLog log, string title)
        {
            Text = title;
            ClientSize = new Size(520, 300);
            StartPosition = FormStartPosition.CenterParent;
            var list = new ListBox { Name = "m_Log", Dock = DockStyle.Fill };
            // Each log item is shown by its ToString text.
            list.Items.AddRange(log.LogItems.Cast<object>().ToArray());
            // The close button answers Cancel and is the form's CancelButton, so Escape also
            // closes the dialog.
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(list);
            Controls.Add(close);
            CancelButton = close;
        }
    }

    public class PrintLogDialog : ReportLogDialog
    {
        public PrintLogDialog(PrintLog log)
            : base(log, "Print Log")
        {
        }
    }

    public class ExportLogDialog : ReportLogDialog
    {
        public ExportLogDialog(ExportLog log)
            : base(log, "Export Log")
        {
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities
{
    using System.Xml.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// The settings a batch print or export was chosen with, as one XML text: the channel, the report template's
    /// URI and the settings, e.g. &lt;PrintSettingsEx Channel="UV_VIS_1" ReportDefinition="chrom://..."&gt;&lt;PrintSettings&gt;...
    /// </summary>
    public static class BatchReportHelper
    {
        /// <summary>
        /// Holds the values as given; Serialize writes them under a PrintSettingsEx root.
        /// </summary>
        public sealed class PrintSettingsEx
        {
            private readonly IPrintSettings m_Settings;
            private readonly string m_Channel;
            private readonly IReportDefinition m_ReportDefinition;

            public PrintSettingsEx(IPrintSettings settings, string channel, IReportDefinition reportDefinition)
            {
                m_Settings = settings;
                m_Channel = channel;
                m_ReportDefinition = reportDefinition;
            }

            public string Serialize()
            {
                return Write("PrintSettingsEx", m_Settings, m_Channel, m_ReportDefinition);
            }
        }

        /// <summary>
        /// Same as PrintSettingsEx, but for export settings under an ExportSettingsEx root.
        /// </summary>
        public sealed class ExportSettingsEx
        {
            private readonly IExportSettings m_Settings;
            private readonly string m_Channel;
            private readonly IReportDefinition m_ReportDefinition;

            public ExportSettingsEx(IExportSettings settings, string channel, IReportDefinition reportDefinition)
            {
                m_Settings = settings;
                m_Channel = channel;
                m_ReportDefinition = reportDefinition;
            }

            public string Serialize()
            {
                return Write("ExportSettingsEx", m_Settings, m_Channel, m_ReportDefinition);
            }
        }

        private static string Write(string name, object settings, string channel, IReportDefinition reportDefinition)
        {
            // The URI comes from reportDefinition.DataItem.Item. If any link in that chain is
            // null, the attribute is written empty, as is a null channel.
            Uri url = reportDefinition == null || reportDefinition.DataItem == null || reportDefinition.DataItem.Item == null ? null : reportDefinition.DataItem.Item.Url;
            var root = new XElement(name, new XAttribute("Channel", channel ?? string.Empty), new XAttribute("ReportDefinition", url == null ? string.Empty : url.ToString()));
            if (settings != null)
            {
                // The settings are serialized by their runtime type into a separate document, and
                // the resulting element is added under the root. The writer is disposed before
                // Root is read, so all its output is in the document.
                var document = new XDocument();
                using (var writer = document.CreateWriter())
                {
                    new XmlSerializer(settings.GetType()).Serialize(writer, settings);
                }
                root.Add(document.Root);
            }
            // For example, null settings, channel "A" and no definition give <ExportSettingsEx
            // Channel="A" ReportDefinition="" />. ToString writes no XML declaration.
            return root.ToString();
        }
    }
}
