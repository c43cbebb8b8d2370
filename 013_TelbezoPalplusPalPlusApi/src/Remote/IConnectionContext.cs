namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Tracks resources (file handles, mappings etc) valid only during a connect session.
    /// </summary>
    /// <remarks>
    /// You must release all resources you have associated here before leaving the connect (waiting, online) state,
    /// going to offline state or exitting PalPlusApi. If you fail to do so, a shutdown-freeze
    /// or other undefined behaviour may occur. 
    /// </remarks>
    public interface IConnectionContext
    {
        /// <summary>
        /// If the connection is ok, returns true. Waits until the connection state becomes ok or disconnected if it is outdated or unknown.
        /// </summary>
        bool CheckOrWait();

        /// <summary>
        /// If the connection is ok, returns true and does nothing.
        /// If the connection state is outdated or unknown, it checks the actual connection stastus and returns the result.
        /// </summary>
        bool Check();
    }
}
