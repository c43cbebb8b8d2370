namespace Mivotor.Torrerix.DDK.IC.Common
{
    // The driver's (098) additions to the types it shares with this part; 098's copies of those types stay out
    // of its build.

    /// <summary>
    /// Pump modes; Off is zero and therefore the default value.
    /// </summary>
    public enum PumpMode
    {
        Off,
        On,
        Prime
    }

    public delegate void PumpModeChanged(PumpMode newMode);

    /// <summary>
    /// Raised with the new flow rate as a float.
    /// </summary>
    public delegate void FlowRateChanged(float newFlowRate);
}
