namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Shorter forms the IC driver (098) calls: a command without help text, and the update of a property
    /// it holds as IProperty (the property of a set request).
    /// </summary>
    public static class PropertyExtensions
    {
        public static ICommand CreateCommand(this IDevice device, string name)
        {
            return device.CreateCommand(name, null);
        }

        public static void Update(this IProperty property, int? newValue)
        {
            ((IIntProperty)property).Update(newValue);
        }

        public static void Update(this IProperty property, double? newValue)
        {
            ((IDoubleProperty)property).Update(newValue);
        }

        public static void Update(this IProperty property, string newValue)
        {
            ((IStringProperty)property).Update(newValue);
        }
    }
}
