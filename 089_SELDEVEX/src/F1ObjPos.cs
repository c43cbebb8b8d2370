using System;
using System.Runtime.InteropServices;
namespace SELDEVEX
{
	/// <summary>
	/// The position of a drawing object (ObjGetPosEx). Neither its members nor its interface ID are among these declarations, so it is
	/// declared as a plain dispatch interface: the object is reached late-bound, by member name.
	/// </summary>
	[ComImport]
	[Guid("00020400-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface F1ObjPos
	{
	}
}
