/*
 * Decides whether to check laser number, remembering whether the laser was off.
 */
namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public interface ILaserCheckEnabler
    {
        bool ShouldCheckLaserNumber();
        bool LaserWasOff { get; set; }
    }
}
