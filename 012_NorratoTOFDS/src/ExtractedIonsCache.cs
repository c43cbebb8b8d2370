/*
 * Keeps ion curves for given mass and time ranges in a cache file, with an in-memory list mapping
 * each range to the position where its record starts, plus in-memory copies of a time array and a
 * state array. AddPeakIons appends records only for ranges not yet stored, creating the file on
 * first need; CreateTimeCache stores the times and states; GetExtractedIons then slices those
 * arrays and reads each requested ion back from the file. The list doubles as the lock object, so
 * appends and reads never move the shared file position at the same time. Dispose closes the file
 * stream.
 */
using System.Collections.Generic;
using System.IO;

namespace Norrato.TOFDS
{
  /// <summary>
  /// Some statistical information about all required extracted ion chromatograms
  /// </summary>
  internal class ExtractedIonsCache : System.IDisposable
  {
    /// <summary>
    /// Index entry: a mass range and a time range identify a record, and FilePosition says where it
    /// begins in the cache file.
    /// </summary>
    private class CacheFileData : System.IEquatable<CacheFileData>
    {
      public double MassLo;
      public double MassHi;
      public double StartRT;
      public double EndRT;
      public long FilePosition;

      /// <summary>
      /// Compares the four range values exactly and ignores FilePosition, so a lookup entry built
      /// without a position still matches a stored one.
      /// </summary>
      public bool Equals(CacheFileData other)
      {
        if (MassLo != other.MassLo)
          return false;
        if (MassHi != other.MassHi)
          return false;
        if (StartRT != other.StartRT)
          return false;
        if (EndRT != other.EndRT)
          return false;
        return true;
      }

      public override bool Equals(object other)
      {
        if (other == null)
          return false;
        if (!(other is CacheFileData))
          return false;
        return this.Equals(other as CacheFileData);
      }
      public static bool operator == (CacheFileData a, CacheFileData b)
      {
        return a.Equals(b);
      }
      public static bool operator != (CacheFileData a, CacheFileData b)
      {
        return !a.Equals(b);
      }
      public override int GetHashCode()
      {
        return base.GetHashCode();
      }
    }


    /// <summary>
    /// Indicates if the cache is created or prepared to create it (no data extract should be generated in this case)
    /// </summary>
    public bool Created
    {
      get { return m_fsExractedIonFile != null; }
    }
    /// <summary>
    /// Indicates if the time cache is created
    /// </summary>
    public bool CreatedTimes
    {
      get { return m_AllTimes != null; }
    }

  /// <summary>
  /// Index of stored records in append order; also the lock guarding the file stream.
  /// </summary>
  private List<CacheFileData> m_mapExtractIons = new List<CacheFileData>();
    private string m_extractFile = string.Empty;
    /// <summary>
    /// Opened lazily by AddPeakIons and kept open until Dispose.
    /// </summary>
    private FileStream m_fsExractedIonFile = null;
    /// <summary>
    /// Must be sorted ascending, as GetTimesAndStates binary-searches it; m_AllStates holds the
    /// state for each time at the same index.
    /// </summary>
    private double[] m_AllTimes = null;
    private uint[] m_AllStates = null;
    /// <summary>
    /// ctor
    /// </summary>
    public ExtractedIonsCache()
    {
    }

    /// <summary>
    /// Checks if a cache for this mass and time range already created
    /// </summary>
    public bool Contains(double _massLo, double _massHi, double _startRT, double _endRT)
    {
      lock (m_mapExtractIons)
      {
        // The probe entry has FilePosition 0, which Equals ignores.
        return m_mapExtractIons.Contains(new CacheFileData() { MassLo = _massLo, MassHi = _massHi, StartRT = _startRT, EndRT = _endRT });
      }
    }

