/*
 * Decodes a binary file through a byte buffer held in memory. The buffer is refilled with 1 MiB or
 * the requested size, whichever is larger, capped at the bytes left in the file. Each public
 * reader takes objLock, returns a default if fileReader is closed, and otherwise calls a private
 * worker. Each worker calls PrepareRead first, which calls setPosition to refill the buffer at the
 * current absolute position when the bytes it needs are not all held. The absolute position is
 * always m_llFilePosBS plus m_iBufferPos.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices; // For native exception handling.
using System.Runtime.CompilerServices;

namespace Norrato.TOFDS.Interop
{

    public partial class ReadAheadBuffer : IDisposable {
  // Fields
  private static int BUFFERSIZE = 1048576;
  /// <summary>
  /// Cursor into m_pBuffer, relative to m_llFilePosBS.
  /// </summary>
  private int m_iBufferPos;
  /// <summary>
  /// Number of bytes PrepareRead and setPosition treat as valid in m_pBuffer.
  /// </summary>
  private int m_iBufferSize;
  private BinaryReader fileReader;
  private long m_llFileSize;
  /// <summary>
  /// Absolute file offset of m_pBuffer[0].
  /// </summary>
  private long m_llFilePosBS;
  private byte[] m_pBuffer;
  /// <summary>
  /// Reciprocal of the value returned by Module1.xx(2.0, 32). It scales the sub-second field in
  /// ReadSSHeader and ReadProfile.
  /// </summary>
  private double RESOLUTION;
  /// <summary>
  /// Same value as the literal added to whole seconds in ReadSSHeader and ReadProfile.
  /// </summary>
  private static long SECSUPTO1JAN1970 = 62135596800L;
  private string m_sFile;
  public static int MaxMassPoint = 20000000;
  /// <summary>
  /// Guards fileReader and all buffer state. ReleaseReader sets it to null, after which lock and
  /// Monitor.Enter reject it, so the public readers cannot be used after Dispose.
  /// </summary>
  private object objLock;

        // Methods
        private void Destroy()
        {
            ReleaseReader();
        }

        private void ReleaseReader()
        {
            // A null objLock means the reader was already released, so a second Dispose or a
            // finalizer run after Dispose does nothing.
            if (this.objLock != null)
            {
                try
                {
                    lock (this.objLock)
                    {
                        BinaryReader reader;
                        if (this.fileReader != null)
                        {
                            this.fileReader.Close();
                            reader = this.fileReader;
                            if (reader != null)
                            {
                                reader.Dispose();
                            }
                        }
                        this.fileReader = null;
                    }
                }
                finally
                {
                    // Runs even if Close or Dispose throws, so the release never repeats.
                    this.objLock = null;
                }
            }
        }

        public ReadAheadBuffer(string sFile)
  {
    long llAdd;
    
    m_sFile = sFile;
    objLock = new object();
    fileReader = null;
    // m_pBuffer stays null here, so the first PrepareRead always fills it, even though
    // m_iBufferSize is already min(file length, 1 MiB).
    lock (objLock) {
      FileStream s;
      // FileShare.ReadWrite lets another process keep writing the file; setPosition rereads the
      // length on every refill for this reason.
      s = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      fileReader = new BinaryReader(s);
      
      double exponent = Module1.xx(2.0, 32);
      RESOLUTION = 1.0 / exponent;
      m_pBuffer =  null;
      Module1.iw = Module1.iw + 1;
      m_llFileSize = fileReader.BaseStream.Length;
      llAdd = m_llFileSize;
      if (llAdd > 1048576L) {
        llAdd = 1048576L;
      }
      m_iBufferSize = (int)llAdd;
      m_iBufferPos = 0;
      m_llFilePosBS = 0L;
    }
  }

  // Properties
  public string FileName
  {
    get { return this.m_sFile; }
  }

  public long Length
  {
    get
    {
      // Queries the stream directly rather than the cached m_llFileSize, and gives 0 once the
      // reader is closed.
      long llRet = 0;
      Monitor.Enter(this.objLock); try {
        if(this.fileReader != null)
        {
          llRet = this.fileReader.BaseStream.Length;
        }
      } finally{ Monitor.Exit(this.objLock);}
      return llRet;
    }
  }

  public long Position
  {
    get
    {
      long l = 0;
      Monitor.Enter(this.objLock); try {
        if(this.fileReader != null)
        {
          l = (this.m_iBufferPos + this.m_llFilePosBS);
        }
      } finally{ Monitor.Exit(this.objLock);}
      return l;
    }
    set
    {
      Monitor.Enter(this.objLock); try {
        if(this.fileReader != null)
        {
          // Within the current buffer this only moves the cursor; otherwise it refills from the
          // new offset.
          this.setPosition(value);
        }
      } finally{ Monitor.Exit(this.objLock);}
    }
  }

        
  // Methods
  ~ReadAheadBuffer()
  {
    Dispose(false);
  }
        
  /// <summary>
  /// Unlike Dispose, this keeps objLock, so later public reads do not throw; they see a null
  /// fileReader and return 0, an empty string or a zero-filled array.
  /// </summary>
  public void Close()
  {
    try 
    {
      if (fileReader != null) {
        fileReader.Close();
        IDisposable a = fileReader as IDisposable;
        if (a != null) {
          a.Dispose();
        }
      }
      fileReader = null;
    }
    finally { }

  }

  public uint ReadUInt32()
  {
    uint iRet = 0;
    lock(objLock) {
      if(this.fileReader != null)
      {
        iRet = this.IntReadUInt32();
      }
    }
    return iRet;
  }
  public long ReadInt64()
  {
    long iRet = 0;
    lock(objLock) {
      if(this.fileReader != null)
      {
        iRet = this.IntReadInt64();
      }
    }
    return iRet;
  }
  public byte[] ReadBytes(int iLength)
  {
    // With a closed reader the caller gets this zero-filled array; IntReadBytes swaps in a freshly
    // filled one otherwise.
    byte[] pRet = new byte[iLength];
    lock(objLock) {
      if(this.fileReader != null)
      {
        this.IntReadBytes(ref pRet, iLength);
      }
    }
    return pRet;
  }
  public string ReadUTF8String(int iLength)
  {
    string sRet = "";
    // A zero or negative length gives the empty string without touching the file.
    if(iLength > 0)
    {
      byte[] arrBytes = new byte[iLength];
      lock(objLock)
      {
        if(this.fileReader != null)
        {
          this.IntReadBytes(ref arrBytes, iLength);
          // https://learn.microsoft.com/en-us/dotnet/api/system.text.encoding.utf8?view=net-9.0
          sRet = Encoding.UTF8.GetString(arrBytes,0,iLength);
        }
      }
    }
    return sRet;
  }
  public string ReadUnicodeString(int iLength)
  {
    String sRet = "";
    // iLength counts bytes, two per UTF-16 code unit, so 10 bytes decode to 5 code units.
    byte[] arrBytes = new byte[iLength];  
    lock(objLock) {   
      if(this.fileReader != null)
      {
        this.IntReadBytes(ref arrBytes, iLength);
        sRet = Encoding.Unicode.GetString(arrBytes,0,iLength);
      }
    }
    return sRet;
  }

  public Scanset ReadScanset(uint uiBlockId, double dStartTime, uint storedMassFactor)
  {
    // Forwards to the four-argument overload with -1 as its first argument.
    return ReadScanset(-1, uiBlockId, dStartTime, storedMassFactor);
  }

  public double[] ExtractIonTrace(uint[] arrMassLo, uint[] arrMassHi, long lIndex, int iScans, double[] arrTime, uint[] arrState, ref double maxIon, ExtractIonTraceCallback callback)
  {
    int iScansRead;
    int i;
    uint uiNumMasses = (uint)arrMassLo.Length;
    // One slot per mass range per scan, for example 3 ranges and 100 scans give 300 entries.
    // arrMassLo.Length sets the count, so arrMassHi must be at least as long.
    double[] arrIons = new double[uiNumMasses * iScans];

    lock(objLock) {
      if (fileReader != null) {
        
        // Starts the trace at the absolute offset lIndex; the cursor ends wherever
        // IntExtractIonTrace leaves it.
        setPosition(lIndex, 0);
        iScansRead = IntExtractIonTrace(arrMassLo, arrMassHi, uiNumMasses, iScans, arrIons, arrTime, arrState, ref maxIon, callback);
        // Scans past the count IntExtractIonTrace returns are zeroed. arrTime and arrState must
        // therefore hold at least iScans entries.
        for (i = iScansRead; i<iScans; i++) {
            arrIons[i] = 0;
            arrTime[i] = 0;
            arrState[i] = 0;
        }
      }
    }
      return arrIons;
  }

  public double[] BucketScansets(uint uiMassLo, uint uiMassHigh, uint numBuckets, long lIndex, int iNumScans)
  {
    // Stays null when the reader is closed; otherwise IntBucketScansets supplies the array through
    // ref.
    double[] arrRet = null;
    lock(objLock) {
      if (fileReader != null) {
        
        setPosition(lIndex, 0);
        IntBucketScansets(uiMassLo, uiMassHigh, numBuckets, iNumScans, ref arrRet);
      }
    }
    return arrRet;
  }

  public struct QPoint
  {
    public float X;
    public float Y;
    public float Z;
    public float I;
    /// <summary>
    /// Each double is narrowed to float, so precision beyond float is lost.
    /// </summary>
    public QPoint(double _x, double _y, double _z, double _i)
        {
            X = (float)_x;
            Y = (float)_y;
            Z = (float)_z;
            I = (float)_i;
        }


  };

  public int CompareQPointIntensity(QPoint _a, QPoint _b)
  {
        float a, b;
        a = _a.I; b = _b.I;
        if (a > b) return -1;
        if (a < b) return 1;
        return 0;
   }

  // Methods
  private long getPosition()
  {
    return (this.m_iBufferPos + this.m_llFilePosBS);
  }

  private void setPosition(long value, int iOffset)
  {
    if (this.m_pBuffer != null)
    {
      long llBufferStart = this.m_llFilePosBS;
      // Only moves the cursor when the whole request [value, value+iOffset) lies inside the
      // buffer. The comparison is strict, so a zero-length seek exactly to the buffer end still
      // refills.
      if ((value >= llBufferStart) && ((value + iOffset) < (this.m_iBufferSize + llBufferStart)))
      {
        this.m_iBufferPos = (int)(value - llBufferStart);
        return;
      }
    }
    // Rereads the length because the file may have grown since the last refill.
    this.m_llFileSize = this.fileReader.BaseStream.Length;
    this.fileReader.BaseStream.Position = value;
    this.m_llFilePosBS = value;
    this.m_iBufferPos = 0;
    // Example: file 3,000,000 bytes, value 2,500,000, iOffset 16 gives 500,000 remaining, below 1
    // MiB, so 500,000 bytes are read. If value lies past the end, the length is negative and
    // ReadBytes throws.
    long fileLastPosUpperBoundry = (this.m_llFileSize - value);
    if (fileLastPosUpperBoundry > Math.Max(0x100000L, (long)iOffset))
    {
      fileLastPosUpperBoundry = Math.Max(0x100000L, (long)iOffset);
    }
    int iLength = (int)fileLastPosUpperBoundry;
    this.m_pBuffer = null;
    this.m_pBuffer = this.fileReader.ReadBytes(iLength);
    // Stores the requested length, not the count ReadBytes actually returned.
    this.m_iBufferSize = iLength;
  }

  private void setPosition(long value)
  {
    this.setPosition(value, 0);
  }

  /// <summary>
  /// Like the other Int* workers, this expects objLock held and fileReader open, and advances the
  /// cursor past what it read.
  /// </summary>
  private uint IntReadUInt32()
  {
    this.PrepareRead(4);
    uint iRet = BitConverter.ToUInt32(this.m_pBuffer, this.m_iBufferPos);
    this.m_iBufferPos += 4;
    return iRet;
  }

  private long IntReadInt64()
  {
    this.PrepareRead(8);
    long iRet = BitConverter.ToInt64(this.m_pBuffer, this.m_iBufferPos);
    this.m_iBufferPos += 8;
    return iRet;
  }

  private void IntReadBytes(ref byte[] pRet, int iLength)
  {
    this.PrepareRead(iLength);
    // The caller's array is replaced, not filled in place.
    pRet = null;
    byte[] arrBytes = new byte[iLength];
    pRet = arrBytes;
    Array.Copy(this.m_pBuffer, this.m_iBufferPos, arrBytes, 0, iLength);
    this.m_iBufferPos += iLength;
  }

  private unsafe  void ReadSSHeader(SSHeader* pHeader, ref double dTime)
  {
    // Reads four 32-bit fields into the 16 bytes pHeader points to. The first two also give the
    // time.
    this.PrepareRead(0x10);
    int* pFields = (int*)pHeader;
    pFields[0] = (int)BitConverter.ToUInt32(this.m_pBuffer, this.m_iBufferPos);
    pFields[1] = (int)BitConverter.ToUInt32(this.m_pBuffer, this.m_iBufferPos + 4);
    pFields[2] = (int)BitConverter.ToUInt32(this.m_pBuffer, this.m_iBufferPos + 8);
    pFields[3] = (int)BitConverter.ToUInt32(this.m_pBuffer, this.m_iBufferPos + 12);
    // Time is field1 seconds plus the constant, plus field0 times RESOLUTION, then divided by 60.
    // With both fields 0 the result is 62135596800 / 60 = 1035593280.
    double TS_ull_time = ((this.RESOLUTION * (uint)pFields[0]) + (long)((uint)pFields[1] + 62135596800UL));
    dTime = TS_ull_time / 60.0;
    this.m_iBufferPos += 0x10;
  }
        /// <summary>
        /// Writes numSamples entries into each caller-owned array: doubles for mass and intensity,
        /// one byte per flag. It returns their intensity sum in dTIC. The cursor is not advanced,
        /// so m_iBufferPos still points at the block start afterwards.
        /// </summary>
        private unsafe void ReadSpectrum(uint uiBlockId, uint numSamples, uint storedMassFactor, ref double dTIC, IntPtr pSampleValue, IntPtr pIntensity, IntPtr pUncertainty)
        {
            dTIC = 0.0;
            double* sampleValuePtr = (double*)pSampleValue.ToPointer();
            double* intensityPtr = (double*)pIntensity.ToPointer();
            bool* uncertaintyPtr = (bool*)pUncertainty.ToPointer();
            // Records of 16 bytes: a 32-bit mass, a double intensity at +4, and a 32-bit flag at
            // +12.
            if (uiBlockId == 0x34304453u)
            {
                // Buffers the whole block once, so the loop can index m_pBuffer directly without
                // further refills.
                this.PrepareRead(((int)numSamples) * 0x10);
                int iBufferPos = this.m_iBufferPos;
                // A zero count reads nothing and leaves dTIC at 0; the guard keeps the do-while
                // from running once.
                if (0u < numSamples)
                {
                    // Masses are stored as integers scaled by this factor, for example raw 1234500
                    // with factor 10000 gives 123.45. A factor of 0 yields infinity, or NaN for a
                    // raw 0.
                    double dMassFactor = (double)storedMassFactor;
                    uint len = numSamples;
                    do
                    {
                        *sampleValuePtr = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos) / dMassFactor;
                        sampleValuePtr++;
                        double intensity = BitConverter.ToDouble(this.m_pBuffer, iBufferPos + 4);
                        *intensityPtr = intensity;
                        dTIC += intensity;
                        intensityPtr++;
                        // Only a stored value of exactly 1 marks the sample uncertain.
                        int uncertain = (BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 12) == 1u) ? 1 : 0;
                        *((sbyte*)uncertaintyPtr) = (sbyte)uncertain;
                        uncertaintyPtr += 1;
                        iBufferPos += 0x10;
                        len--;
                    }
                    while (len > 0);
                }
            }
            else if (uiBlockId == 0x33304453u)
            {
                // Records of 12 bytes: a 32-bit mass, a 32-bit integer intensity at +4, and a
                // 32-bit flag at +8.
                this.PrepareRead(((int)numSamples) * 12);
                int iBufferPos = this.m_iBufferPos;
                if (0u < numSamples)
                {
                    double dMassFactor = (double)storedMassFactor;
                    uint len = numSamples;
                    do
                    {
                        *sampleValuePtr = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos) / dMassFactor;
                        sampleValuePtr++;
                        double intensity = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 4);
                        *intensityPtr = intensity;
                        dTIC += intensity;
                        intensityPtr++;
                        int uncertain = (BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 8) == 1u) ? 1 : 0;
                        *((sbyte*)uncertaintyPtr) = (sbyte)uncertain;
                        uncertaintyPtr += 1;
                        iBufferPos += 12;
                        len--;
                    }
                    while (len > 0);
                }
            }
            else
            {
                // Any other block id is read as 8-byte records of mass and integer intensity, with
                // every flag cleared.
                this.PrepareRead(((int)numSamples) << 3);
                int iBufferPos = this.m_iBufferPos;
                if (0u < numSamples)
                {
                    double dMassFactor = (double)storedMassFactor;
                    uint len = numSamples;
                    do
                    {
                        *sampleValuePtr = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos) / dMassFactor;
                        sampleValuePtr++;
                        double intensity = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 4);
                        *intensityPtr = intensity;
                        dTIC += intensity;
                        intensityPtr++;
                        *((sbyte*)uncertaintyPtr) = 0;
                        uncertaintyPtr += 1;
                        iBufferPos += 8;
                        len--;
                    }
                    while (len > 0);
                }
            }
        }

        /// <summary>
        /// Sums only the intensities, using the same three record layouts and strides as
        /// ReadSpectrum. It buffers the block but does not move the cursor.
        /// </summary>
        private void  ReadTICDataPoint(uint uiBlockId, uint numSamples, ref double dTIC)
        {
            dTIC = 0.0;
            if (uiBlockId == 0x34304453u)
            {
                this.PrepareRead(((int)numSamples) * 0x10);
                int iBufferPos = this.m_iBufferPos;
                if (0u < numSamples)
                {
                    int intensityPos;
                    uint remaining;
                    intensityPos = iBufferPos + 4;
                    for (remaining = numSamples; remaining > 0; remaining--)
                    {
                        dTIC = BitConverter.ToDouble(this.m_pBuffer, intensityPos) + dTIC;
                        intensityPos += 0x10;
                    }
                }
            }
            else if (uiBlockId == 0x33304453u)
            {
                this.PrepareRead(((int)numSamples) * 12);
                int iBufferPos = this.m_iBufferPos;
                if (0u < numSamples)
                {
                    int intensityPos;
                    uint remaining;
                    intensityPos = iBufferPos + 4;
                    for (remaining = numSamples; remaining > 0u; --remaining)
                    {
                        dTIC = BitConverter.ToUInt32(this.m_pBuffer, intensityPos) + dTIC;
                        intensityPos += 12;
                    }
                }
            }
            else
            {
                this.PrepareRead(((int)numSamples) << 3);
                int iBufferPos = this.m_iBufferPos;
                if (0u < numSamples)
                {
                    int intensityPos;
                    uint remaining;
                    intensityPos = iBufferPos + 4;
                    for (remaining = numSamples; remaining > 0u; --remaining)
                    {
                        dTIC = BitConverter.ToUInt32(this.m_pBuffer, intensityPos) + dTIC;
                        intensityPos += 8;
                    }
                }
            }
        }

        /// <summary>
        /// Reads 12-byte records regardless of uiBlockId and does not move the cursor. Each record
        /// holds sub-second ticks, whole seconds and a 32-bit intensity.
        /// </summary>
        private unsafe void ReadProfile(uint uiBlockId, uint numProfiles, double dStartTime, IntPtr pProfileTimeStamp, IntPtr pProfileIntensity)
        {
            this.PrepareRead(((int)numProfiles) * 12);
            double* timeStampPtr = (double*)pProfileTimeStamp.ToPointer();
            uint* intensityPtr = (uint*)pProfileIntensity.ToPointer();
            int iBufferPos = this.m_iBufferPos;
            if (0u < numProfiles)
            {
                uint len = numProfiles;
                do
                {
                    double subSeconds = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos) * this.RESOLUTION;
                    *timeStampPtr = ((long)(BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 4) + 62135596800UL) + subSeconds) / 60.0 - dStartTime;
                    timeStampPtr++;
                    *intensityPtr = BitConverter.ToUInt32(this.m_pBuffer, iBufferPos + 8);
                    intensityPtr++;
                    iBufferPos += 12;
                    len--;
                }
                while (len > 0);
            }
        }

        /// <summary>
        /// Example: buffer start 0, size 1048576, cursor 1048570, dwSize 16. Since 1048586 exceeds
        /// 1048576, setPosition(1048570, 16) refills from offset 1048570.
        /// </summary>
        private void PrepareRead(int dwSize)
  {
    if ((this.m_pBuffer == null) || ((this.m_iBufferPos + dwSize) > this.m_iBufferSize))
    {
      this.setPosition(this.m_iBufferPos + this.m_llFilePosBS, dwSize);
    }
  }

        /// <summary>
        /// Cdecl lets this delegate be marshalled to native code as a function pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ExtractIonTraceCallback(int iSS, int iPC);


    /// <summary>
    /// Both branches release the same managed reader, so finalizer and explicit disposal take one
    /// path.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseReader();
        }
        else
        {
            ReleaseReader();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        // Dispose has already released the reader, so the finalizer need not run.
        GC.SuppressFinalize(this);
    }
    }
}
