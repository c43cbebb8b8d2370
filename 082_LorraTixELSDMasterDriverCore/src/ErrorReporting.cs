/*
 * Writes a plain-text error report to the user's temp folder and returns its path. The symbol
 * table, communicator and configuration each add their own section only when they are passed
 * non-null, so a caller with only a source and an exception still gets a report.
 */
using System;
using System.IO;
using LorraTix.ELSD.Master.Common;
using LorraTix.ELSD.Master.DriverCore.Communication;
using LorraTix.ELSD.Master.DriverCore.OperationsInterfaces;
using Brimerel.galnovel.CommonDDK.V1.SendReceive;

namespace LorraTix.ELSD.Master.DriverCore
{
    /// <summary>
    /// Writes what the driver knew when an error struck to a report file in the temp folder,
    /// %TEMP%\&lt;device&gt;_ErrorReport_&lt;time&gt;.txt.
    /// </summary>
    public static class ErrorReporting
    {
        public static string GenerateErrorReport(string source, Exception error, ISymbolTable symbolTable,
            ICommunicator communicator = null, DriverConfigurationMaster configuration = null)
        {
            var device = symbolTable == null || symbolTable.Device == null ? "Unknown" : symbolTable.Device.Name;
            // The file name carries the local time to the millisecond. A second report for the
            // same device in the same millisecond gets the same path, and StreamWriter overwrites
            // that file.
            var file = Path.Combine(Path.GetTempPath(), string.Format("{0}_ErrorReport_{1:yyyy-MM-dd_HH-mm-ss-fff}.txt", device, DateTime.Now));
            using (var output = new StreamWriter(file))
            {
                output.WriteLine("Source:\t" + source);
                output.WriteLine("Error:\t" + error);
                if (symbolTable != null)
                {
                    output.WriteLine("Device:\t" + device);
                    output.WriteLine("Error property:\t" + symbolTable.Error.Value);
                    output.WriteLine("Ready:\t" + symbolTable.Ready.Value);
                }
                if (communicator != null)
                    communicator.WriteToErrorStream(output);
                if (configuration != null)
                    output.WriteLine(Serialisation.SerializeObject(configuration, false));
            }
            // The writer has already been disposed at this point, so the file is flushed and
            // closed before the caller receives its path.
            return file;
        }
    }
}
