namespace Brimerel.IC.InstrumentMethod
{
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public static class Util
    {
        /// <summary>The first device below the symbol whose DeviceType property names that type; false when none.</summary>
        public static bool TryGetDeviceByDeviceType(ISymbol symbol, string deviceType, out IDevice device)
        {
            device = symbol.Children.OfType<IDevice>().FirstOrDefault(child =>
            {
                var type = child.Child("DeviceType") as IStringProperty;
                return type != null && type.Value == deviceType;
            });
            return device != null;
        }
    }
}
