/*
 * Holds one experiment's settings in a single shared instance and converts them to and from an XML
 * element. loadFromXml reads three parts: the root's attributes into the properties, the Rawfile
 * children into Rawfiles, and the Property children into a key/value map. toXML writes the same
 * three parts back in the same shapes, so a saved document loads again into equal settings. A
 * missing attribute keeps the current value for the name, enums and numbers, but clears the three
 * optional file settings. The license and dirty flags are neither written nor read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SIEVE.Commons
{
    /// <summary>
    /// One label-free experiment: its name, algorithm, target, search source, raw files and named
    /// properties. Stored as XML (templates, the database's parameters).
    /// </summary>
    public class Experiment
    {
        // The files name one algorithm several ways: SIEVE and INFORMEDSIEVE (align/frame/identify
        // widgets), CAEK, MSE and XIC (the component-extraction widgets).
        public enum AlgorithmTypes { SIEVE = 0, INFORMEDSIEVE = 0, CAEK = 1, MSE = 1, XIC = 1 }
        /// <summary>
        /// AM and METABONETWORK share their values with LOOKUP and ACCURATEMASS, and Enum.Parse
        /// accepts either name. Because aliases share a value, the name toXML writes back may
        /// differ from the one loaded while meaning the same member.
        /// </summary>
        public enum SearchType { FIONA, SEQUEST, MASCOT, CHEMSPIDER, LOOKUP, AM = LOOKUP, IMPORT }
        public enum ExpTarget { PROTEOMICS, SMALLMOLECULE, ACCURATEMASS, METABONETWORK = ACCURATEMASS }

        /// <summary>
        /// Shared by every caller of Instance until a fresh one replaces it; references taken
        /// earlier keep pointing to the replaced object.
        /// </summary>
        private static Experiment s_instance;
        /// <summary>
        /// Free-form string settings keyed by name. loadFromXml adds to this map without clearing
        /// it, so keys from an earlier load survive unless the new XML sets them again.
        /// </summary>
        private readonly Dictionary<string, string> m_properties = new Dictionary<string, string>();

        public static Experiment Instance(bool fresh)
        {
            // Passing true discards the current settings for every later caller; with false the
            // first call still creates the instance, so the result is never null.
            if (fresh || s_instance == null)
                s_instance = new Experiment();
            return s_instance;
        }

        [Category("0. Global Settings")]
        public string Name { get; set; } = "Experiment";
        [Category("0. Global Settings")]
        public AlgorithmTypes Algorithm { get; set; }
        [Category("0. Global Settings")]
        public ExpTarget ExperimentTarget { get; set; }
        [Category("4. Global Identification Parameters")]
        public SearchType SearchSource { get; set; }
        [Category("1. Alignment Parameters"), Description("The largest retention-time shift (minutes) alignment looks for.")]
        public double MaxRTShift { get; set; } = 2.0;
        [Category("2. Frame Parameters"), Description("The frame's m/z width (ppm) on each side of its m/z.")]
        public double FrameMZWidth { get; set; } = 10;
        [Category("2. Frame Parameters"), Description("The frame's retention-time width (minutes).")]
        public double FrameRTWidth { get; set; } = 1.0;
        [Category("4. Global Identification Parameters"), Description("A search report (tab-separated, header line) that Identify imports.")]
        public string SearchReport { get; set; }
        [Category("4. Global Identification Parameters"), Description("m/z tolerance (ppm) between a search result and a frame.")]
        public double IDMassTolerance { get; set; } = 10;
        [Category("4. Global Identification Parameters"), Description("Retention-time tolerance (minutes) around a frame's window.")]
        public double IDTimeTolerance { get; set; } = 0.5;
        [Category("2. Frame Parameters")]
        public string FrameSeedFile { get; set; }
        [Category("2. Frame Parameters")]
        public string PerfectPair { get; set; }
        [Browsable(false)]
        public List<Rawfile> Rawfiles { get; } = new List<Rawfile>();
        /// <summary>
        /// These flags are not written by toXML nor read by loadFromXml, so they keep their current
        /// values across a load.
        /// </summary>
        [Browsable(false)]
        public bool IsViewerLicensed { get; set; }
        [Browsable(false)]
        public bool IsCoreLicensed { get; set; }
        [Browsable(false)]
        public bool IsDirty { get; set; }
        [Browsable(false)]
        public bool isModified { get; set; }

        public void setProperty(string key, string value) { m_properties[key] = value; }

        public string GetProperty(string key)
        {
            string value;
            // Gives null both for a missing key and for a key stored with a null value, so callers
            // cannot tell the two apart.
            return m_properties.TryGetValue(key, out value) ? value : null;
        }

        public void loadFromXml(string xml)
        {
            XElement root = XElement.Parse(xml);
            // A missing Name keeps the current name, while the three file settings below become
            // null when their attribute is absent.
            Name = (string)root.Attribute("Name") ?? Name;
            Algorithm = Parse(root, "Algorithm", Algorithm);
            ExperimentTarget = Parse(root, "ExperimentTarget", ExperimentTarget);
            SearchSource = Parse(root, "SearchSource", SearchSource);
            FrameSeedFile = (string)root.Attribute("FrameSeedFile");
            PerfectPair = (string)root.Attribute("PerfectPair");
            SearchReport = (string)root.Attribute("SearchReport");
            MaxRTShift = Number(root, "MaxRTShift", MaxRTShift);
            FrameMZWidth = Number(root, "FrameMZWidth", FrameMZWidth);
            FrameRTWidth = Number(root, "FrameRTWidth", FrameRTWidth);
            IDMassTolerance = Number(root, "IDMassTolerance", IDMassTolerance);
            IDTimeTolerance = Number(root, "IDTimeTolerance", IDTimeTolerance);
            // The raw files are rebuilt from scratch, in document order.
            Rawfiles.Clear();
            foreach (XElement r in root.Elements("Rawfile"))
            {
                // An element without ID gets its position in the list: the third Rawfile, with two
                // already added, gets 2. Missing text attributes become empty strings except Name,
                // which stays null, and a missing Color means black.
                Rawfiles.Add(new Rawfile
                {
                    ID = (int?)r.Attribute("ID") ?? Rawfiles.Count,
                    Name = (string)r.Attribute("Name"),
                    Path = (string)r.Attribute("Path") ?? string.Empty,
                    Condition = (string)r.Attribute("Condition") ?? string.Empty,
                    Subject = (string)r.Attribute("Subject") ?? string.Empty,
                    TrendPoint = (string)r.Attribute("TrendPoint") ?? string.Empty,
                    Replicate = (int?)r.Attribute("Replicate") ?? 0,
                    Color = Color.FromName((string)r.Attribute("Color") ?? "Black"),
                });
            }
            // Properties with the same Key overwrite each other, so the last one in the document
            // wins.
            foreach (XElement p in root.Elements("Property"))
                setProperty((string)p.Attribute("Key"), (string)p.Attribute("Value"));
        }

        public string toXML()
        {
            XElement root = new XElement("Experiment",
                new XAttribute("Name", Name ?? string.Empty),
                new XAttribute("Algorithm", Algorithm),
                new XAttribute("ExperimentTarget", ExperimentTarget),
                new XAttribute("SearchSource", SearchSource));
            // Optional settings are written only when set, so a null value reads back as null
            // rather than an empty string.
            if (FrameSeedFile != null) root.Add(new XAttribute("FrameSeedFile", FrameSeedFile));
            if (PerfectPair != null) root.Add(new XAttribute("PerfectPair", PerfectPair));
            if (SearchReport != null) root.Add(new XAttribute("SearchReport", SearchReport));
            // Doubles are written in XAttribute's invariant format, which Number parses with the
            // invariant culture, so values round-trip whatever the machine's locale.
            root.Add(new XAttribute("MaxRTShift", MaxRTShift), new XAttribute("FrameMZWidth", FrameMZWidth), new XAttribute("FrameRTWidth", FrameRTWidth),
                new XAttribute("IDMassTolerance", IDMassTolerance), new XAttribute("IDTimeTolerance", IDTimeTolerance));
            // Null names and text fields are written as empty strings, so after a reload a null
            // Rawfile Name comes back as an empty string.
            foreach (Rawfile r in Rawfiles)
                root.Add(new XElement("Rawfile", new XAttribute("ID", r.ID), new XAttribute("Name", r.Name ?? string.Empty),
                    new XAttribute("Path", r.Path ?? string.Empty), new XAttribute("Condition", r.Condition ?? string.Empty),
                    new XAttribute("Subject", r.Subject ?? string.Empty), new XAttribute("TrendPoint", r.TrendPoint ?? string.Empty),
                    new XAttribute("Replicate", r.Replicate), new XAttribute("Color", r.Color.Name)));
            // Sorted by key, so the same properties always give the same XML text, whatever order
            // they were set in.
            foreach (KeyValuePair<string, string> p in m_properties.OrderBy(p => p.Key))
                root.Add(new XElement("Property", new XAttribute("Key", p.Key), new XAttribute("Value", p.Value ?? string.Empty)));
            return root.ToString();
        }

        private static double Number(XElement root, string name, double fallback)
        {
            string text = (string)root.Attribute(name);
            // Keeps the fallback only when the attribute is absent; text that is present but not a
            // number throws a FormatException.
            return text == null ? fallback : double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static T Parse<T>(XElement root, string name, T fallback) where T : struct
        {
            string text = (string)root.Attribute(name);
            // Names match case-insensitively; an unknown name throws an ArgumentException rather
            // than using the fallback.
            return text == null ? fallback : (T)Enum.Parse(typeof(T), text, true);
        }
    }

    /// <summary>A raw file of the experiment: the file in its folder and its sample design.</summary>
    public class Rawfile
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public Color Color { get; set; }
        public string Condition { get; set; }
        public string Subject { get; set; }
        public string TrendPoint { get; set; }
        public int Replicate { get; set; }
        /// <summary>
        /// Treats a null part as empty: Path "data" and Name "a.raw" give "data", the platform
        /// separator, then "a.raw", and a null Path gives just the name.
        /// </summary>
        public string FullName { get { return System.IO.Path.Combine(Path ?? string.Empty, Name ?? string.Empty); } }
    }
}
