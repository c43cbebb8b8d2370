using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// What the preflight handlers set on a run context beyond IRunContext: the program time of the step being
	/// checked.
	/// </summary>
	internal interface IRunContextInternal
	{
		RetentionTime ProgramTimeInternal { set; }
	}
}
