/*
 * Declares two callback signatures. One takes a PressureUpperLimit option and a message format.
 * The other takes a new flow, a maximum flow and a message.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public delegate void AdjustPressure(PressureUpperLimit adjustPressureOption, string messageFormat);
    public delegate void AdjustFlow(Double newFlow, Double maxFlow, String message);
}
