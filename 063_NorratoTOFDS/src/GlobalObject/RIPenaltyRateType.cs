namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    ///Penalty rate type
    /// </summary>
    public enum RIPenaltyRateType
    {
        /// <summary>
        /// Values rise with penalty strength; Infinite is the highest at 5.
        /// </summary>
        VeryWeak = 0,
        Weak = 1,
        Average = 2,
        Strong = 3,
        VeryStrong = 4,
        Infinite = 5
    }
}
