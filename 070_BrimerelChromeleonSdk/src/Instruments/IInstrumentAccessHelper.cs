using System;
using System.IO.Compression;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Common.PhysicalUnits;
using Brimerel.Chromeleon.Sdk.Interfaces.Instruments;
using IAcquisitionEngineProxy = Mivotor.Torrerix.Interfaces.Instruments.IAcquisitionEngineProxy;
using IModuleProxy = Mivotor.Torrerix.Interfaces.Instruments.IModuleProxy;

namespace Brimerel.Chromeleon.Sdk.Instruments
{
    internal interface IInstrumentAccessHelper
    {
        /// <summary>
        /// Returns the instrument at the address, creating it if none exists yet.
        /// </summary>
        IInstrument GetOrCreateInstrument(Uri address);
    }
}
