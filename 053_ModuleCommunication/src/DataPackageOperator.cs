/*
 * Watches the data packages of one communication transaction and, in WritingSimulationData mode,
 * records them to a text file. The constructor opens the file, Update writes a header once and
 * then each package's serialized lines, and DestroyObject closes the file and switches the
 * operator to Inactive. A stopwatch measures the time since the last Update; CyclicWork, polled by
 * the owner, reports a MissingData event and deactivates the operator when that gap exceeds three
 * minutes. Two lock objects keep the stopwatch and the writer consistent between the thread
 * delivering packages and the one polling CyclicWork.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ModuleCommunication
{
    /// <summary>
    /// DataPackageOperator is a helper class for logging and watching DataPackage situations.
    /// </summary>
    public class DataPackageOperator
    {
        /// <summary>
        /// Appended directly to the file name with no dot, so the name "run1" becomes "run1Ext".
        /// </summary>
        private const string TextExtension = "Ext";
        /// <summary>
        /// Once more records than this have been written, recording stops and the file is closed.
        /// </summary>
        private static readonly int maxRecordCount = 600000;
        private static string s_filePath = "";
        private int m_recordCount;
        private bool m_headerWritten;
        /// <summary>
        /// Three minutes without an Update makes CyclicWork report missing data.
        /// </summary>
        private static TimeSpan s_limit = new TimeSpan(0, 3, 0);
        private object m_watchTimeSync = new object();
        private Stopwatch m_watchReceiveTime = new Stopwatch();
        private object m_simulationFileSync = new object();
        private bool m_supressTimeout;
        private string m_fileName;
        private CommunicationTransaction m_transaction;
        private StreamWriter m_writer;
        private DataPackageOperatorRunMode m_runMode;

        static DataPackageOperator()
        {
            // Simulation files are placed in the folder of the executing assembly.
            s_filePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// Creates a DataPackageOperator instance.
        /// </summary>
        /// <param name="runMode">Specifies how the operator shall behave, e. g. if it writes sim data or validates a live data exchange.</param>
        /// <param name="fileName">Name of the conversely created simulation file.</param>
        /// <param name="transaction">Controlling parent transaction.</param>
        public DataPackageOperator(DataPackageOperatorRunMode runMode, string fileName, CommunicationTransaction transaction)
        {
            m_fileName = fileName;
            m_runMode = runMode;
            m_recordCount = 0;
            m_watchReceiveTime.Reset();
            m_watchReceiveTime.Start();
            m_transaction = transaction;

            string message = string.Empty;
            // Only WritingSimulationData mode with a non-empty name opens a file; in every other
            // case m_writer stays null and Update writes nothing.
            if (!string.IsNullOrEmpty(fileName)
                && m_runMode == DataPackageOperatorRunMode.WritingSimulationData)
            {
                string fileToOpen = Path.Combine(s_filePath, m_fileName + TextExtension);

                try
                {
                    lock (m_simulationFileSync)
                    {
                        m_writer = File.CreateText(fileToOpen);
                        m_headerWritten = false;
                    }

                    message = string.Format(Properties.Resources.Simulation_file_created, fileToOpen);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new object[] { AuditMessageLevel.Normal, message }));
                }
                catch (Exception e)
                {
                    message = string.Format(Properties.Resources.Simulation_file_creation_error, fileToOpen, e.Message);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new object[] { AuditMessageLevel.Error, message }));
                    // A null writer makes Update skip all file writing, so a failed open only
                    // costs the recording, not the data flow.
                    m_writer = null;
                }
            }

            m_recordCount = 0;
        }

        public void DestroyObject()
        {
            if (m_runMode == DataPackageOperatorRunMode.WritingSimulationData)
            {
                FlushSimulationFile();
            }

            m_runMode = DataPackageOperatorRunMode.Inactive;
        }

        public void Update(DataPackage package)
        {
            string message = string.Empty;

            lock (m_watchTimeSync) 
            {
                // Stopped while the package is processed, so time spent writing does not count
                // towards the three-minute gap.
                m_watchReceiveTime.Stop();
            }

            if (m_runMode == DataPackageOperatorRunMode.WritingSimulationData
                && m_writer != null)
            {
                // always write header first
                if (!m_headerWritten)
                {
                    string header = package.SerializeHeader();
                    // An empty header leaves m_headerWritten false, so the header is tried again
                    // with the next package and no record lines are written until one succeeds.
                    if (header.Length > 0)
                    {
                        lock (m_simulationFileSync)
                        {
                            try
                            {
                                m_writer.WriteLine(header);
                            }
                            catch (Exception e)
                            {
                                message = string.Format(Properties.Resources.Simulation_file_write_error, e.Message, e.StackTrace);
                            }
                            // Set even when the write threw, so a failing header is not retried on
                            // every package.
                            m_headerWritten = true;
                        }
                    }
                }

                lock (m_simulationFileSync)
                {
                    if (m_headerWritten)
                    {
                        // Written only after the header, so the file always begins with exactly
                        // one header line.
                        List<string> list = package.Serialize();

                        try
                        {
                            foreach (string item in list)
                            {
                                m_writer.WriteLine(item);
                            }
                        }
                        catch (Exception e)
                        {
                            message = string.Format(Properties.Resources.Simulation_file_write_error, e.Message, e.StackTrace);
                        }
                    }
                }

                // Counted per Update, including packages whose lines failed to write.
                m_recordCount++;

                // At most one error event per Update; a record write error replaces the text of an
                // earlier header error.
                if (!string.IsNullOrEmpty(message))
                {
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "Simulation_file_write_error", new object[] { AuditMessageLevel.Error, message }));
                }

                // Example: the 600001st Update makes the count 600001, which exceeds 600000, so
                // the mode changes to Validating and the file is closed. Because the mode changes
                // first, later Updates skip writing and DestroyObject does not close the writer
                // again.
                if (m_recordCount > maxRecordCount)
                {
                    m_runMode = DataPackageOperatorRunMode.Validating;
                    message = Properties.Resources.SimulationRecordingStopped;
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new object[] { AuditMessageLevel.Warning, message }));
                    FlushSimulationFile();
                }
            }

            lock (m_watchTimeSync)
            {
                // Restarting here makes the timeout measure the gap since the most recent package.
                m_watchReceiveTime.Reset();
                m_watchReceiveTime.Start();
            }
        }

        /// <summary>
        /// Returns an empty list while data keeps arriving, while the timeout is suppressed, or
        /// once the operator is Inactive. After the first timeout DestroyObject sets Inactive, so
        /// the MissingData event is reported once.
        /// </summary>
        public List<CommunicationEvent> CyclicWork()
        {
            List<CommunicationEvent> eventsFailed = new List<CommunicationEvent>();

            TimeSpan wtime;
            lock (m_watchTimeSync)
            {
                wtime = m_watchReceiveTime.Elapsed;
            }

            if (!m_supressTimeout
                && wtime > s_limit
                && m_runMode != DataPackageOperatorRunMode.Inactive)
            {
                eventsFailed.Add(new CommunicationEvent(Communication.MissingData, m_transaction.Name, m_transaction, m_transaction.MessageId));
                this.DestroyObject();
            }

            return eventsFailed;
        }

        /// <summary>
        /// Disables sending the timeout event after specific period.
        /// </summary>
        public void SupressTimeout()
        {
            // Only StartAcqTransaction owners can suppress the timeout; the call does nothing for
            // any other transaction.
            if (m_transaction is StartAcqTransaction)
            {
                m_supressTimeout = true;
            }
        }

        /// <summary>
        /// Releases the timeout blockade.
        /// </summary>
        public void ReleaseTimeout()
        {
            // Restarts the stopwatch, so the three minutes count from the release rather than from
            // the last package.
            m_supressTimeout = false;
            lock (m_watchTimeSync)
            {
                m_watchReceiveTime.Reset();
                m_watchReceiveTime.Start();
            }
        }

        private void FlushSimulationFile()
        {
            // The path is used only to build the error message if closing fails.
            string fileToOpen = Path.Combine(s_filePath, m_fileName);
            lock (m_simulationFileSync)
            {
                try
                {
                    m_writer.Close();
                }
                catch (Exception ex)
                {
                    string message = string.Format(Properties.Resources.Simulation_file_creation_error, fileToOpen, ex.Message);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new object[] { AuditMessageLevel.Error, message }));
                }
            }
        }
    }
}
