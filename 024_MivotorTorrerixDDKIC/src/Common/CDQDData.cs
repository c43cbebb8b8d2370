using System;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Data point of a CD or QD channel: total value and offset.
  /// </summary>
  public class CDQDData
  {
    /// <summary>
    /// Size of one data point in bytes
    /// </summary>
    public static readonly int Size = 8;

    /// <summary>
    /// Initializes a data point
    /// </summary>
    /// <param name="totalValue">total value</param>
    /// <param name="offset">offset</param>
    public CDQDData(float totalValue, float offset)
    {
      TotalValue = totalValue;
      Offset = offset;
    }

    #region Properties
    public float TotalValue { get; set; }

    public float Offset { get; set; }
    #endregion

    /// <summary>
    /// Converts data points to a byte array
    /// </summary>
    /// <param name="data">data points</param>
    /// <returns>byte array</returns>
    public static byte[] ToBytes(CDQDData[] data)
    {
      // An empty array gives an empty byte array; a null element throws.
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }

      int count = data.Length;
      // Each point takes 8 bytes: TotalValue then Offset, each a 4-byte float in BitConverter's
      // machine byte order. Three points give 24 bytes, with the second point's Offset at bytes 12
      // to 15.
      byte[] bytes = new byte[Size * count];
      for (int index = 0; index < count; index++)
      {
        Array.Copy(BitConverter.GetBytes(data[index].TotalValue), 0, bytes, index * Size, CommonConstants.FloatSize);
        Array.Copy(BitConverter.GetBytes(data[index].Offset), 0, bytes, index * Size + CommonConstants.FloatSize, CommonConstants.FloatSize);
      }

      return bytes;
    }

    /// <summary>
    /// Converts a byte array to data points
    /// </summary>
    /// <param name="value">byte array</param>
    /// <returns>data points</returns>
    public static CDQDData[] FromBytes(byte[] value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Bytes beyond a multiple of 8 are ignored. 20 bytes give 2 points, and fewer than 8 give an
      // empty array.
      int count = value.Length / Size;
      CDQDData[] data = new CDQDData[count];
      int offsetPosition = CommonConstants.FloatSize;
      for (int index = 0; index < count; index++)
      {
        data[index] = new CDQDData(BitConverter.ToSingle(value, index * Size),
                                   BitConverter.ToSingle(value, index * Size + offsetPosition));
      }

      return data;
    }
  }
}
