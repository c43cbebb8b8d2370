/*
 * Holds boolean flags named after extraction settings, in three groups that can be cleared
 * separately: method values, solvent gradient and fixed volume values, and preheat and bypass
 * values. Most values have a plain flag and a Retention twin. The solvent ratios and gradient
 * starts and ends also have NotZero flags, which the three computed properties at the end combine.
 * ErrorType simply pairs a message with an ErrorResponse. ExtractMode is static, so it is shared
 * by every instance, and constructing a new instance resets it to Standard for all of them.
 */
using CmHelpers;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// Plain holder pairing a message text with the ErrorResponse that goes with it; both stay
    /// settable after construction.
    /// </summary>
    internal class ErrorType
    {
        public string Message { get; set; }
        public ErrorResponse Response { get; set; }

        public ErrorType(string errorMessage, ErrorResponse errorResponse)
        {
            Message = errorMessage;
            Response = errorResponse;
        }
    }

    internal class ExtractPreflightProperties
    {
        /// <summary>
        /// Calling Reset here starts every flag as false and also sets the shared static
        /// ExtractMode back to Standard.
        /// </summary>
        internal ExtractPreflightProperties()
        {
            Reset();
        }

        /// <summary>
        /// Static, unlike every other member, so there is one value for all instances, overwritten
        /// whenever any instance runs Reset.
        /// </summary>
        internal static ExtractMode ExtractMode { get; set; }
        internal bool Mode { get; set; }
        internal bool CellType { get; set; }
        internal bool OvenTemperature { get; set; }
        internal bool StaticTime { get; set; }
        internal bool StaticCycles { get; set; }
        internal bool StaticRinseVolume { get; set; }
        internal bool PurgeTime { get; set; }
        internal bool SolventRatioA { get; set; }
        internal bool SolventRatioB { get; set; }
        internal bool SolventRatioC { get; set; }
        internal bool SolventRatioANotZero { get; set; }
        internal bool SolventRatioBNotZero { get; set; }
        internal bool SolventRatioCNotZero { get; set; }
        internal bool Flow { get; set; }
        internal bool CellSize { get; set; }
        internal bool PreheatTime { get; set; }
        internal bool PreheatPurgeValve { get; set; }
        internal bool BypassHeatup { get; set; }
        internal bool SolventAGradientStart { get; set; }
        internal bool SolventBGradientStart { get; set; }

        internal bool SolventCGradientStart { get; set; }

        internal bool SolventAGradientEnd { get; set; }

        internal bool SolventBGradientEnd { get; set; }

        internal bool SolventCGradientEnd { get; set; }

        internal bool SolventAGradientStartNotZero { get; set; }

        internal bool SolventBGradientStartNotZero { get; set; }

        internal bool SolventCGradientStartNotZero { get; set; }

        internal bool SolventAGradientEndNotZero { get; set; }

        internal bool SolventBGradientEndNotZero { get; set; }

        internal bool SolventCGradientEndNotZero { get; set; }

        internal bool FixedExtractionVolume { get; set; }
        internal bool ModeRetention { get; set; }
        internal bool CellTypeRetention { get; set; }
        internal bool OvenTemperatureRetention { get; set; }
        internal bool StaticTimeRetention { get; set; }
        internal bool StaticCyclesRetention { get; set; }
        internal bool StaticRinseVolumeRetention { get; set; }
        internal bool PurgeTimeRetention { get; set; }
        internal bool SolventRatioARetention { get; set; }
        internal bool SolventRatioBRetention { get; set; }
        internal bool SolventRatioCRetention { get; set; }
        internal bool FlowRetention { get; set; }
        internal bool CellSizeRetention { get; set; }
        internal bool PreheatTimeRetention { get; set; }
        internal bool PreheatPurgeValveRetention { get; set; }
        internal bool BypassHeatupRetention { get; set; }
        internal bool SolventAGradientStartRetention { get; set; }

        internal bool SolventBGradientStartRetention { get; set; }

        internal bool SolventCGradientStartRetention { get; set; }

        internal bool SolventAGradientEndRetention { get; set; }

        internal bool SolventBGradientEndRetention { get; set; }

        internal bool SolventCGradientEndRetention { get; set; }
        internal bool FixedExtractionVolumeRetention { get; set; }

        /// <summary>
        /// Clears the method group and its Retention twins; preheat, bypass and gradient flags are
        /// left alone because the other two reset methods own them.
        /// </summary>
        internal void ResetMethod()
        {
            Mode = false;
            CellType = false;
            OvenTemperature = false;
            StaticTime = false;
            StaticCycles = false;
            StaticRinseVolume = false;
            PurgeTime = false;
            SolventRatioA = false;
            SolventRatioB = false;
            SolventRatioC = false;
            SolventRatioANotZero = false;
            SolventRatioBNotZero = false;
            SolventRatioCNotZero = false;
            Flow = false;
            CellSize = false;
            ModeRetention = false;
            CellTypeRetention = false;
            OvenTemperatureRetention = false;
            StaticTimeRetention = false;
            StaticCyclesRetention = false;
            StaticRinseVolumeRetention = false;
            PurgeTimeRetention = false;
            SolventRatioARetention = false;
            SolventRatioBRetention = false;
            SolventRatioCRetention = false;
            FlowRetention = false;
            CellSizeRetention = false;
        }

        /// <summary>
        /// Clears only the preheat time, preheat purge valve and bypass heatup flags and their
        /// Retention twins.
        /// </summary>
        internal void ResetSystemSetup()
        {
            PreheatTime = false;
            PreheatPurgeValve = false;
            BypassHeatup = false;
            PreheatTimeRetention = false;
            PreheatPurgeValveRetention = false;
            BypassHeatupRetention = false;
        }

        /// <summary>
        /// Clears the gradient start and end flags, their NotZero and Retention twins, and the
        /// fixed extraction volume pair.
        /// </summary>
        internal void ResetSolventSelection()
        {
            SolventAGradientStartNotZero = false;
            SolventBGradientStartNotZero = false;
            SolventCGradientStartNotZero = false;
            SolventAGradientEndNotZero = false;
            SolventBGradientEndNotZero = false;
            SolventCGradientEndNotZero = false;
            SolventAGradientStart = false;
            SolventBGradientStart = false;
            SolventCGradientStart = false;
            SolventAGradientEnd = false;
            SolventBGradientEnd = false;
            SolventCGradientEnd = false;
            FixedExtractionVolume = false;
            SolventAGradientStartRetention = false;
            SolventBGradientStartRetention = false;
            SolventCGradientStartRetention = false;
            SolventAGradientEndRetention = false;
            SolventBGradientEndRetention = false;
            SolventCGradientEndRetention = false;
            FixedExtractionVolumeRetention = false;
        }

        /// <summary>
        /// Runs all three group resets, which between them cover every flag without overlap, so
        /// afterwards all flags are false; then it restores ExtractMode.
        /// </summary>
        internal void Reset()
        {
            ResetMethod();
            ResetSolventSelection();
            ResetSystemSetup();
            ExtractMode = ExtractMode.Standard;
        }

        /// <summary>
        /// True if any of the three ratio NotZero flags is set. For example, only
        /// SolventRatioBNotZero true gives true, and all three false gives false.
        /// </summary>
        internal bool SolventRatiosNotZero => SolventRatioANotZero || SolventRatioBNotZero || SolventRatioCNotZero;

        /// <summary>
        /// Same any-of rule over the gradient start NotZero flags; the next property applies it to
        /// the end flags.
        /// </summary>
        internal bool SolventGradientStartNotZero => SolventAGradientStartNotZero || SolventBGradientStartNotZero || SolventCGradientStartNotZero;

        internal bool SolventGradientEndNotZero => SolventAGradientEndNotZero || SolventBGradientEndNotZero || SolventCGradientEndNotZero;
    }
}
