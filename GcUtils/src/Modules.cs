using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace GcUtils.Modules
{
    /// <summary>What a GC module asks of the driver that owns it: the DDK, the driver's main device and its debug dump.</summary>
    public interface IDriverInfo
    {
        IDDK DDK { get; }

        IDevice DDKMainDevice { get; }

        void DumpWithTime(string line, params object[] args);
    }
}
