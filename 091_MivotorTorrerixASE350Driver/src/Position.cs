/*
 * Pairs a cell number with a vial number in one mutable object.
 */
namespace Mivotor.Torrerix.ASE350Driver
{
    internal class Position
    {
        internal Position(int cell, int vial)
        {
            Cell = cell;
            Vial = vial;
        }
        internal int Cell { get; set; }
        internal int Vial { get; set; }
    }
}
