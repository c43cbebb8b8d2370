using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Notifications;

// eWorkflows (procedures): what the sequences they create hold, the layout of their injections and their
// release state; files and layouts kept in a data vault.
namespace Mivotor.Torrerix.Data
{
    public interface IDataPresentationLayout : IDataItem
    {
    }

    /// <summary>An eWorkflow: its sequence definition (with its injection layout), description, state and tags.</summary>
    public partial class Procedure : VaultContainerItem, IProcedure
    {
        public Procedure(string name) : this(null, NewRecord(ItemTypeId.Procedure, name)) { }

        internal Procedure(IVaultContainer parent, DataItemRecord record) : base(parent, record)
        {
            SequenceDefinition = new SequenceDefinition(this);
            Description = string.Empty;
            State = ProcedureState.InDevelopment;
            Type = new StringValue(new TypeString(256, string.Empty, new DiscreteValueCollection<string>()));
            Tags = new List<string>();
        }

        public ISequenceDefinition SequenceDefinition { get; private set; }
        public string Description { get; set; }
        public bool ShowDescriptionAtLaunch { get; set; }
        public ProcedureState State { get; set; }
        public IStringValue Type { get; private set; }
        public IList<string> Tags { get; private set; }
        public IList<IProcedureSample> AssignDefaultValues { get; set; }
    }

    /// <summary>The part of an eWorkflow that says what its sequences hold. It is kept with its eWorkflow.</summary>
    public partial class SequenceDefinition : VaultContainerItem, ISequenceDefinition
    {
        public SequenceDefinition(IProcedure procedure) : base(null, NewRecord(ItemTypeId.SequenceDefinition, "SequenceDefinition"))
        {
            Procedure = procedure;
            CustomFields = new CustomFieldList();
            CustomFieldValues = new CustomFieldValueList(CustomFields);
            Layout = new SequenceLayout(this);
            SingleInjection = new SingleInjectionSettings();
            AssociatedInstrumentMethods = new List<AssociatedInstrumentMethod>();
            AssociatedInstruments = new List<AssociatedInstrument>();
            SequenceLocation = string.Empty;
            SequenceName = string.Empty;
        }

        /// <summary>The eWorkflow the definition belongs to.</summary>
        public IProcedure Procedure { get; private set; }

        public ICustomFieldCollection CustomFields { get; private set; }
        public ICustomFieldValueCollection CustomFieldValues { get; private set; }
        public ISequenceLayout Layout { get; private set; }
        public NotificationSettings NotificationSettings { get; set; }
        public string PreferredReportDefinition { get; set; }
        public ISingleInjection SingleInjection { get; private set; }
        public IList<AssociatedInstrumentMethod> AssociatedInstrumentMethods { get; private set; }
        public IList<AssociatedInstrument> AssociatedInstruments { get; private set; }

        /// <summary>The folder URL new sequences are created in.</summary>
        public string SequenceLocation { get; set; }

        /// <summary>The name of new sequences.</summary>
        public string SequenceName { get; set; }
    }

    public sealed class SingleInjectionSettings : ISingleInjection
    {
        public bool AppendToExistingSequence { get; set; }
        public bool IncludeBracketBlock { get; set; }
        public bool IncludeFooterBlock { get; set; }
        public bool IncludeHeaderBlock { get; set; }
        public bool PreserveLayout { get; set; }
    }

    /// <summary>The injections of an eWorkflow's sequences, as samples that each stand for some injections.</summary>
    public partial class SequenceLayout : VaultContainerItem, ISequenceLayout
    {
        private readonly ProcedureSampleList m_Samples;

        public SequenceLayout(ISequenceDefinition definition) : base(null, NewRecord(ItemTypeId.SequenceLayout, "SequenceLayout"))
        {
            Definition = definition;
            m_Samples = new ProcedureSampleList(this);
            TableLayout = string.Empty;
            MaxSamplesPerBracket = 1;
            MaxBrackets = 1;
        }

        public ISequenceDefinition Definition { get; private set; }
        public string TableLayout { get; set; }
        public bool UseBracketBeforeSequenceFooter { get; set; }
        public bool UseBracketAfterSequenceHeader { get; set; }
        public int MaxSamplesPerBracket { get; set; }
        public int MaxBrackets { get; set; }
        public int NumberOfAlternatingBrackets { get; set; }

