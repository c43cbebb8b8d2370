/*
 * Resolves serialized type names only against assemblies already loaded into the current
 * application domain, comparing just the simple assembly name before the first comma. When a match
 * is found it asks Type.GetType for the type with the full assembly string; otherwise it returns
 * null.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace ModuleCommunication
{
    public class Binder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type resultType = null;
            string fullName = assemblyName.Split(',')[0];

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly loadedAssembly in assemblies)
            {
                if (fullName == loadedAssembly.FullName.Split(',')[0])
                {
                    resultType = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
                    break;
                }
            }

            return resultType;
        }
    }
}
