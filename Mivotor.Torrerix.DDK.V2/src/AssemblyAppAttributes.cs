using System;

namespace Mivotor.DDK.V2
{
    /// <summary>The application name a driver assembly shows in the host's list of installed modules.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyAppNameAttribute : Attribute
    {
        public AssemblyAppNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    /// <summary>The maker's web address of a driver assembly.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyAppUrlAttribute : Attribute
    {
        public AssemblyAppUrlAttribute(string url) { Url = url; }
        public string Url { get; private set; }
    }

    /// <summary>The kind of module an assembly is (a device driver, ...).</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class AssemblyAppTypeAttribute : Attribute
    {
        public const int DEVICE_DRIVER = 1;

        public AssemblyAppTypeAttribute(int type) { Type = type; }
        public int Type { get; private set; }
    }
}
