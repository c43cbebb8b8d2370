/*
 * Distinguishes standard properties from custom variable references; Method shares Standard's
 * value of 0.
 */
namespace Norrato.ThermalDesorber.Symbols
{
    public enum MethodPropertyType
    {
        Standard = 0,
        CustomVariableReference = 1,
        Method = Standard,
    }
}
