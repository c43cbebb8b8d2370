/*
 * Refuses conversion from strings, so a destination cannot be typed as text in a property grid.
 * Other source types follow the base TypeConverter rule.
 */
using System;
using System.ComponentModel;
using Brimerel.DataImporter.Properties;

namespace Brimerel.DataImporter.ImportUI
{
    internal class DestinationTypeConverter : TypeConverter
    {
        public override Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType != typeof(String)
                   && base.CanConvertFrom(context, sourceType);
        }
    }
}
