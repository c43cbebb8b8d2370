/*
 * Adds to a module a read-only text stating its not-ready cause.
 */
namespace Brimerel.Vanquish.Utils
{
    public interface IVanquish_ModReadyCause : IVanquish_Module
    {
        string NotReadyCause { get; }
    }
}
