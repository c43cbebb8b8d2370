using System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Interfaces.RawData.Collections
{
    /// <summary>A list of data points ordered by X.</summary>
    public interface IDataPointList : IEnumerable<IDataPoint>
    {
        int Count { get; }
        IDataPoint this[int index] { get; }
        int IndexAtOrAfter(double x);
        int IndexAtOrBefore(double x);
    }
}
