/*
 * Turns a firmware byte buffer into text and stores it in a string property, left-padding text
 * that does not start with '-' with '0' up to a padding length. GetPaddedText reads the buffer as
 * a FirmwareString over the base class's length. TryUpdatePropertyFromBytes passes that text
 * straight to the property, and derived converters can reuse GetPaddedText and post-process the
 * text.
 */
using System;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2 
{
    public class PaddedFirmwareStringPropertyConverter : FirmwareStringPropertyConverter
    {
        private readonly int m_PaddingLength;

        protected static readonly char m_PaddingChar = '0';

        /// <summary>
        /// The parameterless form reads 32 bytes but pads only to 6 characters, while the other
        /// constructor uses one value for both.
        /// </summary>
        public PaddedFirmwareStringPropertyConverter() : base(32)
        {
            this.m_PaddingLength = 6;
        }

        public PaddedFirmwareStringPropertyConverter(int length) : base(length)
        {
            this.m_PaddingLength = length;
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

            var paddedText = this.GetPaddedText(bytes);
            stringProperty.Update(paddedText);
            return true;
        }

        /// <summary>
        /// Only a leading '-' counts as negative, so any other text, letters included, is treated
        /// as positive and will be padded.
        /// </summary>
        protected static bool IsPositiveNumber(string value)
        {
            // note: empty string will return success
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // note: that you can be a positive number starting with a 0.  we
            // don't want that to fail
            if (value[0] == '-')
            {
                return false;
            }

            return true;
        }

        protected string GetPaddedText(byte[] bytes)
        {
            var firmwareString = new FirmwareString(bytes, m_Length);
            var text = firmwareString.ToString();

            // make sure numbers are 0 prefixed
            string paddedText;
            if (PaddedFirmwareStringPropertyConverter.IsPositiveNumber(text))
            {
                // PadLeft only lengthens: with padding 6, "123" becomes "000123", while text
                // already 6 or more characters long is returned unchanged.
                paddedText = text.PadLeft(this.m_PaddingLength, m_PaddingChar);
            }
            else
            {
                paddedText = text;
            }

            return paddedText;
        }
    }
}
