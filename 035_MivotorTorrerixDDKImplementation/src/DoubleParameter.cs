/*
 * Describes a parameter that holds a double: it reports its symbol kind, exposes its stored type
 * as ITypeDouble, and turns a parameter string into a DoubleParameterValue.
 */
using System;
using System.Globalization;

using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for DoubleParameter.
	/// </summary>
	public class DoubleParameter : Parameter, IDoubleParameter
	{
		public ITypeDouble DataType
		{
			get
			{
				return SymType as ITypeDouble;
			}
		}

		public override SymbolType Type
		{	get 
			{
				return SymbolType.DoubleParameter;
			}
		}
		
		internal DoubleParameter(int index, string name, string helpText, Symbol owner, ITypeDouble type)
				: base(index, name, helpText, owner, type)
		{
		}

		internal override IParameterValue ParameterValue(string parameterString)
		{
			// Invariant culture makes "2.5" parse as 2.5 whatever the machine locale, so the
			// wrapped value is never null.
			return new DoubleParameterValue(this, (double?)Double.Parse(parameterString, CultureInfo.InvariantCulture));
		}
	}
}
