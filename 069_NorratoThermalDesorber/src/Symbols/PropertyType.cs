/*
 * Lists the value kinds a property entry can have, numbered 0 to 3.
 */
namespace Norrato.ThermalDesorber.Symbols
{
    public enum PropertyType
    {
        Bool = 0,
        Double = 1,
        Enum = 2,
        String = 3,
    }
}
