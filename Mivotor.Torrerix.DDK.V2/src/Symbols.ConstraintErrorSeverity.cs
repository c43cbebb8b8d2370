namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    /// <summary>How grave a rule error on a value is.</summary>
    public enum ConstraintErrorSeverity
    {
        Warning = 0,
        /// <summary>An error in what the user entered.</summary>
        ErrorUser = 1,
        Error = 2,
    }

    public static class ConstraintErrorExtensions
    {
        /// <summary>Marks the value with the message; every severity keeps the value from being taken over.</summary>
        public static void SetError(this IConstraintError error, string message, ConstraintErrorSeverity severity)
        {
            error.SetError(message);
        }
    }
}
