namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Sequence pause type
    /// </summary>
    public enum SequencePauseType
    {
        /// <summary>
        /// None is zero, so by default a sequence does not pause.
        /// </summary>
        None = 0,
        PauseBeforeSequence = 1,
        PauseBeforeRepetition = 2
    } ;
}
