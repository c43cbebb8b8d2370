namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// Compares two double values.
    /// </summary>
    /// <param name="first"></param>
    /// <param name="second"></param>
    /// <param name="digits"></param>
    /// <returns>true if the condition applies.</returns>
    public delegate bool DoubleCondition(double first, double second, int digits);
}
