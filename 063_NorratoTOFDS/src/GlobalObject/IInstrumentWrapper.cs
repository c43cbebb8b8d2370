using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Interface for possible instruments
/// </summary>
    public interface IInstrumentWrapper
    {
    /// <summary>
    /// Available instruments
    /// </summary>
    /// <returns></returns>
    List<Type> AvailableInstruments();
    }
}
