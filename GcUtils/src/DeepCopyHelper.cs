using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GcUtils
{
    /// <summary>
    /// Deep copy of a [Serializable] object graph (the configuration classes' Clone).
    /// </summary>
    public static class DeepCopyHelper
    {
        public static T DeepCopy<T>(T source)
        {
            if (source == null)
                return default(T);
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
