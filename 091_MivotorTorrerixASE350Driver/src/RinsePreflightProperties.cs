/*
 * Holds boolean flags for rinse settings in two separately clearable groups: the system rinse
 * volume and cycles, and the three rinse solvent ratios with their NotZero flags. Every plain flag
 * has a Retention twin, but the NotZero flags have none.
 */
using CmHelpers;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class RinsePreflightProperties
    {
        internal RinsePreflightProperties()
        {
            // Reset here starts every flag as false.
            Reset();
        }

        internal bool SystemRinseVolume { get; set; }
        internal bool SystemRinseCycles { get; set; }
        internal bool RinseSolventRatioA { get; set; }
        internal bool RinseSolventRatioB { get; set; }
        internal bool RinseSolventRatioC { get; set; }
        internal bool RinseSolventRatioANotZero { get; set; }
        internal bool RinseSolventRatioBNotZero { get; set; }
        internal bool RinseSolventRatioCNotZero { get; set; }
        internal bool SystemRinseVolumeRetention { get; set; }
        internal bool SystemRinseCyclesRetention { get; set; }
        internal bool RinseSolventRatioARetention { get; set; }
        internal bool RinseSolventRatioBRetention { get; set; }
        internal bool RinseSolventRatioCRetention { get; set; }

        internal void ResetRinseVolumeCycles()
        {
            SystemRinseVolume = false;
            SystemRinseCycles = false;
            SystemRinseVolumeRetention = false;
            SystemRinseCyclesRetention = false;
        }

        /// <summary>
        /// Clears the ratio flags together with their Retention and NotZero twins.
        /// </summary>
        internal void ResetRinseSolventRatio()
        {
            RinseSolventRatioA = false;
            RinseSolventRatioB = false;
            RinseSolventRatioC = false;
            RinseSolventRatioARetention = false;
            RinseSolventRatioBRetention = false;
            RinseSolventRatioCRetention = false;
            RinseSolventRatioANotZero = false;
            RinseSolventRatioBNotZero = false;
            RinseSolventRatioCNotZero = false;
        }

        /// <summary>
        /// The two groups together cover every flag, so afterwards all flags are false.
        /// </summary>
        internal void Reset()
        {
            ResetRinseVolumeCycles();
            ResetRinseSolventRatio();
        }
        
        /// <summary>
        /// True when any ratio NotZero flag is set; with A and C false and B true, it returns true.
        /// </summary>
        internal bool RinseSolventRatiosNotZero => RinseSolventRatioANotZero || RinseSolventRatioBNotZero || RinseSolventRatioCNotZero;
    }
}
