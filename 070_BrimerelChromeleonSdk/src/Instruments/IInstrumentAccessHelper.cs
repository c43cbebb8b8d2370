/*
 * Declares a single lookup from a Uri address to an IInstrument, which implementers may create on
 * demand.
 */
using System;
using System.IO.Compression;
using Mivotor.Torrerix;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal interface IInstrumentAccessHelper
    {
        IInstrument GetOrCreateInstrument(Uri address);
    }
}
