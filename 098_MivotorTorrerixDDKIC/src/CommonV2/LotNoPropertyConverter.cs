using System;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Converts firmware's 4 bytes lot_no data to string properties.  The hardware spec
    /// says that the first three bytes is the lot number, and the last bytes is the
    /// increment of lot number.  Since cm doesn't allow letter in status variable,
    /// it is converting the increment number to A to I if it is between 1-9.
    /// </summary>
    public class LotNoPropertyConverter : PaddedFirmwareStringPropertyConverter
    {
        /// <summary>
        /// Index 0 maps to a blank, so an increment of 0 adds no letter.
        /// </summary>
        private static readonly char[] m_ConversionTable = new char[] { ' ', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I' };

        public LotNoPropertyConverter() : base(ProductDataHelper.LotNoSize)
        {
        }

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

            // Text is padded to m_Length first, so the increment digit is always the last
            // character.
            var paddedText = GetPaddedText(bytes);

            var processedPaddedText = string.Empty;

            // Protect against out of bounds indexing
            if (paddedText.Length == m_Length)
            {
                // check ascii table: numeric 0 is 48.  Deduct 48 will be the index for valid value range
                int increment = paddedText[m_Length - 1] - 48;

                // If the last character of the lot number does not fall within the conversion table,
                // the text is not updated.
                if (increment < m_ConversionTable.Length)
                {
                    // The increment digit is dropped and replaced with its letter, e.g. "0012343"
                    // becomes "001234C".
                    processedPaddedText = paddedText.Substring(0, paddedText.Length - 1);

                    if (increment > 0)
                    {
                        processedPaddedText += m_ConversionTable[increment];
                    }
                }
            }

            // When the text is not converted the property keeps its old value, yet the call still
            // reports success.
            if (!string.IsNullOrEmpty(processedPaddedText))
            {
                stringProperty.Update(processedPaddedText);
            }
            
            return true;
        }
    }
}
