namespace Mivotor.Torrerix.Symbols
{
    // Symbol types that the detector driver (073) names in using aliases only.
    public interface IDouble { }

    public interface IIntArray { }

    public interface IDoubleArray { }
}
