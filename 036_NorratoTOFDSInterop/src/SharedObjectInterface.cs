using System;

namespace Norrato.TOFDS.Interop
{
    /// <summary>What SharedObjectManager asks of a registered shared object: open a listener for a new client
    /// (returning its end point) and drop a client's connection.</summary>
    public interface SharedObjectInterface
    {
        String AddNewConnection(string sIdentifier);
        bool RemoveConnection(String sConnIP);
    }
}
