/*
 * Shared device-level types: a three-way lock ownership state, a name-validation callback that
 * returns its error text through an out parameter, and LED bar states.
 */
using System.Windows.Forms;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// With NotLocked at 0, a default LockState value means unlocked.
    /// </summary>
    public enum LockState
    {
        NotLocked = 0,
        LockedByMe,
        LockedExternally
    }

    public delegate bool OnTriggerValidateDeviceName(string newName, out string error);

    internal enum LedBarStatus
    {
        PowerOff = 0,
        NotConnected,
        Connected,
        Equilibrating,
        Equilibrated,
        Sample_Sequence,
        Acquisition,
        /// <summary>
        /// Error is pinned to 8 while the others run from 0 to 6, so 7 has no member.
        /// </summary>
        Error = 8
    }
}
