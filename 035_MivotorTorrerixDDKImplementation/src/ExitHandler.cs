using System;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// <para>Handler to receive exit commands from CM.</para>
	/// </summary>
	/// <param name="e">EventArgs which will be received from CM</param>
	public delegate void ExitHandler( EventArgs e );
}
