using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Support for MS devices to get a file path that they can transfer to the raw.xxx information 
	/// to Peak detectors.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IMsRawDataSupportHandler
	{
		/// <summary>
		/// Request a raw file path and a dynamic entry to store this path for peak detector hand off.
		/// You MUST call this function and write teh returned path to the device, it MUST be called on
		/// both preflight and execution. if a request already exlires, the it just returns the path.
		/// </summary>
		void RequestRawFilePath(IRunContext rc);
		/// <summary>
		/// Retrieve a raw file path from the dynamic entry to store this path for peak detector hand off
		/// </summary>
		string RetrieveRawFilePath(IRunContext rc); // Retrieve raw file path from run context dynamic
		/// <summary>
		/// Both notifications take the raw file path, so the path passed to a stop call should be
		/// the same one passed to the matching start.
		/// </summary>
		void RawFileAcqHasStarted(string xrawFilePath);
		void RawFileAcqHasStopped(string xrawFilePath);
	}
}
