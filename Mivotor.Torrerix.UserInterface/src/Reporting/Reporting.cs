/*
 * Renders report definitions into worksheets, gathers the rendered sheets into ReportDocument
 * pages, and then prints, exports or freezes those pages. A ReportDefinition loads its sheets,
 * cells, page setup and settings from a process-wide cache keyed by data item Id. Its Render
 * evaluates every formula and table object against the DataPresentationContext of its
 * ReportEnvironment. BatchRenderer steps that context through the injections, calling Render for
 * each and copying the selected sheets into one ReportDocument. BatchPrintEngine then sends the
 * document to a printer or stores it as an electronic report, and BatchExportEngine writes it as
 * text, SpreadsheetML or PDF. Outcomes and most failures are recorded in a ReportLog rather than
 * thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mivotor.Common.Controls;
using Mivotor.Common.Controls.ProgressControls;
using Mivotor.Common.Controls.SpreadsheetControl;
using Mivotor.Common.ReportFormula;
using Mivotor.Common.ReportFormula.Categories;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.DataObjects.ReportResults.Document;
using Mivotor.Torrerix.Evaluation.ReportCategories.ReportContext;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Collections;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.SheetObjects;
using IElectronicReportDefinition = Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition.IElectronicReportDefinition;
using IReportDefinition = Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.IReportDefinition;

namespace Mivotor.Torrerix.DataObjects.ReportResults.Document
{
    /// <summary>
    /// A rendered report: its pages (one per reported sheet and injection), each a grid of cell texts. Printing,
    /// the text, spreadsheet and PDF exports and electronic reports are made from it.
    /// </summary>
    public sealed class ReportDocument
    {
        /// <summary>
        /// Starts with no pages; AddPage appends in call order, and every output keeps that order.
        /// </summary>
        public ReportDocument()
        {
            Pages = new List<Page>();
        }

        public List<Page> Pages { get; private set; }

        /// <summary>
        /// One rendered sheet. Title is chosen by the caller, Header and Footer are the sheet's
        /// centre header and footer with formatting removed, and Rows holds the cell texts.
        /// </summary>
        public sealed class Page
        {
            public string Title { get; set; }
            public string Header { get; set; }
            public string Footer { get; set; }
            /// <summary>
            /// One array per sheet row, each as long as the sheet's LastColumn at the time the page
            /// was added.
            /// </summary>
            public List<string[]> Rows { get; set; }
        }

        /// <summary>
        /// Adds the sheet's cells (rows 1..LastRow, columns 1..LastColumn) as a page.
        /// </summary>
        public void AddPage(string title, Worksheet sheet)
        {
            // The worksheet is 1-based, so page row 0 is sheet row 1. A sheet with LastRow 3 and
            // LastColumn 4 gives three arrays of four texts.
            var rows = new List<string[]>();
            for (int row = 1; row <= sheet.LastRow; row++)
            {
                // GetText supplies the shown text, so the page holds what the sheet displays.
                // ToArray runs the lambda at once, before the shared loop variable row advances;
                // deferring it would read row after the loop ended.
                rows.Add(Enumerable.Range(1, sheet.LastColumn).Select(column => sheet.CellRenderer.GetText(row, column)).ToArray());
            }
            // Only the centre header and footer are kept; the left and right ones do not reach the
            // page.
            Pages.Add(new Page { Title = title, Header = Plain(sheet.PageSetup.CenterHeader), Footer = Plain(sheet.PageSetup.CenterFooter), Rows = rows });
        }

        /// <summary>
        /// Each page is written as its title in brackets, the header if non-empty, one tab-joined
        /// line per row, the footer if non-empty, and a blank line. The row ("a", "", "b") becomes
        /// 'a', two tabs, 'b'.
        /// </summary>
        public string ToText()
        {
            var text = new StringBuilder();
            foreach (Page page in Pages)
            {
                text.AppendLine("[" + page.Title + "]");
                if (!string.IsNullOrEmpty(page.Header)) text.AppendLine(page.Header);
                foreach (string[] row in page.Rows) text.AppendLine(string.Join("\t", row));
                if (!string.IsNullOrEmpty(page.Footer)) text.AppendLine(page.Footer);
                text.AppendLine();
            }
            return text.ToString();
        }

        /// <summary>
        /// The pages as an XML spreadsheet (SpreadsheetML 2003), one worksheet each.
        /// </summary>
        public string ToSpreadsheetXml()
        {
            // The SpreadsheetML namespace is declared both as the default and under the ss prefix,
            // which the ss:Name and ss:Type attributes below need.
            var xml = new StringBuilder("<?xml version=\"1.0\"?>\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n");
            int number = 0;
            foreach (Page page in Pages)
            {
                // The running number keeps names distinct when titles repeat, and 31 characters is
                // the sheet-name limit of spreadsheet programs. Escaping happens after truncation,
                // so entities may lengthen the attribute, but the name still reads back as at most
                // 31 characters.
                xml.Append(" <Worksheet ss:Name=\"" + Escape(Truncate((++number) + " " + page.Title, 31)) + "\"><Table>\n");
                foreach (string[] row in page.Rows)
                {
                    xml.Append("  <Row>");
                    foreach (string cell in row)
                    {
                        double number2;
                        // Text is parsed in the current culture, and NumberStyles.Float allows no
                        // thousands separator, so '1,234' under a dot-decimal culture stays a
                        // String. Under a comma-decimal culture '1,5' becomes Number 1.5, written
                        // with the invariant round-trip format the file expects. An empty cell
                        // fails to parse and is written as an empty String.
                        bool numeric = double.TryParse(cell, NumberStyles.Float, CultureInfo.CurrentCulture, out number2);
                        xml.Append("<Cell><Data ss:Type=\"" + (numeric ? "Number" : "String") + "\">"
                            + Escape(numeric ? number2.ToString("R", CultureInfo.InvariantCulture) : cell) + "</Data></Cell>");
                    }
                    xml.Append("</Row>\n");
                }
                xml.Append(" </Table></Worksheet>\n");
            }
            return xml.Append("</Workbook>\n").ToString();
        }

        /// <summary>
        /// The pages as a PDF file: one A4 page each, its lines in Courier.
        /// </summary>
        public byte[] ToPdf()
        {
            // Objects 1 to 3 are fixed: the catalog, the page tree (filled in after the loop, once
            // the page numbers are known) and the Courier font. An object's number is its list
            // index plus one.
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>" };
            var kids = new List<int>();
            // With no pages, one page of empty lines is produced, so the file always has at least
            // one page.
            foreach (Page page in Pages.DefaultIfEmpty(new Page { Title = string.Empty, Rows = new List<string[]>() }))
            {
                // Text starts at (40, 800) in points from the bottom-left of the A4 box, in a
                // 9-point font with 11-point leading; each T* moves one leading down.
                var content = new StringBuilder("BT /F1 9 Tf 40 800 Td 11 TL\n");
                // The title and the header line count as content lines, so a page shows at most 68
                // lines of rows and footer together.
                var lines = new List<string> { page.Title, page.Header ?? string.Empty };
                lines.AddRange(page.Rows.Select(row => string.Join("  ", row)));
                lines.Add(page.Footer ?? string.Empty);
                // The 70th baseline lies at 800 − 69 × 11 = 41 points. Later lines are dropped,
                // not carried onto another page.
                foreach (string line in lines.Take(70))
                {
                    content.Append("(" + PdfText(line) + ") Tj T*\n");
                }
                content.Append("ET");
                // /Length must be the byte count of the stream. All content is ASCII after
                // PdfText, so the ASCII count equals the bytes written.
                objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
                // At this point objects.Count is the 1-based number of the content stream just
                // added. After the page is added, it is the page's own number, which goes into
                // kids. For the first page, the stream is object 4 and the page is object 5.
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + objects.Count + " 0 R >>");
                kids.Add(objects.Count);
            }
            // With two pages, kids holds 5 and 7, giving '/Kids [5 0 R 7 0 R] /Count 2'.
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids.Select(kid => kid + " 0 R")) + "] /Count " + kids.Count + " >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // An object's offset is the byte length of everything before it, which the xref
                // table needs. Counting as ASCII is exact because the whole text is ASCII.
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            // The byte offset where the xref keyword begins, taken before it is appended;
            // startxref points here.
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            // Entry 0 is the free-list head, so the table has one entry more than there are
            // objects. Every entry is exactly 20 bytes, the space before the newline included.
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            }
            // /Size equals the xref entry count, and /Root is object 1, the catalog.
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// ReadFontAndText splits the header or footer into font and text; only the text is kept.
        /// </summary>
        private static string Plain(string headerFooter)
        {
            Font font;
            string text;
            HeaderFooterParser.ReadFontAndText(headerFooter, out font, out text);
            return text;
        }

        private static string PdfText(string text)
        {
            // Characters outside printable ASCII, tabs and non-Latin letters included, become '?',
            // which keeps the stream ASCII for its byte count and for the Courier font. Backslash
            // is escaped first, so the backslashes added for parentheses are not doubled: 'a(b)'
            // becomes 'a\(b\)'.
            var plain = new string((text ?? string.Empty).Select(c => c < 32 || c > 126 ? '?' : c).ToArray());
            return plain.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private static string Escape(string text)
        {
            // SecurityElement.Escape turns <, >, &, " and ' into XML entities; null becomes an
            // empty string.
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        private static string Truncate(string text, int length)
        {
            // Cuts by UTF-16 code units; text at or under the limit comes back unchanged.
            return text.Length <= length ? text : text.Substring(0, length);
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame
{
    /// <summary>
    /// What a data presentation (and a report rendered in it) shows: the sequence or query, its injections, the
    /// current injection and channel.
    /// </summary>
    public sealed class DataPresentationContext
    {
        /// <summary>
        /// Plain state shared by reference: BatchRenderer sets it and RenderContext reads it, so a
        /// render sees whatever was set last.
        /// </summary>
        public ISequence CurrentSequence { get; set; }
        public IInjectionQueryDataItem CurrentInjectionQuery { get; set; }
        /// <summary>
        /// When set, report tables render one row per entry; when null, they fall back to
        /// CurrentSample alone.
        /// </summary>
        public IList<IInjection> CurrentSampleList { get; set; }
        public IInjection CurrentSample { get; set; }
        /// <summary>
        /// When a render picks a chromatogram, this is compared with signal names, ignoring case.
        /// </summary>
        public string CurrentChannelName { get; set; }
    }

    /// <summary>
    /// Sets the current objects of a data presentation context.
    /// </summary>
    public sealed class DataPresentationContextHelper
    {
        /// <summary>
        /// Every property of the helper passes straight through to this context, so setting a value
        /// here or on the context directly changes the same state.
        /// </summary>
        private readonly DataPresentationContext m_Context;

        public DataPresentationContextHelper(DataPresentationContext context, bool notify)
        {
            m_Context = context;
        }

        public ISequence CurrentSequence
        {
            get { return m_Context.CurrentSequence; }
            set { m_Context.CurrentSequence = value; }
        }

        public IInjectionQueryDataItem CurrentInjectionQuery
        {
            get { return m_Context.CurrentInjectionQuery; }
            set { m_Context.CurrentInjectionQuery = value; }
        }

        public IList<IInjection> CurrentSampleList
        {
            get { return m_Context.CurrentSampleList; }
            set { m_Context.CurrentSampleList = value; }
        }

        public IInjection CurrentSample
        {
            get { return m_Context.CurrentSample; }
            set { m_Context.CurrentSample = value; }
        }

        public string CurrentChannelName
        {
            get { return m_Context.CurrentChannelName; }
            set { m_Context.CurrentChannelName = value; }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.SheetObjects
{
    /// <summary>
    /// An object placed on a report sheet.
    /// </summary>
    public interface ISheetObject
    {
    }

    /// <summary>
    /// An object that covers a range of cells.
    /// </summary>
    public interface ICellObject : ISheetObject
    {
        CellRange Range { get; }
        bool IntersectsWithRange(CellRange range);
    }

    /// <summary>
    /// A cell whose value is a report formula ("smp.name").
    /// </summary>
    public interface IReportFormulaObject : ICellObject
    {
        string Formula { get; }
    }

    /// <summary>
    /// A table of report formulas, one row per injection.
    /// </summary>
    public interface IReportTableObject : ICellObject
    {
        ReportTableObject.TableHolder Table { get; }
    }

    [Serializable]
    public class ReportFormulaObject : IReportFormulaObject
    {
        /// <summary>
        /// Range and Formula are fixed after construction. Render writes the result only into the
        /// top-left cell of Range.
        /// </summary>
        public ReportFormulaObject(CellRange range, string formula)
        {
            Range = range;
            Formula = formula;
        }

        public CellRange Range { get; private set; }
        public string Formula { get; private set; }

        public bool IntersectsWithRange(CellRange range)
        {
            return Range.IntersectsWith(range);
        }
    }

    /// <summary>
    /// The formulas of a report table by (row, column) relative to its top-left cell: row 0 holds the column
    /// titles, row 1 the formulas computed for each injection.
    /// </summary>
    [Serializable]
    public sealed class ReportTable
    {
        /// <summary>
        /// Keys are value-compared tuples, so setting the same (row, column) twice replaces the
        /// content.
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, string> m_Cells = new Dictionary<Tuple<int, int>, string>();

        public string GetCellContent(int row, int column)
        {
            string content;
            // A cell that was never set reads as an empty string.
            return m_Cells.TryGetValue(Tuple.Create(row, column), out content) ? content : string.Empty;
        }

        public void SetCellContent(int row, int column, string content)
        {
            m_Cells[Tuple.Create(row, column)] = content;
        }

        public int ColumnCount
        {
            // One more than the highest column index used in any row, or 0 with no cells: cells at
            // columns 0 and 3 give 4, and columns 1 and 2 read as empty. The value is recomputed
            // over all keys on every access.
            get { return m_Cells.Keys.Select(key => key.Item2 + 1).DefaultIfEmpty(0).Max(); }
        }
    }

    [Serializable]
    public class ReportTableObject : IReportTableObject
    {
        public ReportTableObject(CellRange range, ReportTable table)
        {
            Range = range;
            // The holder is created here. Replacing its ReportTable swaps the table while the
            // object and its Range stay the same.
            Table = new TableHolder { ReportTable = table };
        }

        [Serializable]
        public sealed class TableHolder
        {
            public ReportTable ReportTable { get; set; }
        }

        public CellRange Range { get; private set; }
        public TableHolder Table { get; private set; }

        public bool IntersectsWithRange(CellRange range)
        {
            return Range.IntersectsWith(range);
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Collections
{
    public interface ISheetDescriptionCollection : IEnumerable<ISheetDescription>
    {
        int Count { get; }
        ISheetDescription this[string name] { get; }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.BatchReportSettings
{
    /// <summary>
    /// How a batch reports: once, per injection, or not at all.
    /// </summary>
    public enum BatchMode
    {
        Single,
        Batch,
        Off,
        PerInjection,
    }

    [Serializable]
    public class ExportFileParameters
    {
        public string FileNameFormula { get; set; }
    }

    public interface IPrintSettings : ICloneable
    {
        bool CreateElectronicReport { get; set; }
        PrinterSettings ReadPrinterSettings();
        void WritePrinterSettings(PrinterSettings printerSettings);
    }

    public interface IExportSettings : ICloneable
    {
        bool ExportRawDataToText { get; set; }
        bool ExportResultsToText { get; set; }
        bool ExportResultsToPDF { get; set; }
        bool ExportResultsToExcel { get; set; }
        bool ExportResultsToGAML { get; set; }
        bool ExportResultsToAnDI { get; set; }
        bool ExportDataToRaw { get; set; }
        bool ExportResultsToCmbx { get; set; }
        bool ExportResultsToADF { get; set; }
        bool CallExternalProgram { get; set; }
        string Location { get; set; }
        string DirectoryFormula { get; set; }
        ExportFileParameters ExcelResultParameters { get; }
        ExportFileParameters PDFResultParameters { get; }
        ExportFileParameters TextResultParameters { get; }
        ExportFileParameters GAMLExportParameters { get; }
        ExportFileParameters AnDIExportParameters { get; }
        ExportFileParameters RawFormatExportParameters { get; }
        ExportFileParameters CmbxExportParameters { get; }
        ExportFileParameters ADFExportParameters { get; }
    }

    /// <summary>
    /// The printer a report template prints to (its name and copies).
    /// </summary>
    [Serializable]
    public class PrintSettings : IPrintSettings
    {
        public string PrinterName { get; set; }
        public short Copies { get; set; }
        public bool CreateElectronicReport { get; set; }

        /// <summary>
        /// Starts from a new PrinterSettings, which names the system default printer, and overrides
        /// only what is set. An empty name keeps the default printer, and a copy count of 0 or less
        /// keeps the default count.
        /// </summary>
        public PrinterSettings ReadPrinterSettings()
        {
            var settings = new PrinterSettings();
            if (!string.IsNullOrEmpty(PrinterName))
            {
                settings.PrinterName = PrinterName;
            }
            if (Copies > 0)
            {
                settings.Copies = Copies;
            }
            return settings;
        }

        public void WritePrinterSettings(PrinterSettings printerSettings)
        {
            // Only the printer name and copy count are taken back; other PrinterSettings values
            // are not kept.
            PrinterName = printerSettings.PrinterName;
            Copies = printerSettings.Copies;
        }

        public object Clone()
        {
            // A shallow copy is complete here because every field is a string, a number or a bool.
            return MemberwiseClone();
        }
    }

    [Serializable]
    public class ExportSettings : IExportSettings
    {
        public ExportSettings()
        {
            // The directory fields start as empty strings, not null. Each format gets its own
            // parameters object, which Clone copies one by one.
            Location = DirectoryFormula = string.Empty;
            ExcelResultParameters = new ExportFileParameters();
            PDFResultParameters = new ExportFileParameters();
            TextResultParameters = new ExportFileParameters();
            GAMLExportParameters = new ExportFileParameters();
            AnDIExportParameters = new ExportFileParameters();
            RawFormatExportParameters = new ExportFileParameters();
            CmbxExportParameters = new ExportFileParameters();
            ADFExportParameters = new ExportFileParameters();
        }

        public bool ExportRawDataToText { get; set; }
        public bool ExportResultsToText { get; set; }
        public bool ExportResultsToPDF { get; set; }
        public bool ExportResultsToExcel { get; set; }
        public bool ExportResultsToGAML { get; set; }
        public bool ExportResultsToAnDI { get; set; }
        public bool ExportDataToRaw { get; set; }
        public bool ExportResultsToCmbx { get; set; }
        public bool ExportResultsToADF { get; set; }
        public bool CallExternalProgram { get; set; }
        public string Location { get; set; }
        public string DirectoryFormula { get; set; }
        public ExportFileParameters ExcelResultParameters { get; private set; }
        public ExportFileParameters PDFResultParameters { get; private set; }
        public ExportFileParameters TextResultParameters { get; private set; }
        public ExportFileParameters GAMLExportParameters { get; private set; }
        public ExportFileParameters AnDIExportParameters { get; private set; }
        public ExportFileParameters RawFormatExportParameters { get; private set; }
        public ExportFileParameters CmbxExportParameters { get; private set; }
        public ExportFileParameters ADFExportParameters { get; private set; }

        /// <summary>
        /// A deep copy: the file parameters of the copy are its own.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone alone would share the parameter objects. Each one is replaced, so
            // changing a file name on the copy leaves the original untouched.
            var clone = (ExportSettings)MemberwiseClone();
            clone.ExcelResultParameters = new ExportFileParameters { FileNameFormula = ExcelResultParameters.FileNameFormula };
            clone.PDFResultParameters = new ExportFileParameters { FileNameFormula = PDFResultParameters.FileNameFormula };
            clone.TextResultParameters = new ExportFileParameters { FileNameFormula = TextResultParameters.FileNameFormula };
            clone.GAMLExportParameters = new ExportFileParameters { FileNameFormula = GAMLExportParameters.FileNameFormula };
            clone.AnDIExportParameters = new ExportFileParameters { FileNameFormula = AnDIExportParameters.FileNameFormula };
            clone.RawFormatExportParameters = new ExportFileParameters { FileNameFormula = RawFormatExportParameters.FileNameFormula };
            clone.CmbxExportParameters = new ExportFileParameters { FileNameFormula = CmbxExportParameters.FileNameFormula };
            clone.ADFExportParameters = new ExportFileParameters { FileNameFormula = ADFExportParameters.FileNameFormula };
            return clone;
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition
{
    [Flags]
    public enum RenderOptions
    {
        None = 0,
        Formatting = 1,
        Printing = 2,
    }

    /// <summary>
    /// Where a report definition renders: its data presentation context.
    /// </summary>
    public sealed class ReportEnvironment
    {
        public ReportEnvironment()
        {
            // Every environment owns a fresh context; definitions that share an environment share
            // its current injection and channel.
            Context = new DataPresentationContext();
        }

        public DataPresentationContext Context { get; private set; }
    }

    /// <summary>
    /// One sheet of a report definition: its cells (in the workbook the definition renders into) and the report
    /// formula objects on it.
    /// </summary>
    public interface ISheetDescription
    {
        IReportDefinition Parent { get; }
        string Name { get; }
        bool Protected { get; }
        bool IsModified { get; set; }
        Worksheet Renderer { get; }
        IList<ISheetObject> SheetObjectCollection { get; }
    }

    /// <summary>
    /// The report definition data item a definition edits; ForceChanged marks it for saving.
    /// </summary>
    public sealed class ReportDefinitionDataItem
    {
        private readonly ReportDefinition m_Definition;

        /// <summary>
        /// Only ReportDefinition creates this, passing itself so ForceChanged can reach its flag.
        /// </summary>
        internal ReportDefinitionDataItem(ReportDefinition definition, Mivotor.Torrerix.Data.IReportDefinition item)
        {
            m_Definition = definition;
            Item = item;
        }

        public Mivotor.Torrerix.Data.IReportDefinition Item { get; private set; }

        public void ForceChanged()
        {
            // Sets the definition's Changed flag; IsModified reports it until SaveToCache clears
            // it.
            m_Definition.Changed = true;
        }
    }

    /// <summary>
    /// A report template opened for rendering, printing and exporting: its sheets, print and export settings.
    /// </summary>
    public partial interface IReportDefinition : ICloneable, IDisposable
    {
        ISheetDescriptionCollection SheetCollection { get; }
        ISheetDescription CurrentSheet { get; set; }
        ReportEnvironment Environment { get; }
        IPrintSettings PrintSettings { get; }
        IExportSettings ExportSettings { get; }
        Workbook Renderer { get; set; }
        bool IsModified { get; }
        ReportDefinitionDataItem DataItem { get; }
        void Render(RenderOptions options);
        void SaveToCache();
        void Dispose(bool disposing);
    }

    /// <summary>
    /// The stored content of a report definition: sheets with their cells, objects and page setup, and the print
    /// and export settings. Kept per data item for the time the program runs.
    /// </summary>
    [Serializable]
    internal sealed class StoredDefinition
    {
        public List<StoredSheet> Sheets = new List<StoredSheet>();
        public PrintSettings PrintSettings = new PrintSettings();
        public ExportSettings ExportSettings = new ExportSettings();

        [Serializable]
        public sealed class StoredSheet
        {
            public string Name;
            public bool Protected;
            /// <summary>
            /// Each cell is (row, column, value, formula), 1-based; only cells with a value or a
            /// formula are kept.
            /// </summary>
            public List<Tuple<int, int, object, string>> Cells = new List<Tuple<int, int, object, string>>();
            public List<ISheetObject> Objects = new List<ISheetObject>();
            /// <summary>
            /// Six texts in the order left, centre and right header, then left, centre and right
            /// footer. Store writes this order and Load reads it.
            /// </summary>
            public string[] PageSetup = new string[6];
        }

        /// <summary>
        /// Shared by all definitions in the process and keyed by data item Id; its content is lost
        /// when the process ends.
        /// </summary>
        internal static readonly Dictionary<Guid, StoredDefinition> Cache = new Dictionary<Guid, StoredDefinition>();
    }

    public sealed class SheetDescription : ISheetDescription
    {
        /// <summary>
        /// Sheets are made by their definition, which passes itself so Renderer can reach the
        /// current workbook.
        /// </summary>
        internal SheetDescription(ReportDefinition parent, string name, bool isProtected, IList<ISheetObject> objects)
        {
            m_Parent = parent;
            Name = name;
            Protected = isProtected;
            SheetObjectCollection = objects;
        }

        private readonly ReportDefinition m_Parent;

        public IReportDefinition Parent
        {
            get { return m_Parent; }
        }

        public string Name { get; private set; }
        public bool Protected { get; private set; }
        public bool IsModified { get; set; }
        public IList<ISheetObject> SheetObjectCollection { get; private set; }

        /// <summary>
        /// This sheet's worksheet in the workbook the definition renders into (made when missing).
        /// </summary>
        public Worksheet Renderer
        {
            get
            {
                // The worksheet is looked up by name on every access, so after the definition's
                // workbook is replaced this reads the new one. When no sheet of that name exists,
                // one is added and given this sheet's protection.
                Worksheet sheet = m_Parent.Renderer[Name];
                if (sheet == null)
                {
                    sheet = m_Parent.Renderer.AddSheet(Name);
                    sheet.Protected = Protected;
                }
                return sheet;
            }
        }
    }

    public sealed partial class ReportDefinition : IReportDefinition, ISheetDescriptionCollection
    {
        private readonly Mivotor.Torrerix.Data.IReportDefinition m_Item;
        private readonly List<SheetDescription> m_Sheets = new List<SheetDescription>();
        private Workbook m_Renderer;
        /// <summary>
        /// Null until set; CurrentSheet then falls back to the first sheet, or to null when there
        /// are no sheets.
        /// </summary>
        private ISheetDescription m_CurrentSheet;

        internal ReportDefinition(Mivotor.Torrerix.Data.IReportDefinition item, ReportEnvironment environment, Workbook renderer)
        {
            m_Item = item;
            // A null environment is replaced by a new one, so Environment is never null.
            Environment = environment ?? new ReportEnvironment();
            DataItem = new ReportDefinitionDataItem(this, item);
            StoredDefinition stored;
            // A null item, or an Id that is not cached, starts from one empty sheet named Sheet1
            // with default settings.
            if (item == null || !StoredDefinition.Cache.TryGetValue(item.Id, out stored))
            {
                // A new template: one empty sheet.
                stored = new StoredDefinition();
                stored.Sheets.Add(new StoredDefinition.StoredSheet { Name = "Sheet1" });
                // Within this branch the expression is always true, so a new template is marked
                // changed and reports IsModified until it is saved.
                Changed = item == null || !StoredDefinition.Cache.ContainsKey(item.Id);
            }
            // The settings are cloned, so edits on this definition reach the cache only when
            // SaveToCache stores a new copy.
            PrintSettings = (PrintSettings)stored.PrintSettings.Clone();
            ExportSettings = (ExportSettings)stored.ExportSettings.Clone();
            m_Renderer = renderer ?? new Workbook();
            foreach (StoredDefinition.StoredSheet storedSheet in stored.Sheets)
            {
                // The object list is copied, so adding objects to the sheet leaves the cached list
                // alone; the objects themselves are shared.
                var sheet = new SheetDescription(this, storedSheet.Name, storedSheet.Protected, new List<ISheetObject>(storedSheet.Objects));
                m_Sheets.Add(sheet);
                // sheet.Renderer creates the worksheet in m_Renderer, which is why m_Renderer has
                // to be set before this loop.
                Load(sheet.Renderer, storedSheet);
            }
        }

        internal bool Changed { get; set; }

        public ISheetDescriptionCollection SheetCollection
        {
            // The definition serves as its own sheet collection.
            get { return this; }
        }

        public ISheetDescription CurrentSheet
        {
            get { return m_CurrentSheet ?? m_Sheets.FirstOrDefault(); }
            set { m_CurrentSheet = value; }
        }

        public ReportEnvironment Environment { get; private set; }
        public IPrintSettings PrintSettings { get; private set; }
        public IExportSettings ExportSettings { get; private set; }
        public ReportDefinitionDataItem DataItem { get; private set; }

        /// <summary>
        /// The workbook the sheets render into; a new one receives the current content of the sheets.
        /// </summary>
        public Workbook Renderer
        {
            get { return m_Renderer; }
            set
            {
                // The content is read from the old workbook first, because the refill goes through
                // each sheet's Renderer, which looks up the current m_Renderer by name. Sheets
                // already in the new workbook are discarded. m_Sheets and content.Sheets have the
                // same order and count, because Store walks m_Sheets.
                StoredDefinition content = Store();
                m_Renderer = value;
                m_Renderer.Sheets.Clear();
                for (int i = 0; i < m_Sheets.Count; i++)
                {
                    Load(m_Sheets[i].Renderer, content.Sheets[i]);
                }
            }
        }

        public bool IsModified
        {
            // True after any definition-level change or when any sheet has been flagged as
            // modified.
            get { return Changed || m_Sheets.Any(sheet => sheet.IsModified); }
        }

        /// <summary>
        /// Computes every report formula on the sheets for the context's current injection and channel and writes
        /// the results into the cells (an error shows as error text).
        /// </summary>
        public void Render(RenderOptions options)
        {
            // One context serves the whole render: every formula object on every sheet reads the
            // same current injection and channel.
            ReportObjectBase context = new RenderContext(Environment.Context);
            foreach (SheetDescription sheet in m_Sheets)
            {
                Worksheet worksheet = sheet.Renderer;
                // Objects that are not cell objects are skipped. An object that is both a formula
                // and a table object runs both branches.
                foreach (ICellObject cellObject in sheet.SheetObjectCollection.OfType<ICellObject>())
                {
                    var formulaObject = cellObject as IReportFormulaObject;
                    if (formulaObject != null)
                    {
                        // Only the top-left cell of the range receives the result.
                        Write(worksheet, cellObject.Range.Top, cellObject.Range.Left, Compute(formulaObject.Formula, context));
                    }
                    var tableObject = cellObject as IReportTableObject;
                    if (tableObject != null)
                    {
                        // Tables get the environment's context rather than the render context,
                        // because they build their own context for each injection row.
                        RenderTable(worksheet, tableObject, Environment.Context);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the sheets and settings as the template's content (read by the next definition of the item).
        /// </summary>
        public void SaveToCache()
        {
            if (m_Item != null)
            {
                // The stored content is a fresh copy, so later edits do not alter the cache.
                // Without a data item nothing is cached, but the change flags are cleared all the
                // same.
                StoredDefinition.Cache[m_Item.Id] = Store();
            }
            Changed = false;
            m_Sheets.ForEach(sheet => sheet.IsModified = false);
        }

        /// <summary>
        /// The clone starts as a new template with its own environment and workbook and then
        /// receives a copy of this content, so rendering it leaves this definition's cells alone.
        /// With no data item, SaveToCache on the clone only clears flags.
        /// </summary>
        public object Clone()
        {
            var clone = new ReportDefinition(null, new ReportEnvironment(), new Workbook());
            clone.Load(Store());
            // The current objects of the context are copied by reference, so the clone renders the
            // same injection, channel and sequence.
            clone.Environment.Context.CurrentSample = Environment.Context.CurrentSample;
            clone.Environment.Context.CurrentChannelName = Environment.Context.CurrentChannelName;
            clone.Environment.Context.CurrentSequence = Environment.Context.CurrentSequence;
            clone.Environment.Context.CurrentSampleList = Environment.Context.CurrentSampleList;
            clone.Environment.Context.CurrentInjectionQuery = Environment.Context.CurrentInjectionQuery;
            // Load restores only sheets and cells, so the settings are copied here.
            clone.PrintSettings = (IPrintSettings)PrintSettings.Clone();
            clone.ExportSettings = (IExportSettings)ExportSettings.Clone();
            return clone;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Dispose(bool disposing)
        {
            // Only the sheet descriptions are dropped; the workbook and the cache entry stay as
            // they are.
            m_Sheets.Clear();
        }

        int ISheetDescriptionCollection.Count
        {
            get { return m_Sheets.Count; }
        }

        ISheetDescription ISheetDescriptionCollection.this[string name]
        {
            // The name lookup ignores case. When two names differ only in case, the first added
            // wins, and an unknown name gives null.
            get { return m_Sheets.FirstOrDefault(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        IEnumerator<ISheetDescription> IEnumerable<ISheetDescription>.GetEnumerator()
        {
            return m_Sheets.Cast<ISheetDescription>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Sheets.GetEnumerator();
        }

        /// <summary>
        /// Adds a sheet (a template's layout is made by the report designer; this places it).
        /// </summary>
        public ISheetDescription AddSheet(string name, bool isProtected)
        {
            // If the workbook already has a worksheet of that name, it is reused and given the new
            // protection; otherwise one is created.
            var sheet = new SheetDescription(this, name, isProtected, new List<ISheetObject>());
            m_Sheets.Add(sheet);
            sheet.Renderer.Protected = isProtected;
            Changed = true;
            return sheet;
        }

        /// <summary>
        /// Formulas are parsed with ReportFormula.InvariantParserLocalization whatever the user's
        /// culture. Only FormulaEvaluationException becomes an error value; other exceptions reach
        /// the caller.
        /// </summary>
        internal static ReportValue Compute(string formula, ReportObjectBase context)
        {
            try
            {
                return new ReportFormula(ReportFormula.InvariantParserLocalization, formula).ComputeResult(context);
            }
            catch (FormulaEvaluationException e)
            {
                return new ReportValue(e);
            }
        }

        private static void Write(Worksheet worksheet, int row, int column, ReportValue value)
        {
            // A result that is a report object is replaced by its default value, so the cell gets
            // a plain value.
            if (value.IsReportObject)
            {
                value = value.ReportObjectValue.GetDefaultValue();
            }
            if (value.IsError)
            {
                // An error is written through SetError with its text rather than stored as a
                // value.
                worksheet.CellRenderer.SetError(row, column, value.ToString());
            }
            else
            {
                worksheet.CellRenderer.SetValue(row, column, value.Value);
            }
        }

        /// <summary>
        /// A table: its title row, then one row per injection of the sample list (or the current one).
        /// </summary>
        private static void RenderTable(Worksheet worksheet, IReportTableObject tableObject, DataPresentationContext context)
        {
            ReportTable table = tableObject.Table.ReportTable;
            CellRange range = tableObject.Range;
            // Titles come from table row 0 and go into the top row of the range. The column count
            // comes from the table, not from the width of the range.
            for (int column = 0; column < table.ColumnCount; column++)
            {
                worksheet.CellRenderer.SetValue(range.Top, range.Left + column, table.GetCellContent(0, column));
            }
            // A non-null sample list wins even when it is empty. Without one, the current
            // injection alone is used, and with neither, only the title row is written.
            IList<IInjection> injections = context.CurrentSampleList ?? (context.CurrentSample == null ? new List<IInjection>() : new List<IInjection> { context.CurrentSample });
            for (int row = 0; row < injections.Count; row++)
            {
                // Each row gets its own context holding only that injection, the channel and the
                // sequence; the sample list and query are not carried over.
                var rowContext = new RenderContext(new DataPresentationContext { CurrentSample = injections[row], CurrentChannelName = context.CurrentChannelName, CurrentSequence = context.CurrentSequence });
                for (int column = 0; column < table.ColumnCount; column++)
                {
                    // Row 1 of the table holds each column's formula, and injection k goes to
                    // sheet row Top + 1 + k. With Top 5 and three injections, results fill rows 6,
                    // 7 and 8.
                    Write(worksheet, range.Top + 1 + row, range.Left + column, Compute(table.GetCellContent(1, column), rowContext));
                }
            }
        }

        private StoredDefinition Store()
        {
            var content = new StoredDefinition { PrintSettings = (PrintSettings)PrintSettings.Clone(), ExportSettings = (ExportSettings)ExportSettings.Clone() };
            foreach (SheetDescription sheet in m_Sheets)
            {
                // The workbook is read directly rather than through sheet.Renderer, so storing
                // never adds a missing worksheet. Such a sheet is stored without cells and with
                // six null page texts.
                Worksheet worksheet = m_Renderer[sheet.Name];
                var stored = new StoredDefinition.StoredSheet { Name = sheet.Name, Protected = sheet.Protected, Objects = sheet.SheetObjectCollection.ToList() };
                if (worksheet != null)
                {
                    for (int row = 1; row <= worksheet.LastRow; row++)
                    {
                        for (int column = 1; column <= worksheet.LastColumn; column++)
                        {
                            object value = worksheet.CellRenderer.GetValue(row, column);
                            string formula = worksheet.CellRenderer.GetFormula(row, column);
                            // Every cell up to LastRow and LastColumn is scanned, and cells with
                            // neither a value nor a formula are skipped.
                            if (value != null || !string.IsNullOrEmpty(formula))
                            {
                                stored.Cells.Add(Tuple.Create(row, column, value, formula));
                            }
                        }
                    }
                    SheetPageSetup page = worksheet.PageSetup;
                    stored.PageSetup = new[] { page.LeftHeader, page.CenterHeader, page.RightHeader, page.LeftFooter, page.CenterFooter, page.RightFooter };
                }
                content.Sheets.Add(stored);
            }
            return content;
        }

        /// <summary>
        /// Replaces everything: all descriptions and every worksheet of the workbook are removed,
        /// then each stored sheet is rebuilt in order.
        /// </summary>
        private void Load(StoredDefinition content)
        {
            m_Sheets.Clear();
            m_Renderer.Sheets.Clear();
            foreach (StoredDefinition.StoredSheet stored in content.Sheets)
            {
                var sheet = new SheetDescription(this, stored.Name, stored.Protected, new List<ISheetObject>(stored.Objects));
                m_Sheets.Add(sheet);
                Load(sheet.Renderer, stored);
            }
        }

        private static void Load(Worksheet worksheet, StoredDefinition.StoredSheet stored)
        {
            worksheet.Protected = stored.Protected;
            foreach (Tuple<int, int, object, string> cell in stored.Cells)
            {
                // The value is always written, null included; the formula is set only when one was
                // stored.
                worksheet.CellRenderer.SetValue(cell.Item1, cell.Item2, cell.Item3);
                if (!string.IsNullOrEmpty(cell.Item4))
                {
                    worksheet.CellRenderer.SetFormula(cell.Item1, cell.Item2, cell.Item4);
                }
            }
            SheetPageSetup page = worksheet.PageSetup;
            // Null texts become empty, so a sheet stored without a worksheet clears the page
            // setup. The array must hold at least six entries.
            string[] texts = stored.PageSetup.Select(text => text ?? string.Empty).ToArray();
            page.LeftHeader = texts[0];
            page.CenterHeader = texts[1];
            page.RightHeader = texts[2];
            page.LeftFooter = texts[3];
            page.CenterFooter = texts[4];
            page.RightFooter = texts[5];
        }

        /// <summary>
        /// The categories a report formula reads: those of the current injection, then those of the chromatogram
        /// of the current channel.
        /// </summary>
        private sealed class RenderContext : ReportObjectBase
        {
            /// <summary>
            /// Identifiers are looked up in the injection categories first; anything not found
            /// there goes to the peak context.
            /// </summary>
            private readonly ReportObjectBase m_Injection;
            private readonly ReportObjectBase m_Peak;

            public RenderContext(DataPresentationContext context)
            {
                m_Injection = new InjectionReportContext(context.CurrentSample);
                var injection = context.CurrentSample as IParentItem;
                // The signal is the first child of the injection whose name equals the channel
                // name, ignoring case. A sample that is not an IParentItem, or no matching signal,
                // gives a null chromatogram.
                ISignal signal = injection == null ? null : injection.Children.OfType<ISignal>()
                    .FirstOrDefault(candidate => string.Equals(candidate.Name, context.CurrentChannelName, StringComparison.OrdinalIgnoreCase));
                // The peak context has no peak, only the chromatogram of the current channel.
                m_Peak = new PeakReportContext((IPeak)null, signal == null ? null : signal.Chromatogram);
            }

            public override IReportObjectDescription Description
            {
                // A new description on every access, listing injection identifiers followed by
                // chromatogram ones; a name known to both appears twice.
                get { return new ReportObjectDescription("report", m_Injection.Description.Identifiers.Concat(m_Peak.Description.Identifiers)); }
            }

            public override ReportValue GetValue(string identifier, IReportVariableArguments arguments)
            {
                // An identifier both contexts know is answered by the injection, and the match
                // ignores case. Any other identifier goes to the peak context, which decides what
                // it returns.
                return m_Injection.Description.Identifiers.Contains(identifier, StringComparer.OrdinalIgnoreCase)
                    ? m_Injection.GetValue(identifier, arguments)
                    : m_Peak.GetValue(identifier, arguments);
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Utilities
{
    using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition;

    public static class ReportDefinitionFactory
    {
        /// <summary>
        /// Opens the report template <paramref name="adaptee"/> for rendering into <paramref name="renderer"/>.
        /// </summary>
        public static IReportDefinition CreateReportDefinition(Mivotor.Torrerix.Data.IReportDefinition adaptee, ReportEnvironment environment,
            object changeCommandTarget, Workbook renderer)
        {
            // Only adaptee, environment and renderer reach the definition, whose constructor
            // replaces a null environment or renderer with a new one.
            return new ReportDefinition(adaptee, environment, renderer);
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog
{
    public enum LogItemType
    {
        Info,
        Warning,
        Error,
    }

    public sealed class LogItem
    {
        public LogItem(LogItemType logItemType, string message)
        {
            LogItemType = logItemType;
            Message = message;
        }

        public LogItemType LogItemType { get; private set; }
        public string Message { get; private set; }

        public override string ToString()
        {
            return Message;
        }
    }

    /// <summary>
    /// What a batch print or export did, item by item.
    /// </summary>
    public class ReportLog
    {
        private readonly List<LogItem> m_Items = new List<LogItem>();

        public IEnumerable<LogItem> LogItems
        {
            get { return m_Items; }
        }

        public bool HasError
        {
            // True once any Error item has been added; warnings do not count.
            get { return m_Items.Any(item => item.LogItemType == LogItemType.Error); }
        }

        /// <summary>
        /// Items keep the order in which they were added.
        /// </summary>
        public void Add(LogItemType type, string message)
        {
            m_Items.Add(new LogItem(type, message));
        }
    }

    public class PrintLog : ReportLog
    {
    }

    public class ExportLog : ReportLog
    {
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting
{
    public static class Utilities
    {
        public static ReportEnvironment CreateEnvironment()
        {
            // Each call gives a new environment with an empty context.
            return new ReportEnvironment();
        }
    }

    /// <summary>
    /// The injections a batch reports: those given, or all of a sequence.
    /// </summary>
    public sealed class BatchReportInjectionCollection
    {
        public BatchReportInjectionCollection(IEnumerable<IInjection> injections)
        {
            // The injections are copied into a list at construction, so later changes to the
            // source do not reach the batch. Sequence stays null.
            AllInjections = injections.ToList();
        }

        public BatchReportInjectionCollection(ISequence sequence, bool selectedOnly)
        {
            Sequence = sequence;
            // All injections of the sequence are copied into a list here.
            AllInjections = sequence.Injections.ToList();
        }

        public ISequence Sequence { get; private set; }

        public IList<IInjection> AllInjections { get; private set; }
    }

    /// <summary>
    /// Renders a report definition for each injection and collects the sheets to report into a document.
    /// </summary>
    internal static class BatchRenderer
    {
        public static ReportDocument Render(IReportDefinition definition, BatchReportInjectionCollection injections, string channel,
            Func<IInjection, IEnumerable<string>> sheetsToReport, ReportLog.ReportLog log, WindowsProgressDialog progress = null)
        {
            int done = 0;
            var document = new ReportDocument();
            DataPresentationContext context = definition.Environment.Context;
            // The definition's own context is changed and stays changed after the batch. The
            // sequence is kept when the collection has none, and the last injection remains the
            // current sample.
            context.CurrentSequence = injections.Sequence ?? context.CurrentSequence;
            context.CurrentSampleList = injections.AllInjections;
            context.CurrentChannelName = channel;
            foreach (IInjection injection in injections.AllInjections)
            {
                context.CurrentSample = injection;
                // Every injection renders into the same worksheets, so each page's texts must be
                // copied before the next render overwrites them; AddPage does that copy.
                definition.Render(RenderOptions.Formatting | RenderOptions.Printing);
                IEnumerable<string> names = null;
                if (sheetsToReport != null)
                {
                    try
                    {
                        // If the selector throws, a warning is logged and names stays null. A null
                        // result has the same effect: every sheet is reported for this injection.
                        names = sheetsToReport(injection);
                    }
                    catch (Exception e)
                    {
                        log.Add(LogItemType.Warning, "The sheets to report could not be determined (" + e.Message + "); all sheets are reported.");
                    }
                }
                List<ISheetDescription> sheets = definition.SheetCollection
                    .Where(sheet => names == null || names.Contains(sheet.Name, StringComparer.OrdinalIgnoreCase)).ToList();
                foreach (ISheetDescription sheet in sheets)
                {
                    // Titles read as sheet name, ' - ', injection name; a null injection leaves
                    // the title ending in ' - '.
                    document.AddPage(sheet.Name + " - " + (injection == null ? string.Empty : injection.Name), sheet.Renderer);
                }
                log.Add(LogItemType.Info, "Injection '" + (injection == null ? string.Empty : injection.Name) + "': " + sheets.Count + " sheet(s) reported.");
                if (progress != null)
                {
                    // Progress is rounded down by integer division: the second of three injections
                    // gives 66. An empty list never reaches this line, so there is no division by
                    // zero.
                    progress.UpdateProgress(100 * ++done / injections.AllInjections.Count, injection == null ? string.Empty : injection.Name);
                }
            }
            return document;
        }
    }

    public sealed partial class BatchPrintEngine
    {
        /// <summary>
        /// Null reports every sheet.
        /// </summary>
        private readonly Func<IInjection, IEnumerable<string>> m_SheetsToReport;
        private readonly WindowsProgressDialog m_Progress;

        /// <summary>
        /// An engine that shows its progress in <paramref name="progress"/>.
        /// </summary>
        public BatchPrintEngine(WindowsProgressDialog progress)
            : this((Func<IInjection, IEnumerable<string>>)null)
        {
            // Chaining to the selector constructor creates Log; the progress dialog is set
            // afterwards.
            m_Progress = progress;
        }

        public BatchPrintEngine()
            : this((Func<IInjection, IEnumerable<string>>)null)
        {
        }

        public BatchPrintEngine(Func<IInjection, IEnumerable<string>> sheetsToReport)
        {
            m_SheetsToReport = sheetsToReport;
            Log = new PrintLog();
        }

        public enum EngineOptions
        {
            None,
        }

        /// <summary>
        /// One log for the engine's lifetime; entries from every call accumulate.
        /// </summary>
        public PrintLog Log { get; private set; }

        /// <summary>
        /// Renders the definition for the injections and prints the pages; when the print settings ask for an
        /// electronic report, the pages are frozen into a new one instead (returned, to be placed below the
        /// sequence), else null is returned.
        /// </summary>
        public IElectronicReport Print(IReportDefinition definition, BatchReportInjectionCollection injections, string channel, IPrintSettings printSettings,
            BatchMode mode, object owner, EngineOptions options)
        {
            // The pages are always rendered first; the print settings only decide where they go.
            ReportDocument document = BatchRenderer.Render(definition, injections, channel, m_SheetsToReport, Log, m_Progress);
            if (printSettings.CreateElectronicReport)
            {
                return NewElectronicReport(document);
            }
            // Printer failures are logged, not thrown.
            Print(document, printSettings.ReadPrinterSettings(), Log);
            return null;
        }

        /// <summary>
        /// Renders the definition for the injections of the sequence and freezes the pages into a new electronic
        /// report (returned, to be placed below the sequence).
        /// </summary>
        public object CreateElectronicReport(IReportDefinition definition, BatchReportInjectionCollection injections, string channel,
            ISequence sequence, IPrintSettings printSettings, BatchMode mode)
        {
            ReportDocument document = BatchRenderer.Render(definition, injections, channel, m_SheetsToReport, Log, m_Progress);
            return NewElectronicReport(document);
        }

        private IElectronicReport NewElectronicReport(ReportDocument document)
        {
            // The name is built from the local time to the second. The stored pages are keyed by
            // the report's Id, not by this name.
            string name = "Report " + DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss", CultureInfo.InvariantCulture);
            var report = new ElectronicReport(name);
            ElectronicReportDefinition.Utilities.Store(report, document);
            Log.Add(LogItemType.Info, "Electronic report '" + name + "' created.");
            return report;
        }

        public void Print(IElectronicReportDefinition definition, PrinterSettings printerSettings)
        {
            // The frozen pages are printed as they are, with no rendering.
            Print(definition.Document, printerSettings, Log);
        }

        internal static void Print(ReportDocument document, PrinterSettings printerSettings, ReportLog.ReportLog log)
        {
            // IsValid is false for a printer the system does not know; nothing is printed then.
            if (printerSettings == null || !printerSettings.IsValid)
            {
                log.Add(LogItemType.Error, "The printer '" + (printerSettings == null ? string.Empty : printerSettings.PrinterName) + "' is not available.");
                return;
            }
            // The page index is shared with the handler. Each PrintPage call takes the next page,
            // so every document page becomes one printed page, in order.
            int page = 0;
            using (var printDocument = new PrintDocument { PrinterSettings = printerSettings })
            using (var font = new Font(FontFamily.GenericMonospace, 9))
            {
                printDocument.PrintPage += (sender, e) =>
                {
                    // The handler runs only inside Print(), which is called only when at least one
                    // page exists, so the index stays within Pages.
                    ReportDocument.Page current = document.Pages[page++];
                    float y = e.MarginBounds.Top;
                    // The lines are the title, the header, the rows with two spaces between cells,
                    // and the footer; a null title, header or footer prints as an empty line.
                    // Lines below the margin are not carried onto another page.
                    foreach (string line in new[] { current.Title, current.Header }.Concat(current.Rows.Select(row => string.Join("  ", row))).Concat(new[] { current.Footer }))
                    {
                        e.Graphics.DrawString(line ?? string.Empty, font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.GetHeight(e.Graphics);
                    }
                    // With three pages, the third call leaves page at 3 and stops the job.
                    e.HasMorePages = page < document.Pages.Count;
                };
                // With no pages, Print() is not called, yet the log below still reports 0 pages
                // sent.
                if (document.Pages.Count > 0)
                {
                    printDocument.Print();
                }
            }
            log.Add(LogItemType.Info, document.Pages.Count + " page(s) sent to '" + printerSettings.PrinterName + "'.");
        }
    }

    /// <summary>
    /// Exports a rendered report to the files its export settings name: text, an XML spreadsheet and PDF. The
    /// other formats (GAML, AnDI, raw, archive, ADF, external program) need their converters, which this
    /// installation lacks: they are logged as errors.
    /// </summary>
    public sealed partial class BatchExportEngine
    {
        /// <summary>
        /// Maps each format name to its sheet selector; the private Export looks up the same
        /// strings, so every format it is given must be a key here.
        /// </summary>
        private readonly Dictionary<string, Func<IInjection, IEnumerable<string>>> m_SheetsToReport;
        private readonly WindowsProgressDialog m_Progress;

        /// <summary>
        /// An engine that shows its progress in <paramref name="progress"/>.
        /// </summary>
        public BatchExportEngine(WindowsProgressDialog progress)
            : this(pdfSheetsToReportDelegate: null)
        {
            // Chaining gives every format a null selector, so every sheet is reported.
            m_Progress = progress;
        }

        public BatchExportEngine(Func<IInjection, IEnumerable<string>> pdfSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> xlsSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> textSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> gamlSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> andiSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> rawSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> cmbxSheetsToReportDelegate = null,
            Func<IInjection, IEnumerable<string>> adfSheetsToReportDelegate = null)
        {
            m_SheetsToReport = new Dictionary<string, Func<IInjection, IEnumerable<string>>>
            {
                { "PDF", pdfSheetsToReportDelegate }, { "Excel", xlsSheetsToReportDelegate }, { "Text", textSheetsToReportDelegate },
                { "GAML", gamlSheetsToReportDelegate }, { "AnDI", andiSheetsToReportDelegate }, { "Raw", rawSheetsToReportDelegate },
                { "Archive", cmbxSheetsToReportDelegate }, { "ADF", adfSheetsToReportDelegate },
            };
            Log = new ExportLog();
        }

        public ExportLog Log { get; private set; }

        public void Export(IReportDefinition definition, BatchReportInjectionCollection injections, string channel, IExportSettings settings,
            BatchMode mode, object owner)
        {
            // Each enabled format renders the batch again with its own selector. Three enabled
            // formats mean three renders and three progress runs, and every page title is rebuilt
            // each time.
            Export(definition, injections, channel, settings.ExportResultsToText, "Text", settings.TextResultParameters, settings,
                document => Encoding.UTF8.GetBytes(document.ToText()));
            Export(definition, injections, channel, settings.ExportResultsToExcel, "Excel", settings.ExcelResultParameters, settings,
                document => Encoding.UTF8.GetBytes(document.ToSpreadsheetXml()));
            Export(definition, injections, channel, settings.ExportResultsToPDF, "PDF", settings.PDFResultParameters, settings, document => document.ToPdf());
            Unavailable(settings.ExportRawDataToText, "raw data text");
            Unavailable(settings.ExportResultsToGAML, "GAML");
            Unavailable(settings.ExportResultsToAnDI, "AnDI");
            Unavailable(settings.ExportDataToRaw, "raw format");
            Unavailable(settings.ExportResultsToCmbx, "archive");
            Unavailable(settings.ExportResultsToADF, "ADF");
            Unavailable(settings.CallExternalProgram, "external program");
        }

        /// <summary>
        /// Writes the electronic report's pages as a PDF file.
        /// </summary>
        public void Export(IElectronicReportDefinition definition, string fileName)
        {
            // No rendering and no selector: the frozen pages are written as they are. File errors
            // are not caught here, unlike in the batch export.
            File.WriteAllBytes(fileName, definition.Document.ToPdf());
            Log.Add(LogItemType.Info, "Exported to '" + fileName + "'.");
        }

        private void Export(IReportDefinition definition, BatchReportInjectionCollection injections, string channel, bool enabled, string format,
            ExportFileParameters parameters, IExportSettings settings, Func<ReportDocument, byte[]> write)
        {
            if (!enabled)
            {
                return;
            }
            // The formula text is used directly as the file name.
            string fileName = parameters.FileNameFormula;
            if (string.IsNullOrEmpty(fileName))
            {
                Log.Add(LogItemType.Error, "No file name for the " + format + " export.");
                return;
            }
            // A relative name is combined with Location when one is set, so 'r.pdf' becomes
            // Path.Combine(Location, "r.pdf"). A rooted name ignores Location.
            if (!Path.IsPathRooted(fileName) && !string.IsNullOrEmpty(settings.Location))
            {
                fileName = Path.Combine(settings.Location, fileName);
            }
            try
            {
                // The dictionary indexer throws for a format that is not a key; Text, Excel and
                // PDF all are.
                ReportDocument document = BatchRenderer.Render(definition, injections, channel, m_SheetsToReport[format], Log, m_Progress);
                // WriteAllBytes creates or overwrites the file. A missing directory raises
                // DirectoryNotFoundException, which is an IOException and is therefore logged
                // below.
                File.WriteAllBytes(fileName, write(document));
                Log.Add(LogItemType.Info, format + " export written to '" + fileName + "'.");
            }
            catch (IOException e)
            {
                Log.Add(LogItemType.Error, format + " export to '" + fileName + "' failed: " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                // Denied access is logged like an I/O error. Other exceptions, including rendering
                // ones not turned into error values, reach the caller.
                Log.Add(LogItemType.Error, format + " export to '" + fileName + "' failed: " + e.Message);
            }
        }

        private void Unavailable(bool enabled, string format)
        {
            if (enabled)
            {
                Log.Add(LogItemType.Error, "The " + format + " export is not available in this installation.");
            }
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.ElectronicReportDefinition
{
    /// <summary>
    /// An electronic report opened for printing and export: its frozen pages.
    /// </summary>
    public interface IElectronicReportDefinition
    {
        ReportDocument Document { get; }
    }

    public static class Utilities
    {
        /// <summary>
        /// Frozen pages by report Id, held in memory for the process; storing again under the same
        /// Id replaces them.
        /// </summary>
        private static readonly Dictionary<Guid, ReportDocument> s_Documents = new Dictionary<Guid, ReportDocument>();

        private sealed class Definition : IElectronicReportDefinition
        {
            public ReportDocument Document { get; set; }
        }

        /// <summary>
        /// The pages frozen in <paramref name="report"/> (none when it holds none).
        /// </summary>
        public static IElectronicReportDefinition CreateElectronicReportDefinition(IElectronicReport report)
        {
            ReportDocument document;
            // A null report, or one with no stored pages, gives an empty document: printing it
            // sends no pages, and its PDF has one page without text.
            return new Definition { Document = report != null && s_Documents.TryGetValue(report.Id, out document) ? document : new ReportDocument() };
        }

        internal static void Store(IDataItem report, ReportDocument document)
        {
            // The document is kept by reference, so later changes to its pages show through every
            // definition made from it.
            s_Documents[report.Id] = document;
        }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports
{
    /// <summary>
    /// How a text report is laid out.
    /// </summary>
    public class TextReportSettings
    {
        /// <summary>
        /// The number of spaces before each value and line; 0 writes them flush left.
        /// </summary>
        public int IndentOffset { get; set; }
        public bool Localize { get; set; }
        /// <summary>
        /// Null means ': '.
        /// </summary>
        public string NameValueSeparator { get; set; }
        public string SectionPrefix { get; set; }
        public string SectionSuffix { get; set; }
    }
}

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.TextReports.InstrumentMethod
{
    [Flags]
    public enum InstrumentMethodReportComponents
    {
        /// <summary>
        /// Bit flags combined with |; GetSections tests each one with &amp;.
        /// </summary>
        Devices = 1,
        Properties = 2,
        Program = 4,
        ProgramCommands = 8,
    }

    /// <summary>
    /// What an instrument method's text report holds and how its script part is laid out.
    /// </summary>
    public class InstrumentMethodTextReportSettings
    {
        public InstrumentMethodReportComponents Components { get; set; }
        /// <summary>
        /// Null means ';'.
        /// </summary>
        public string ScriptCommentPrefix { get; set; }
        public int TimeColumnWidth { get; set; }
    }
}

namespace Mivotor.Torrerix.VisualComponents.Procedures
{
    public enum CreationLogLevel
    {
        Info,
        Warning,
        Error,
    }
}
