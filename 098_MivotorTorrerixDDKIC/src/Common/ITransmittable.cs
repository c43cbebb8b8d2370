/*
 * Contract for an object that serializes to bytes and reports its size.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface ITransmittable
    {
        byte[] ToBytes();
        int Size { get; }
    }
}
