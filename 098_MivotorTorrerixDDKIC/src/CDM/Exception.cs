/*
 * Declares two serializable exception types, one for consumables configuration errors and one for
 * a driver that is not ready, each built from a message only.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    [Serializable]
    public class ConsumablesConfigurationException : Exception
    {
        public ConsumablesConfigurationException(string message)
            : base(message) { }
    }

    [Serializable]
    public class DriverNotReadyException : Exception
    {
        public DriverNotReadyException(string message)
            : base(message) { }
    }
}
