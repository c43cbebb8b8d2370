using System;
using System.ComponentModel;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// The category of an import setting in the settings grid: the given text (the resource name is kept for a
    /// translation). Settings grids that show only <c>new LocalizableCategoryAttribute("CategoryImport", ...)</c>
    /// match it by the text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableCategoryAttribute : CategoryAttribute
    {
        public LocalizableCategoryAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }

    /// <summary>The name of an import setting in the settings grid.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizableDisplayNameAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }

    /// <summary>The description of an import setting in the settings grid.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }
}
