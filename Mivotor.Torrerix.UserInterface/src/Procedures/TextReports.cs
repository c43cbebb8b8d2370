/*
 * Builds plain-text reports as a series of titled sections and writes them to a TextWriter. Each
 * section holds name/value pairs and free lines. A TextReport subclass yields its sections lazily
 * through GetSections, and TextReportWriter pulls them one at a time, formatting each with the
 * prefix, suffix, separator and indent from TextReportSettings. InstrumentMethodReport picks its
 * sections from the component flags in its settings and splits the method script into lines,
 * rewriting comment lines with the configured prefix.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mivotor.Torrerix.Data;

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports
{
    /// <summary>A titled part of a text report: named values, then free lines.</summary>
    public sealed class TextReportSection
    {
        /// <summary>
        /// Values and Lines start empty and are filled by whoever builds the section; the title is
        /// stored as given, null included.
        /// </summary>
        public TextReportSection(string title)
        {
            Title = title;
            Values = new List<KeyValuePair<string, string>>();
            Lines = new List<string>();
        }

        public string Title { get; private set; }
        public IList<KeyValuePair<string, string>> Values { get; private set; }
        public IList<string> Lines { get; private set; }
    }

    /// <summary>
    /// Subclasses decide which sections exist and in what order; TextReportWriter writes them in
    /// exactly the order they are enumerated.
    /// </summary>
    public abstract class TextReport
    {
        public abstract IEnumerable<TextReportSection> GetSections();
    }

    /// <summary>Writes a text report: each section's title between the section prefix and suffix, its lines indented.</summary>
    public static class TextReportWriter
    {
        /// <summary>
        /// Within a section, values come before lines, and both are indented by IndentOffset
        /// spaces. With IndentOffset 2 and no separator set, the value (Name, Pump) becomes '
        /// Name: Pump'. A negative IndentOffset makes the string constructor throw before anything
        /// is written.
        /// </summary>
        public static void WriteReport(TextWriter writer, TextReportSettings settings, TextReport report)
        {
            string indent = new string(' ', settings.IndentOffset);
            foreach (TextReportSection section in report.GetSections())
            {
                // A null prefix or suffix counts as empty, so the title then stands alone on its
                // line.
                writer.WriteLine((settings.SectionPrefix ?? string.Empty) + section.Title + (settings.SectionSuffix ?? string.Empty));
                foreach (KeyValuePair<string, string> value in section.Values)
                {
                    // Only null falls back to ': '; an empty separator is kept and joins key and
                    // value directly.
                    writer.WriteLine(indent + value.Key + (settings.NameValueSeparator ?? ": ") + value.Value);
                }
                foreach (string line in section.Lines)
                {
                    writer.WriteLine(indent + line);
                }
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports.InstrumentMethod
{
    /// <summary>
    /// The text report of an instrument method: the instrument it runs on (Devices), its name and description
    /// (Properties) and its script (Program; comment lines start with the comment prefix).
    /// </summary>
    public sealed class InstrumentMethodReport : TextReport
    {
        private readonly IInstrumentMethod m_Method;
        private readonly InstrumentMethodTextReportSettings m_Settings;

        public InstrumentMethodReport(IInstrumentMethod method, InstrumentMethodTextReportSettings settings)
        {
            m_Method = method;
            m_Settings = settings;
        }

        /// <summary>
        /// Yields at most three sections in the fixed order Devices, Properties, Program, each only
        /// when its flag is set. Because this is an iterator, m_Method and m_Settings are read
        /// during enumeration, not when the method is called.
        /// </summary>
        public override IEnumerable<TextReportSection> GetSections()
        {
            if ((m_Settings.Components & InstrumentMethodReportComponents.Devices) != 0)
            {
                var devices = new TextReportSection("Devices");
                // A null instrument or server is written as an empty value.
                devices.Values.Add(new KeyValuePair<string, string>("Instrument", m_Method.Instrument ?? string.Empty));
                devices.Values.Add(new KeyValuePair<string, string>("Server", m_Method.Server ?? string.Empty));
                yield return devices;
            }
            if ((m_Settings.Components & InstrumentMethodReportComponents.Properties) != 0)
            {
                var properties = new TextReportSection("Properties");
                properties.Values.Add(new KeyValuePair<string, string>("Name", m_Method.Name));
                properties.Values.Add(new KeyValuePair<string, string>("Description", m_Method.Title ?? string.Empty));
                yield return properties;
            }
            // Either Program or ProgramCommands turns on the section, but a null Method skips it
            // even when flagged. Program also shows comment lines; ProgramCommands alone keeps
            // only the command lines.
            if ((m_Settings.Components & (InstrumentMethodReportComponents.Program | InstrumentMethodReportComponents.ProgramCommands)) != 0 && m_Method.Method != null)
            {
                var program = new TextReportSection("Program");
                string prefix = m_Settings.ScriptCommentPrefix ?? ";";
                // Splitting on '\n' and trimming a trailing '\r' gives the same lines for LF and
                // CRLF scripts. Empty lines are dropped, but lines holding only spaces stay.
                foreach (string line in m_Method.Method.ToString().Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.Length > 0))
                {
                    // A comment is recognised by ';' after any leading whitespace, whatever
                    // ScriptCommentPrefix is; the prefix only changes how a comment is shown.
                    bool comment = line.TrimStart().StartsWith(";");
                    if (comment && (m_Settings.Components & InstrumentMethodReportComponents.Program) == 0)
                    {
                        continue;
                    }
                    // A comment line loses its leading whitespace and its ';' and gets the prefix
                    // instead: with prefix '#', '  ; flush' becomes '# flush'. Command lines keep
                    // their indentation.
                    program.Lines.Add(comment ? prefix + line.TrimStart().Substring(1) : line);
                }
                // The section is yielded even when no line survived, so it can appear with its
                // title only.
                yield return program;
            }
        }
    }
}
