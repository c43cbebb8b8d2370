using System;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Provides a converter for the rename firmware string property.
    /// </summary>
    public class RenameFirmwareStringPropertyConverter : PaddedFirmwareStringPropertyConverter
    {
        private readonly string m_OldString;
        private readonly string m_NewString;
        private static readonly int m_StartIndex = 0;

        /// <summary>
        /// Initialzies an instance of <see cref="RenameFirmwareStringPropertyConverter"/> class.
        /// </summary>
        /// <param name="oldString">Specifies the old string.</param>
        /// <param name="newString">Specifies the new string.</param>
        public RenameFirmwareStringPropertyConverter(string oldString, string newString)
        {
            // IsNullOrEmpty rejects empty strings too, and reports them as ArgumentNullException.
            if (string.IsNullOrEmpty(oldString))
            {
                throw new ArgumentNullException("oldString");
            }

            if (string.IsNullOrEmpty(newString))
            {
                throw new ArgumentNullException("newString");
            }

            // The replacement must not be longer than the text it replaces, so a renamed value
            // never exceeds the padded field width.
            if (newString.Length > oldString.Length)
            {
                throw new InvalidOperationException("newString length should be less or equal to oldString length");
            }

            m_OldString = oldString;
            m_NewString = newString;
        }

        /// <summary>
        /// Gets whether or not the byte[] can be converted to the underlying property's type. If so, the value is immediately used to update the property.
        /// </summary>
        /// <param name="property">Specifies the property.</param>
        /// <param name="bytes">Specifies the byte array.</param>
        /// <returns>True if succeed, otherwise false.</returns>
        public override bool TryUpdatePropertyFromBytes(IProperty property, byte[] bytes)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            var stringProperty = property as IStringProperty;
            if (stringProperty == null)
            {
                return false;
            }

            // The padded text is read first and then renamed, so a value such as "02xxxx" from the
            // firmware is shown as "SPxxxx" when built with "02" and "SP".
            string value = GetPaddedText(bytes);
            // Only a match at position 0 is replaced; the old string found later in the value
            // leaves the value unchanged.
            string renamedValue = GetRenamedData(value, m_OldString, m_NewString);
            stringProperty.Update(renamedValue);
            return true;
        }

        /// <summary>
        /// Renames the value with the given strings.
        /// </summary>
        /// <param name="value">Specifies a value.</param>
        /// <param name="oldString">Specifies the old string.</param>
        /// <param name="newString">Specifies the new string.</param>
        /// <returns>The renamed value.</returns>
        public static string GetRenamedValue(string value, string oldString, string newString)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            string sourceData;
            // Positive numbers are left-padded to IdSize (6) first, so that a short number gets
            // the same leading characters as the firmware field before the prefix is compared.
            if (PaddedFirmwareStringPropertyConverter.IsPositiveNumber(value))
            {
                sourceData = value.PadLeft(ProductDataHelper.IdSize, PaddedFirmwareStringPropertyConverter.m_PaddingChar);
            }
            else
            {
                sourceData = value;
            }

            string output = GetRenamedData(sourceData, oldString, newString);
            return output;
        }

        /// <summary>
        /// Callers must not pass a null value; only the two strings are checked here.
        /// </summary>
        private static string GetRenamedData(string value, string oldString, string newString)
        {
            if (oldString == null)
            {
                throw new ArgumentNullException("oldString");
            }

            if (newString == null)
            {
                throw new ArgumentNullException("newString");
            }

            string output;
            // The comparison ignores case and uses the current culture, so "sp" also matches "SP";
            // IndexOf with an empty old string returns 0 and inserts the new string at the front.
            if (value.IndexOf(oldString, StringComparison.CurrentCultureIgnoreCase) == m_StartIndex)
            {
                // This repeats the constructor's length rule, because GetRenamedValue can be
                // called with any strings.
                if (newString.Length <= oldString.Length)
                {
                    output = value.Substring(0, m_StartIndex) + newString + value.Substring(m_StartIndex + oldString.Length);
                }
                else
                {
                    output = value;
                }
            }
            else
            {
                output = value;
            }

            return output;
        }
    }
}
