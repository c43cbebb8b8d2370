/*
 * Pairs a double parameter with a nullable value; both are fixed at construction and exposed
 * read-only, so the value may be absent.
 */
using D = Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	internal class DoubleParameterValue : D.IDoubleParameterValue
	{
		private D.IDoubleParameter _iDoubleParameter;
		private double? _value;

		internal DoubleParameterValue(D.IDoubleParameter iDoubleParameter, double? value)
		{
			_iDoubleParameter = iDoubleParameter;
			_value = value;
		}

		#region IDoubleParameterValue Members

		public double? Value
		{
			get { return _value; }
		}

		#endregion

		#region IParameterValue Members

		public D.IParameter Parameter
		{
			get { return _iDoubleParameter; }
		}

		#endregion
	}
}
