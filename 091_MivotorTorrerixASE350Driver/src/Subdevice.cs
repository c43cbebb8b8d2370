/*
 * Defines the common contract that each ASE350 subdevice implements for setup, connection and
 * periodic status polling.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{

    internal abstract class Subdevice
    {
        public abstract void Init(ASE350Driver driver, IDevice owner);

        public abstract bool Connect();

        public abstract bool Disconnect();

        public abstract string DeviceName();

        public abstract IDevice Device
        {
            get;
        }

        public abstract void UpdateStatus();

    }
}
