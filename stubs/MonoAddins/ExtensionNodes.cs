// Stand-in for Mono.Addins: extension nodes. An add-in X.dll may have a manifest X.addin.xml beside it:
//   <Addin id="..." version="..."><Extension path="/Some/Path"><AnyNode id="..." type="Full.Type.Name" other="..."/></Extension></Addin>
// GetExtensionNodes<T>(path) makes one T per element below that path and fills its [NodeAttribute] fields and
// properties from the element's attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Mono.Addins
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class NodeAttributeAttribute : Attribute
    {
        public NodeAttributeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The add-in a node comes from.
    /// </summary>
    public class RuntimeAddin
    {
        internal RuntimeAddin(string id, string version, Assembly assembly)
        {
            Id = id;
            Version = version;
            Assembly = assembly;
        }

        public string Id { get; private set; }

        public string Version { get; private set; }

        internal Assembly Assembly { get; private set; }
    }

    public class ExtensionNode
    {
        [NodeAttribute("id")]
        public string Id { get; set; }

        public string Path { get; internal set; }

        public RuntimeAddin Addin { get; internal set; }
    }

    /// <summary>
    /// A node that names a type of its add-in ("type" attribute).
    /// </summary>
    public class TypeExtensionNode : ExtensionNode
    {
        [NodeAttribute("type")]
        public string TypeName { get; set; }

        public Type Type
        {
            // Only this one assembly is searched for TypeName, and a missing type throws because
            // of the true argument; the RuntimeAddin of Mono.Addins also looks through the
            // add-in's other assemblies and the add-ins it depends on.
            get { return Addin.Assembly.GetType(TypeName, true); }
        }

        public object CreateInstance()
        {
            return Activator.CreateInstance(Type);
        }
    }

    internal static class ExtensionNodeReader
    {
        public static List<T> Read<T>(IEnumerable<Assembly> addins, string path) where T : ExtensionNode, new()
        {
            var nodes = new List<T>();
            // an add-in installed twice (the same id in two folders) is one add-in of the registry: the first found
            var ids = new HashSet<string>();
            foreach (Assembly assembly in addins)
            {
                string manifest = System.IO.Path.ChangeExtension(assembly.Location, ".addin.xml");
                if (!File.Exists(manifest))
                {
                    continue;
                }
                XElement root;
                try
                {
                    root = XDocument.Load(manifest).Root;
                }
                catch (Exception e)
                {
                    AddinEngine.ReportError("Add-in manifest not read: " + manifest, assembly.GetName().Name, e);
                    continue;
                }
                var addin = new RuntimeAddin((string)root.Attribute("id") ?? assembly.GetName().Name, (string)root.Attribute("version") ?? assembly.GetName().Version.ToString(), assembly);
                if (!ids.Add(addin.Id))
                {
                    continue;
                }
                foreach (XElement extension in root.Elements("Extension").Where(extension => (string)extension.Attribute("path") == path))
                {
                    foreach (XElement element in extension.Elements())
                    {
                        var node = new T { Path = path, Addin = addin };
                        Fill(node, element);
                        nodes.Add(node);
                    }
                }
            }
            return nodes;
        }

        private static void Fill(ExtensionNode node, XElement element)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MemberInfo member in node.GetType().GetMembers(flags).Where(member => member is FieldInfo || member is PropertyInfo))
            {
                var attribute = (NodeAttributeAttribute)Attribute.GetCustomAttribute(member, typeof(NodeAttributeAttribute));
                string value = attribute == null ? null : (string)element.Attribute(attribute.Name);
                if (value == null)
                {
                    continue;
                }
                var field = member as FieldInfo;
                if (field != null)
                {
                    // The attribute text is always set as a string, so a [NodeAttribute] field or
                    // property of any other type makes SetValue throw here, whereas Mono.Addins
                    // converts the text to the member's type before setting it.
                    field.SetValue(node, value);
                }
                else
                {
                    ((PropertyInfo)member).SetValue(node, value, null);
                }
            }
        }
    }
}
