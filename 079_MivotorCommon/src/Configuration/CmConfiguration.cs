/*
 * Persists marked settings objects per user as small XML files through reflection. A class may
 * name its section with CmConfigurationSectionAttribute, and each property or field carrying
 * CmConfigurationSettingAttribute becomes one Setting element. That element's text comes from an
 * ISerializationAdapter or from the type converter in the invariant culture. The folder comes from
 * the configurator passed to SetUserProfileConfigurator, with a fixed fallback. Load and save
 * swallow every failure and report it only as false.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Mivotor.Common.Configuration
{
    /// <summary>
    /// Marks a class whose settings are stored as one section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CmConfigurationSectionAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Marks a property or field stored as one setting of its section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class CmConfigurationSettingAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Names the folder where the settings of the user who works now are kept.
    /// </summary>
    public interface ICmUserProfileConfigurator
    {
        string UserSettingsFolder { get; }
    }

    /// <summary>
    /// Stores the settings of a section class (<see cref="CmConfigurationSectionAttribute"/>) per user: one XML
    /// file per section in the user's settings folder, each marked member as text of its type's converter.
    /// </summary>
    public static class CmConfiguration
    {
        private static ICmUserProfileConfigurator s_Configurator;

        public static void SetUserProfileConfigurator(ICmUserProfileConfigurator configurator)
        {
            s_Configurator = configurator;
        }

        private static string UserSettingsFolder
        {
            get
            {
                // The configurator is read on every access, so a folder change applies to the next
                // load or save; with no configurator or an empty folder, files go under the
                // roaming application-data folder.
                return s_Configurator != null && !string.IsNullOrEmpty(s_Configurator.UserSettingsFolder)
                    ? s_Configurator.UserSettingsFolder
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mivotor", "UserSettings");
            }
        }

        /// <summary>
        /// Reads the stored values into <paramref name="settings"/>; false (values left as they are) when
        /// there are none or they can't be read.
        /// </summary>
        public static bool TryLoadUserSettings(object settings)
        {
            try
            {
                string path = SectionPath(settings);
                if (!File.Exists(path))
                {
                    return false;
                }
                // Only the Setting children of the root are read, matched by their Name attribute
                // with the first match winning; members with no element keep their current values.
                XElement root = XDocument.Load(path).Root;
                foreach (var member in Members(settings.GetType()))
                {
                    XElement element = root.Elements("Setting").FirstOrDefault(e => (string)e.Attribute("Name") == member.Item2);
                    if (element != null)
                    {
                        // A member that can't be converted or set, such as a read-only property or
                        // text the converter rejects, throws into the catch; the result is then
                        // false while the members handled before it stay changed.
                        member.Item1.SetValue(settings, FromText(member.Item1.Type, element.Value, member.Item1.GetValue(settings)));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool TrySaveUserSettings(object settings)
        {
            try
            {
                string path = SectionPath(settings);
                // Creates the folder when absent and replaces any existing file. A class with
                // section name Grid and an int member Width of 300 gives Grid.xml: a Section root
                // holding one Setting element named Width with text 300.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XElement("Section", Members(settings.GetType()).Select(member =>
                    new XElement("Setting", new XAttribute("Name", member.Item2), ToText(member.Item1.GetValue(settings))))).Save(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string SectionPath(object settings)
        {
            var section = settings.GetType().GetCustomAttribute<CmConfigurationSectionAttribute>();
            // Without a section attribute, or with a null Name, the file is named after the
            // runtime class name, so renaming the class leaves its stored file unread.
            return Path.Combine(UserSettingsFolder, (section != null && section.Name != null ? section.Name : settings.GetType().Name) + ".xml");
        }

        private static System.Collections.Generic.IEnumerable<Tuple<Member, string>> Members(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Properties come before fields, which fixes the order the elements are written in;
            // private members declared in base classes are not returned by these calls.
            foreach (MemberInfo info in type.GetProperties(flags).Cast<MemberInfo>().Concat(type.GetFields(flags)))
            {
                var setting = info.GetCustomAttribute<CmConfigurationSettingAttribute>();
                if (setting != null)
                {
                    yield return Tuple.Create(new Member(info), setting.Name ?? info.Name);
                }
            }
        }

        private static string ToText(object value)
        {
            var adapter = value as ISerializationAdapter;
            if (adapter != null)
            {
                return adapter.Text;
            }
            // Null is written as empty text; otherwise the converter of the value's runtime type
            // writes it in the invariant culture, so separators don't depend on the user's locale.
            return value == null ? string.Empty : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        private static object FromText(Type type, string text, object current)
        {
            var adapter = current as ISerializationAdapter;
            if (adapter != null)
            {
                // The adapter already held by the member is updated in place and handed back, so
                // the SetValue that follows stores the same object; other types are rebuilt by the
                // converter of the member's declared type.
                adapter.Text = text;
                return adapter;
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        private sealed class Member
        {
            private readonly MemberInfo m_Info;

            public Member(MemberInfo info)
            {
                m_Info = info;
            }

            public Type Type
            {
                // Members only ever yields properties and fields, so the cast in the else branch
                // holds.
                get { return m_Info is PropertyInfo ? ((PropertyInfo)m_Info).PropertyType : ((FieldInfo)m_Info).FieldType; }
            }

            public object GetValue(object target)
            {
                return m_Info is PropertyInfo ? ((PropertyInfo)m_Info).GetValue(target) : ((FieldInfo)m_Info).GetValue(target);
            }

            public void SetValue(object target, object value)
            {
                if (m_Info is PropertyInfo)
                {
                    ((PropertyInfo)m_Info).SetValue(target, value);
                }
                else
                {
                    ((FieldInfo)m_Info).SetValue(target, value);
                }
            }
        }
    }

    /// <summary>
    /// A value kept in settings through its text.
    /// </summary>
    public interface ISerializationAdapter
    {
        string Text { get; set; }
    }
}

namespace Mivotor.Common.Serialization
{
    using Mivotor.Common.Configuration;

    /// <summary>
    /// Keeps an enum value in settings by its name.
    /// </summary>
    public class EnumSerializationAdapter<T> : ISerializationAdapter where T : struct
    {
        public EnumSerializationAdapter(T value)
        {
            Value = value;
        }

        public T Value { get; set; }

        public string Text
        {
            get { return Value.ToString(); }
            set
            {
                T parsed;
                // Text that is not a name of T leaves Value unchanged; this Enum.TryParse overload
                // is case-sensitive and also accepts numeric strings and, for flag enums,
                // comma-separated names.
                if (Enum.TryParse(value, out parsed))
                {
                    Value = parsed;
                }
            }
        }
    }
}
