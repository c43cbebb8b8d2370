/*
 * Value units grouped by tens: each category code (Time 0, Flow 10, Pressure 20, Temperature 30,
 * Velocity 40, Volume 50, Heating 60) is followed by its specific units, and Unspecified is -1.
 */
namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Value units
    /// </summary>
    public enum Units
    {
        Unspecified		=  -1	,
        Time			=   0	,
        Minute			=   1	,  
        Second			=   2	,
        MDGC1tr			=   3	,
        MDGC2tr			=   4	,
        Flow			=  10	,
        mLPerMin		=  11	,
        Pressure		=  20	,
        psi				=  21	,
        kPa				=  22,
        DynePerCm2		= 23,
        Temperature		=  30	,
        Celsius			=  31	,
        Farenheit		=  32	,
        Kelvin			=  33	,
        Velocity		=  40	,
        CmPerSec		=  41	,
        Percentage		=  42,
        Volume			=  50	,
        MilliLitre		=  51	,
        Heating		    =  60,
        CelsiusPerSecond =	61,
        FarenheitPerSecond	=	62,
        KelvinPerSecond		=	63,
        CelsiusPerMinute = 64,
        FarenheitPerMinute = 65,
        KelvinPerMinute = 66,
        DegreeCelsiusPerSecond = 67,
        VolumeFlow = Flow,
        Presure = Pressure,
        /// <summary>
        /// Declared after the aliases but valued 24, so bar still falls inside the pressure block.
        /// </summary>
        bar = 24,
        GasVelocity = 43,
        Percent = Percentage,
        Mass = 55,
    } ;
}
