using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// A side-by-side activation context made from a manifest: while one of its activations is in force on a
    /// thread, the COM classes the manifest names (comClass clsid) are looked up there. Activations nest per
    /// thread and end in reverse order.
    /// </summary>
    public sealed class ComActivationContext
    {
        [ThreadStatic]
        private static Stack<Activation> s_Active;

        public ComActivationContext(string manifestPath)
        {
            ManifestPath = manifestPath;
            ClassIds = ReadClassIds(XDocument.Load(manifestPath));
        }

        public string ManifestPath { get; private set; }

        public IEnumerable<Guid> ClassIds { get; private set; }

        public Activation Activate()
        {
            var activation = new Activation(this);
            (s_Active ?? (s_Active = new Stack<Activation>())).Push(activation);
            return activation;
        }

        public void Deactivate(Activation activation)
        {
            if (s_Active == null || s_Active.Count == 0 || !ReferenceEquals(s_Active.Peek(), activation))
            {
                throw new InvalidOperationException("Activations end in the reverse order of their start, on their thread.");
            }
            s_Active.Pop();
        }

        /// <summary>
        /// True when the program's own manifest (&lt;program&gt;.manifest beside it) names the COM class.
        /// </summary>
        public static bool IsReferencedInApplicationManifest(Guid classId)
        {
            Assembly program = Assembly.GetEntryAssembly();
            string manifest = program == null ? null : program.Location + ".manifest";
            if (manifest == null || !File.Exists(manifest))
            {
                return false;
            }
            return ReadClassIds(XDocument.Load(manifest)).Contains(classId);
        }

        private static IEnumerable<Guid> ReadClassIds(XDocument manifest)
        {
            var ids = new List<Guid>();
            foreach (XElement comClass in manifest.Descendants().Where(element => element.Name.LocalName == "comClass"))
            {
                Guid id;
                if (Guid.TryParse((string)comClass.Attribute("clsid"), out id))
                {
                    ids.Add(id);
                }
            }
            return ids;
        }

        public sealed class Activation
        {
            internal Activation(ComActivationContext context)
            {
                Context = context;
            }

            public ComActivationContext Context { get; private set; }
        }
    }
}
