/*
 * Builds the creation dialogs for several item kinds on one shared name-and-location form.
 * CreateItemWizardForm holds the location and the entered name. Its Finish method treats the
 * location as an item container, creates the item either through the Creator delegate or with the
 * wizard's own item type, stores it in CreatedItem and closes with OK. Each entry point below
 * builds that form with its own title, type and default name, shows it modally and reads
 * CreatedItem afterwards. The file also holds helpers that find sequence children in another data
 * vault, reload a parent item from the item cache, and import a worklist file into a new sequence
 * with one injection per entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Instruments.Client;

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    /// <summary>
    /// The page of a creation wizard: the name of the new item and where it goes. Finish creates the item in the
    /// data vault below the location (a folder, sequence or vault that can hold it).
    /// </summary>
    public class CreateItemWizardForm : Form
    {
        private readonly TextBox m_TextName = new TextBox { Name = "m_TextName", Dock = DockStyle.Top };
        private readonly Label m_LabelLocation = new Label { Name = "m_LabelLocation", Dock = DockStyle.Top, Height = 40 };
        /// <summary>
        /// Used only when Creator is null; otherwise the delegate decides what gets created.
        /// </summary>
        private readonly ItemTypeId m_Type;

        public CreateItemWizardForm(string title, ItemTypeId type, IParentItem location, string defaultName)
        {
            m_Type = type;
            Location = location;
            Text = title;
            ClientSize = new Size(420, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            m_TextName.Text = defaultName;
            // A null location shows "(none)", and Finish will then refuse to create anything.
            m_LabelLocation.Text = "Location: " + (location == null ? "(none)" : location.Url.ToString());
            var finish = new Button { Name = "m_ButtonFinish", Text = "Finish" };
            // The Finish button has no DialogResult of its own, so clicking it closes the dialog
            // only when Finish itself sets OK.
            finish.Click += (sender, e) => Finish();
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // With right-to-left flow, the first button added (Cancel) sits rightmost and Finish
            // sits to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(finish);
            // Top-docked controls added later are docked first and so end up higher. The order on
            // screen is therefore the "Name:" label, then the name box, then the location label,
            // which is the reverse of the order they are added in.
            Controls.Add(m_LabelLocation);
            Controls.Add(m_TextName);
            Controls.Add(new Label { Text = "Name:", Dock = DockStyle.Top });
            Controls.Add(buttons);
            // Enter runs Finish through the Finish button, and Escape closes the dialog with
            // Cancel.
            AcceptButton = finish;
            CancelButton = cancel;
        }

        /// <summary>
        /// Hides Form.Location, the screen position, with the item location passed to the
        /// constructor; it is fixed after construction.
        /// </summary>
        public new IParentItem Location { get; private set; }

        public string ItemName
        {
            get { return m_TextName.Text; }
            set { m_TextName.Text = value; }
        }

        /// <summary>
        /// Stays null until a creation succeeds. It is assigned before DialogResult becomes OK, so
        /// callers that see OK can read it.
        /// </summary>
        public IDataItem CreatedItem { get; private set; }

        /// <summary>
        /// What Finish does with the location and the name; by default it creates an item of the wizard's type.
        /// </summary>
        public Func<IItemContainer, string, IDataItem> Creator { get; set; }

        /// <summary>
        /// Creates the item; the wizard stays open with the reason when that fails.
        /// </summary>
        public void Finish()
        {
            // A location that is not an item container, including null, gets a message and the
            // dialog stays open. A blank or whitespace-only name does the same.
            var container = Location as IItemContainer;
            if (container == null || string.IsNullOrWhiteSpace(ItemName))
            {
                MessageBox.Show(this, container == null ? "Items can't be created at this location." : "Enter a name.", Text);
                return;
            }
            try
            {
                // The name is trimmed before use, so "  Run A  " creates "Run A". A Creator set by
                // the caller takes precedence over the default creation by type.
                CreatedItem = Creator != null ? Creator(container, ItemName.Trim()) : container.CreateItem(m_Type, ItemName.Trim());
                // Setting DialogResult on a modal form closes it, so the dialog ends only after a
                // successful creation.
                DialogResult = DialogResult.OK;
            }
            catch (Exception e)
            {
                // Any exception from creation is shown, the dialog stays open for another try, and
                // CreatedItem keeps its previous value.
                MessageBox.Show(this, e.Message, Text);
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects
{
    using System.Text.RegularExpressions;
    using Mivotor.Torrerix.Common.InjectionQuery;
    using Mivotor.Torrerix.ConsoleFramework;

    /// <summary>
    /// Creates queries: the name in the dialog of the New commands; the query of its kind is stored in the folder or
    /// data vault of the location and, when the owner is the console, shown there.
    /// </summary>
    public class QueryEditorManager : IQueryEditorManager
    {
        /// <summary>
        /// Climbs from the given item to the nearest folder or data source, then opens the wizard
        /// on it. Starting from an injection inside a sequence inside a folder, the loop stops at
        /// the folder; if no ancestor qualifies, the location becomes null and Finish refuses.
        /// </summary>
        public void CreateQuery(IWin32Window owner, RuleType ruleType, IDataItem location)
        {
            while (location != null && !(location is IFolder || location is IDataSource))
            {
                location = location.Parent;
            }
            // Inserts a space before each capital letter that is not at the start of a word, so an
            // enum value such as "AbcDef" becomes "Abc Def". That text serves as both the title
            // suffix and the default name.
            string kind = Regex.Replace(ruleType.ToString(), "(\\B[A-Z])", " $1");
            // The Creator delegate replaces the default creation, so the rule type is set on the
            // new query and committed before the wizard closes.
            using (var wizard = new CreateItemWizardForm("New " + kind, ItemTypeId.InjectionQuery, location as IParentItem, kind)
                   { Creator = (container, name) => CreateQuery(container, name, ruleType) })
            {
                var console = owner as IConsoleEnvironment;
                // Navigation happens only when the dialog ended with OK, which guarantees
                // CreatedItem is set, and only when the owner window is the console environment.
                if (wizard.ShowDialog(owner) == DialogResult.OK && console != null)
                {
                    console.NavigateToItem(wizard.CreatedItem.Url);
                }
            }
        }

        private static IDataItem CreateQuery(IItemContainer container, string name, RuleType ruleType)
        {
            // The created item is cast to the query item type. An InvalidCastException would reach
            // Finish, which shows the message and keeps the dialog open.
            var query = (InjectionQueryDataItem)container.CreateItem(ItemTypeId.InjectionQuery, name);
            query.RuleType = ruleType;
            // Committed after RuleType is assigned so that the stored query carries its kind.
            query.Commit();
            return query;
        }
    }

    /// <summary>
    /// Creates a sequence in a folder.
    /// </summary>
    public class SequenceWizard : CreateItemWizardForm
    {
        public SequenceWizard(IFolder folder, IInstrument defaultInstrument)
            : base("New Sequence", ItemTypeId.Sequence, folder, "Sequence")
        {
            DefaultInstrument = defaultInstrument;
        }

        /// <summary>
        /// Kept for callers; nothing in this class reads it.
        /// </summary>
        public IInstrument DefaultInstrument { get; private set; }

        public Uri SequenceUri
        {
            // Null until the wizard has created the sequence.
            get { return CreatedItem == null ? null : CreatedItem.Url; }
        }
    }
}

namespace Mivotor.Torrerix.InstrumentMethodEditor
{
    using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

    public enum InstrumentMethodWizardFinishOptions
    {
        Close,
        ImdExpert,
        None,
    }

    public class InstrumentMethodWizardOptions
    {
        public InstrumentMethodWizardFinishOptions FinishOptions { get; set; }
    }

    public class InstrumentMethodWizardControl
    {
        private readonly InstrumentMethodWizardOptions m_Options = new InstrumentMethodWizardOptions();

        public InstrumentMethodWizardOptions Options
        {
            get { return m_Options; }
        }

        public Uri PreferredLocation { get; set; }

        public IInstrumentMethod DataItem { get; internal set; }
    }

    /// <summary>
    /// Creates an instrument method at the preferred location.
    /// </summary>
    public class InstrumentMethodWizardForm : IDisposable
    {
        private readonly InstrumentMethodWizardControl m_Control = new InstrumentMethodWizardControl();

        public InstrumentMethodWizardControl WizardControl
        {
            get { return m_Control; }
        }

        public DialogResult ShowWizard(IWin32Window owner, IInstrument defaultInstrument)
        {
            IParentItem location;
            // The return value is ignored. When the preferred location is not in the cache,
            // location keeps its default value, the wizard shows "(none)", and Finish will refuse.
            ItemCache.TryGetItem(WizardControl.PreferredLocation, out location);
            using (var wizard = new CreateItemWizardForm("New Instrument Method", ItemTypeId.InstrumentMethod, location, "InstrumentMethod"))
            {
                DialogResult result = wizard.ShowDialog(owner);
                // Assigned whatever the dialog result is. The value is null after Cancel, and also
                // when the created item is not an instrument method.
                m_Control.DataItem = wizard.CreatedItem as IInstrumentMethod;
                return result;
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.CommonControls.ProcessingMethodControls.ProcessingMethodCreationWizard
{
    using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

    public class ProcessingMethodCreationContext
    {
        private readonly ProcessingMethodCreationWizardForm m_Wizard;

        internal ProcessingMethodCreationContext(ProcessingMethodCreationWizardForm wizard)
        {
            m_Wizard = wizard;
        }

        /// <summary>
        /// The method the wizard created.
        /// </summary>
        public IProcessingMethod CreateOrReplaceProcessingMethodUsingTransaction()
        {
            // Null before the wizard has created anything, or when the created item is not a
            // processing method.
            return m_Wizard.CreatedItem as IProcessingMethod;
        }
    }

    /// <summary>
    /// Creates a processing method below a folder or sequence.
    /// </summary>
    public class ProcessingMethodCreationWizardForm : CreateItemWizardForm
    {
        public ProcessingMethodCreationWizardForm(IParentItem parentItem, Uri defaultApplicationLocation, bool showCreateOptions)
            : base("New Processing Method", ItemTypeId.ProcessingMethod, parentItem, "ProcessingMethod")
        {
            Context = new ProcessingMethodCreationContext(this);
        }

        public ProcessingMethodCreationContext Context { get; private set; }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportView.Wizard
{
    using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

    public class ElectronicReportWizardContext
    {
        public Uri Location { get; internal set; }
    }

    /// <summary>
    /// Creates an electronic report for a sequence.
    /// </summary>
    public partial class ElectronicReportCreationWizardForm : CreateItemWizardForm
    {
        public ElectronicReportCreationWizardForm(IParentItem parentItem, Uri preferredApplicationUri, IMultiMessageBarController messageBarController)
            : base("New Electronic Report", ItemTypeId.ElectronicReport, parentItem, "ElectronicReport")
        {
            // Captured once at construction from the parent's URL; the value is null without a
            // parent.
            WizardContext = new ElectronicReportWizardContext { Location = parentItem == null ? null : parentItem.Url };
        }

        public ElectronicReportWizardContext WizardContext { get; private set; }

        public IElectronicReport ElectronicReport
        {
            // Null until Finish succeeds, or when the created item is not an electronic report.
            get { return CreatedItem as IElectronicReport; }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition
{
    /// <summary>
    /// The result of looking for references to spectral libraries outside the sequence's data vault.
    /// </summary>
    public class LibraryReferenceStatus
    {
        public LibraryReferenceStatus(IList<IDataItem> affectedItems)
        {
            AffectedItems = affectedItems;
        }

        public IList<IDataItem> AffectedItems { get; private set; }

        public bool AffectedItemsFound
        {
            // Requires AffectedItems to be non-null; an empty list means no external references
            // were found.
            get { return AffectedItems.Count > 0; }
        }
    }

    public static class LibraryReferenceDlg
    {
        /// <summary>
        /// Lists one item name per line and returns Yes, No or Cancel as the user chose.
        /// </summary>
        public static DialogResult ShowContinueWithExternalLibraryReferencesDlg(IList<IDataItem> affectedItems, IWin32Window owner)
        {
            return MessageBox.Show(owner, "These items refer to spectral libraries outside the data vault:\n"
                + string.Join("\n", affectedItems.Select(item => item.Name)) + "\n\nContinue?", "Spectral Libraries", MessageBoxButtons.YesNoCancel);
        }
    }
}

namespace Mivotor.Torrerix.Functionality.DataItemUtilities
{
    using Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition;

    public static class ExternalReferenceHelper
    {
        /// <summary>
        /// The items of the sequence that refer to spectral libraries of another data vault (by a URI of another
        /// vault among their children).
        /// </summary>
        public static LibraryReferenceStatus CheckForExternalSpectralLibraries(ISequence sequence)
        {
            // If the sequence's own vault URL comes out null, the filter below excludes every
            // child and the result is empty.
            Uri vault = Mivotor.Common.Utilities.UriHelper.GetDataVaultUrl(sequence.Url);
            // Only direct children are checked. A child counts as affected when the vault URL
            // derived from its own URL does not match the sequence's vault.
            return new LibraryReferenceStatus(sequence.Children
                .Where(child => vault != null && !Mivotor.Common.Utilities.UriHelper.IsUriMatch(Mivotor.Common.Utilities.UriHelper.GetDataVaultUrl(child.Url), vault))
                .ToList());
        }
    }

    public static class DataItemExtensions
    {
        /// <summary>
        /// Reads the parent of the item at <paramref name="itemUri"/> again (new children show).
        /// </summary>
        public static void ReloadParentUri(Uri itemUri)
        {
            IDataItem parent;
            Uri parentUri = Mivotor.Common.Utilities.UriHelper.ParentUri(itemUri);
            // Does nothing when the URI has no parent or the parent is not in the item cache.
            if (parentUri != null && ItemCache.TryGetItem(parentUri, out parent))
            {
                parent.Reload(ItemReloadOptions.None);
            }
        }
    }
}

namespace Mivotor.Torrerix.Functionality.Exporting.WorklistImport
{
    /// <summary>
    /// Creates a sequence from a worklist file: XML (&lt;Worklist&gt;&lt;Injection Name=".."/&gt;...) or CSV (one injection
    /// name per line).
    /// </summary>
    public partial class XmlWorklistImport
    {
        /// <summary>
        /// Open-file-dialog filter with two entries: worklist files (.xml and .csv) and all files.
        /// </summary>
        public const string XmlWorklistAllFilesFilter = "Worklists (*.xml;*.csv)|*.xml;*.csv|All files (*.*)|*.*";
        /// <summary>
        /// Messages pile up across TryImport calls until ReportResults shows them all together.
        /// </summary>
        private readonly List<string> m_Messages = new List<string>();

        public static bool IsXmlWorklist(string extension)
        {
            // The comparison ignores case, so ".XML" also counts. Every extension that is not XML,
            // including unknown ones, is read as CSV.
            return string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsCsvWorklist(string extension)
        {
            return string.Equals(extension, ".csv", StringComparison.OrdinalIgnoreCase);
        }

        public IList<string> Injections { get; private set; }

        /// <summary>
        /// Reads the worklist and creates a sequence named after the file in the folder.
        /// </summary>
        public bool TryImport(string fileName, Uri folderUri, out Uri sequenceUri)
        {
            sequenceUri = null;
            try
            {
                // For XML, each Injection element's Name attribute is taken, and a missing
                // attribute yields a null entry. For CSV, the first comma-separated field of each
                // line is trimmed and blank results are skipped, so the line "Inj 1, 5" gives "Inj
                // 1". The list is set before the folder lookup, so it holds the parsed names even
                // when no sequence is created.
                Injections = IsXmlWorklist(Path.GetExtension(fileName))
                    ? XDocument.Load(fileName).Root.Elements("Injection").Select(injection => (string)injection.Attribute("Name")).ToList()
                    : File.ReadAllLines(fileName).Select(line => line.Split(',')[0].Trim()).Where(name => name.Length > 0).ToList();
                IItemContainer folder;
                if (!ItemCache.TryGetItem(folderUri, out folder))
                {
                    m_Messages.Add("No folder to create the sequence in.");
                    return false;
                }
                // The sequence is named after the file without its extension, so
                // "C:\Runs\Batch7.csv" gives "Batch7". Injections are created inside it in file
                // order.
                var sequence = (IItemContainer)folder.CreateItem(ItemTypeId.Sequence, Path.GetFileNameWithoutExtension(fileName));
                foreach (string injection in Injections)
                {
                    sequence.CreateItem(ItemTypeId.Injection, injection);
                }
                sequenceUri = sequence.Url;
                m_Messages.Add(Injections.Count + " injection(s) imported into " + sequence.Name + ".");
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as an unreadable file, invalid XML or a failed creation, is
                // recorded as a message and reported through the false return; sequenceUri stays
                // null.
                m_Messages.Add(e.Message);
                return false;
            }
        }

        public void ReportResults(IWin32Window owner, bool showDialog)
        {
            // Shows nothing when showDialog is false or when no message has been collected.
            if (showDialog && m_Messages.Count > 0)
            {
                MessageBox.Show(owner, string.Join("\n", m_Messages), "Worklist Import");
            }
        }
    }
}

namespace Brimerel.Torrerix.UserInterface.VisualComponents.ReportDesigner
{
    using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;

    public static class ReportDesignerCategory
    {
        /// <summary>
        /// Creates a report template below <paramref name="parentItem"/> with the creation wizard.
        /// </summary>
        public static IReportDefinition CreateReportByWizard(IWin32Window owner, IParentItem parentItem, Uri preferredApplicationUri)
        {
            using (var wizard = new CreateItemWizardForm("New Report Template", ItemTypeId.ReportDefinition, parentItem, "ReportTemplate"))
            {
                // Returns null after Cancel, or when the created item is not a report definition.
                return wizard.ShowDialog(owner) == DialogResult.OK ? wizard.CreatedItem as IReportDefinition : null;
            }
        }
    }
}
