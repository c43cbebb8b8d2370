using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;

namespace Brimerel.DataImport.Utilities
{
    /// <summary>
    /// A sequence name typed into the settings grid: refused (the grid shows the message) unless it is a valid
    /// name for a sequence.
    /// </summary>
    public class SequenceNameConverter : StringConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var name = value as string;
            if (name != null)
            {
                ValidationResult result = DataItemArgumentTester.ValidateItemName(name, ItemTypeId.Sequence);
                if (!result.Successful)
                {
                    throw new ArgumentException(result.Message);
                }
                return name;
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// The settings of a folder of the import list, handed to plug-ins that search folders themselves.
    /// </summary>
    public class FolderNodeInfo
    {
        public DirectoryInfo Source { get; set; }

        public Uri Destination { get; set; }

        public bool SearchSubfolders { get; set; }
    }
}
