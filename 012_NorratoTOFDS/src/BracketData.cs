/*
 * Reads and writes a binary file of brackets, each holding a start and end time, a list of earlier
 * result strings and a list of GUID-keyed entries with CalibLevel objects and four-coefficient
 * fits. Load and SaveFile both take a named mutex built from the file path before opening the
 * file, so any code using the same path through this class waits its turn. SaveFile always writes
 * the version 4 layout, while Load also accepts versions 1 to 3. Brackets are chained backwards in
 * the file: each stores the stream position of the one before it, and the header stores the
 * position of the last one.
 */
namespace Norrato.TOFDS
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

  /// <summary>
  /// Basic calibration fit
  /// </summary>
  public class BracketParam
  {
    /// <summary>
    /// Always four entries, in the order of the constructor's first four arguments; Load and
    /// SaveFile read and write exactly these four.
    /// </summary>
    public double[] Equation;
    public double CurveDeviation;
    /// <summary>
    /// Stays 0 when loaded from a version 2 file, which stores no such value.
    /// </summary>
    public double RSquared;

    public BracketParam(double dEq0, double dEq1, double dEq2, double dEq3, double dDev, double dRS)
    {
      Equation = new double[4];
      this.Equation[0] = dEq0;
      this.Equation[1] = dEq1;
      this.Equation[2] = dEq2;
      this.Equation[3] = dEq3;
      CurveDeviation = dDev;
      RSquared = dRS;
    }
  }
  public class BracketVD
  {
    public Guid guidVD;
    /// <summary>
    /// Levels keyed by their GUID; Load drops the levels of files older than version 4 because
    /// those carry no GUID.
    /// </summary>
    public List<KeyValuePair<Guid, CalibLevel>> listLevels;
    /// <summary>
    /// Null after loading a version 1 file, which has no fit section.
    /// </summary>
    public Dictionary<Guid, BracketParam> mapParams;
  }

  public class Bracket
  {
    public DateTime dtStart;
    public DateTime dtEnd;
    public List<string> listPrevResults;
    public List<BracketVD> listVDs;
    /// <summary>
    /// Stream position of the previous bracket in the file, 0 for the first one; Load fills it,
    /// while SaveFile ignores it and recomputes the chain from the list order.
    /// </summary>
    public long Offset;
  }

  /// <summary>
  /// BracketData loads and saves the auto calibration brackets of a method file
  /// </summary>
  public class BracketData
  {
    private const string constMutexHeader = "ACCESS_";
    private List<Bracket> m_Brackets = new List<Bracket>();
    private string m_Method;
    /// <summary>
    /// Method / Device of the cache
    /// </summary>
    public string Method
    {
      get { return m_Method; }
    }

    /// <summary>
    /// Current brackets
    /// </summary>
    public List<Bracket> Brackets
    {
      get { return m_Brackets; }
    }

    /// <summary>
    /// Header value written by SaveFile: the position of the last bracket, 0 when no bracket was
    /// written.
    /// </summary>
    private long m_CurrentOffset;
    public long CurrentOffset
    {
      get { return m_CurrentOffset; }
    }
    /// <summary>
    /// After Load, the start of the next-to-last bracket, or 0 when fewer than two brackets were
    /// read.
    /// </summary>
    private long m_CurrentBracketStart;
    public long CurrentBracketStart
    {
      get { return m_CurrentBracketStart; }
    }
    /// <summary>
    /// Load file
    /// </summary>
    public void Load(string _file)
    {
      Mutex mtx = null;
      // Brackets are added one by one, so a read that throws midway leaves the brackets read
      // before the failure.
      m_Brackets.Clear();
      // Keeps the finally block from releasing a mutex this thread never owned, which would throw.
      bool bAcquired = false;
      try
      {
        // Backslashes are replaced because a backslash in a mutex name is taken as a namespace
        // separator.
        mtx = new Mutex(false, constMutexHeader + _file.Replace('\\', '_'));
        mtx.WaitOne();
        bAcquired = true;
        using (BinaryReader brFile = new BinaryReader(Preferences.WaitFileStream(_file, FileMode.Open, FileAccess.Read, FileShare.Read)))
        {
          // Header: last-bracket position, format version, method name.
          m_CurrentOffset = brFile.ReadInt64();
          int iVersion = brFile.ReadInt16();
          m_Method = brFile.ReadString();

          m_CurrentBracketStart = 0;
          long offset = 0;
          while (brFile.BaseStream.Position < brFile.BaseStream.Length)
          {
            // Shifting the two variables makes m_CurrentBracketStart trail one bracket behind
            // offset; with brackets at 40 and 200 it ends at 40.
            m_CurrentBracketStart = offset;
            offset = brFile.BaseStream.Position;
            Bracket bckt = new Bracket();
            bckt.Offset = brFile.ReadInt64();
            // FromBinary restores the DateTimeKind that ToBinary stored.
            bckt.dtStart = DateTime.FromBinary(brFile.ReadInt64());
            bckt.dtEnd = DateTime.FromBinary(brFile.ReadInt64());

            int iPrevCount = brFile.ReadInt32();
            bckt.listPrevResults = new List<string>(iPrevCount);
            for (int iRead = 0; iRead < iPrevCount; iRead++)
              bckt.listPrevResults.Add(brFile.ReadString());

            int iVDCoount = brFile.ReadInt32();
            bckt.listVDs = new List<BracketVD>(iVDCoount);
            for (int iVD = 0; iVD < iVDCoount; iVD++)
            {
              BracketVD bvd = new BracketVD();
              bvd.guidVD = new Guid(brFile.ReadBytes(16));

              int iLVGCount = brFile.ReadInt32();
              bvd.listLevels = new List<KeyValuePair<Guid, CalibLevel>>(iLVGCount);
              for (int iLVG = 0; iLVG < iLVGCount; iLVG++)
              {
                Guid guidLVG = Guid.Empty;
                // Before version 4 a double stands where the GUID is; it is skipped and the level
                // is still loaded to keep the stream aligned, then discarded by the Empty check
                // below.
                if (iVersion < 4)
                {
                  brFile.ReadDouble();
                  guidLVG = Guid.Empty;
                }
                else
                  guidLVG = new Guid(brFile.ReadBytes(16));

                CalibLevel cl = new CalibLevel();
                cl.Load(brFile);
                if (guidLVG != Guid.Empty)
                  bvd.listLevels.Add(new KeyValuePair<Guid, CalibLevel>(guidLVG, cl));
              }

              if (iVersion > 1)
              {
                int iParamCount = brFile.ReadInt32();
                bvd.mapParams = new Dictionary<Guid, BracketParam>(iParamCount);
                for (int iParam = 0; iParam < iParamCount; iParam++)
                {
                  Guid guidKey = new Guid(brFile.ReadBytes(16));
                  double[] adEqus = new double[4];
                  for (int iEqu = 0; iEqu < 4; iEqu++)
                    adEqus[iEqu] = brFile.ReadDouble();

                  double dDev = 0, dRS = 0;
                  dDev = brFile.ReadDouble();
                  // Version 2 has no RSquared part...
                  if (iVersion > 2)
                    dRS = brFile.ReadDouble();
                  // Dictionary.Add throws if the file holds the same key twice.
                  bvd.mapParams.Add(guidKey, new BracketParam(adEqus[0], adEqus[1], adEqus[2], adEqus[3], dDev, dRS));
                }
              }

              bckt.listVDs.Add(bvd);
            }

            m_Brackets.Add(bckt);
          }
        }
      }
      finally
      {
        if (mtx != null)
        {
          if (bAcquired)
            mtx.ReleaseMutex();
          mtx = null;
        }
      }
    }

    /// <summary>
    /// Replaces the file with the given brackets in version 4 layout; this instance's Method and
    /// Brackets are neither used nor updated.
    /// </summary>
    public void SaveFile(List<Bracket> brackets, string _file, string _methodName)
    {
      Mutex mtx = null;
      try
      {
        mtx = new Mutex(false, constMutexHeader + _file.Replace('\\', '_'));
        bool bAcquired = false;
        try
        {
          mtx.WaitOne();
          bAcquired = true;
          using (BinaryWriter brFile = new BinaryWriter(Preferences.WaitFileStream(_file, FileMode.Create,FileAccess.ReadWrite,FileShare.Read)))
          {
            // Placeholder for the last-bracket position, patched once the end is reached.
            brFile.Write((Int64)0);
            brFile.Write((Int16)4);
            brFile.Write(_methodName);

            long offset = 0;
            long prevoffset = 0;
            foreach (Bracket bckt in brackets)
            {
              // Each bracket records where the previous one began: with brackets at 40 and 200,
              // the first writes 0 and the second writes 40.
              prevoffset = offset;
              offset = brFile.BaseStream.Position;
              brFile.Write(prevoffset);
              brFile.Write(bckt.dtStart.ToBinary());
              brFile.Write(bckt.dtEnd.ToBinary());

              brFile.Write(bckt.listPrevResults.Count);
              for (int iRead = 0; iRead < bckt.listPrevResults.Count; iRead++)
                brFile.Write(bckt.listPrevResults[iRead]);

              brFile.Write(bckt.listVDs.Count);
              for (int iVD = 0; iVD < bckt.listVDs.Count; iVD++)
              {
                // GUIDs go out as the 16 bytes of ToByteArray, which Load turns back with the
                // byte-array constructor.
                brFile.Write(bckt.listVDs[iVD].guidVD.ToByteArray());
                brFile.Write(bckt.listVDs[iVD].listLevels.Count);
                for (int iLVG = 0; iLVG < bckt.listVDs[iVD].listLevels.Count; iLVG++)
                {
                  // CalibrationLevel's GUID
                  brFile.Write(bckt.listVDs[iVD].listLevels[iLVG].Key.ToByteArray());
                  bckt.listVDs[iVD].listLevels[iLVG].Value.Save(brFile);
                }
                brFile.Write(bckt.listVDs[iVD].mapParams.Count);
                foreach (Guid guidKey in bckt.listVDs[iVD].mapParams.Keys)
                {
                  brFile.Write(guidKey.ToByteArray());
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].Equation[0]);
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].Equation[1]);
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].Equation[2]);
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].Equation[3]);
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].CurveDeviation);
                  // RSquared is always written, matching the read path for version 3 and later.
                  brFile.Write(bckt.listVDs[iVD].mapParams[guidKey].RSquared);
                }
              }
            }
            // Seeks back to patch the header with the start of the last bracket, or 0 if the list
            // was empty.
            brFile.BaseStream.Position = 0;
            brFile.Write(offset);
          }
        }
        finally
        {
          if (bAcquired)
            mtx.ReleaseMutex();
        }
      }
      finally
      {
        if (mtx != null)
          mtx = null;
      }
    }
  }

}
