using System;

namespace Brimerel.galnovel.Common
{
    /// <summary>
    /// A readable name of an enum member, e.g. the text shown for an error code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
