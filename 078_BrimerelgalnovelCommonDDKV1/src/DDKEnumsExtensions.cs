using Mivotor.Torrerix.DDK;
using System.Linq;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1
{
	public static class DDKEnumsExtensions
	{
		/// <summary>
		/// Creates enumerator in ChromeleonSymbol tree with values from arbitrary enum type with limits set to
		/// enum limits. Additionally adds all items as symbolic names.
		/// </summary>
		public static ITypeInt CreateEnumInt<T>(this IDDK ddk)
		{
			// Cast<int> throws for an enum whose underlying type is not int. An empty enum makes
			// Min throw.
			var items = System.Enum.GetValues(typeof(T)).Cast<int>().ToArray();
			// The range is min to max, so gaps between enum values still fall inside the limits.
			var itemsInt = ddk.CreateInt(items.Min(), items.Max());
			AddValues<T>(itemsInt);
			return itemsInt;
		}

		private static void AddValues<T>(ITypeInt intType)
		{
			foreach (var value in System.Enum.GetValues(typeof(T)))
				intType.AddNamedValue(value.ToString(), (int)value);
		}
	}
}
