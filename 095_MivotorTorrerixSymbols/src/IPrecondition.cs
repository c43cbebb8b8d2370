/*
 * Looks up a property's value in the device snapshot that IRunContext.Precondition returns.
 */
using System;

namespace Mivotor.Torrerix.Symbols
{
	[System.CLSCompliant( true )]
    public interface IPrecondition
	{
		IPropertyValue PropertyValue( IProperty property );
	}
}
