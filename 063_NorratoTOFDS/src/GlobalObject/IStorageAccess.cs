using System;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Storage access interface
/// </summary>
    public interface IStorageAccess
    {
    /// <summary>
    /// Open an object from a COM docfile (IStorage)
    /// </summary>
    /// <param name="pStorage"></param>
    void Open(IntPtr pStorage);

    /// <summary>
    /// Save an object into a COM docfile (IStorage)
    /// </summary>
    /// <param name="pStorage"></param>
    void Save(IntPtr pStorage);
    }
}
