using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// This class is done to avoid generating useless garbage for the collector
  /// Only sequence changes that we found to be significant will not be NotSet
  /// </summary>
  internal class SequenceChangedInfo
  {
    public SequenceChangedInfo(int oldBpfContextID, int relevantChanges)
    {
      // The constructor argument is spelled Bpf and the property Bfp; both hold the same value.
      RelevantChanges = relevantChanges;
      OldBfpContextID = oldBpfContextID;
    }

    public int RelevantChanges
    {
      get;
      private set;
    }

    public int OldBfpContextID
    {
      get;
      private set;
    }

    /// <summary>
    /// One shared instance with no relevant changes and a context ID of 0. Comparing with it avoids
    /// allocating a new object for every change.
    /// </summary>
    public static SequenceChangedInfo NotSet = new SequenceChangedInfo(0, 0);
  };

  internal class SequenceChangeInformation : ISequenceChangeInformation
  {
    /// <summary>
    /// Reason is set only here and cannot change after construction.
    /// </summary>
    internal SequenceChangeInformation(SequenceChangeReason resaon)
    {
      Reason = resaon;
    }

    public SequenceChangeReason Reason
    {
      get;
      private set;
    }
  }
}
