using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1
{
	public static class ISymbolExtension
	{
		/// <summary>
		/// Fulpath with owners
		/// </summary>
		/// <returns>Fulpath with owners</returns>
		public static string FullPath(this ISymbol symbol)
		{
			var owner = symbol;
			var path = symbol.Name;
			// Walks up to the root owner and puts each owner's name in front, for example
			// Pump.Flow.Nominal.
			while ((owner = owner.Owner) != null)
			{
				path = owner.Name + "." + path;
			}
			return path;
		}
	}
}
