#region

using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Brimerel.GamlIO.Library.Model;

#endregion

namespace Brimerel.GamlIO.Library
{
    public static class GamlRead
    {
        #region Private Variables

        /// <summary>
        /// Shared by every thread, unlike the fields below. InitSettings writes the same values
        /// into it on each public call, before any reader is created from it.
        /// </summary>
        private static readonly XmlReaderSettings ReaderSettings = new XmlReaderSettings();
        /// <summary>
        /// The one reader that every Parse method advances. Most of them expect it on the start tag
        /// of their element and return with it on that element's end tag, so the caller's loop goes
        /// on from there.
        /// </summary>
        [ThreadStatic]
        private static XmlReader _xmlReader;

        //Define reading parameters
        [ThreadStatic]
        private static bool _readValues = true;
        /// <summary>
        /// When false, every parameter element anywhere in the document is passed over with
        /// XmlReader.Skip instead of being built into a Parameters collection.
        /// </summary>
        [ThreadStatic]
        private static bool _readParameters = true;
        /// <summary>
        /// Zero-based position, counted among experiment elements in document order, of the single
        /// experiment kept in ReadSpecificExperiment mode. It is read only in that mode, and every
        /// entry point that selects that mode assigns it first.
        /// </summary>
        [ThreadStatic]
        private static int _experimentIndex = 0;
        /// <summary>
        /// Zero-based position of the trace kept within the chosen experiment in ReadSpecificTrace
        /// mode; for example, 1 keeps the second trace element. Like the experiment index, every
        /// entry point that selects this mode assigns it first.
        /// </summary>
        [ThreadStatic]
        private static int _traceIndex = 0;

        //Define reading option
        [ThreadStatic]
        private static ExperimentReadMode _experimentsReadMode = ExperimentReadMode.ReadAllExperiments;
        /// <summary>
        /// Every public entry point assigns both mode fields before parsing, so a parse never
        /// depends on these initial values.
        /// </summary>
        [ThreadStatic]
        private static TracesReadMode _tracesReadMode = TracesReadMode.ReadAllTraces;

        /// <summary>
        /// Selects whether ParseGaml parses every experiment element or stops after the one at
        /// _experimentIndex. In the second case the result holds at most one experiment.
        /// </summary>
        private enum ExperimentReadMode
        {
            ReadAllExperiments,
            ReadSpecificExperiment
        }

        /// <summary>
        /// Controls how ParseExperiment treats trace elements: parse all of them, keep only the one
        /// at _traceIndex and stop, or stop reading the experiment at its first trace.
        /// </summary>
        private enum TracesReadMode
        {
            ReadAllTraces,
            ReadSpecificTrace,
            /// <summary>
            /// The experiment is stored as soon as its first trace is reached, so neither its
            /// traces nor anything after them is read.
            /// </summary>
            ReadNoTraces
        }

        /// <summary>
        /// Path of the temporary copy written by FixFileHeader or FixStreamHeader. CleanUp deletes
        /// the file it names, if that file exists.
        /// </summary>
        [ThreadStatic]
        private static string _tmpFileOut = string.Empty;
        private readonly static StreamReader TmpFileOutStreamReader = null;
        /// <summary>
        /// Receives the message logged when a header is rewritten and the messages logged for
        /// missing linear baseline values.
        /// </summary>
        private static readonly Dbg Dbg = new Dbg();

        #endregion

        #region Interface Methods

        /// <summary>
        ///     Loads a complete GAML into a Gaml object.
        ///     This includes all traces and parameters in all experiments.
        /// </summary>
        /// <param name="filePath">Complete path to GAML file</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in the Gaml object</param>
        /// <returns>Returns a Gaml object</returns>
        public static Gaml ReadCompleteGaml(string filePath, bool readValues, bool readParameters)
        {
            // IsValidFilePath throws instead of returning false, so this method either returns a
            // non-null Gaml or throws.
            Gaml gaml = null;

            try
            {
                if (IsValidFilePath(filePath))
                {
                    // The settings must be in place before InitParserFromFile, which creates the
                    // reader from them.
                    InitSettings();
                    gaml = new Gaml { FilePath = filePath };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadAllExperiments;
                    _tracesReadMode = TracesReadMode.ReadAllTraces;

                    InitParserFromFile(filePath);

                    // Root attributes must be read first, while the reader is still at the root.
                    // Parse then only moves forward.
                    ParseGamlNode(gaml);

                    Parse(gaml);
                }
            }
            finally
            {
                // Runs on success and on any exception: it closes the reader and deletes any temp
                // copy. Exceptions from parsing still reach the caller.
                CleanUp();
            }

            return gaml;
        }

        /// <summary>
        ///     Loads a complete GAML into a Gaml object.
        ///     This includes all traces and parameters in all experiments.
        /// </summary>
        /// <param name="gamlStream">Input GAML stream</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in the Gaml object</param>
        /// <returns>Returns GAML object</returns>
        public static Gaml ReadCompleteGaml(Stream gamlStream, bool readValues, bool readParameters)
        {
            // Stays null when the stream is null. In that case parsing is skipped, whereas the
            // file overloads throw for a bad path.
            Gaml gaml = null;

            try
            {
                if (gamlStream != null)
                {
                    InitSettings();
                    // FilePath is left empty because the data has no file of its own.
                    gaml = new Gaml { FilePath = string.Empty };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadAllExperiments;
                    _tracesReadMode = TracesReadMode.ReadAllTraces;

                    //Create xmlReader from the stream
                    InitParserFromStream(gamlStream);

                    // Reads the version and name attributes of the root before ParseGaml walks its
                    // content.
                    ParseGamlNode(gaml);

                    Parse(gaml);
                }
            }
            finally
            {
                // CloseInput is false, so closing the reader here leaves the caller's stream open,
                // unless a header fix has already disposed it.
                CleanUp();
            }

            return gaml;
        }

