namespace Mivotor.Torrerix.DDK.Implementation
{
    using Mivotor.Torrerix.Symbols;

    public partial class DDK
    {
        /// <summary>A double type with three digits (the detector driver 073 creates its time and intensity types so).</summary>
        public ITypeDouble CreateDouble(double min, double max)
        {
            return CreateDouble(min, max, 3);
        }
    }
}
