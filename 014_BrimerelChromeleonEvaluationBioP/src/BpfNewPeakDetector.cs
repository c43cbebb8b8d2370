using System.Collections.Generic;
using System.IO;
using System.Xml;
using Mivotor.Torrerix.Common.DataProcessing;
using Mivotor.Common.Serialization;
using Brimerel.Chromeleon.MassAnalyzer;
using Brimerel.Chromeleon.MassAnalyzerData;

namespace Brimerel.Chromeleon.Evaluation.BioPharmaFinder
{
	/// <summary>
	/// Reads detection settings from the working folder and runs component detection on the given
	/// input files.
	/// </summary>
	public class BpfNewPeakDetector
	{
		private readonly string m_WorkingFolder;
		private readonly List<string> m_InputFiles;

		public BpfNewPeakDetector(string workingFolder, List<string> inputFiles)
		{
			m_WorkingFolder = workingFolder;
			m_InputFiles = inputFiles;
		}

		public void DetectComponents()
		{
			var detectComponentParameters = ReadParameters();

			// The working folder is kept after the run (no clean-up), so the result file stays in
			// it for the caller.
			using (var massAnalyzer = new MassAnalyzerAccess(m_WorkingFolder, cleanUpWorkingFolder: false))
			{
				massAnalyzer.DetectComponents(m_InputFiles, detectComponentParameters);
			}
		}

		private MassAnalyzerParameters ReadParameters()
		{
			// Get the parameter file
			var paramsFilePath = Path.Combine(m_WorkingFolder, MassAnalyzerAccess.BpfParamsFileName);

			// Create an XML document
			var paramsDocument = new XmlDocument();
			// Throws if the parameter file is missing or not valid XML; the caller turns that into
			// the error file.
			paramsDocument.Load(paramsFilePath);

			// Create a serializer
			var newDeserializer = new CmDataReader(paramsDocument);

			// The parameter type is registered before ReadObject so the reader can recognise it in
			// the document.
			newDeserializer.Source.RegisterKnownObject(typeof(MassAnalyzerParameters));

			// return the deserialized parameteres
			return newDeserializer.Source.ReadObject(MassAnalyzerDetectComponentsCommand.MassAnalyzerParametersSerializationId, new MassAnalyzerParameters(), false);
		}
	}
}
