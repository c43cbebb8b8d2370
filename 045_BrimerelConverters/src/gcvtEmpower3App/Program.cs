/*
 * A command-line entry point that passes nine positional arguments to GamlConverter.CreateGamlFile
 * and turns the result into an exit code. It returns 0 on success, -1 for a wrong argument count
 * and -2 when the conversion throws. Progress and failures go through dbg tracing, and short
 * messages go to the console.
 */
using System;
using Brimerel.Converters;

namespace gcvtEmpower3App
{
    class Program
    {
        static int Main(string[] args)
        {
            int     retcode = 0;
            Dbg     dbg     = new Dbg();

            dbg.Trace4("[Main] Start");

            string projectId;
            string projectPassword;
            string projectUser;
            string projectUserType;
            string channelSetName;
            string channelName;
            string gamlFilePath;
            string includeBlanks;
            string includeCheckStds;

            // With no arguments and a debugger attached, fixed values are used so the program can
            // run under the debugger. Without a debugger, zero arguments reaches the else branch
            // and returns -1.
            if (args.Length == 0 && System.Diagnostics.Debugger.IsAttached)
            {
                projectId       = "23E8C3CA-49DB-4730-B6AD-4793CBEC8CF9";
                projectPassword = "";
                projectUser     = "system";
                projectUserType = "manager";
                channelSetName  = "MiA_UKT_APR2001_SS";
                channelName     = "CD100001_046_2258";
                gamlFilePath    = @"E:\Temp\EmpowerDebug.gaml";
                includeBlanks   = "False";
                includeCheckStds = "False";
            }
            else if (args.Length == 9)
            {
                // Arguments map by position, but the call passes them in a different order:
                // channelSetName, from index 4, goes third, before the user and user type. Both
                // include flags stay strings and are passed on without parsing.
                projectId       = args[0];
                projectPassword = args[1];
                projectUser     = args[2];
                projectUserType = args[3];
                channelSetName  = args[4];
                channelName     = args[5];
                gamlFilePath    = args[6];
                includeBlanks   = args[7];
                includeCheckStds = args[8];
            }
            else
            {
                string s = "Wrong number of arguments: " + args.Length;
                dbg.Trace("[Main] ERROR: " + s);
                Console.WriteLine("Wrong number of arguments.");
                return -1;
            }

            GamlConverter gcvt = new GamlConverter();
            try
            {
                gcvt.CreateGamlFile(projectId, projectPassword, channelSetName, projectUser, projectUserType, channelName, gamlFilePath,
                    includeBlanks, includeCheckStds);
            }
            catch (Exception ex)
            {
                dbg.Trace("[Main] Exception message: " + ex.Message);
                dbg.Trace("[Main] Exception stacktrace:  " + ex.StackTrace);
                Console.WriteLine("Conversion Failed.\n" + ex.Message);
                retcode = -2;
            }

            dbg.Trace4("[Main] Finish");
            return retcode;
        }
    }
}
