using System;
using System.Diagnostics;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// <see cref="IPropertyConverter"/> implementation to convert from the firmware specific format to
    /// a byte array and back for <see cref="FirmwareString"/> properties.
    /// </summary>
    public class FirmwareStringPropertyConverter : IPropertyConverter
    {
        /// <summary>
        /// Number of bytes a string is padded or truncated to in both directions; it stays 0 for
        /// the parameterless constructor unless a derived class sets it.
        /// </summary>
        protected int m_Length;

        /// <summary>
        /// Only for derived classes, which can only be used to hook up events
        /// </summary>
        protected FirmwareStringPropertyConverter()
        {
        }

        /// <summary>
        /// Main constructor for this class
        /// </summary>
        /// <param name="length"></param>
        public FirmwareStringPropertyConverter(int length)
        {
            m_Length = length;
        }

        /// <summary>
        /// The number of bytes that contain the converted string
        /// </summary>
        public int FirmwareTransmitSize
        {
            [DebuggerStepThrough]
            get { return m_Length; }
        }

        /// <summary>
        /// The type of the converted string as a byte array
        /// </summary>
        public Type FirmwareDataType
        {
            [DebuggerStepThrough]
            get { return typeof (byte[]); }
        }

        /// <summary>
        /// Converts a string property's value to a byte[]
        /// </summary>
        /// <param name="args">The <see cref="SetPropertyEventArgs"/>, which must be convertible to <see cref="SetStringPropertyEventArgs"/></param>
        /// <param name="bytes">The output byte[]</param>
        /// <returns>True if this converter can handle the <see cref="SetPropertyEventArgs"/></returns>
        public bool TryGetBytesFromProperty(SetPropertyEventArgs args, out byte[] bytes)
        {
            bytes = null;
            // Only SetStringPropertyEventArgs are handled; any other argument type leaves bytes
            // null, so the method returns false.
            var stringArgs = args as SetStringPropertyEventArgs;
            if (stringArgs != null)
            {
                var inputValue = stringArgs.NewValue;
                // The result is always exactly m_Length bytes, zero-padded or truncated; null or
                // empty text turns into a space first.
                var firmwareString = new FirmwareString(inputValue, m_Length);
                bytes = firmwareString.ToBytes();
            }

            return bytes != null;
        }

        /// <summary>
        /// Updates a string property from a byte[]
        /// </summary>
        /// <param name="property">The string property to update</param>
        /// <param name="bytes">The byte[] containing the string information</param>
        /// <returns>True if the update was successful; false if the property is not a string property</returns>
        public virtual bool TryUpdatePropertyFromBytes(IProperty property, byte[] bytes)
        {
            var stringProperty = property as IStringProperty;
            if (stringProperty != null)
            {
                // Uses at most m_Length bytes of the reply and ignores the rest; ToString then
                // removes zero-terminated padding.
                var value = new FirmwareString(bytes, m_Length);
                var strValue = value.ToString();
                stringProperty.Update(strValue);
                return true;
            }

            return false;
        }
    }
}
