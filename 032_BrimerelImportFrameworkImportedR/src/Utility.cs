using System.Text;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Utility class for constructing header information
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// This is a utility function to build a header structure needed for interacting with the language definitions
        /// </summary>
        /// <param name="identifier">The identifier structure knows well which value it is, this value is returned</param>
        /// <param name="arguments">Additional level of definition for the returned value, this list of values supports children of the identifier</param>
        /// <returns>a constructed structure for interacting with code level value definitions</returns>
        public static string BuildName(string identifier, params string[] arguments)
        {
            // Builds "identifier||arg1_arg2". For example, ("peak", "a", "b") gives "peak||a_b".
            // With no arguments the result still ends in "||", as in "peak||".
            StringBuilder sb = new StringBuilder();
            sb.Append(identifier);
            sb.Append("||");
            for (int i = 0; i < arguments.Length; ++i)
            {
                // The underscore goes between arguments only, never before the first or after the
                // last.
                if (i > 0)
                {
                    sb.Append("_");
                }
                sb.Append(arguments[i]);
            }
            return sb.ToString();
        }
    }
}
