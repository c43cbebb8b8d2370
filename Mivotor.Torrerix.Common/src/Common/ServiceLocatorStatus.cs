namespace Mivotor.Torrerix.Common
{
    /// <summary>
    /// Whether a <see cref="ServiceLocatorScope"/> is in force.
    /// </summary>
    public enum ServiceLocatorStatus
    {
        NotScoped,
        Scoped,
    }
}
