/*
 * IntegrationResult holds OR-combinable flags, each a distinct power of two from 1 to 2048, so
 * several peak results fit one value; IntegratorState is a plain three-way state, not flags.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Write Peak Parameters (1)
    /// </summary>
    [FlagsAttribute]
    public enum IntegrationResult
    {
        None = 0,
        Visible = 1,
        SolventPeak = 2,
        GlobalReject = 4,
        LocalReject = 8,
        IntegratorOn = 16,
        FillPeak = 32,
        HidePeak = 64,
        ExcludePeak = 128,
        IncludePeak = 256,
        IntegratorOff = 512,
        RemoveIncludeExclude = 1024,
        ocPartialRightPeak = 2048
    }
    
    /// <summary>
    /// Integrator State
    /// </summary>
    public enum IntegratorState
    {
        None = 0,
        ON = 1,
        OFF = 2
    } ;
}
