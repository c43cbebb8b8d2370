/*
 * Adapts a client command symbol to the SDK command interface and exposes its parameters as a list
 * built from the symbol's children.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
	internal class Command : Symbol, ICommand
	{
		#region Constructor
		public Command(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.ICommand adaptee)
			: base(symbols, adaptee)
		{
		}
		#endregion

		#region Private Fields
		private ParameterList m_Parameters;
		#endregion

		#region Private Properties

		private Mivotor.Torrerix.Common.Symbols.Interfaces.ICommand CommandAdaptee
		{
			get { return Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.ICommand; }
		}
		#endregion

		#region ICommand
		public IParameterList Parameters
		{
			get
			{
				// Built from the adaptee's children on first read and reused on every later read.
				if (m_Parameters == null)
				{
					m_Parameters = new ParameterList(Symbols, Adaptee.Children);
				}
				return m_Parameters;
			}
		}
		#endregion
	}
}
