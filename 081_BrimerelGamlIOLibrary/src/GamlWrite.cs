using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Brimerel.GamlIO.Library.Model;
// ReSharper disable UnusedMember.Local

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Implements the methods to write a binary GAML byte stream.
    /// </summary>
    public static class GamlWrite
    {
        // Xml file write settings
        private static readonly XmlWriterSettings WriterSettings = new XmlWriterSettings();
        /// <summary>
        /// Holds the temporary output path between the write and CleanUp; shared by every call
        /// because the class is static.
        /// </summary>
        private static string _tmpFileOut = string.Empty;

        /// <summary>
        /// One writer shared by all the Write* helpers; each helper checks it for null before use.
        /// Because this and the flags are static, concurrent saves would interfere with each other.
        /// </summary>
        private static XmlWriter _xmlWriter;
        /// <summary>
        /// Set on every Save call and read by WriteData; when false, no values element is written
        /// for any axis or base curve.
        /// </summary>
        private static bool _withValues = true;
        /// <summary>
        /// Set on every Save call and read by WriteParameters; when false, every parameter list at
        /// every level is skipped.
        /// </summary>
        private static bool _withParameters = true;
        private static readonly Dbg Dbg = new Dbg();

        /// <summary>
        /// Saves the GAML object to a file.
        /// The file path is assumed to exist.
        /// </summary>
        /// <param name="gaml">The GAML object to save.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="withValues">If false, data value data points are absent.</param>
        /// <param name="withParameters">if false, parameters are absent.</param>
        /// <returns></returns>
        public static bool Save(Gaml gaml, string filePath, bool withValues, bool withParameters)
        {
            // Only the path that writes the file returns true; every invalid input throws instead
            // of returning false.
            var result = false;
            if (gaml != null && !string.IsNullOrWhiteSpace(filePath))
            {
                // Settings are reapplied on each call, so any change made to the shared
                // WriterSettings object does not carry over.
                InitSettings();
                _withValues = withValues;
                _withParameters = withParameters;
                SaveGamlObjectToFile(gaml, filePath);
                result = true;
            }
            else
            {
                // A whitespace-only path reaches this branch but passes both checks below, so Save
                // returns false without throwing.
                if (gaml == null)
                {
                    throw new ArgumentException("Save: Gaml pointer is null.");
                }

                // A null or empty path throws ArgumentException instead of ArgumentNullException,
                // even though the path is what is null.
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new ArgumentException("Save: Output file path is null or empty.");
                }
            }
            return result;
        }

        /// <summary>
        /// Save the GAML object to a memory Stream object.
        /// </summary> 
        /// <param name="gaml">The GAML object to save.</param>
        /// <param name="withValues">If false, data value data points are absent.</param>
        /// <param name="withParameters">if false, parameters are absent.</param>
        /// <returns></returns> 
        public static Stream Save(Gaml gaml, bool withValues, bool withParameters)
        {
            if (gaml != null)
            {
                // Removes any earlier temporary file before a new temporary path replaces the
                // stored one.
                CleanUp();
                InitSettings();
                // GetTempFileName already returns a full path and creates an empty file there, so
                // Combine returns that path unchanged.
                _tmpFileOut = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());
                _withValues = withValues;
                _withParameters = withParameters;
                SaveGamlObjectToFile(gaml, _tmpFileOut);
                if (File.Exists(_tmpFileOut))
                {
                    // FileShare.Delete lets the CleanUp call below delete the file while this
                    // stream still has it open; its contents stay readable through the stream.
                    Stream outStr = new FileStream(_tmpFileOut, FileMode.Open, FileAccess.Read, FileShare.Delete);
                    // The stream stays valid after this call; the caller owns it and must dispose
                    // it.
                    CleanUp();
                    return outStr;
                }
            }
            else
            {
                throw new ArgumentException("Save: Gaml pointer is null.");
            }
            // Reached only when the temporary file no longer exists after the write.
            return null;
        }

        private static void CleanUp()
        {
            // Delete failures are swallowed, so a file locked elsewhere is simply left behind.
            if (File.Exists(_tmpFileOut))
            {
                try
                {
                    File.Delete(_tmpFileOut);
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Initializes settings for the Xml Write operation.
        /// </summary> 
        private static void InitSettings()
        {
            WriterSettings.CheckCharacters = true;
            // CloseOutput makes closing the XmlWriter also close the StreamWriter created in
            // SaveGamlObjectToFile; that is the only place it gets closed.
            WriterSettings.CloseOutput = true;
            WriterSettings.ConformanceLevel = ConformanceLevel.Document;
            WriterSettings.Encoding = Encoding.UTF8;
            WriterSettings.Indent = true;
            WriterSettings.OmitXmlDeclaration = false;
        }

        /// <summary>
        /// Saves the GAML object to the file.
        /// </summary> 
        /// <param name="gaml">The GAML object to save.</param>
        /// <param name="filePath">The file path.</param>
        private static void SaveGamlObjectToFile(Gaml gaml, string filePath)
        {
            Dbg.Trace("[SaveGamlObjectToFile] Start");
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                // A bare file name has no directory part, so the file is written to the current
                // directory.
                var filePath1 = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrWhiteSpace(filePath1) &&
                    !Directory.Exists(filePath1))
                {
                    Directory.CreateDirectory(filePath1);
                }
                if (File.Exists(filePath))
                {
                    // The StreamWriter below already overwrites the file; this delete also removes
                    // a read-only file, which would otherwise make the open fail.
                    File.Delete(filePath);
                }
                if (string.IsNullOrWhiteSpace(gaml.Name))
                {
                    // This changes the caller's Gaml object: an unnamed Gaml takes the file name
                    // without its extension.
                    gaml.Name = (Path.GetFileNameWithoutExtension(filePath));
                }
                // This StreamWriter uses UTF-8 and is closed only through the XmlWriter, because
                // CloseOutput is set in InitSettings.
                var sw = new StreamWriter(filePath, false);
                // The integrity update after this call needs the file to be complete and closed,
                // which DoSaveGamlObject ensures by closing the writer.
                DoSaveGamlObject(gaml, sw);
                // Update the integrity value
                Utils.UpdateIntegrityValue(filePath);
            }
            Dbg.Trace("[SaveGamlObjectToFile] Finish");
        }

        /// <summary>
        /// Saves the GAML object.
        /// </summary> 
        /// <param name="gaml">The GAML object to save.</param>
        /// <param name="sw">The StreamWriter object.</param>
        /// <exception cref="System.Exception"></exception>
        private static void DoSaveGamlObject(Gaml gaml, StreamWriter sw)
        {
            if (sw == null)
            {
                throw new Exception("DoSaveGamlObject: Null StreamWriter object.");
            }
            // Closes a writer that an earlier save left open, for example after an exception
            // partway through.
            if (_xmlWriter != null)
            {
                _xmlWriter.Close();
                _xmlWriter = null;
            }
            // The StreamWriter already fixes the encoding here, so the Encoding setting does not
            // control what is written.
            _xmlWriter = XmlWriter.Create(sw, WriterSettings);
            _xmlWriter.WriteStartDocument();
            _xmlWriter.WriteStartElement("GAML");
            _xmlWriter.WriteAttributeString("version", gaml.Version);
            _xmlWriter.WriteAttributeString("name", gaml.Name);

            // The integrity placeholder is written first, before any content, so the later hash
            // update finds a value of fixed length.
            WriteIntegrity();
            // Library-generated component parameters always come before user parameters;
            // WriteParameters drops user parameters with the same names so there are no
            // duplicates.
            WriteGamlioParams();
            WriteParameters(gaml.Parameters);
            WriteExperiments(gaml.Experiments);

            _xmlWriter.WriteEndElement();
            _xmlWriter.Flush();
            _xmlWriter.Close();
        }

        /// <summary>
        /// Method to write the GAMLIO additional parameters.
        /// </summary>
        /// <exception cref="System.ArgumentException">WriteGAMLIOParams: XmlWriter object is null.</exception>
        private static void WriteGamlioParams()
        {
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteGAMLIOParams: XmlWriter object is null.");
            }
            _xmlWriter.WriteStartElement("parameter");
            _xmlWriter.WriteAttributeString("name", "component_name");
            _xmlWriter.WriteAttributeString("label", "Component name");
            _xmlWriter.WriteAttributeString("group", "GAML Generation");
            _xmlWriter.WriteString("GamlIOLibrary");
            _xmlWriter.WriteEndElement();
            _xmlWriter.WriteStartElement("parameter");
            _xmlWriter.WriteAttributeString("name", "component_version");
            _xmlWriter.WriteAttributeString("label", "Component version");
            _xmlWriter.WriteAttributeString("group", "GAML Generation");
            // Reports the version of this library's assembly, not of the calling application.
            _xmlWriter.WriteString(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            _xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to write the integrity rule element - length equal to the Utils.IntegrityValueSha1Size.
        /// The <see cref="Utils.UpdateIntegrityValue"> method will generate a new hash value just prior to closing the file.
        /// </see> 
        /// </summary>
        /// <exception cref="System.ArgumentException">WriteIntegrity: XmlWriter object is null.</exception>
        private static void WriteIntegrity()
        {
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteIntegrity: XmlWriter object is null.");
            }
            _xmlWriter.WriteStartElement("integrity");
            _xmlWriter.WriteAttributeString("algorithm", "SHA1");
            string value = string.Empty;
            // Pads with zeros to exactly IntegrityValueSha1Size characters, so the hash written
            // later can replace the placeholder in place at the same length.
            value = value.PadLeft((int)Utils.IntegrityValueSha1Size, '0');
            _xmlWriter.WriteString(value);
            _xmlWriter.WriteEndElement();
        }

        #region Parameters    

        /// <summary>
        /// Method to write the parameters.
        /// </summary> 
        /// <param name="parameters">The Parameters object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteParameters: XmlWriter object is null.</exception> 
        private static void WriteParameters(Parameters parameters)
        {
            // The component_name and component_version parameters are always written, even when
            // parameters are turned off.
            if (!_withParameters)
            {
                return;
            }
            if (parameters == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteParameters: XmlWriter object is null.");
            }
            foreach (var parameter in parameters)
            {
                if (parameter != null)
                {
                    // The match ignores case, so a user parameter named "Component_Name" is also
                    // dropped.
                    if (string.Compare(parameter.Name, "component_name", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(parameter.Name, "component_version", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        continue;
                    }
                    _xmlWriter.WriteStartElement("parameter");
                    _xmlWriter.WriteAttributeString("name", parameter.Name);
                    if (!string.IsNullOrWhiteSpace(parameter.Alias))
                        _xmlWriter.WriteAttributeString("alias", parameter.Alias);
                    _xmlWriter.WriteAttributeString("label", parameter.Label);
                    if (!string.IsNullOrWhiteSpace(parameter.Group))
                        _xmlWriter.WriteAttributeString("group", parameter.Group);
                    // Elements that have no children keep an empty string here instead of null,
                    // because the Parameter setters never store null.
                    _xmlWriter.WriteString(parameter.Value);
                    _xmlWriter.WriteEndElement();
                }
            }
        }

        #endregion

        #region Experiments

        /// <summary>
        /// Method to write the experiments object.
        /// </summary> 
        /// <param name="experiments">The Experiments object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteExperiments: XmlWriter object is null.</exception> 
        private static void WriteExperiments(Experiments experiments)
        {
            if (experiments == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteExperiments: XmlWriter object is null.");
            }
            var sb = new StringBuilder();
            foreach (var experiment in experiments)
            {
                if (experiment != null)
                {
                    _xmlWriter.WriteStartElement("experiment");
                    _xmlWriter.WriteAttributeString("name", experiment.Name);
                    if (experiment.CollectDateSet)
                    {
                        // Reuses one builder for every experiment, so it is cleared before each
                        // date is built.
                        sb.Remove(0, sb.Length);
                        _xmlWriter.WriteStartElement("collectdate");
                        // The date fields are written as given and marked Z whatever the
                        // DateTime's Kind; fractional seconds are dropped. Example:
                        // 2021-03-04T05:06:07Z.
                        sb.Append($"{experiment.CollectDate.Year:d4}-{experiment.CollectDate.Month:d02}-");
                        sb.Append($"{experiment.CollectDate.Day:d02}T{experiment.CollectDate.Hour:d02}:");
                        sb.Append($"{experiment.CollectDate.Minute:d02}:{experiment.CollectDate.Second:d02}Z");
                        _xmlWriter.WriteString(sb.ToString());
                        _xmlWriter.WriteEndElement();
                    }
                    WriteParameters(experiment.Parameters);
                    WriteTraces(experiment.Traces);
                    _xmlWriter.WriteEndElement();
                }
            }
        }

        #endregion

        #region Traces

        /// <summary>
        /// Method to write the trace object.
        /// </summary> 
        /// <param name="traces">The Traces object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteTraces: XmlWriter object is null.</exception> 
        private static void WriteTraces(Traces traces)
        {
            if (traces == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteTraces: XmlWriter object is null.");
            }
            foreach (var trace in traces)
            {
                if (trace != null)
                {
                    _xmlWriter.WriteStartElement("trace");
                    _xmlWriter.WriteAttributeString("name", trace.Name);
                    _xmlWriter.WriteAttributeString("technique", Utils.GetTechniqueAsStr(trace.Technique));

                    WriteParameters(trace.Parameters);
                    WriteTrace(trace);
                    _xmlWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Method to write the trace data.
        /// </summary> 
        /// <param name="trace">The Trace object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteTraceData: XmlWriter object is null.</exception>
        private static void WriteTrace(Trace trace)
        {
            if (trace == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteTraceData: XmlWriter object is null.");
            }
            WriteCoordinates(trace);

            // Every trace type except TraceXyxy shares one x axis element. It is opened by the
            // first trace array, when that array has x data, and closed by the WriteEndElement
            // below, after all y data, so the y data nests inside it.
            if (trace.TraceArrays != null && (trace.TraceArrays.Count > 0))
            {
                var firstTraceArray = true;
                foreach (var traceArray in trace.TraceArrays)
                {
                    // Any null entries still clear firstTraceArray, so when the first entry is
                    // null, no array writes the shared x axis for non-XYXY traces.
                    WriteTraceArray(firstTraceArray, trace.Type, traceArray);
                    firstTraceArray = false;
                }
                // For TraceXyxy, WriteTraceArray closes its own x element after each array.
                if (trace.Type != GamlTraceType.TraceXyxy && trace.TraceArrays[0].XData?.Count > 0)
                {
                    _xmlWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Method to write the trace coordinates data.
        /// </summary> 
        /// <param name="trace">The Trace object for which to write the coordinates.</param>
        /// <exception cref="System.ArgumentException">WriteCoordinates: XmlWriter object is null.</exception>
        private static void WriteCoordinates(Trace trace)
        {
            if (trace == null || trace.Coordinates == null || trace.Coordinates.Count == 0)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteCoordinates: XmlWriter object is null.");
            }
            foreach (var coord in trace.Coordinates)
            {
                if (coord != null)
                {
                    if (coord.Data != null)
                    {
                        // WriteNewAxisStart returns without opening an element when Data is null;
                        // the null check above keeps the end element below matched to it.
                        WriteNewAxisStart(coord.Data, GamlDataObjType.Coordinate);
                        WriteData(coord.Data);
                        _xmlWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Method to write the trace array data.
        /// </summary> 
        /// <param name="isFirstTraceArray">True to indicate that this is the first trace array.</param>
        /// <param name="traceType">The trace type.</param>
        /// <param name="traceArray">The TraceArray object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteTraceArray: XmlWriter object is null.</exception>
        private static void WriteTraceArray(bool isFirstTraceArray, GamlTraceType traceType, TraceArray traceArray)
        {
            if (traceArray == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteTraceArray: XmlWriter object is null.");
            }
            // Only the first array of a non-XYXY trace, or every array of an XYXY trace, writes x
            // data. Later non-XYXY arrays reuse the open x element.
            if (isFirstTraceArray || traceType == GamlTraceType.TraceXyxy)
            {
                if (traceArray.XData != null && (traceArray.XData.Count > 0))
                {
                    var isFirstXData = true;
                    foreach (var xdata in traceArray.XData)
                    {
                        if (isFirstXData)
                        {
                            // Only the first x dataset is written as XData, left open for the y
                            // data; any further ones become AltXData children of it, each closed
                            // after its own values.
                            WriteNewAxisStart(xdata.Data, GamlDataObjType.XData);
                            WriteData(xdata.Data);
                        }
                        else
                        {
                            WriteNewAxisStart(xdata.Data, GamlDataObjType.AltXData);
                            WriteData(xdata.Data);
                            _xmlWriter.WriteEndElement();
                        }
                        isFirstXData = false;
                    }
                }
            }
            // The y element stays open while its peak tables are written, so the peak tables nest
            // under it.
            if (traceArray.YData != null)
            {
                WriteNewAxisStart(traceArray.YData.Data, GamlDataObjType.YData);
                WriteData(traceArray.YData.Data);
                if (traceArray.PeakTables != null && (traceArray.PeakTables.Count > 0))
                {
                    foreach (var pktable in traceArray.PeakTables)
                    {
                        WritePeakTable(pktable);
                    }
                }
                _xmlWriter.WriteEndElement();
            }

            // Closes the per-array x element opened above, when the array had x data.
            if (traceType == GamlTraceType.TraceXyxy && traceArray.XData?.Count > 0)
            {
                _xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Method to write the new axis start element and attributes.
        /// </summary> 
        /// <param name="data">The Data object to be written.</param>
        /// <param name="gamlDataObjType">The Data object type.</param>
        /// <exception cref="System.ArgumentException">WriteNewAxisStart: XmlWriter object is null.</exception>
        private static void WriteNewAxisStart(Data data, GamlDataObjType gamlDataObjType)
        {
            if (data == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteNewAxisStart: XmlWriter object is null.");
            }
            // If data is null, nothing is opened, but callers still call WriteEndElement, which
            // unbalances the tree.
            _xmlWriter.WriteStartElement(Utils.GetTraceDataObjTypeAsStr(gamlDataObjType));
            _xmlWriter.WriteAttributeString("label", data.Label);
            _xmlWriter.WriteAttributeString("units", Utils.GetUnitAsStr(data.Units));
            if (data.ValueOrder != GamlValueOrder.ValueUnspecified)
                _xmlWriter.WriteAttributeString("valueorder", Utils.GetValueOrderAsStr(data.ValueOrder));
            if (!string.IsNullOrWhiteSpace(data.LinkID))
                _xmlWriter.WriteAttributeString("linkid", data.LinkID);
            WriteParameters(data.Parameters);
            // Link child elements are written only for coordinates and x axes; links on y data are
            // not written.
            if (gamlDataObjType != GamlDataObjType.YData)
            {
                foreach (var link in data.Links)
                {
                    if (link != null)
                    {
                        _xmlWriter.WriteStartElement("link");
                        _xmlWriter.WriteAttributeString("linkref", link.Name);
                        _xmlWriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Method to write the data element, which includes the xml base 64 encoded binary data.
        /// </summary> 
        /// <param name="data">The Data object to be written.</param>
        /// <exception cref="System.ArgumentException">WriteData: XmlWriter object is null.</exception> 
        private static void WriteData(Data data)
        {
            if (data == null || !_withValues)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WriteData: XmlWriter object is null.");
            }
            _xmlWriter.WriteStartElement("values");
            _xmlWriter.WriteAttributeString("byteorder", Utils.GetByteOrderAsStr(data.ByteOrder));
            _xmlWriter.WriteAttributeString("format", Utils.GetPrecisionAsStr(data.Precision));
            // The count is the number of doubles, not the number of encoded bytes. A null Values
            // array throws here.
            _xmlWriter.WriteAttributeString("numvalues", data.Values.Length.ToString());

            Utils.WriteDoubleArrayToXmlBase64(_xmlWriter, data);
            _xmlWriter.WriteEndElement();
        }

        #endregion

        #region PeakTable

        /// <summary>
        /// Method to write the PeakTable element and attributes.
        /// </summary> 
        /// <param name="peakTable">The PeakTable object to be written.</param>
        /// <exception cref="System.ArgumentException">WritePeakTable: XmlWriter object is null.</exception> 
        private static void WritePeakTable(PeakTable peakTable)
        {
            if (peakTable == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WritePeakTable: XmlWriter object is null.");
            }
            _xmlWriter.WriteStartElement("peaktable");
            if (!string.IsNullOrWhiteSpace(peakTable.Name))
            {
                _xmlWriter.WriteAttributeString("name", peakTable.Name);
            }
            WriteParameters(peakTable.Parameters);
            foreach (var peak in peakTable.Peaks)
            {
                WritePeak(peak);
            }
            _xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to write the Peak element and attributes.
        /// </summary> 
        /// <param name="peak">The Peak object to be written.</param>
        /// <exception cref="System.ArgumentException">WritePeak: XmlWriter object is null.</exception> 
        private static void WritePeak(Peak peak)
        {
            if (peak == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WritePeak: XmlWriter object is null.");
            }
            _xmlWriter.WriteStartElement("peak");
            if (!string.IsNullOrWhiteSpace(peak.Name))
                _xmlWriter.WriteAttributeString("name", peak.Name);
            if (!string.IsNullOrWhiteSpace(peak.Group))
                _xmlWriter.WriteAttributeString("group", peak.Group);
            // A long always formats to at least one character, so the number attribute is always
            // written, including 0.
            if (peak.Number.ToString().Length > 0)
                _xmlWriter.WriteAttributeString("number", peak.Number.ToString());
            WriteParameters(peak.Parameters);
            _xmlWriter.WriteStartElement("peakXvalue");
            // Invariant culture keeps a '.' decimal separator whatever the machine's locale.
            _xmlWriter.WriteString(peak.XValue.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            _xmlWriter.WriteStartElement("peakYvalue");
            _xmlWriter.WriteString(peak.YValue.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            WritePeakBaseline(peak);
            _xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to write the peak baseline element and attributes.
        /// </summary> 
        /// <param name="peak">The Peak object to be written.</param>
        /// <exception cref="System.ArgumentException">WritePeakBaseline: XmlWriter object is null.</exception> 
        private static void WritePeakBaseline(Peak peak)
        {
            if (peak == null)
            {
                return;
            }
            if (_xmlWriter == null)
            {
                throw new ArgumentException("WritePeakBaseline: XmlWriter object is null.");
            }
            if (peak.Baseline == null)
            {
                return;
            }
            _xmlWriter.WriteStartElement("baseline");
            _xmlWriter.WriteStartElement("startXvalue");
            _xmlWriter.WriteString(peak.Baseline.StartX.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            _xmlWriter.WriteStartElement("startYvalue");
            _xmlWriter.WriteString(peak.Baseline.StartY.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            _xmlWriter.WriteStartElement("endXvalue");
            _xmlWriter.WriteString(peak.Baseline.EndX.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            _xmlWriter.WriteStartElement("endYvalue");
            _xmlWriter.WriteString(peak.Baseline.EndY.ToString(CultureInfo.InvariantCulture));
            _xmlWriter.WriteEndElement();
            // A base curve is written only when both curves exist, are not empty and have equal
            // lengths; otherwise only the four endpoint values are written.
            if (peak.Baseline.CurveX != null && peak.Baseline.CurveY != null)
            {
                if (peak.Baseline.CurveX.Values != null && peak.Baseline.CurveY.Values != null)
                {
                    if (peak.Baseline.CurveX.Values.Length > 0 && peak.Baseline.CurveY.Values.Length > 0)
                    {
                        if (peak.Baseline.CurveX.Values.Length == peak.Baseline.CurveY.Values.Length)
                        {
                            _xmlWriter.WriteStartElement("basecurve");
                            _xmlWriter.WriteStartElement("baseXdata");
                            // With _withValues false, the baseXdata and baseYdata elements are
                            // still written, but empty.
                            WriteData(peak.Baseline.CurveX);
                            _xmlWriter.WriteEndElement();
                            _xmlWriter.WriteStartElement("baseYdata");
                            WriteData(peak.Baseline.CurveY);
                            _xmlWriter.WriteEndElement();
                            _xmlWriter.WriteEndElement();
                        }
                    }
                }
            }
            _xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
