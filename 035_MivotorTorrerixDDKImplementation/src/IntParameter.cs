/*
 * Describes a parameter that holds an int: it reports its symbol kind, exposes its stored type as
 * ITypeInt, and parses parameter strings into IntParameterValue objects.
 */
using System;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for IntParameter.
	/// </summary>
	public class IntParameter : Parameter, IIntParameter
	{
				public ITypeInt DataType
		{
			get 
			{ 
				return SymType as ITypeInt;
			}
		}

		public override SymbolType Type
		{	get 
			{
				return SymbolType.IntParameter;
			}
		}
		
		internal IntParameter(int index, string name, string helpText, Symbol owner, ITypeInt type)
			: base(index, name, helpText, owner, type)
		{
		}
		
		internal override IParameterValue ParameterValue(string parameterString)
		{
			// Invariant culture parsing gives "12" as 12, while "1.5" throws FormatException.
			return new IntParameterValue(this, Int32.Parse(parameterString, CultureInfo.InvariantCulture));
		}
	}
}
