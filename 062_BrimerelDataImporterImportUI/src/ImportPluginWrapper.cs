/*
 * Lets a property grid edit an import item's plug-in as a drop-down. The converter supplies a
 * fixed list of wrappers: first one for no plug-in, then one for each installed plug-in. It maps
 * the chosen display string back to a newly made wrapper. Because equality goes by the wrapped
 * plug-in, the grid can match that fresh wrapper to the stored value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    /// <summary>
    /// The import plug-in of an item of the import list as the settings grid shows it: the plug-in's name, or
    /// "All Types" for none (a folder searched for the files of every plug-in). Two wrappers of one plug-in are equal.
    /// </summary>
    [TypeConverter(typeof(ImportPluginWrapperConverter))]
    public class ImportPluginWrapper
    {
        public const string AllTypes = "All Types";

        public ImportPluginWrapper(IImportPluginInfo plugin)
        {
            Plugin = plugin;
        }

        public IImportPluginInfo Plugin { get; private set; }

        public override string ToString()
        {
            return Plugin != null ? Plugin.Name : AllTypes;
        }

        /// <summary>
        /// Two wrappers with null plug-ins compare equal, because object.Equals(null, null) is
        /// true. A wrapper never equals null or an object of another type.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ImportPluginWrapper;
            return !ReferenceEquals(other, null) && Equals(Plugin, other.Plugin);
        }

        public override int GetHashCode()
        {
            // Null maps to 0, which keeps hashing consistent with Equals treating all no-plug-in
            // wrappers as equal.
            return Plugin != null ? Plugin.GetHashCode() : 0;
        }

        public static bool operator ==(ImportPluginWrapper left, ImportPluginWrapper right)
        {
            // Left is tested for null first, so null == null is true and Equals is never called on
            // a null reference.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ImportPluginWrapper left, ImportPluginWrapper right)
        {
            return !(left == right);
        }
    }

    /// <summary>
    /// Offers "All Types" and every installed import plug-in in the settings grid.
    /// </summary>
    public class ImportPluginWrapperConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive means the grid offers only the listed values and accepts no free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetWrappers().ToList());
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                // First throws InvalidOperationException when no wrapper's text matches, for
                // example the name of a plug-in that is no longer installed. A plug-in actually
                // named "All Types" can never be picked, because the null wrapper comes first and
                // matches.
                return GetWrappers().First(wrapper => wrapper.ToString() == text);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Lazily enumerated: each enumeration asks the service locator again and makes new wrapper
        /// objects, so the list follows the plug-ins installed at that moment.
        /// </summary>
        private static IEnumerable<ImportPluginWrapper> GetWrappers()
        {
            yield return new ImportPluginWrapper(null);
            foreach (var plugin in Mivotor.Torrerix.Common.ServiceLocator.GetService<ImportAddinManager>().GetImportPlugins())
            {
                yield return new ImportPluginWrapper(plugin);
            }
        }
    }
}
