/*
 * Runs component detection from the command line with a working folder and two input files,
 * writing any exception text to an error file in that working folder.
 */
using Brimerel.Chromeleon.MassAnalyzer;

namespace Brimerel.Chromeleon.Evaluation.BioPharmaFinder
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	internal class Program
	{
		private static void Main(string[] args)
		{
			if (args.Length != 3 || string.IsNullOrWhiteSpace(args[0]) || string.IsNullOrWhiteSpace(args[1]) || string.IsNullOrWhiteSpace(args[2]))
			{
				// Wrong or blank arguments end the run with no error file written.
				return;
			}

			try
			{
				var peakDetector = new BpfNewPeakDetector(args[0], new List<string> { args[1], args[2] });
				peakDetector.DetectComponents();
			}
			catch (Exception ex)
			{
				LogErrors(args[0], ex.ToString());
			}
		}


		private static void LogErrors(string workingFolder, string error)
		{
			if (!Directory.Exists(workingFolder))
			{
				try
				{
					Directory.CreateDirectory(workingFolder);
				}
				catch
				{
					// ignore all errors due to consideration we can't write
				}
			}

			// Checked again because a failed creation above is swallowed.
			if (Directory.Exists(workingFolder))
			{
				File.WriteAllText(Path.Combine(workingFolder, MassAnalyzerAccess.BpfErrorFileName), error);
			}
		}
	}
}
