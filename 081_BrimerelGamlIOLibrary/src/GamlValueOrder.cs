namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Spacing of X values; ValueEven lets points be derived from the ends and count instead of
    /// being stored.
    /// </summary>
    public enum GamlValueOrder
    {
        ValueEven       = 0,       // X Values are equally spaced
        ValueOrdered    = 1,       // X Values are arbitrarily spaced
        ValueUnspecified= 2,      // X Values are order is unspecified
        // Names used by the converter (part 045), numbered as they read
        Order1          = ValueOrdered,
        Order2          = ValueUnspecified
    }
}
