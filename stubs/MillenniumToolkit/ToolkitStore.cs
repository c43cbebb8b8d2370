// Stand-in for the data system's database behind the toolkit: the project store MillenniumToolkit.Store.xml
// beside this assembly, or the file that the environment variable MILLENNIUM_TOOLKIT_STORE names. It keeps the
// login of this process (the toolkit's objects all work in the project that Project.Login opened) and raises
// the toolkit's errors as COM errors (facility ITF, the code in the low bits).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    internal static class ToolkitStore
    {
        private const string StoreVariable = "MILLENNIUM_TOOLKIT_STORE";

        private static XDocument _document;
        private static XElement _database;
        private static XElement _project;

        internal static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(StoreVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetDirectoryName(typeof(ToolkitStore).Assembly.Location), "MillenniumToolkit.Store.xml");
                }
                return path;
            }
        }

        internal static XDocument Read()
        {
            try
            {
                return XDocument.Load(FilePath);
            }
            catch (Exception e)
            {
                throw Error(520, "Cannot read the project store " + FilePath + ": " + e.Message);
            }
        }

        internal static string[] DatabaseNames()
        {
            return Read().Root.Elements("Database").Select(d => (string)d.Attribute("Name")).ToArray();
        }

        /// <summary>Empty values log out; a database without a project logs in to the database only.</summary>
        internal static void Login(string databaseName, string projectName, string userName, string password)
        {
            _document = null;
            _database = null;
            _project = null;
            if (string.IsNullOrEmpty(databaseName) && string.IsNullOrEmpty(projectName) && string.IsNullOrEmpty(userName))
            {
                return;
            }

            XDocument document = Read();
            XElement database = document.Root.Elements("Database").FirstOrDefault(d => Same((string)d.Attribute("Name"), databaseName));
            if (database == null)
            {
                throw Error(520, "Login failed: no database " + databaseName);
            }
            if (!database.Elements("User").Any(u => Same((string)u.Attribute("Name"), userName) && (string)u.Attribute("Password") == (password ?? "")))
            {
                throw Error(519, "Invalid user or password");
            }
            XElement project = null;
            if (!string.IsNullOrEmpty(projectName))
            {
                project = database.Elements("Project").FirstOrDefault(p => Same((string)p.Attribute("Name"), projectName));
                if (project == null)
                {
                    throw Error(518, "Invalid project name " + projectName);
                }
            }
            _document = document;
            _database = database;
            _project = project;
        }

        internal static XElement Database
        {
            get
            {
                if (_database == null)
                {
                    throw Error(517, "Login required");
                }
                return _database;
            }
        }

        internal static XElement Project
        {
            get
            {
                if (_project == null)
                {
                    throw Error(517, "Login required");
                }
                return _project;
            }
        }

        internal static void Save()
        {
            _document.Save(FilePath);
        }

        internal static COMException Error(int code, string message)
        {
            return new COMException(message, unchecked((int)0x80040000) | code);
        }

        internal static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The id field of a record element, by the element's kind.</summary>
        internal static int Id(XElement element)
        {
            string field;
            switch (element.Name.LocalName)
            {
                case "SampleSet": field = "SampleSetId"; break;
                case "Injection": field = "InjectionId"; break;
                case "Channel": field = "ChannelId"; break;
                case "Result": field = "ResultId"; break;
                case "Calibration": field = "CalibID"; break;
                default: field = "ID"; break;
            }
            object value;
            return TryField(element, field, out value) ? Convert.ToInt32(value) : 0;
        }

        internal static IEnumerable<XElement> Records(string kind)
        {
            return Project.Descendants(kind);
        }

        internal static XElement Record(string kind, int id)
        {
            XElement record = Records(kind).FirstOrDefault(e => Id(e) == id);
            if (record == null)
            {
                throw Error(522, "No " + kind + " with ID " + id);
            }
            return record;
        }

        internal static IEnumerable<string> FieldNames(XElement element)
        {
            return element.Elements("Field").Select(f => (string)f.Attribute("Name"));
        }

        internal static bool TryField(XElement element, string name, out object value)
        {
            XElement field = element.Elements("Field").FirstOrDefault(f => Same((string)f.Attribute("Name"), name));
            value = field == null ? null : Parse(field);
            return field != null;
        }

        private static object Parse(XElement field)
        {
            string text = field.Value.Trim();
            switch ((string)field.Attribute("Type") ?? "string")
            {
                case "int": return int.Parse(text, CultureInfo.InvariantCulture);
                case "double": return double.Parse(text, CultureInfo.InvariantCulture);
                case "float": return float.Parse(text, CultureInfo.InvariantCulture);
                case "bool": return bool.Parse(text);
                case "date": return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                case "null": return DBNull.Value;
                default: return field.Value;
            }
        }

        internal static float[] Numbers(string text)
        {
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
