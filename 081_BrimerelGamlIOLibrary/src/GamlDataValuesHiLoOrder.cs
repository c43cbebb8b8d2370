using System.Linq;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// 0 is Unknown, so a default value never claims an order.
    /// </summary>
    public enum GamlDataValuesHiLoOrder 
    {
        Unknown     = 0,                      // Value order is unknown
        HiToLow     = 1,                      // Values are arranged from high to low
        LowToHigh   = 2                       // Values are arranged from low to high
    }
}
