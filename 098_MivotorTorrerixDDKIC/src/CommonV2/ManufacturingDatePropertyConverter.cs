using System;
using System.Globalization;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// A date the firmware keeps as text in the given format (e.g. "170523" for YYMMDD); the property shows it
    /// as yyyy-MM-dd. Text that is no such date is shown as it came.
    /// </summary>
    public class ManufacturingDatePropertyConverter : FirmwareStringPropertyConverter
    {
        private readonly ManufacturingDateFormat m_Format;

        public ManufacturingDatePropertyConverter(ManufacturingDateFormat format) : base(ProductDataHelper.BestUsedByDateSize)
        {
            m_Format = format;
        }

        public override bool TryUpdatePropertyFromBytes(IProperty property, byte[] bytes)
        {
            var stringProperty = property as IStringProperty;
            if (stringProperty == null)
            {
                return false;
            }

            string text = new FirmwareString(bytes, m_Length).ToString();
            stringProperty.Update(DateTime.TryParseExact(text, m_Format == ManufacturingDateFormat.YYMMDD ? "yyMMdd" : null,
                                                         CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date)
                                      ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                                      : text);
            return true;
        }
    }
}
