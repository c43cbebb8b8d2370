/*
 * Collects the logging source names as internal string constants, each written as "DDK:" followed
 * by an area name, so that code in this assembly refers to one shared spelling of each source.
 */
namespace Mivotor.Torrerix.DDK.Implementation.Logger
{
	/// <summary>
	/// Names of the logging sources.
	/// </summary>
	internal static class LoggerSources
	{
		internal const string DDKPreflight = "DDK:Preflight";
		internal const string DDKMainThread = "DDK:MainThread";
		internal const string DDKGetConfigThread = "DDK:GetConfigThread";
		internal const string DDKSequence = "DDK:Sequence";
		internal const string DDKDriver = "DDK:Driver";
		internal const string DDKBroadcast = "DDK:Broadcast";
		internal const string DDKAdditionalInformation = "DDK:AdditionalInformation";
		internal const string DDKSymbols = "DDK:Symbols";
		internal const string DDKGenericRequest = "DDK:GenericRequest";
	}
}
