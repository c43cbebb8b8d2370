using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.AutoConfiguration
{
    /// <summary>
    /// A driver that reports the hardware modules it found, so the host can configure them.
    /// </summary>
    public interface IAutoConfiguration
    {
        IList<IAutoConfigurationUnit> AutoConfigurationUnits { get; }

        /// <summary>
        /// Raised once the driver knows all its units.
        /// </summary>
        event EventHandler OnInitialized;
    }

    /// <summary>
    /// One hardware module found by a driver.
    /// </summary>
    public interface IAutoConfigurationUnit
    {
        InstrumentID InstrumentID { get; }

        string ModuleID { get; }

        string AutoConfigurationID { get; }
    }
}
