using System;

namespace Brimerel.Torrerix.Sdk.Addins.Dependency
{
    /// <summary>
    /// Marks a class as the single instance that serves the given service interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class SingletonAttribute : Attribute
    {
        public SingletonAttribute(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }
}

namespace Brimerel.Torrerix.Sdk.Annotations
{
    /// <summary>
    /// Marks a symbol used through reflection or registration, not by a direct call.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