        /// <summary>
        ///     Loads only experiment(s) in a GAML and returns an Experiments object.
        ///     This can contain none, first, or multiple traces and parameters.
        /// </summary>
        /// <param name="filePath">Complete path to GAML file</param>
        /// <param name="readTraces">Value to indicate loading of trace array</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in experiment</param>
        /// <returns>Returns an Experiments object</returns>
        public static Experiments ReadExperiments(string filePath, bool readTraces, bool readValues,
            bool readParameters)
        {
            // Null only if the input check fails. For a file path that check throws, so a returned
            // null cannot come from here.
            Experiments experiments = null;

            try
            {
                if (IsValidFilePath(filePath))
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = filePath };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadAllExperiments;
                    // With readTraces false, ParseExperiment ends each experiment at its first
                    // trace element, so nothing from that point on in the experiment is stored.
                    _tracesReadMode = readTraces ? TracesReadMode.ReadAllTraces : TracesReadMode.ReadNoTraces;

                    InitParserFromFile(filePath);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    // All experiments are read in this mode. The Gaml wrapper and its
                    // document-level parameters are dropped, and only the collection is returned.
                    experiments = gaml.Experiments;
                }
            }
            finally
            {
                CleanUp();
            }

            return experiments;
        }

        /// <summary>
        ///     Loads only experiment(s) in a GAML and returns an Experiments object.
        ///     This can contain none, first, or multiple traces and parameters.
        /// </summary>
        /// <param name="gamlStream">Input GAML stream</param>
        /// <param name="readTraces">Value to indicate loading of trace array</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in experiment</param>
        /// <returns>Returns an Experiments object</returns>
        public static Experiments ReadExperiments(Stream gamlStream, bool readTraces, bool readValues,
            bool readParameters)
        {
            Experiments experiments = null;

            try
            {
                if (gamlStream != null)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = string.Empty };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadAllExperiments;
                    // Same mapping as the file overload: readTraces false stops each experiment at
                    // its first trace.
                    _tracesReadMode = readTraces ? TracesReadMode.ReadAllTraces : TracesReadMode.ReadNoTraces;

                    //Create xmlReader from the stream
                    InitParserFromStream(gamlStream);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    // Document-level parameters parsed into gaml are not returned by this overload
                    // either.
                    experiments = gaml.Experiments;
                }
            }
            finally
            {
                CleanUp();
            }

            return experiments;
        }

        /// <summary>
        ///     Loads only a specific experiment in a GAML and returns an Experiment object.
        /// </summary>
        /// <param name="filePath">Complete path to GAML file</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="readTraces">Value to indicate loading of trace array</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in experiment</param>
        /// <returns>Returns an Experiment object</returns>
        public static Experiment ReadExperiment(string filePath, int experimentIndex, bool readTraces, bool readValues,
            bool readParameters)
        {
            Experiment experiment = null;

            try
            {
                // A negative index returns null without opening the file. An index past the last
                // experiment parses the whole file and also returns null, because nothing is
                // added.
                if (IsValidFilePath(filePath) && experimentIndex >= 0)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = filePath };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    // ReadSpecificExperiment makes ParseGaml stop after the selected experiment,
                    // so the collection holds at most that one.
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    _experimentIndex = experimentIndex;
                    _tracesReadMode = readTraces ? TracesReadMode.ReadAllTraces : TracesReadMode.ReadNoTraces;

                    InitParserFromFile(filePath);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    if (gaml.Experiments != null && gaml.Experiments.Count > 0)
                    {
                        // Index 0 is the requested experiment, not the document's first. For
                        // experimentIndex 2, for example, experiments 0 and 1 were skipped and
                        // never added.
                        experiment = gaml.Experiments[0];
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return experiment;
        }

        /// <summary>
        ///     Loads only a specific experiment in a GAML and returns an Experiment object.
        /// </summary>
        /// <param name="gamlStream">Input GAML stream</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="readTraces">Value to indicate loading of trace array</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in experiment</param>
        /// <returns>Returns an Experiment object</returns>
        public static Experiment ReadExperiment(Stream gamlStream, int experimentIndex, bool readTraces,
            bool readValues, bool readParameters)
        {
            Experiment experiment = null;

            try
            {
                if (gamlStream != null)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = string.Empty };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    // The index is not range-checked in this overload. A negative value never
                    // equals ParseGaml's counter, which starts at 0 and only grows, so every
                    // experiment is skipped and null is returned.
                    _experimentIndex = experimentIndex;
                    _tracesReadMode = readTraces ? TracesReadMode.ReadAllTraces : TracesReadMode.ReadNoTraces;

                    //Create xmlReader from the stream
                    InitParserFromStream(gamlStream);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    if (gaml.Experiments != null && gaml.Experiments.Count > 0)
                    {
                        // As in the file overload, the only stored experiment is the selected one.
                        experiment = gaml.Experiments[0];
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return experiment;
        }

        /// <summary>
        ///     Loads trace(s) of a specific experiment in a GAML and returns a Traces object.
        ///     This can contain none, first, or multiple traces and parameters.
        /// </summary>
        /// <param name="filePath">Complete path to GAML file</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in traces</param>
        /// <returns>Returns Traces object</returns>
        public static Traces ReadTraces(string filePath, int experimentIndex, bool readValues, bool readParameters)
        {
            Traces traces = null;

            try
            {
                if (IsValidFilePath(filePath) && experimentIndex >= 0)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = filePath };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    _experimentIndex = experimentIndex;
                    // All traces of the chosen experiment are parsed. Values and parameters follow
                    // the flags.
                    _tracesReadMode = TracesReadMode.ReadAllTraces;

                    InitParserFromFile(filePath);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    // Null is returned both when the experiment was not found and when it was
                    // found but held no trace elements.
                    if (gaml.Experiments != null && gaml.Experiments.Count > 0 && gaml.Experiments[0] != null &&
                        gaml.Experiments[0].Traces != null && gaml.Experiments[0].Traces.Count > 0)
                    {
                        traces = gaml.Experiments[0].Traces;
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return traces;
        }

        /// <summary>
        ///     Loads trace(s) of a specific experiment in a GAML and returns a Traces object.
        ///     This can contain one or multiple traces and parameters.
        /// </summary>
        /// <param name="gamlStream">Input GAML stream</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in traces</param>
        /// <returns>Returns Traces object</returns>
        public static Traces ReadTraces(Stream gamlStream, int experimentIndex, bool readValues, bool readParameters)
        {
            Traces traces = null;

            try
            {
                if (gamlStream != null)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = string.Empty };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    // As in ReadExperiment's stream overload, a negative index skips every
                    // experiment and yields null.
                    _experimentIndex = experimentIndex;
                    _tracesReadMode = TracesReadMode.ReadAllTraces;

                    //Create xmlReader from the stream
                    InitParserFromStream(gamlStream);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    // Same checks as the file overload: no matching experiment, or one with no
                    // traces, gives null.
                    if (gaml.Experiments != null && gaml.Experiments.Count > 0 && gaml.Experiments[0] != null &&
                        gaml.Experiments[0].Traces != null && gaml.Experiments[0].Traces.Count > 0)
                    {
                        traces = gaml.Experiments[0].Traces;
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return traces;
        }

        /// <summary>
        ///     Loads only a specific trace in a specific experiment in a GAML and returns a Trace object.
        /// </summary>
        /// <param name="filePath">Complete path to GAML file</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="traceIndex">Index of trace to load</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in trace</param>
        /// <returns>Returns Trace object</returns>
        public static Trace ReadTrace(string filePath, int experimentIndex, int traceIndex, bool readValues,
            bool readParameters)
        {
            Trace trace = null;

            try
            {
                if (IsValidFilePath(filePath) && experimentIndex >= 0 && traceIndex >= 0)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = filePath };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    _experimentIndex = experimentIndex;
                    // ReadSpecificTrace makes ParseExperiment keep only the trace at _traceIndex
                    // and store the experiment straight after it.
                    _tracesReadMode = TracesReadMode.ReadSpecificTrace;
                    _traceIndex = traceIndex;

                    InitParserFromFile(filePath);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    if (gaml.Experiments != null && gaml.Experiments.Count > 0 && gaml.Experiments[0] != null &&
                        gaml.Experiments[0].Traces != null && gaml.Experiments[0].Traces.Count > 0)
                    {
                        // Traces[0] is the requested trace, since the traces before it were
                        // skipped. If the experiment has fewer traces, it is stored with none and
                        // null is returned.
                        trace = gaml.Experiments[0].Traces[0];
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return trace;
        }

        /// <summary>
        ///     Loads only a specific trace in a specific experiment in a GAML and returns a Trace object.
        /// </summary>
        /// <param name="gamlStream">Input GAML stream</param>
        /// <param name="experimentIndex">Index of experiment to load</param>
        /// <param name="traceIndex">Index of trace to load</param>
        /// <param name="readValues">Value to indicate loading of data arrays</param>
        /// <param name="readParameters">Value to indicate loading of parameters in trace</param>
        /// <returns>Returns Trace object</returns>
        public static Trace ReadTrace(Stream gamlStream, int experimentIndex, int traceIndex, bool readValues,
            bool readParameters)
        {
            Trace trace = null;

            try
            {
                if (gamlStream != null)
                {
                    InitSettings();
                    var gaml = new Gaml { FilePath = string.Empty };
                    _readValues = readValues;
                    _readParameters = readParameters;
                    _experimentsReadMode = ExperimentReadMode.ReadSpecificExperiment;
                    // Indices are not checked in this overload. A negative experiment or trace
                    // index never matches its counter, so nothing is kept and null is returned.
                    _experimentIndex = experimentIndex;
                    _tracesReadMode = TracesReadMode.ReadSpecificTrace;
                    _traceIndex = traceIndex;

                    //Create xmlReader from the stream
                    InitParserFromStream(gamlStream);

                    ParseGamlNode(gaml);

                    Parse(gaml);

                    if (gaml.Experiments != null && gaml.Experiments.Count > 0 && gaml.Experiments[0] != null &&
                        gaml.Experiments[0].Traces != null && gaml.Experiments[0].Traces.Count > 0)
                    {
                        // The only trace stored is the selected one, so it sits at index 0.
                        trace = gaml.Experiments[0].Traces[0];
                    }
                }
            }
            finally
            {
                CleanUp();
            }

            return trace;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Releases what a read left behind on this thread: the temp copy from a header fix, and
        /// the reader. The header-fix methods also call it to drop the reader that failed, so it
        /// must not rely on a parse having finished.
        /// </summary>
        private static void CleanUp()
        {
            // Delete Temp File
            if (!string.IsNullOrWhiteSpace(_tmpFileOut) && File.Exists(_tmpFileOut))
            {
                try
                {
                    // The temp FileStream is opened with FileShare.Delete, which is what lets this
                    // delete be attempted while the reader over that file is still open. The path
                    // is not reset afterwards, but File.Exists fails once the file is gone.
                    File.Delete(_tmpFileOut);
                }
                catch { } // OK to catch all exceptions
            }

            if (TmpFileOutStreamReader != null)
            {
                try
                {
                    TmpFileOutStreamReader.Close();
                }
                catch { } // OK to catch all exceptions
            }
            
            // The field keeps pointing at the closed reader. The next call's InitParser method
            // closes it again and replaces it.
            if (_xmlReader != null)
            {
                _xmlReader.Close();
            }
        }

        private static void InitSettings()
        {
            // With CheckCharacters false, characters outside the XML character range pass instead
            // of raising XmlException.
            ReaderSettings.CheckCharacters = false;
            // With CloseInput false, closing the XmlReader leaves its underlying stream open, so
            // CleanUp does not close a caller-supplied stream.
            ReaderSettings.CloseInput = false;
            // Auto accepts either a full document or a fragment.
            ReaderSettings.ConformanceLevel = ConformanceLevel.Auto;
            ReaderSettings.IgnoreComments = true;
            ReaderSettings.IgnoreProcessingInstructions = true;
            // No DTD or schema validation is done. Element structure is enforced only by which
            // names the Parse methods look for.
            ReaderSettings.ValidationType = ValidationType.None;
        }

        /// <summary>
        /// Returns true or throws ArgumentException and never returns false. The callers' if-checks
        /// on it therefore only matter for the index conditions joined to it.
        /// </summary>
        private static bool IsValidFilePath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("IsValidFilePath: Input file path is null or empty.");
            }

            // Only existence is checked. A file that exists but cannot be opened fails later,
            // inside XmlReader.Create.
            if (!File.Exists(filePath))
            {
                throw new ArgumentException(string.Format("IsValidFilePath: Failed to access provided input file: {0}",
                    filePath));
            }

            return true;
        }

        private static void InitParserFromFile(string filePath)
        {
            try
            {
                // Any reader left from an earlier call on this thread is closed before it is
                // replaced.
                if (_xmlReader != null)
                {
                    _xmlReader.Close();
                    _xmlReader = null; // Forces '_xmlReader = XmlReader.Create' to create a new object
                }

                _xmlReader = XmlReader.Create(filePath, ReaderSettings);
                if (_xmlReader == null)
                {
                    throw new Exception("InitParserFromFile: Failed to create XmlReader object.");
                }

                // The first actual read happens here, so a malformed declaration raises its
                // XmlException here, inside the try.
                _xmlReader.MoveToContent(); // Avoid reading off processing instructions, DTD, comments, or plain white-space
            }
            catch (XmlException ex)
            {
                if (ex.LineNumber == 1)
                {
                    FixFileHeader(filePath);
                }
            }
        }

        private static void InitParserFromStream(Stream gamlStream)
        {
            // The stream is rewound below, so it must be seekable. On a stream that cannot seek,
            // setting Position throws NotSupportedException, which this catch does not handle.
            try
            {
                if (_xmlReader != null)
                {
                    _xmlReader.Close();
                    _xmlReader = null; // Forces '_xmlReader = XmlReader.Create' to create a new object
                }

                // Position sometime changes after invalid XML reading may be due to CLR
                gamlStream.Position = 0;

                _xmlReader = XmlReader.Create(gamlStream, ReaderSettings);
                if (_xmlReader == null)
                {
                    throw new Exception("InitParserFromStream: Failed to create XmlReader object.");
                }

                _xmlReader.MoveToContent(); // Avoid reading off processing instructions, DTD, comments, or plain white-space
            }
            catch (XmlException ex)
            {
                if (ex.LineNumber == 1)
                {
                    FixStreamHeader(gamlStream);
                }
            }
        }

        /// <summary>
        /// Copies the file to a new temp file with its first line replaced by a UTF-8 XML
        /// declaration, then points _xmlReader at that copy, on its root element. Only the first
        /// line is replaced, and anything else on that line is dropped with it. Lines are copied
        /// with ReadLine and WriteLine, so line endings in the copy are Environment.NewLine.
        /// </summary>
        private static void FixFileHeader(string filePath)
        {
            // Closes the reader that failed and deletes any temp copy from an earlier header fix
            // on this thread before _tmpFileOut is overwritten.
            CleanUp();

            Dbg.Trace2("FixStreamHeader: Invalid GAML header, fixing the header...");

            var correctedHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            // GetTempFileName already returns the full path of a new empty file, so Path.Combine
            // yields that path unchanged.
            _tmpFileOut = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());

            // StreamWriter writes UTF-8 by default, which matches the declaration written below.
            using (var w = new StreamWriter(_tmpFileOut))
            {
                using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (var bs = new BufferedStream(fs))
                    {
                        // StreamReader picks the source encoding from a byte order mark if one is
                        // present, and otherwise reads UTF-8.
                        using (var sr = new StreamReader(bs))
                        {
                            sr.ReadLine(); // Skip first invalid <?xml line

                            w.WriteLine(correctedHeader); // Write our correct <?xml header
                            
                            // Copy remaining text into tmp file
                            string str;
                            while ((str = sr.ReadLine()) != null)
                            {
                                w.WriteLine(str);
                            }
                        }
                    }
                }
            }

            // CleanUp closed the reader but left the field set, so here it is closed again and
            // cleared before the new one is created.
            if (_xmlReader != null)
            {
                _xmlReader.Close();
                _xmlReader = null; // Forces '_xmlReader = XmlReader.Create' to create a new object
            }

            // Not in a using block, because the reader keeps reading from this stream after the
            // method returns. FileShare.Delete is what lets CleanUp delete the temp file while the
            // stream is open.
            var gamlStreamTmp = new FileStream(_tmpFileOut, FileMode.Open, FileAccess.Read, FileShare.Delete);
            gamlStreamTmp.Position = 0; // Ensure position is at 0
            _xmlReader = XmlReader.Create(gamlStreamTmp, ReaderSettings);
            if (_xmlReader == null)
            {
                throw new Exception("FixFileHeader: Failed to create XmlReader object.");
            }

            // Leaves the reader on the root element, as InitParserFromFile would have. A second
            // XmlException here is not caught.
            _xmlReader.MoveToContent();
        }
        
        /// <summary>
        /// Does the same rewrite as FixFileHeader, but reads the caller's stream from its start.
        /// </summary>
        private static void FixStreamHeader(Stream gamlStream)
        {
            // The failed reader has advanced the stream, so it is rewound before copying.
            gamlStream.Position = 0; // Reset position to begin of stream

            CleanUp();

            Dbg.Trace2("FixStreamHeader: Invalid GAML header, fixing the header...");

            var correctedHeader = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
            _tmpFileOut = Path.Combine(Path.GetTempPath(), Path.GetTempFileName());

            using (var w = new StreamWriter(_tmpFileOut))
            {
                // Disposing the StreamReader disposes this BufferedStream and, through it,
                // gamlStream. The caller's stream is therefore closed once the copy is written,
                // and parsing continues only from the temp file.
                using (var bs = new BufferedStream(gamlStream))
                {
                    using (var sr = new StreamReader(bs))
                    {
                        sr.ReadLine(); // Skip first invalid <?xml line

                        w.WriteLine(correctedHeader); // Write our correct <?xml header

                        // Copy remaining text into tmp file
                        string str;
                        while ((str = sr.ReadLine()) != null)
                        {
                            w.WriteLine(str);
                        }
                    }
                }
            }

            if (_xmlReader != null)
            {
                _xmlReader.Close();
                _xmlReader = null; // Forces '_xmlReader = XmlReader.Create' to create a new object
            }

            // Like FixFileHeader, the temp stream stays open for the reader, and FileShare.Delete
            // lets CleanUp remove the file.
            var gamlStreamTmp = new FileStream(_tmpFileOut, FileMode.Open, FileAccess.Read, FileShare.Delete);
            gamlStreamTmp.Position = 0; // Ensure position is at 0
            _xmlReader = XmlReader.Create(gamlStreamTmp, ReaderSettings);
            if (_xmlReader == null)
            {
                throw new Exception("FixStreamHeader: Failed to create XmlReader object.");
            }

            _xmlReader.MoveToContent();
        }

        /// <summary>
        /// Throws NotImplementedException when the current node's name is AnIML in any case.
        /// Otherwise it hands off to ParseGaml without checking any other name.
        /// </summary>
        private static void Parse(Gaml gaml)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ResolveParser: XmlReader object is null.");
            }

            if (string.Compare(_xmlReader.Name, "AnIML", StringComparison.OrdinalIgnoreCase) == 0)
            {
                throw new NotImplementedException();
            }

            ParseGaml(gaml);
        }

        /// <summary>
        /// Walks the rest of the document after the root attributes, dispatching integrity,
        /// document-level parameter and experiment elements. Other elements are not skipped, so the
        /// same loop examines their children in turn. experimentIndex counts experiment elements in
        /// document order, skipped ones included.
        /// </summary>
        private static void ParseGaml(Gaml gaml)
        {
            var experimentIndex = 0;
            var skipped = false;

            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseGaml: XmlReader object is null.");
            }

            // After Skip, the reader already rests on the node that follows the skipped element,
            // so skipped suppresses the next Read; otherwise that node could be passed over.
            // Example with _experimentIndex 2 and three adjacent experiments: 0 is skipped, the
            // loop lands on 1 without reading and skips it, then lands on 2, parses it and breaks.
            while (skipped || _xmlReader.Read())
            {
                skipped = false;
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    // ParseIntegrity reads only attributes and does not move past the element, so
                    // this loop goes on into the element's content.
                    if (string.Compare(_xmlReader.Name, "integrity", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseIntegrity();
                    }

                    if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Parameters reached here, outside any experiment, belong to the Gaml
                        // itself.
                        ParseParameter(gaml.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "experiment", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (_experimentsReadMode == ExperimentReadMode.ReadSpecificExperiment)
                        {
                            if (experimentIndex == _experimentIndex)
                            {
                                // Parsing stops at the selected experiment, so nothing after it is
                                // read, later document-level parameters included.
                                ParseExperiment(gaml);
                                break;
                            }

                            _xmlReader.Skip();
                            skipped = true;
                        }
                        else
                        {
                            ParseExperiment(gaml);
                        }

                        // Counted after either parsing or skipping, so the index matches the
                        // element's position among all experiment elements.
                        experimentIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the root element's version and name attributes into the Gaml. The version is
        /// compared, ignoring case, with the three version strings Utils defines, and an Exception
        /// is thrown if it matches none. Afterwards the reader rests on the root's last attribute,
        /// and the next Read in ParseGaml moves into the root's content.
        /// </summary>
        private static void ParseGamlNode(Gaml gaml)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseGAMLNode: XmlReader object is null.");
            }

            if (gaml == null)
            {
                throw new ArgumentException("ParseGAMLNode: Gaml object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "version", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Mandatory attribute
                    gaml.Version = _xmlReader.Value;
                    if (string.Compare(gaml.Version, Utils.GamlVersion100Str, StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(gaml.Version, Utils.GamlVersion110Str, StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(gaml.Version, Utils.GamlVersion120Str, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        throw new Exception("ParseGAMLNode: Missing or unsupported Gaml version.");
                    }
                }
                else if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    //Mandatory attribute
                    gaml.Name = _xmlReader.Value;
                }
            }
        }

        /// <summary>
        /// Accepts only SHA1, in any case, as the algorithm attribute and throws for any other
        /// value. No other attribute is looked at, and nothing is stored.
        /// </summary>
        private static void ParseIntegrity()
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseIntegrity: XmlReader object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "algorithm", StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(_xmlReader.Value, "SHA1", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new Exception("ParseIntegrity: Missing or unsupported Integrity algorithm.");
                }
            }
        }

        /// <summary>
        /// Builds one Parameter from the current parameter element and adds it to the given
        /// collection, or skips the whole element when parameters are not being read. Attributes
        /// map to Name, Label, Group and Alias, and the element's text becomes Value.
        /// </summary>
        private static void ParseParameter(Parameters parameters)
        {
            if (_readParameters)
            {
                if (_xmlReader == null)
                {
                    throw new ArgumentException("ParseParameter: XmlReader object is null.");
                }

                if (parameters == null)
                {
                    throw new ArgumentException("ParseParameter: Parameters object is null.");
                }

                var parameter = new Parameter();

                for (var i = 0; i < _xmlReader.AttributeCount; i++)
                {
                    _xmlReader.MoveToNextAttribute();
                    if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameter.Name = _xmlReader.Value;
                        continue;
                    }

                    if (string.Compare(_xmlReader.Name, "label", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameter.Label = _xmlReader.Value;
                        continue;
                    }

                    if (string.Compare(_xmlReader.Name, "group", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameter.Group = _xmlReader.Value;
                        continue;
                    }

                    if (string.Compare(_xmlReader.Name, "alias", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameter.Alias = _xmlReader.Value;
                    }
                }
                // ReadElementString first moves from the last attribute back to the element. It
                // then reads the text-only content, throwing XmlException if the element has child
                // elements, and leaves the reader on the node after the end tag.
                parameter.Value = _xmlReader.ReadElementString();

                parameters.AddNew(parameter);
            }
            else
            {
                // Skip also leaves the reader on the node after the element's end tag.
                _xmlReader.Skip();
            }
        }

        /// <summary>
        /// Builds one Experiment from the current experiment element and adds it to
        /// gaml.Experiments once, on whichever exit is taken: the end tag, an early stop because
        /// nothing more is wanted, or the selected trace. traceIndex counts trace elements in
        /// document order, skipped ones included, and skipped works as in ParseGaml.
        /// </summary>
        private static void ParseExperiment(Gaml gaml)
        {
            var traceIndex = 0;
            var skipped = false;

            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseExperiment: XmlReader object is null.");
            }

            var experiment = new Experiment();

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    experiment.Name = _xmlReader.Value;
                }
            }

            while (skipped || _xmlReader.Read())
            {
                skipped = false;
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "collectdate", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseCollectDate(experiment);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // With neither parameters nor traces wanted, reading ends at the first
                        // parameter. The experiment is stored with its name, and with a collect
                        // date only if that came earlier.
                        if (!_readParameters && _tracesReadMode == TracesReadMode.ReadNoTraces)
                        {
                            gaml.Experiments.AddNew(experiment);
                            break;
                        }

                        ParseParameter(experiment.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "trace", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // In ReadNoTraces mode the first trace ends the experiment, so nothing
                        // after it is read.
                        if (_tracesReadMode == TracesReadMode.ReadNoTraces)
                        {
                            gaml.Experiments.AddNew(experiment);
                            break;
                        }
                        if (_tracesReadMode == TracesReadMode.ReadSpecificTrace)
                        {
                            if (traceIndex == _traceIndex)
                            {
                                // The selected trace is parsed and the experiment stored at once.
                                // Later traces and the end tag are never reached.
                                ParseTrace(experiment);
                                gaml.Experiments.AddNew(experiment);
                                break;
                            }

                            // Skip leaves the reader on the node after this trace. The end-tag
                            // check below, and then the element branch without a Read, both
                            // examine that node. For _traceIndex 5 in an experiment with two
                            // traces, both are skipped and the experiment is stored with no traces
                            // at its end tag.
                            _xmlReader.Skip();
                            skipped = true;
                        }
                        else
                        {
                            ParseTrace(experiment);
                        }
                        traceIndex++;
                    }
                }
                // Runs after every node, including directly after a skip, so an experiment end tag
                // that follows a skipped trace still closes the experiment.
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "experiment", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    gaml.Experiments.AddNew(experiment);
                    break;
                }
            }
        }

        private static void ParseCollectDate(Experiment experiment)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseCollectDate: XmlReader object is null.");
            }

            if (experiment == null)
            {
                throw new ArgumentException("ParseCollectDate: Experiment object is null.");
            }

            // DateTime.Parse uses the current culture, so the formats it accepts depend on the
            // thread's culture, and text it cannot parse throws FormatException. ReadElementString
            // leaves the reader on the node after the end tag.
            experiment.CollectDate = DateTime.Parse(_xmlReader.ReadElementString());
            // The flag records that a date was read, which the CollectDate value alone cannot
            // show.
            experiment.CollectDateSet = true;
        }

        /// <summary>
        /// Parses the trace element.
        /// </summary>
        /// <param name="experiment">The experiment.</param>
        /// <exception cref="System.ArgumentException">
        /// ParseTrace: XmlReader object is null.
        /// or
        /// ParseTrace: Experiment object is null.
        /// </exception>
        private static void ParseTrace(Experiment experiment)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseTrace: XmlReader object is null.");
            }

            if (experiment == null)
            {
                throw new ArgumentException("ParseTrace: Experiment object is null.");
            }

            var trace = new Trace();

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0) {
                    trace.Name = _xmlReader.Value;
                }
                if(string.Compare(_xmlReader.Name, "technique", StringComparison.OrdinalIgnoreCase) == 0) {
                    // Utils converts the attribute text to a technique value.
                    trace.Technique = Utils.GetTechniqueFromStr(_xmlReader.Value);
                }
            }

            // The trace is added to the experiment only when its end tag is reached.
            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Nested elements are consumed by their own Parse methods, which return at
                    // their end tags. A parameter inside coordinates therefore goes to the
                    // coordinate, not to the trace.
                    if (string.Compare(_xmlReader.Name, "coordinates", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseCoordinate(trace.Coordinates);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(trace.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "Xdata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseXData(trace);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "trace", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    experiment.AddTrace(trace);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds one AxisData from a coordinates element: label, link id, units and value order
        /// from its attributes, then its link, parameter and values children. The AxisData is added
        /// to the collection when the end tag is reached. Utils converts the units and value-order
        /// text.
        /// </summary>
        private static void ParseCoordinate(Coordinates coordinates)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseCoordinate: XmlReader object is null.");
            }

            var coordinate = new AxisData();

            if (coordinates == null)
            {
                throw new ArgumentException("ParseCoordinate: Coordinates object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "label", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    coordinate.Label = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "linkid", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    coordinate.LinkID = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "units", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    coordinate.Units = Utils.GetUnitFromStr(_xmlReader.Value);
                }
                if (string.Compare(_xmlReader.Name, "valueorder", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    coordinate.ValueOrder = Utils.GetValueOrderFromStr(_xmlReader.Value);
                }
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "link", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Link references are stored in the same Data object that a values element
                        // fills.
                        ParseLink(coordinate.Data);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(coordinate.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseValues(coordinate.Data);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "coordinates", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    coordinates.AddNew(coordinate);
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the X data node in the Gaml
        /// </summary>
        /// <param name="trace">The trace object</param>
        private static void ParseXData(Trace trace)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseXData: XmlReader object is null.");
            }

            if (trace == null)
            {
                throw new ArgumentException("ParseXData: Trace object is null.");
            }

            // Each Xdata element starts a new TraceArray, whose first XData entry is this
            // element's axis.
            var traceArray = trace.TraceArrays.AddNew();
            var xData = traceArray.XData.AddNew();
            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "label", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    xData.Label = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "linkid", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    xData.LinkID = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "units", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    xData.Units = Utils.GetUnitFromStr(_xmlReader.Value);
                }
                if (string.Compare(_xmlReader.Name, "valueorder", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    xData.ValueOrder = Utils.GetValueOrderFromStr(_xmlReader.Value);
                }
            }

            // The first Ydata shares the TraceArray created above, and each later Ydata gets a new
            // TraceArray on the trace. Example: an Xdata with one altXdata and three Ydata gives
            // three TraceArrays. The first holds XData [Xdata, altXdata] and Ydata 1; the other
            // two come from AddNew and hold Ydata 2 and 3.
            var readFirstYData = true;

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "altXdata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Alternative axes are appended to the same TraceArray's XData, after the
                        // primary one. ParseAltXdata consumes the element up to its end tag, so
                        // its children do not reach the checks below.
                        ParseAltXdata(traceArray.XData.AddNew());
                    }

                    // Also reached after an altXdata has been parsed, but the reader then sits on
                    // that element's end tag, which none of these names match.
                    if (string.Compare(_xmlReader.Name, "link", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseLink(xData.Data);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(xData.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseValues(xData.Data);
                    }

                    // ParseYData returns on the Ydata end tag, so the next Read continues with the
                    // Xdata's remaining content.
                    if (string.Compare(_xmlReader.Name, "Ydata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        if (readFirstYData) // text on our first Ydata
                        {
                            readFirstYData = false;
                            ParseYData(traceArray);
                        }
                        else // for all remaining Ydata's
                        {
                            ParseYData(trace.TraceArrays.AddNew());
                        }
                    }
                }
                // Nothing is added here, because the TraceArrays were added to the trace when they
                // were created.
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "Xdata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Fills an XData entry that ParseXData has already added, from the same attributes and
        /// children as a primary axis, and stops at the altXdata end tag.
        /// </summary>
        private static void ParseAltXdata(AxisData altXData)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseAltXdata: XmlReader object is null.");
            }

            if (altXData == null)
            {
                throw new ArgumentException("ParseAltXdata: AxisData object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "label", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    altXData.Label = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "linkid", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    altXData.LinkID = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "units", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    altXData.Units = Utils.GetUnitFromStr(_xmlReader.Value);
                }
                if (string.Compare(_xmlReader.Name, "valueorder", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    altXData.ValueOrder = Utils.GetValueOrderFromStr(_xmlReader.Value);
                }
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "link", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseLink(altXData.Data);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(altXData.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseValues(altXData.Data);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "altXdata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the YData of a TraceArray, which must already exist on it, from label and units
        /// attributes and from peaktable, parameter and values children, until the Ydata end tag.
        /// Each peaktable gets a new PeakTable in the array's PeakTables.
        /// </summary>
        private static void ParseYData(TraceArray traceArray)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseYData: XmlReader object is null.");
            }

            if (traceArray == null)
            {
                throw new ArgumentException("ParseYData: TraceArray object is null.");
            }
            
            if (traceArray.YData == null)
            {
                throw new ArgumentException("ParseYData: TraceArray.YData object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "label", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    traceArray.YData.Label = _xmlReader.Value;
                }
                if (string.Compare(_xmlReader.Name, "units", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    traceArray.YData.Units = Utils.GetUnitFromStr(_xmlReader.Value);
                }
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "peaktable", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParsePeakTable(traceArray.PeakTables.AddNew());
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(traceArray.YData.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseValues(traceArray.YData.Data);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "Ydata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Fills a PeakTable that ParseYData has already added: its name attribute, then each peak
        /// and parameter child, until the peaktable end tag.
        /// </summary>
        private static void ParsePeakTable(PeakTable peakTable)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParsePeakTable: XmlReader object is null.");
            }

            if (peakTable == null)
            {
                throw new ArgumentException("ParsePeakTable: PeakTable object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    peakTable.Name = _xmlReader.Value;
                }
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "peak", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParsePeak(peakTable);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(peakTable.Parameters);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "peaktable", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Builds one Peak from name, group and number attributes and from baseline, parameter and
        /// peak value children, and adds it to the table at the peak end tag.
        /// </summary>
        private static void ParsePeak(PeakTable peakTable)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParsePeak: XmlReader object is null.");
            }

            if (peakTable == null)
            {
                throw new ArgumentException("ParsePeak: PeakTable object is null.");
            }

            var peak = new Peak();

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "name", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    peak.Name = _xmlReader.Value;
                    continue;
                }

                if (string.Compare(_xmlReader.Name, "group", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    peak.Group = _xmlReader.Value;
                    continue;
                }

                if (string.Compare(_xmlReader.Name, "number", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Convert.ToInt32 parses with the current culture and throws FormatException
                    // or OverflowException for text that is not an Int32.
                    peak.Number = Convert.ToInt32(_xmlReader.Value);
                }
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "baseline", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParsePeakBaseline(peak);
                    }
                    else if (string.Compare(_xmlReader.Name, "parameter", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseParameter(peak.Parameters);
                    }
                    else if (string.Compare(_xmlReader.Name, "peakXvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The invariant culture makes the period the decimal separator everywhere;
                        // "12.5" reads as 12.5 even under a culture that uses a comma.
                        peak.XValue = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                    }
                    else if (string.Compare(_xmlReader.Name, "peakYvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        peak.YValue = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "peak", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    peakTable.AddPeak(peak);
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a baseline element either as a linear baseline, from four start and end values, or
        /// as a curve, via basecurve. The end tag decides the outcome. Without basecurve, a new
        /// Baseline is built and BaselineStatus is set. With basecurve, any of the four values read
        /// are discarded and BaselineStatus is left unchanged here.
        /// </summary>
        private static void ParsePeakBaseline(Peak peak)
        {
            double startX = 0;
            double endX = 0;
            double startY = 0;
            double endY = 0;

            // These flags record which of the four values were present, since 0 is a legitimate
            // value and cannot mark absence.
            var bStartX = false;
            var bEndX = false;
            var bStartY = false;
            var bEndY = false;
            var bBaseCurve = false;

            if (_xmlReader == null)
            {
                throw new ArgumentException("ParsePeakBaseline: XmlReader object is null.");
            }

            if (peak == null)
            {
                throw new ArgumentException("ParsePeakBaseline: peak object is null.");
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "startXvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        startX = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                        bStartX = true;
                    }
                    else if (string.Compare(_xmlReader.Name, "endXvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        endX = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                        bEndX = true;
                    }
                    else if (string.Compare(_xmlReader.Name, "startYvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        startY = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                        bStartY = true;
                    }
                    else if (string.Compare(_xmlReader.Name, "endYvalue", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        endY = Convert.ToDouble(_xmlReader.ReadElementString(), CultureInfo.InvariantCulture);
                        bEndY = true;
                    }
                    else if (string.Compare(_xmlReader.Name, "basecurve", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bBaseCurve = true;
                        // ParseBaselineCurveXdata and ParseBaselineCurveYdata require
                        // peak.Baseline to exist already, and this method creates a Baseline only
                        // on the linear path, after the end tag.
                        ParseBaselineCurve(peak);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "baseline", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // If we did not encounter BaseCurve, this means we are dealing with linear baseline
                    if (bBaseCurve == false)
                    {
                        if (!bStartX)
                        {
                            peak.BaselineStatus = PeakBaselineStatus.InvalidBaseline;
                            Dbg.Trace4("ParsePeakBaseline: Missing <startXvalue> element.");
                        }
                        if (!bEndX)
                        {
                            peak.BaselineStatus = PeakBaselineStatus.InvalidBaseline;
                            Dbg.Trace4("ParsePeakBaseline: Missing <endXvalue> element.");
                        }
                        if (!bStartY)
                        {
                            peak.BaselineStatus = PeakBaselineStatus.InvalidBaseline;
                            Dbg.Trace4("ParsePeakBaseline: Missing <startYvalue> element.");
                        }
                        if (!bEndY)
                        {
                            peak.BaselineStatus = PeakBaselineStatus.InvalidBaseline;
                            Dbg.Trace4("ParsePeakBaseline: Missing <endYvalue> element.");
                        }

                        // Built even when values are missing, with 0 for each absent one. For
                        // example, startXvalue 1.0, endXvalue 2.0 and startYvalue 0.5 with no
                        // endYvalue give a Baseline of (1.0, 2.0, 0.5, 0) with status
                        // InvalidBaseline.
                        peak.Baseline = new Baseline {
                            StartX = startX,
                            EndX = endX,
                            StartY = startY,
                            EndY = endY
                        };

                        // Valid linear baseline
                        if (bStartX && bEndX && bStartY && bEndY)
                        {
                            // Valid only when all four values were read. Otherwise the checks
                            // above have already set InvalidBaseline.
                            peak.BaselineStatus = PeakBaselineStatus.ValidBaseline;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Dispatches baseXdata and baseYdata children to their readers until the basecurve end
        /// tag.
        /// </summary>
        private static void ParseBaselineCurve(Peak peak)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseBaselineCurve: XmlReader object is null.");
            }

            if (peak == null)
            {
                throw new ArgumentException("ParseBaselineCurve: Peak object is null.");
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(_xmlReader.Name, "baseXdata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseBaselineCurveXdata(peak);
                    }
                    else if (string.Compare(_xmlReader.Name, "baseYdata", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ParseBaselineCurveYdata(peak);
                    }
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "basecurve", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        private static void ParseBaselineCurveXdata(Peak peak)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseBaselineCurveXdata: XmlReader object is null.");
            }

            if (peak == null)
            {
                throw new ArgumentException("ParseBaselineCurveXdata: Peak object is null.");
            }

            if (peak.Baseline == null)
            {
                throw new ArgumentException("ParseBaselineCurveXdata: Peak.Baseline object is null.");
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element &&
                    string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A new Data replaces CurveX for each values element, so if there are several,
                    // the last one wins.
                    peak.Baseline.CurveX = new Data();
                    ParseValues(peak.Baseline.CurveX);
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "baseXdata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Mirrors the X reader for baseYdata: it fills CurveY and stops at the baseYdata end tag.
        /// </summary>
        private static void ParseBaselineCurveYdata(Peak peak)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseBaselineCurveYdata: XmlReader object is null.");
            }

            if (peak == null)
            {
                throw new ArgumentException("ParseBaselineCurveYdata: Peak object is null.");
            }

            if (peak.Baseline == null)
            {
                throw new ArgumentException("ParseBaselineCurveYdata: Peak.Baseline object is null.");
            }

            while (_xmlReader.Read())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element &&
                    string.Compare(_xmlReader.Name, "values", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    peak.Baseline.CurveY = new Data();
                    ParseValues(peak.Baseline.CurveY);
                }
                if (_xmlReader.NodeType == XmlNodeType.EndElement &&
                    string.Compare(_xmlReader.Name, "baseYdata", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a values element's attributes, then hands the element to Utils.ReadXmlBase64Values
        /// with the expected count, the target Data and _readValues.
        /// </summary>
        private static void ParseValues(Data data)
        {
            var numValues = 0;

            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseValues: XmlReader object is null.");
            }

            if (data == null)
            {
                throw new ArgumentException("ParseValues: Data object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "byteorder", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    data.ByteOrder = Utils.GetByteOrderFromStr(_xmlReader.Value);
                }
                if (string.Compare(_xmlReader.Name, "format", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    data.Precision = Utils.GetPrecisionFromStr(_xmlReader.Value);
                }
                if (string.Compare(_xmlReader.Name, "numvalues", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Convert.ToInt32 parses the attribute with the current culture and throws for
                    // text that is not an integer.
                    numValues = Convert.ToInt32(_xmlReader.Value);
                }
            }

            // A missing numvalues attribute leaves the count at 0, which throws below, as an
            // explicit 0 or a negative count does.
            if (numValues > 0)
            {
                // The array is sized from numvalues before Utils reads into data; numvalues="4",
                // for example, gives a double[4].
                data.Values = new double[numValues];
                // The attribute loop left the reader on an attribute, and it must be back on the
                // values element before that element's content is read.
                _xmlReader.MoveToElement();
                Utils.ReadXmlBase64Values(numValues, _xmlReader, data, _readValues);
                if (!_readValues)
                {
                    // With values turned off, the array is dropped after the read, so callers see
                    // null Values while ByteOrder and Precision are still set.
                    data.Values = null;
                }
            }
            else
            {
                throw new ArgumentException("ParseValues: numValues is 0.");
            }
        }

        /// <summary>
        /// Adds the value of each linkref attribute of a link element to data. Only attributes are
        /// read: the reader stays on the last attribute, and the caller's loop resumes from there.
        /// </summary>
        private static void ParseLink(Data data)
        {
            if (_xmlReader == null)
            {
                throw new ArgumentException("ParseLink: XmlReader object is null.");
            }

            if (data == null)
            {
                throw new ArgumentException("ParseLink: Data object is null.");
            }

            for (var i = 0; i < _xmlReader.AttributeCount; i++)
            {
                _xmlReader.MoveToNextAttribute();
                if (string.Compare(_xmlReader.Name, "linkref", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    data.AddLinkRef(_xmlReader.Value);
                }
            }
        }

        #endregion
    }
}
