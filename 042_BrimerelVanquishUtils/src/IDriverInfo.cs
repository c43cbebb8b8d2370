using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// The main object of the Driver (IDDK), which implements <see cref="IDriverDeviceCollection"/>
    /// </summary>
    public interface IDriverInfo
    {
        /// <summary>
        /// Gives driver code access to the DDK, its main device and the driver id.
        /// </summary>
        IDDK DDK { get; }

        IDevice DDKMainDevice { get; }

        string DriverID { get; }

        void DumpWithTime(string line, params object[] args);
    }
}
