/*
 * Validates symbol names before the named value constructors accept them.
 */
namespace Mivotor.Torrerix.Symbols.Implementation
{
    using System;
    using Mivotor.Torrerix.Symbols.Implementation.Properties;

    internal class NamedValue
    {
        private NamedValue()
        {
        }

        /// <summary>
        /// Each character must be a letter or digit, or one of _ % . , :. So "Flow_Rate" passes,
        /// and "Flow Rate" throws ArgumentException on the space.
        /// </summary>
        public static void CheckNamedValue(string name)
        {
            char[] nameArray = name.ToCharArray();
            for (int i = 0; i < nameArray.Length; ++i)
            {
                char c = nameArray[i];
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '%' && c != '.' && c != ',' && c != ':')
                {
                    throw new ArgumentException(Resources.Symbol_Name_Error, "name");
                }
            }
        }
    }
}
