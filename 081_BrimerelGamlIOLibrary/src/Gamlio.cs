/*
 * Provides static entry points for reading GAML content from a path, a stream or a URI: the whole
 * document, all experiments, one experiment, the traces of one experiment, or a single trace. It
 * also saves that content to a file, a stream or the clipboard, and encrypts or decrypts whole
 * files. Path and stream overloads hand their arguments straight to GamlRead, GamlWrite and Utils.
 * URI overloads first download into a temporary file, read that file, and then always try to
 * delete it. Clipboard transfer also goes through a temporary file so the file-based reader and
 * writer can be reused, and encryption and decryption derive the same key from Pwd.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;

namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Holds no state apart from the Pwd constant, so every method can be called on its own in any
    /// order without setup.
    /// </summary>
    public static class Gamlio
    {

        /// <summary>
        /// Both EncryptGamlFile and DecryptGamlFile turn these characters into UTF-16 bytes, two
        /// per character, and use the resulting array as both key and IV. RijndaelManaged accepts
        /// only 16, 24 or 32 key bytes, and the IV must match its 16-byte block, so the character
        /// count has to produce a valid length. Any change here makes files encrypted earlier
        /// unreadable by DecryptGamlFile.
        /// </summary>
        private static readonly string Pwd = "PASSWORD";


        /// <summary>
        /// Validates a Gaml file for downloading and data integrity before reading the Gaml Object
        /// </summary>
        /// <param name="filePath">Full qualified path of Gamlfile on disk</param>
        /// <returns>true if Gaml meets the requirements</returns>
        public static bool TestGamlIntegrity(string filePath)
        {
            // Pass-through: the result and any exception come from Utils.TestIntegrity, and
            // nothing here links that result to the later read calls.
            return (Utils.TestIntegrity(filePath));
        }

        /// <summary>
        /// Reads a Gaml file from disk into a Gaml Class instance
        /// </summary>
        /// <param name="filePath">full qualified path of Gamlfile on disk</param>
        /// <param name="readValues">Value data for the experiments/traces?</param>
        /// <param name="readParameters"> Parameters for the experiments /traces/raw data?</param>
        /// <returns>Gaml class reference or null, in case of errors</returns>
        public static Gaml ReadAll(string filePath, bool readValues = true, bool readParameters = true)
        {
            // Pass-through to the path-based reader; the path is not checked here, so a missing
            // file is handled entirely by GamlRead.
            return (GamlRead.ReadCompleteGaml(filePath, readValues, readParameters));
        }
        /// <summary>
        /// Reads a Gaml file from a given stream into a Gaml Class instance
        /// </summary>
        /// <param name="gamlStream">stream with Gaml file content</param>
        /// <param name="readValues">Value data for the experiments/traces?</param>
        /// <param name="readParameters"> Parameters for the experiments /traces/raw data?</param>
        /// <returns>Gaml class reference or null, in case of errors</returns>
        public static Gaml ReadAll(Stream gamlStream, bool readValues = true, bool readParameters = true)
        {
            // The stream is handed over as it is, and its position and disposal are not managed
            // here.
            return (GamlRead.ReadCompleteGaml(gamlStream, readValues, readParameters));
        }
        /// <summary>
        /// Reads a Gaml file from a url into a Gaml Class instance
        /// </summary>
        /// <param name="uri">url to Gaml file</param>
        /// <param name="readValues">Value data for the experiments/traces?</param>
        /// <param name="readParameters"> Parameters for the experiments /traces/raw data?</param>
        /// <returns>Gaml class reference or null, in case of errors</returns>
        public static Gaml ReadAll(Uri uri, bool readValues = true, bool readParameters = true)
        {
            Gaml gaml;
            // Path.GetTempFileName already returns a full path and creates an empty file there.
            // Path.Combine returns a rooted second argument unchanged, so tempFile is exactly that
            // new file.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                // The download must complete before the read because the reader takes only a path,
                // not the remote resource.
                Utils.DownloadFileFromUri(uri, tempFile);
                gaml = GamlRead.ReadCompleteGaml(tempFile, readValues, readParameters);
            }
            finally
            {
                // The finally block runs whether the download or the read succeeded or threw, so
                // temporary files do not pile up. Any exception still reaches the caller after
                // cleanup.
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }

            // Reached only when the try block finished without throwing, so gaml is always
            // assigned here, though the reader may have set it to null.
            return (gaml);
        }
        /// <summary>
        /// Reads Experiments from a Gaml file
        /// </summary>
        /// <param name="filePath">full qualified path of Gamlfile on disk</param>
        /// <param name="readTraces">read Traces for each experiment?</param>
        /// <param name="readValues">Read Values for the Experiments/Traces?</param>
        /// <param name="readParameters"> Read Parameters for the Experiments /Traces/Raw data?</param>
        /// <returns>Experiments class reference or null, in case of errors</returns>
        public static Experiments GetExperiments(string filePath, bool readTraces = true, bool readValues = true,
                                                 bool readParameters = true)
        {
            // Pass-through; the three flags are forwarded unchanged, so skipping traces is decided
            // by the reader alone.
            return (GamlRead.ReadExperiments(filePath, readTraces, readValues, readParameters));
        }
        /// <summary>
        /// Reads Experiments from a Gaml Stream
        /// </summary>
        /// <param name="gamlStream">stream with Gaml file content</param>
        /// <param name="readTraces">read Traces for each experiment?</param>
        /// <param name="readValues">Read Values for the Experiments/Traces?</param>
        /// <param name="readParameters"> Read Parameters for the Experiments /Traces/Raw data?</param>
        /// <returns>Experiments class reference or null, in case of errors</returns>
        public static Experiments GetExperiments(Stream gamlStream, bool readTraces = true, bool readValues = true,
                                                 bool readParameters = true)
        {
            // The stream is forwarded without rewinding or disposing it.
            return (GamlRead.ReadExperiments(gamlStream, readTraces, readValues, readParameters));
        }
        /// <summary>
        /// Reads Experiments from a Gaml url
        /// </summary>
        /// <param name="uri">url to Gaml file</param>
        /// <param name="readTraces">read Traces for each experiment?</param>
        /// <param name="readValues">Read Values for the Experiments/Traces?</param>
        /// <param name="readParameters"> Read Parameters for the Experiments /Traces/Raw data?</param>
        /// <returns>Experiments class reference or null, in case of errors</returns>
        public static Experiments GetExperiments(Uri uri, bool readTraces = true, bool readValues = true,
                                                 bool readParameters = true)
        {
            Experiments experiments;
            // Same download, read and delete sequence as ReadAll(Uri), with the experiments reader
            // in place of the full reader.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                Utils.DownloadFileFromUri(uri, tempFile);
                experiments = GamlRead.ReadExperiments(tempFile, readTraces, readValues, readParameters);
            }
            finally
            {
                // Cleanup runs on both success and failure; exceptions from the download or the
                // read still propagate.
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }

            return (experiments);
        }

        /// <summary>
        /// Reads a Experiment instance with Traces and Data from a given Gaml file
        /// </summary>
        /// <param name="filePath">full qualified path of Gamlfile on disk</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readTraces">read Traces for the experiment?</param>
        /// <param name="readValues">Read Values for the Experiment/Traces?</param>
        /// <param name="readParameters">Read Parameters for the Experiment /Traces/Raw data?</param>
        /// <returns>Experiment class reference or null, in case of errors</returns>
        public static Experiment GetExperiment(string filePath, int experimentIndex, bool readTraces = true,
            bool readValues = true, bool readParameters = true)
        {
            // experimentIndex is passed through with no range check in this method.
            return (GamlRead.ReadExperiment(filePath, experimentIndex, readTraces, readValues, readParameters));
        }
        /// <summary>
        ///     Reads a Experiment instance with Traces and Data from a given Gaml stream
        /// </summary>
        /// <param name="gamlStream">stream with Gaml file content</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readTraces">read Traces for the experiment?</param>
        /// <param name="readValues">Read Values for the Experiment/Traces?</param>
        /// <param name="readParameters">Read Parameters for the Experiment /Traces/Raw data?</param>
        /// <returns>Experiment class reference or null, in case of errors</returns>
        public static Experiment GetExperiment(Stream gamlStream, int experimentIndex, bool readTraces = true,
            bool readValues = true, bool readParameters = true)
        {
            // The stream and experimentIndex are forwarded unchanged.
            return (GamlRead.ReadExperiment(gamlStream, experimentIndex, readTraces, readValues, readParameters));
        }
        /// <summary>
        /// Reads a Experiment instance with Traces and Data from a given Gaml url
        /// </summary>
        /// <param name="uri">url to Gaml file</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readTraces">read Traces for the experiment?</param>
        /// <param name="readValues">Read Values for the Experiment/Traces?</param>
        /// <param name="readParameters">Read Parameters for the Experiment /Traces/Raw data?</param>
        /// <returns>Experiment class reference or null, in case of errors</returns>
        public static Experiment GetExperiment(Uri uri, int experimentIndex, bool readTraces = true,
            bool readValues = true, bool readParameters = true)
        {
            Experiment experiment;
            // The temporary file is created empty by GetTempFileName before the download fills it.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                Utils.DownloadFileFromUri(uri, tempFile);
                experiment = GamlRead.ReadExperiment(tempFile, experimentIndex, readTraces, readValues, readParameters);
            }
            finally
            {
                // The temporary copy is removed even when the reader throws for an index outside
                // the file's experiments.
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }

            return (experiment);
        }

        /// <summary>
        /// Reads Traces for a given Experiment in a Gaml file
        /// </summary>
        /// <param name="filePath">full qualified path of Gamlfile on disk</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readValues">Read Values for the Traces?</param>
        /// <param name="readParameters">Read Parameters for the Traces/Raw data?</param>
        /// <returns>Traces class reference or null, in case of errors</returns>
        public static Traces GetTraces(string filePath, int experimentIndex, bool readValues = true,
                                       bool readParameters = true)
        {
            // Pass-through; the index and the flags go to GamlRead.ReadTraces as given.
            return (GamlRead.ReadTraces(filePath, experimentIndex, readValues, readParameters));
        }
        /// <summary>
        /// Reads Traces for a given Experiment in a Gaml stream
        /// </summary>
        /// <param name="gamlStream">stream with Gaml file content</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readValues">Read Values for the Traces?</param>
        /// <param name="readParameters">Read Parameters for the Traces/Raw data?</param>
        /// <returns>Traces class reference or null, in case of errors</returns>
        public static Traces GetTraces(Stream gamlStream, int experimentIndex, bool readValues = true,
                                       bool readParameters = true)
        {
            // The stream is forwarded as is, so the caller keeps ownership of it.
            return (GamlRead.ReadTraces(gamlStream, experimentIndex, readValues, readParameters));
        }
        /// <summary>
        /// Reads Traces for a given Experiment in a Gaml url
        /// </summary>
        /// <param name="uri">url to Gaml file</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="readValues">Read Values for the Traces?</param>
        /// <param name="readParameters">Read Parameters for the Traces/Raw data?</param>
        /// <returns>Traces class reference or null, in case of errors</returns>
        public static Traces GetTraces(Uri uri, int experimentIndex, bool readValues = true,
                                       bool readParameters = true)
        {
            Traces traces;
            // Same temporary-file sequence as the other URI overloads, feeding
            // GamlRead.ReadTraces.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                Utils.DownloadFileFromUri(uri, tempFile);
                traces = GamlRead.ReadTraces(tempFile, experimentIndex, readValues, readParameters);
            }
            finally
            {
                // The finally block deletes the download whatever the outcome, and a delete
                // failure is ignored.
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }

            return (traces);
        }

        /// <summary>
        /// Reads a Trace for a given Experiment in a Gaml file
        /// </summary>
        /// <param name="filePath">full qualified path of Gamlfile on disk</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="traceIndex">Index of Trace to read (zero based)</param>
        /// <param name="readValues">Read Values for the Trace?</param>
        /// <param name="readParameters">Read Parameters for the Trace/Raw data?</param>
        /// <returns>Trace class reference or null, in case of errors</returns>
        public static Trace GetTrace(string filePath, int experimentIndex, int traceIndex, bool readValues = true,
                                     bool readParameters = true)
        {
            // Both indices are forwarded unchanged; neither is checked against the file's contents
            // here.
            return (GamlRead.ReadTrace(filePath, experimentIndex, traceIndex, readValues, readParameters));
        }
        /// <summary>
        /// Reads a Trace for a given Experiment in a Gaml stream
        /// </summary>
        /// <param name="gamlStream">stream with Gaml file content</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="traceIndex">Index of Trace to read (zero based)</param>
        /// <param name="readValues">Read Values for the Trace?</param>
        /// <param name="readParameters">Read Parameters for the Trace/Raw data?</param>
        /// <returns>Trace class reference or null, in case of errors</returns>
        public static Trace GetTrace(Stream gamlStream, int experimentIndex, int traceIndex, bool readValues = true,
                                     bool readParameters = true)
        {
            // The stream is forwarded without any change to its position.
            return (GamlRead.ReadTrace(gamlStream, experimentIndex, traceIndex, readValues, readParameters));
        }
        /// <summary>
        /// Reads a Trace for a given Experiment in a Gaml url
        /// </summary>
        /// <param name="uri">url to Gaml file</param>
        /// <param name="experimentIndex">Index of experiment to read (zero based)</param>
        /// <param name="traceIndex">Index of Trace to read (zero based)</param>
        /// <param name="readValues">Read Values for the Trace?</param>
        /// <param name="readParameters">Read Parameters for the Trace/Raw data?</param>
        /// <returns>Trace class reference or null, in case of errors</returns>
        public static Trace GetTrace(Uri uri, int experimentIndex, int traceIndex, bool readValues = true,
                                     bool readParameters = true)
        {
            Trace trace;
            // The download lands in a file that GetTempFileName has already created, so the
            // download overwrites an existing empty file.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                Utils.DownloadFileFromUri(uri, tempFile);
                trace = GamlRead.ReadTrace(tempFile, experimentIndex, traceIndex, readValues, readParameters);
            }
            finally
            {
                // Cleanup mirrors the other URI overloads: the file is deleted if present, and
                // errors from the delete are swallowed.
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }

            return (trace);
        }


        /// <summary>
        /// saves the full gaml, including / excluding value and parameter data
        /// to the gaml file 
        /// </summary>
        /// <param name="gaml">Gaml object</param>
        /// <param name="filePath">path to file on disk</param>
        /// <param name="withValues"> include value data in the save?</param>
        /// <param name="withParameters">include parameter data in the save?</param>
        /// <returns>true when the save succeeds</returns>
        public static bool SaveToFile(Gaml gaml, string filePath, bool withValues = true, bool withParameters = true)
        {
            bool success = false;
            // A null gaml returns false at once, so an existing file at filePath is left untouched
            // in that case.
            if (gaml != null)
            {
                // The old file is removed before writing. If GamlWrite.Save then fails, filePath
                // holds whatever Save managed to write rather than the previous content.
                // File.Delete throws for an invalid path or a missing directory.
                if (File.Exists(filePath)) File.Delete(filePath);
                success = GamlWrite.Save(gaml, filePath, withValues, withParameters);
            }

            return (success);
        }
        /// <summary>
        /// Saves the full gaml, including/excluding value data and parameter data
        /// to a stream
        /// </summary>
        /// <param name="gaml">Gaml object</param>
        /// <param name="withValues"> include value data in the save?</param>
        /// <param name="withParameters">include parameter data in the save?</param>
        /// <returns>Stream handle, when save succeeds</returns>
        public static Stream SaveToStream(Gaml gaml, bool withValues = true, bool withParameters = true)
        {
            // Unlike SaveToFile, gaml is not null-checked here; it is passed straight to
            // GamlWrite.Save.
            return GamlWrite.Save(gaml, withValues, withParameters);
        }

        /// <summary>
        /// Saves the Gaml object to the clipboard text.
        /// </summary>
        /// <param name="gaml">Gaml object to save to the Clipboard.</param>
        /// <returns>true when the Gaml text was placed on the clipboard</returns>
        public static bool SaveToClipboard(Gaml gaml)
        {
            bool success = false;
            // A temporary file bridges the path-based writer to the clipboard text.
            String tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
            try
            {
                // Values are written and parameters are left out. The return value of Save is
                // ignored, and success is judged only by whether the written text is non-blank.
                GamlWrite.Save(gaml, tempFile, true, false);
                // GetTempFileName has already created the file, so this check passes even if Save
                // wrote nothing. Empty content then leads to the exception below.
                if (File.Exists(tempFile))
                {
                    using (StreamReader sr = new StreamReader(tempFile))
                    {
                        string text = sr.ReadToEnd();
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            // Windows Forms clipboard calls need a single-threaded apartment
                            // thread, and from any other thread they throw ThreadStateException.
                            // The clipboard is cleared before the new text is set.
                            System.Windows.Forms.Clipboard.Clear();
                            System.Windows.Forms.Clipboard.SetText(text);
                            //Setting Clipboard text to text..
                            success = true;
                        }
                        else
                        {
                            // This is thrown inside the using block, so the reader is closed and
                            // the finally block deletes the file. The caller gets this exception
                            // instead of a false result.
                            throw new Exception("SaveToClipboard: Error Saving Gaml to Clipboard");
                        }
                    }
                }
            }
            finally
            {
                try
                {
                    // There is no existence check before this delete, because File.Delete does
                    // nothing when the file is missing. Other failures are ignored.
                    File.Delete(tempFile);
                }
                catch { }
            }

            return (success);
        }
        /// <summary>
        /// Opens the Gaml object from the clipboard text.
        /// </summary>
        /// <returns>Gaml Object</returns>
        public static Gaml OpenFromClipboard()
        {
            Gaml gaml = null;
            // tempFile stays empty until a file is actually written. File.Exists returns false for
            // an empty string, so the finally block skips deletion when no file was made.
            string tempFile = String.Empty;
            try
            {
                //Getting Clipboard text
                string text = System.Windows.Forms.Clipboard.GetText();
                //validating the content in the clipboard
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // The text is stored as UTF-8 without a byte order mark, because GetBytes
                    // emits no preamble.
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    if (bytes.Length > 0)
                    {
                        tempFile = Path.Combine(Path.GetTempPath(), System.IO.Path.GetTempFileName());
                        // FileMode.Create truncates the empty file that GetTempFileName created.
                        var file = File.Open(tempFile, FileMode.Create, FileAccess.Write);
                        file.Write(bytes, 0, bytes.Length);
                        file.Flush();
                        // The file is closed before reading so that ReadCompleteGaml can open it
                        // without a sharing conflict.
                        file.Close();
                        // Value data is skipped and parameters are read. A parse failure is
                        // reported only through what ReadCompleteGaml returns or throws.
                        gaml = GamlRead.ReadCompleteGaml(tempFile, false, true);
                    }
                }
                else
                {
                    // Only empty or whitespace-only clipboard text reaches this branch; any
                    // non-blank text is passed to the reader.
                    throw new Exception("OpenFromClipboard: Error reading Clipboard data into Gaml");
                }
            }
            finally
            {
                if (File.Exists(tempFile))
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }
            return (gaml);
        }

        /// <summary>
        /// The arguments are validated in a fixed order: input path blank, input file missing, then
        /// output path blank. Each failure throws ArgumentException before any file is touched.
        /// </summary>
        public static void EncryptGamlFile(string inputFile, string outputFile, bool deleteOriginal)
        {
            if (!string.IsNullOrWhiteSpace(inputFile))
            {
                if (File.Exists(inputFile))
                {
                    //validating Outputfile..
                    if (!string.IsNullOrWhiteSpace(outputFile))
                    {
                        //remove if exists
                        if (File.Exists(outputFile))
                        {
                            // If inputFile and outputFile name the same file, this delete removes
                            // the input, and opening it afterwards throws FileNotFoundException.
                            File.Delete(outputFile);
                        }

                        UnicodeEncoding UE = new UnicodeEncoding();
                        // This key derivation must stay identical to the one in DecryptGamlFile,
                        // or that method will produce garbage or throw.
                        byte[] key = UE.GetBytes(Pwd);

                        FileStream fsCrypt = new FileStream(outputFile, FileMode.Create);

                        // RijndaelManaged defaults to a 128-bit block, CBC mode and PKCS7 padding,
                        // so the output length is rounded up to the next multiple of 16 bytes. For
                        // example, 20 input bytes give 32 encrypted bytes.
                        RijndaelManaged RMCrypto = new RijndaelManaged();

                        // The same byte array is supplied as both key and IV, so DecryptGamlFile
                        // must do the same to reverse it.
                        CryptoStream cs = new CryptoStream(fsCrypt, RMCrypto.CreateEncryptor(key, key), CryptoStreamMode.Write);

                        FileStream fsIn = new FileStream(inputFile, FileMode.Open);

                        int data;
                        // The file is copied one byte at a time until ReadByte returns -1 at end
                        // of file. An empty input still yields one full padding block.
                        while ((data = fsIn.ReadByte()) != -1)
                            cs.WriteByte((byte)data);

                        fsIn.Close();
                        // Closing the CryptoStream writes the final padded block and also closes
                        // fsCrypt. Without this call the last block would be missing and
                        // decryption would fail.
                        cs.Close();
                        fsCrypt.Close();
                        //File encrypted.
                        if (deleteOriginal)
                        {
                            // The original is deleted only after the output has been fully
                            // written. If any earlier step throws, the input file is kept.
                            File.Delete(inputFile);
                        }
                    }
                    else
                    {
                        throw new ArgumentException("EncryptGamlFile Error: output file is null or empty.");
                    }
                }
                else
                {
                    throw new ArgumentException(
                        string.Format("EncryptGamlFile Error: input file '{0}' not found.", inputFile));
                }
            }
            else
            {
                throw new ArgumentException("EncryptGamlFile Error: input file is null or empty.");
            }
        }
        /// <summary>
        /// Mirrors EncryptGamlFile: it runs the same validation order and throws the same kinds of
        /// exceptions, with a message prefix naming this method.
        /// </summary>
        public static void DecryptGamlFile(string inputFile, string outputFile, bool deleteOriginal)
        {
            if (!string.IsNullOrWhiteSpace(inputFile))
            {
                if (File.Exists(inputFile))
                {
                    if (!string.IsNullOrWhiteSpace(outputFile))
                    {
                        //remove if exists
                        if (File.Exists(outputFile))
                        {
                            // As in encryption, when the input and output paths are the same this
                            // delete removes the input before it can be opened.
                            File.Delete(outputFile);
                        }

                        UnicodeEncoding UE = new UnicodeEncoding();
                        // The key must be derived exactly as in EncryptGamlFile: from the same
                        // Pwd, with UTF-16 encoding, and used as both key and IV.
                        byte[] key = UE.GetBytes(Pwd);

                        FileStream fsCrypt = new FileStream(inputFile, FileMode.Open);

                        RijndaelManaged RMCrypto = new RijndaelManaged();

                        // Decryption happens while reading: the CryptoStream pulls ciphertext from
                        // fsCrypt and yields plaintext.
                        CryptoStream cs = new CryptoStream(fsCrypt, RMCrypto.CreateDecryptor(key, key), CryptoStreamMode.Read);

                        FileStream fsOut = new FileStream(outputFile, FileMode.Create);

                        int data;
                        // ReadByte returns -1 once the padding has been stripped from the last
                        // block. A wrong key or damaged data usually raises CryptographicException
                        // at the final block, by which point earlier bytes are already in
                        // outputFile.
                        while ((data = cs.ReadByte()) != -1)
                            fsOut.WriteByte((byte)data);

                        // fsOut is closed first so that the plaintext is flushed to disk. Closing
                        // cs then also closes fsCrypt.
                        fsOut.Close();
                        cs.Close();
                        fsCrypt.Close();
                        //File decrypted
                        if (deleteOriginal)
                        {
                            // The encrypted input is removed only after the whole plaintext has
                            // been written out.
                            File.Delete(inputFile);
                        }
                    }
                    else
                    {
                        throw new ArgumentException("DecryptGamlFile Error: output file is null or empty.");
                    }
                }
                else
                {
                    throw new ArgumentException(
                        string.Format("DecryptGamlFile Error: input file '{0}' not found.", inputFile));
                }
            }
            else
            {
                throw new ArgumentException("DecryptGamlFile Error: input file is null or empty.");
            }
        }
    }
}
