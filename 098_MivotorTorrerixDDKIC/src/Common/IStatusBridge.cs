/*
 * Binds a reflected property on a target object to a converter and updates it from received data
 * bytes.
 */
using System.Reflection;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public interface IStatusBridge
    {
        PropertyInfo PropertyInfo { get; set; }
        object Target { get; set; }
        IPropertyConverter PropertyConverter { get; }
        int DataSize { get; }
        void UpdateProperty(byte[] data);
    }
}
