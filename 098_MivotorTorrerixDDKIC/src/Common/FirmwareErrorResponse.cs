using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common.Communication;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// A image of an error command response
  ///  2 bytes: Error count
  ///     2 bytes: Error code
  ///     2 bytes: 1 ... information, 2 ... warning, 3 ... fail but resume, 4 ... fail and abort
  /// 
  /// </summary>
  public class FirmwareErrorResponse : ITransmittable
  {
    /// <summary>
    /// The size of the error count field
    /// </summary>
    private static readonly int m_CountSize = 2;
    /// <summary>
    /// The size of a single error report entry
    /// </summary>
    private static readonly int m_ErrorSize = 4;
    /// <summary>
    /// The list of error report entries
    /// </summary>
    private readonly List<FirmwareError> m_Errors = new List<FirmwareError>();

    public System.Collections.Generic.IList<FirmwareError> Errors
    {
            [System.Diagnostics.DebuggerStepThrough] get => this.m_Errors;
    }

    /// <summary>
    /// Create response from an array of bytes
    /// </summary>
    /// 
    /// <param name="data">The data/response of the error command</param>
    /// 
    /// <returns>firmware error response</returns>
    public static FirmwareErrorResponse FromBytes(byte[] data)
    {
      if (data == null)
        throw new ArgumentNullException(nameof (data));
      FirmwareErrorResponse firmwareErrorResponse = new FirmwareErrorResponse();
      // Little-endian on the usual platforms; the buffer must hold at least 2 + 4 × count bytes or
      // BitConverter throws.
      ushort errorCount = BitConverter.ToUInt16(data, 0);
      for (int index = 0; index < (int) errorCount; ++index)
        firmwareErrorResponse.Errors.Add(new FirmwareError(BitConverter.ToUInt16(data, FirmwareErrorResponse.m_CountSize + FirmwareErrorResponse.m_ErrorSize * index), BitConverter.ToUInt16(data, FirmwareErrorResponse.m_CountSize + 2 + FirmwareErrorResponse.m_ErrorSize * index)));
      return firmwareErrorResponse;
    }

    /// <summary>
    /// Convert the response to a byte array
    /// 
    /// <since>New In Chromeleon 6.50</since>
    /// </summary>
    /// 
    /// <returns>byte array</returns>
    public byte[] ToBytes()
    {
      ushort count = (ushort) this.Errors.Count;
      byte[] destinationArray = new byte[this.Size];
      // Only the two count bytes are copied, so more than 65535 entries would wrap the count.
      Array.Copy((Array) BitConverter.GetBytes(count), (Array) destinationArray, FirmwareErrorResponse.m_CountSize);
      for (int index = 0; index < (int) count; ++index)
      {
        Array.Copy((Array) BitConverter.GetBytes(this.Errors[index].Code), 0, (Array) destinationArray, FirmwareErrorResponse.m_CountSize + FirmwareErrorResponse.m_ErrorSize * index, 2);
        // Uses the same layout as FromBytes, so ToBytes followed by FromBytes gives back the same
        // entries.
        Array.Copy((Array) BitConverter.GetBytes(this.Errors[index].Severity), 0, (Array) destinationArray, FirmwareErrorResponse.m_CountSize + 2 + FirmwareErrorResponse.m_ErrorSize * index, 2);
      }
      return destinationArray;
    }

    public int Size
    {
            // The size is 2 + 4 × entries, e.g. three errors take 14 bytes.
            get => FirmwareErrorResponse.m_CountSize + FirmwareErrorResponse.m_ErrorSize * this.Errors.Count;
    }
  }
}
