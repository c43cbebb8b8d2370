using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Data
{
    /// <summary>Layout of a plain-text report (IInstrumentMethod.WriteTextReportTo).</summary>
    public class TextReportSettings
    {
        /// <summary>Indentation added per nesting level.</summary>
        public int IndentOffset { get; set; }
        /// <summary>Whether names and values are written in the user's language.</summary>
        public bool Localize { get; set; }
        /// <summary>Text between a name and its value.</summary>
        public string NameValueSeparator { get; set; }
        /// <summary>Text written before a section title.</summary>
        public string SectionPrefix { get; set; }
        /// <summary>Text written after a section title.</summary>
        public string SectionSuffix { get; set; }
    }

    /// <summary>What an instrument-method text report holds and how its script is laid out.</summary>
    public class InstrumentMethodTextReportSettings
    {
        /// <summary>The parts of the method the report writes.</summary>
        public InstrumentMethodReportComponents Components { get; set; }
        /// <summary>Prefix of comment lines in the script part.</summary>
        public string ScriptCommentPrefix { get; set; }
        /// <summary>Width of the retention-time column in the script part.</summary>
        public int TimeColumnWidth { get; set; }
    }
}
