namespace CmHelpers.ConstraintController
{
    /// <summary>
    /// Represents an integer property condition.
    /// </summary>
    public delegate bool IntCondition(int first, int second);

}
