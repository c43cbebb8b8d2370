/*
 * Symbol group with hooks run after connecting and before disconnecting.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    public interface IConnectableSymbolGroup : ISymbolGroup
    {
        void DoTasksAfterConnect();
        void DoTasksBeforeDisconnect();
    }
}
