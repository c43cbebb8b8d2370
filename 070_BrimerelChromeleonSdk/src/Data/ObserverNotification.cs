/*
 * Lists the collection operations that an observer can be notified about.
 */
namespace Brimerel.Torrerix.Sdk.Data
{
    internal enum ObserverNotification
    {
        Insert,
        Add,
        RemoveAt,
        Remove,
        Modify,
        Clear
    }
}