        public IProcedureSampleList Samples
        {
            get { return m_Samples; }
        }
    }

    internal sealed class ProcedureSampleList : List<IProcedureSample>, IProcedureSampleList
    {
        public ProcedureSampleList(SequenceLayout layout)
        {
            CustomFields = new CustomFieldList();
        }

        public ICustomFieldCollection CustomFields { get; private set; }
    }

    /// <summary>An injection of an eWorkflow's layout that stands for <see cref="NumberOfInjections"/> injections.</summary>
    public partial class ProcedureSample : Injection, IProcedureSample
    {
        public ProcedureSample(string name) : base(null, NewRecord(ItemTypeId.ProcedureSample, name))
        {
            NumberOfInjections = new NumericValue(new TypeNumeric(new Range<double>(1, 10000), 1, 0, string.Empty, false, false));
        }

        public INumericValue NumberOfInjections { get; private set; }

        public Uri InstrumentUri { get; set; }
    }

    /// <summary>
    /// A file kept in a data vault: its content, or (a shortcut) the path of a file elsewhere.
    /// </summary>
    public partial class AssociatedFile : VaultItem, IAssociatedFile
    {
        private byte[] m_Data;

        /// <summary>A new item for <paramref name="fileInfo"/>: a shortcut to its path, or a copy of its content.</summary>
        public AssociatedFile(FileInfo fileInfo, bool shortcut) : base(null, NewRecord(ItemTypeId.AssociatedFile, fileInfo.Name))
        {
            if (shortcut)
            {
                ShortcutPath = fileInfo.FullName;
            }
            else
            {
                m_Data = File.ReadAllBytes(fileInfo.FullName);
            }
        }

        /// <summary>The path a shortcut names; null for a file whose content the vault holds.</summary>
        public string ShortcutPath { get; private set; }

        public IAssociatedFile CopyTo(IParentItem parent, string name, bool resolveShortcut, bool overwrite)
        {
            var container = parent as IItemContainer;
            if (container == null)
            {
                throw new ArgumentException("'" + parent + "' can't hold files.", "parent");
            }
            IAssociatedFile existing = container.Children.OfType<IAssociatedFile>().FirstOrDefault(file => string.Equals(file.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                if (!overwrite)
                {
                    throw new InvalidOperationException("'" + parent.Name + "' holds a file named '" + name + "' already.");
                }
                existing.Delete();
            }
            var copy = (AssociatedFile)MemberwiseClone();
            copy.Record = NewRecord(ItemTypeId.AssociatedFile, name);
            copy.Detach();
            if (resolveShortcut && ShortcutPath != null)
            {
                copy.m_Data = File.ReadAllBytes(ShortcutPath);
                copy.ShortcutPath = null;
            }
            container.Store(copy);
            return copy;
        }

        public void Create(string path)
        {
            File.WriteAllBytes(path, GetData());
        }

        public byte[] GetData()
        {
            return ShortcutPath != null ? File.ReadAllBytes(ShortcutPath) : (byte[])m_Data.Clone();
        }

        public void SetData(string filePath)
        {
            m_Data = File.ReadAllBytes(filePath);
            ShortcutPath = null;
        }
    }

    /// <summary>A layout of the data views (which panes and plots show) kept in a sequence.</summary>
    public partial class DataPresentationLayout : VaultItem, IDataPresentationLayout
    {
        public DataPresentationLayout(string name) : base(null, NewRecord(ItemTypeId.DataPresentationLayout, name)) { }

        internal DataPresentationLayout(IVaultContainer parent, DataItemRecord record) : base(parent, record) { }
    }

    public abstract partial class VaultItem
    {
        /// <summary>Makes a memberwise copy a new item (no parent) of its own.</summary>
        internal void Detach()
        {
            m_Parent = null;
        }
    }
}

namespace Mivotor.Torrerix.Data.Common
{
    public static class ItemUriExtensions
    {
        /// <summary>The name of the item (or instrument) a URI names: its last segment, unescaped.</summary>
        public static string ItemName(this Uri uri)
        {
            return uri == null ? null : Uri.UnescapeDataString(uri.Segments.Last().TrimEnd('/'));
        }
    }
}
