/*
 * Names a method stage by an internal name and a display name; IRunContext.CurrentMethodStage
 * returns one.
 */
namespace Mivotor.Torrerix.Symbols
{
	public interface IMethodStageInfo
	{
		string InternalStageName { get; }
		string DisplayStageName { get; }
	}
}
