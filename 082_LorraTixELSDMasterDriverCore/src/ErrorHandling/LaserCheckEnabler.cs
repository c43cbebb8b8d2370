using System;

namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public interface ILaserCheckEnabler
    {
        bool LaserWasOff { get; set; }
        bool ShouldCheckLaserNumber();
    }

    /// <summary>
    /// Starts with the laser counted as off, so the first check after construction also waits out
    /// the warm-up.
    /// </summary>
    public class LaserCheckEnabler : ILaserCheckEnabler
    {
        private bool _waitingForLaserNumber;
        private bool _laserWasOff = true;
        private DateTime _timeOfLaserOn;
        public bool LaserWasOff
        {
            get
            {
                return _laserWasOff;
            }
            set
            {
                _laserWasOff = value;
            }
        }

        /// <summary>
        /// If Laser is turned on, after 5 seconds i can check it. During 5s after turning it on or after no laser before going on, the laser is warming up and i can't check because it will show wrong values
        /// </summary>
        public bool ShouldCheckLaserNumber()
        {
            // A laser that was off starts a fresh 5 second warm-up window from now; clearing the
            // flag keeps later calls from restarting it.
            if (_laserWasOff)
            {
                _waitingForLaserNumber = true;
                _timeOfLaserOn = DateTime.Now;
                _laserWasOff = false;
            }

            if (_waitingForLaserNumber)
            {
                // Called at 2.0 s after switch-on this returns false; at 5.0 s or later it clears
                // the wait and returns true until the laser goes off again.
                if (DateTime.Now - _timeOfLaserOn < TimeSpan.FromSeconds(5))
                {
                    return false;
                }
                else
                {
                    _waitingForLaserNumber = false;
                }
            }

            return true;
        }
    }
}
