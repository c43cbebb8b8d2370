/*
 * Contract converting a value of type T to and from bytes.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface IByteConverter<T>
    {
        byte[] ToBytes(T value);
        T FromBytes(byte[] bytes);
    }
}
