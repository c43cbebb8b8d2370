using System;
using System.IO;
using Mivotor.Torrerix.Common.DataTypes;

// What the data importer (part 062) writes into the items it imports: a sequence's files (the import log), an
// eWorkflow's type and tags.
namespace Mivotor.Torrerix.Data
{
    public partial interface ISequence
    {
        /// <summary>The files the sequence holds; adding one stores it below the sequence.</summary>
        IAssociatedFileList AssociatedFiles { get; }
    }

    public partial class Sequence
    {
        public IAssociatedFileList AssociatedFiles
        {
            get { return new AssociatedFileList(this); }
        }
    }

    public partial class AssociatedFile
    {
        /// <summary>A new item for the file at <paramref name="path"/> (see the other constructor), with its comment.</summary>
        public AssociatedFile(string path, bool shortcut, string comment)
            : this(new FileInfo(path), shortcut)
        {
            Comment = comment;
        }

        internal AssociatedFile(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
        }

        public string Comment { get; set; }

        internal override void KeepValues(ItemValues values)
        {
            values.Keep("Comment", () => Comment, value => Comment = value);
            values.Keep("ShortcutPath", () => ShortcutPath, value => ShortcutPath = value);
            values.Keep("Data", () => m_Data == null ? null : Convert.ToBase64String(m_Data), value => m_Data = Convert.FromBase64String(value));
        }
    }

    public static class ProcedureExtensions
    {
        /// <summary>Adds <paramref name="tag"/> to the eWorkflow's tags unless it has it.</summary>
        public static void AddTag(this IProcedure procedure, string tag)
        {
            if (!procedure.Tags.Contains(tag))
            {
                procedure.Tags.Add(tag);
            }
        }
    }
}

namespace Mivotor.Torrerix.Common.DataTypes
{
    public static class StringValueExtensions
    {
        /// <summary>Sets the value from <paramref name="text"/> once its type accepts it.</summary>
        /// <exception cref="FormatException">The type does not accept the text.</exception>
        public static void Parse(this IStringValue value, string text, FormatInfo formatInfo)
        {
            ParseResult result = value.TorrerixType == null ? ParseResult.Ok : value.TorrerixType.Validate(text, formatInfo);
            if (!result.Success)
            {
                throw new FormatException(result.ErrorMessage);
            }
            value.Value = text;
        }
    }
}
