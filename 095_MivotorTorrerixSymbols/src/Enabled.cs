namespace Mivotor.Torrerix.Symbols
{
    /// <summary>Values of a Yes/No property such as a device's Ready.</summary>
    public enum Enabled
    {
        No = 0,
        Yes = 1
    }
}
