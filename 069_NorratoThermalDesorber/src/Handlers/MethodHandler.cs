/*
 * Declares the delegate type that builds BonanzaVolatileData from MethodBuildEventArgs.
 */
using Norrato.TOFDS.Instrument;

namespace Norrato.ThermalDesorber.Handlers
{
    internal delegate BonanzaTDInstrument.BonanzaVolatileData MethodBuildEventHandler(MethodBuildEventArgs args);
}
