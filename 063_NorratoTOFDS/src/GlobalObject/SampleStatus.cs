/*
 * Sample progress states, plain codes 0 to 12 rather than flags, so a sample carries one status at
 * a time.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Sample status
    /// </summary>
    public enum SampleStatus
    {
        NotRun = 0,
        Running = 1,
        Complete = 2,
        Error = 3,
        Stopped = 4,
        Preparing = 5,
        Acquiring = 6,
        Skipped = 7,
        Modified = 8,
        PostProcessing = 9,
        Waiting = 10,
        Missing = 11,
        Warning = 12,
    } ;
}
