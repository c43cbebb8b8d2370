using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Norrato.TOFDS.Instrument
{
    /// <summary>
    /// A variable of the simulated thermal desorber (a method parameter or a status value), one line of a *.sim file:
    /// name|type|unit|min|max|digits|default|values|description, type being double, bool, enum or string and values
    /// the comma-separated choices of an enum.
    /// </summary>
    internal class SimVariable
    {
        public string Name, Unit = string.Empty, Default = string.Empty, Description = string.Empty;
        public Type Type = typeof(string);
        public double Min = double.MinValue, Max = double.MaxValue;
        public int Digits;
        public List<string> Values = new List<string>();

        public static SimVariable Parse(string line)
        {
            string[] f = line.Split('|');
            string Field(int i) => i < f.Length ? f[i].Trim() : string.Empty;
            var v = new SimVariable { Name = Field(0), Unit = Field(2), Default = Field(6), Description = Field(8) };
            switch (Field(1))
            {
                case "double": v.Type = typeof(double); break;
                case "bool": v.Type = typeof(bool); break;
                case "enum": v.Type = typeof(List<string>); break;
            }
            if (Field(3).Length > 0) v.Min = double.Parse(Field(3), CultureInfo.InvariantCulture);
            if (Field(4).Length > 0) v.Max = double.Parse(Field(4), CultureInfo.InvariantCulture);
            if (Field(5).Length > 0) v.Digits = int.Parse(Field(5), CultureInfo.InvariantCulture);
            if (Field(7).Length > 0) v.Values = Field(7).Split(',').Select(s => s.Trim()).ToList();
            return v;
        }

        /// <summary>Whether the instrument takes the value (a number in range, 0/1, one of the choices).</summary>
        public bool Accepts(string value)
        {
            if (value == null)
                return false;
            if (Type == typeof(double))
                return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d >= Min && d <= Max;
            if (Type == typeof(bool))
                return value == "0" || value == "1";
            if (Type == typeof(List<string>))
                return Values.Contains(value);
            return true;
        }
    }

    /// <summary>A *.sim file: sections ([Name]) of lines; ';' starts a comment.</summary>
    internal class SimFile
    {
        public readonly string Path;
        public readonly List<KeyValuePair<string, List<string>>> Sections = new List<KeyValuePair<string, List<string>>>();

        public SimFile(string sPath)
        {
            Path = sPath;
            List<string> current = null;
            foreach (string raw in File.ReadAllLines(sPath))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = new List<string>();
                    Sections.Add(new KeyValuePair<string, List<string>>(line.Substring(1, line.Length - 2), current));
                }
                else if (current != null)
                    current.Add(line);
            }
        }

        public List<string> Section(string sName)
        {
            return Sections.Where(s => s.Key == sName).Select(s => s.Value).FirstOrDefault() ?? new List<string>();
        }

        /// <summary>The simulation files are read from the Norrato data folder, where the driver copies them.</summary>
        public static string Locate(string sFileName)
        {
            return System.IO.Path.Combine(Preferences.AppDataPath(string.Empty), sFileName);
        }

        /// <summary>The "name=value;name=value" text of an instrument configuration.</summary>
        public static Dictionary<string, string> ParseConfiguration(string sConfig)
        {
            var ret = new Dictionary<string, string>();
            foreach (string item in (sConfig ?? string.Empty).Split(';'))
            {
                int i = item.IndexOf('=');
                if (i > 0)
                    ret[item.Substring(0, i).Trim()] = item.Substring(i + 1).Trim();
            }
            return ret;
        }

        /// <summary>The configured modules ("Modules=UNITY-xr,Kori-xr").</summary>
        public static List<string> Modules(string sConfig)
        {
            ParseConfiguration(sConfig).TryGetValue("Modules", out string s);
            return (s ?? string.Empty).Split(',').Select(m => m.Trim()).Where(m => m.Length > 0).ToList();
        }

        /// <summary>The mode file of a module: its name in lower case without '-' ("UNITY-xr" → unityxr.sim).</summary>
        public static string ModeFile(string sModule)
        {
            return Locate(sModule.Replace("-", string.Empty).ToLowerInvariant() + ".sim");
        }
    }
}
