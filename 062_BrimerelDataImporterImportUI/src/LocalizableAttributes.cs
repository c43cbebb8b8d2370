using System;
using System.ComponentModel;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// The category of an import setting in the settings grid: the given text (the resource name is not looked up:
    /// the settings are shown in the one language of this build's resources).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableCategoryAttribute : CategoryAttribute
    {
        public LocalizableCategoryAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
        }
    }

    /// <summary>The name of an import setting in the settings grid.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
    {
        public LocalizableDisplayNameAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
        }
    }

    /// <summary>The description of an import setting in the settings grid.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class)]
    internal sealed class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(string resourceName, string defaultText)
            : base(defaultText)
        {
        }
    }
}
