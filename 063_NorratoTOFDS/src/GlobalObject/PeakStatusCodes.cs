/*
 * Peak inclusion status; zero is Unspecified, the default for new values.
 */
namespace Norrato.TOFDS.GlobalObject
{
    public enum PeakStatusCodes
    {
            Unspecified=0,
        Included=1,
        Excluded=2,
    }
}