    /// <summary>
    /// Adds the ion curves of the peaks to the cache file
    /// </summary>
    public void AddPeakIons(GlobalObject.ExtractPeakInfo[] _piArr, double[] _arrTimes, uint[] _arrState, double _startRT, double _endRT)
    {
      lock (m_mapExtractIons)
      {
        for (int iPeak = 0; iPeak < _piArr.Length; iPeak++)
        {
          for (int iIon = 0; iIon < _piArr[iPeak].arrIons.Length; iIon++)
          {
            // Duplicates, within one call or across calls, are matched here and written only once.
            if (!m_mapExtractIons.Contains(new CacheFileData()
            {
              MassLo = _piArr[iPeak].arrIons[iIon].dMassLo,
              MassHi = _piArr[iPeak].arrIons[iIon].dMassHi,
              StartRT = _startRT,
              EndRT = _endRT
            }))
            {
              // The file is created only when the first new record needs it.
              if (m_fsExractedIonFile == null)
              {
                m_extractFile = Preferences.TempFileName;
                m_fsExractedIonFile = new FileStream(m_extractFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
              }
              m_mapExtractIons.Add(new CacheFileData()
              {
                MassLo = _piArr[iPeak].arrIons[iIon].dMassLo,
                MassHi = _piArr[iPeak].arrIons[iIon].dMassHi,
                StartRT = _startRT,
                EndRT = _endRT,
                FilePosition = m_fsExractedIonFile.Length
              });
              m_fsExractedIonFile.Position = m_fsExractedIonFile.Length;

              // The writer is left undisposed because disposing a BinaryWriter closes its stream,
              // which later calls still use.
              BinaryWriter bwr = new BinaryWriter(m_fsExractedIonFile);

              // Record layout: a flag byte, then when the flag is 1 an Int32 count and that many
              // doubles, once for Y and once for the baseline; three Y values and no baseline take
              // 1+4+24+1 = 30 bytes.
              if (_piArr[iPeak].arrIons[iIon].arrY != null)
              {
                bwr.Write((byte)1);
                WriteValues(bwr, _piArr[iPeak].arrIons[iIon].arrY);
              }
              else
                bwr.Write((byte)0);

              if (_piArr[iPeak].arrIons[iIon].arrBaseline != null)
              {
                bwr.Write((byte)1);
                WriteValues(bwr, _piArr[iPeak].arrIons[iIon].arrBaseline);
              }
              else
                bwr.Write((byte)0);
              bwr.Flush();
            }
          }
        }
      }
    }

    private static void WriteValues(BinaryWriter _bw, double[] _values)
    {
      _bw.Write(_values.Length);
      for (int iValue = 0; iValue < _values.Length; iValue++)
        _bw.Write(_values[iValue]);
    }

    private static double[] ReadValues(BinaryReader _br)
    {
      int iCount = _br.ReadInt32();
      double[] values = new double[iCount];
      for (int iValue = 0; iValue < iCount; iValue++)
        values[iValue] = _br.ReadDouble();
      return values;
    }

    /// <summary>
    /// Creates the time cache
    /// </summary>
    public void CreateTimeCache(double[] _arrTimes, uint[] _arrState)
    {
      // Copies, so later changes to the caller's arrays do not alter the cache.
      m_AllTimes = new double[_arrTimes.Length];
      System.Array.Copy(_arrTimes, m_AllTimes, _arrTimes.Length);
      m_AllStates = new uint[_arrState.Length];
      System.Array.Copy(_arrState, m_AllStates, _arrState.Length);
    }

    /// <summary>
    /// Returns the number of samples copied; with no time cache it returns 0 and leaves both ref
    /// arrays as they were.
    /// </summary>
    public int GetTimesAndStates(double _dStartRT, double _dEndRT, ref double[] _arrTimes, ref uint[] _arrState)
    {
      int lRetCount = 0;
      int iFrom = 0;
      int iTo = m_AllTimes == null ? 0 : m_AllTimes.Length;

      if (m_AllTimes != null)
      {
        // A start between two samples moves to the sample before it: for times 1,2,3,4,5 and start
        // 2.5 the search gives ~2, i.e. 2, and since times[2]=3 > 2.5, iFrom becomes 1.
        if (_dStartRT > m_AllTimes[0])
        {
          iFrom = System.Array.BinarySearch(m_AllTimes, _dStartRT);
          if (iFrom < 0)
            iFrom = ~iFrom;
          if (iFrom > 0 && iFrom < m_AllTimes.Length && m_AllTimes[iFrom] > _dStartRT)
            iFrom--;
        }
        // The end index becomes exclusive and includes the first sample at or after the end: end
        // 3.5 gives insertion point 3, then iTo is 4, so times 2,3,4 are returned; an exact match
        // at 3 gives index 2, then 3.
        if (_dEndRT < m_AllTimes[m_AllTimes.Length - 1])
        {
          iTo = System.Array.BinarySearch(m_AllTimes, _dEndRT);
          if (iTo < 0)
            iTo = ~iTo;
          iTo++;
        }
        lRetCount = iTo - iFrom;
        _arrTimes = new double[lRetCount];
        System.Array.Copy(m_AllTimes, iFrom, _arrTimes, 0, lRetCount);
        _arrState = new uint[lRetCount];
        System.Array.Copy(m_AllStates, iFrom, _arrState, 0, lRetCount);
      }
      return lRetCount;
    }
    /// <summary>
    /// Gets the extracted ions for the given start/end range and prepares the given extract peak info
    /// </summary>
    public int GetExtractedIons(double _dStartRT, double _dEndRT, ref double[] _arrTimes, ref uint[] _arrStates, ref GlobalObject.ExtractPeakInfo[] _arrPeakInfo)
    {
    int lRetCount = 0;
      lock (m_mapExtractIons)
      {
        // m_extractFile is set only together with the stream, so this means at least one record
        // was written; otherwise 0 is returned and nothing is touched.
        if (!string.IsNullOrEmpty(m_extractFile))
        {
          BinaryReader brd = new BinaryReader(m_fsExractedIonFile);
          lRetCount = GetTimesAndStates(_dStartRT, _dEndRT, ref _arrTimes, ref _arrStates);
          for (int iPeak = 0; iPeak < _arrPeakInfo.Length; iPeak++)
          {
            for (int iIon = 0; iIon < _arrPeakInfo[iPeak].arrIons.Length; iIon++)
            {
              CacheFileData u = new CacheFileData()
              {
                MassLo = _arrPeakInfo[iPeak].arrIons[iIon].dMassLo,
                MassHi = _arrPeakInfo[iPeak].arrIons[iIon].dMassHi,
                StartRT = _dStartRT,
                EndRT = _dEndRT
              };
              // Each requested ion must have been stored with the same mass range and the same
              // start and end times, matched exactly on all four doubles.
              m_fsExractedIonFile.Position = m_mapExtractIons.Find((cfd) => { return cfd == u; }).FilePosition;

              // A flag of 0 leaves that ion's existing array untouched; both flag bytes are read
              // in the order AddPeakIons wrote them.
              if (1 == brd.ReadByte())
              {
                double[] d = ReadValues(brd);
                _arrPeakInfo[iPeak].arrIons[iIon].arrY = new double[d.Length];
                System.Array.Copy(d, _arrPeakInfo[iPeak].arrIons[iIon].arrY, d.Length);
              }

              if (1 == brd.ReadByte())
              {
                double[] d = ReadValues(brd);
                _arrPeakInfo[iPeak].arrIons[iIon].arrBaseline = new double[d.Length];
                System.Array.Copy(d, _arrPeakInfo[iPeak].arrIons[iIon].arrBaseline, d.Length);
              }
            }
          }
        }
      }
      return lRetCount;
    }

    /// <summary>
    /// Closes the file stream; the index list and time arrays stay in memory.
    /// </summary>
    public void Dispose()
    {
      if (m_fsExractedIonFile != null)
        m_fsExractedIonFile.Close();
    }
  }
}
