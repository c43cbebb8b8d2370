using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Represents a template used to create a new <see cref="IMachineObjectData"/>.
    /// </summary>
    public class MachineObjectTemplate
    {
        private static readonly Logger logger = LogManager.GetLogger("Telbezo.Palplus.PalPlusApi.MachineObjectTemplate");

        private readonly IMachineDataService dataService;
        private ITree<IMachineObjectData> templateRootObject;

        #region Construction

        /// <summary>
        /// Creates a new instance of <see cref="MachineObjectTemplate"/>.
        /// </summary>
        /// <param name="dataService">The data service used by this template.</param>
        public MachineObjectTemplate(IMachineDataService dataService)
            : this(dataService, null)
        {
        }

        /// <summary>
        /// Creates and initializes a new instance of <see cref="MachineObjectTemplate"/>.
        /// </summary>
        /// <param name="dataService">The data service used by this template.</param>
        /// <param name="templateRoot">The root of the template tree.</param>
        public MachineObjectTemplate(IMachineDataService dataService, IMachineObjectData templateRoot)
        {
            if (dataService == null)
                throw new ArgumentNullException("dataService");

            this.dataService = dataService;

            if (templateRoot != null)
            {
                this.InitializeWith(templateRoot);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized with a template tree.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized
        {
            // True after construction with a root or after a successful Load.
            get { return templateRootObject != null; }
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Gets a reference to the <see cref="IMachineObjectDescriptionData"/>
        /// this instance is based on.
        /// </summary>
        /// <value>
        /// The reference or null if <see cref="IsInitialized"/> is false.
        /// </value>
        public MachineObjectReference DescriptionReference
        {
            get
            {
                if (templateRootObject == null)
                    return null;

                // The template root's description is the base that Save writes as basedOn.
                return templateRootObject.Node.MachineObjectDescription.GetReference();
            }
        }

        /// <summary>
        /// Loads a template tree from a file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <exception cref="FileNotFoundException">The file was not found.</exception>
        public void Load(string path)
        {
            // templateRootObject is replaced only after deserialization succeeds, so a failed load
            // keeps the previous tree. The reader ignores comments, processing instructions and
            // whitespace, so the node checks in DeserializeTemplate see only content nodes.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("path is invalid");

            if (!File.Exists(path))
                throw new FileNotFoundException(string.Format("template file {0} not found", path));

            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var xmlSettings = new XmlReaderSettings { IgnoreComments = true, IgnoreProcessingInstructions = true, IgnoreWhitespace = true };
                    
                using (var reader = XmlReader.Create(fs, xmlSettings))
                {
                    templateRootObject = DeserializeTemplate(reader, dataService);
                }
            }
        }

        /// <summary>
        /// Writes the template tree to a file.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <exception cref="InvalidOperationException">The <see cref="IsInitialized"/> property is false.</exception>
        /// <exception cref="FileNotFoundException">The file was not found.</exception>
        public void Save(string path)
        {
            // Checked before the file is opened, because FileMode.Create truncates an existing
            // file.
            if (!this.IsInitialized)
                throw new InvalidOperationException("The template has to be loaded first.");

            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("path is invalid");

            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var xmlSettings = new XmlWriterSettings { Indent = true };
                    
                using (var writer = XmlWriter.Create(fs, xmlSettings))
                {
                    SerializeTemplate(writer, templateRootObject);
                }
            }
        }

        /// <summary>
        /// Initializes this instance with a given tree.
        /// </summary>
        /// <param name="rootObject">The root of the tree.</param>
        private void InitializeWith(IMachineObjectData rootObject)
        {
            Action<MachineObjectTemplateNode> addChildren = null;
            addChildren = currentRoot =>
                {
                    foreach (var childReference in currentRoot.Node.Children)
                    {
                        var child = dataService.GetMachineObject(childReference, ParameterFragment.All);
                        if (child != null)
                        {
                            var childNode = new MachineObjectTemplateNode(child);
                            currentRoot.Add(childNode);
                            addChildren(childNode);
                        }
                    }
                };

            // The cast requires a MachineObjectData; any other implementation throws
            // InvalidCastException. The root is copied, while children are fetched from the data
            // service with all parameters, and child references that return null are left out.
            var root = new MachineObjectTemplateNode(new MachineObjectData((MachineObjectData) rootObject));
            addChildren(root);

            this.templateRootObject = root;
        }

        /// <summary>
        /// Applies the <see cref="MachineObjectTemplate"/> onto an <see cref="IMachineObjectData"/>.
        /// Only MachineObjects that are missing are added and redundand ones removed.
        /// All other objects are left as they are.
        /// </summary>
        /// <param name="rootObject">The object this template shall be applied to.</param>
        public void ApplyToMachineObject(IMachineObjectData rootObject)
        {
            var createdObjects = new List<IMachineObjectData>();
            try
            {
                // The template must be initialized first. Each child subtree of the template root
                // is created anew under rootObject, and the template root itself is not created.
                foreach (var child in templateRootObject.Children)
                {
                    this.CreateSubtree(child, rootObject, createdObjects);
                }

                // Then every child of rootObject whose description has the ICreatable capability
                // is deleted, unless it was created in this call. Matching is by ObjectId.
                // Children that can no longer be fetched are skipped, and children without the
                // capability are kept.
                foreach (var reference in rootObject.Children)
                {
                    var child = dataService.GetMachineObject(reference);

                    if (child == null)
                        continue;


                    // Only remove MachineObject if it is a creatable object (i.e. a child we created in the
                    // template).
                    // The MachineObject can already be gone as it is in the powerlss backup and we restored it
                    // If the child we found was created this call we must not  remove it!
                    if (child.MachineObjectDescription.HasCapability("ICreatable") &&
                        !createdObjects.Any(createdObject => createdObject.ObjectId == child.ObjectId))
                        dataService.DeleteMachineObject(reference);
                }
            }
            catch (PalException e)
            {
                // Only a PalException triggers rollback. Objects created in this call are deleted,
                // and the caller gets a PalOperationFailedException without the original as inner
                // exception. Children already deleted are not restored, and other exception types
                // propagate without rollback.
                logger.ErrorException("Cannot apply template to MachineObject.", e);
                this.FailAndRecover(createdObjects);
                throw new PalOperationFailedException("Cannot apply template.");
            }
        }

        /// <summary>
        /// Creates a <see cref="IMachineObjectData"/> instance based on this template.
        /// </summary>
        /// <returns>The created machine object.</returns>
        public IMachineObjectData CreateMachineObject()
        {
            var createdObjects = new List<IMachineObjectData>();
            try
            {
                // The template root is created without a parent, as a new object. It is recorded
                // first so that rollback deletes it last.
                var created = CreateNode(this.templateRootObject.Node, null);
                createdObjects.Add(created);

                foreach (var child in this.templateRootObject.Children)
                {
                    CreateSubtree(child, created, createdObjects);
                }

                return created;
            }
            catch (PalException e)
            {
                logger.ErrorException("Cannot create MachineObjects from template.", e);
                FailAndRecover(createdObjects);
                throw new PalOperationFailedException("Cannot apply template.");
            }
        }

        /// <summary>
        /// Creates the specified subtree..
        /// </summary>
        /// <param name="subTree">The sub tree.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="createdObjects">The created objects.</param>
        private void CreateSubtree(ITree<IMachineObjectData> subTree, IMachineObjectData parent, ICollection<IMachineObjectData> createdObjects)
        {
            // A null parent creates the object without a parent. Each object is recorded right
            // after creation, before its children, so rollback covers partially built subtrees.
            var created = CreateNode(subTree.Node, (parent != null) ? parent.GetReference() : null);
            createdObjects.Add(created);
            foreach (var child in subTree.Children)
            {
                this.CreateSubtree(child, created, createdObjects);
            }
        }

        /// <summary>
        /// Fails the and recover.
        /// </summary>
        /// <param name="createdObjects">The created objects.</param>
        private void FailAndRecover(IEnumerable<IMachineObjectData> createdObjects)
        {
            // Delete all objects that have been created by this template
            try
            {
                // Creation is depth first, parent before child, so reverse order deletes children
                // before their parents. The first PalException ends the cleanup and is only
                // logged, leaving the remaining objects in place.
                foreach (var data in createdObjects.Reverse())
                {
                    dataService.DeleteMachineObject(data.GetReference());
                }
            }
            catch (PalException e)
            {
                logger.ErrorException("Cannot cleanup after error while creating MachineObjects from template.", e);
            }
        }

        /// <summary>
        /// Creates a machine object and saves it.
        /// </summary>
        /// <param name="original">The original <see cref="IMachineObjectData"/> data definition.</param>
        /// <param name="parent">The parent of the node that will be created.</param>
        /// <returns>The created object.</returns>
        private IMachineObjectData CreateNode(IMachineObjectData original, MachineObjectReference parent)
        {
            // Every created object gets a new Guid but keeps the template's description and name,
            // so applying a template twice yields distinct objects. Read-only parameters are not
            // copied, and the object is saved once after all values are set.
            var reference = MachineObjectReference.FromObject(original.DescriptionName, original.Name, Guid.NewGuid());
            var createdObject = (parent != null)
                                    ? dataService.CreateMachineObject(reference, parent)
                                    : dataService.CreateMachineObject(reference);
            
            // copy all parameter values
            foreach (var parameter in original.Parameters.Where(parameter => !parameter.ParameterDescription.IsReadOnly))
            {
                createdObject.SetValue(parameter.Name, parameter.Value);
            }

            dataService.SaveMachineObject(createdObject);

            return createdObject;
        }

        /// <summary>
        /// Serializes the specified tree to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="root">The tree root.</param>
        private static void SerializeTemplate(XmlWriter writer, ITree<IMachineObjectData> root)
        {

            Action<ITree<IMachineObjectData>> writeMachineObject = null;

            // Define action for serializing templates.
            writeMachineObject = currentRoot =>
            {
                // Nodes are written as flat sibling elements in pre-order, so a tree A with child
                // B with child C writes A, B, C. The hierarchy is rebuilt on load from each
                // object's child references.
                MachineObjectData.XmlSerializer.Serialize(writer, currentRoot.Node);
                
                foreach (var child in currentRoot.Children)
                {
                    writeMachineObject(child);
                }
            };

            // Start and finish the serialization
            writer.WriteStartElement("MachineObjectTemplate", "http://telbezo.ch/pal3/api/v1/");
            
            writer.WriteStartAttribute("version");
            // Load accepts only a file whose version equals XmlSerialization.Version exactly.
            writer.WriteValue(XmlSerialization.Version.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("basedOn");
            // On load, basedOn is only checked to be non-empty; its value is not compared with
            // anything.
            writer.WriteValue(root.Node.MachineObjectDescription.Name);
            writer.WriteEndAttribute();

            writeMachineObject(root);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Deserializes a template from a stream and uses it to create a template.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> with the stream reading the template.</param>
        /// <param name="dataService">The data service used by this template.</param>
        /// <returns>The root of the object tree created from the template file; otherwise, null.</returns>
        private static ITree<IMachineObjectData> DeserializeTemplate(XmlReader reader, IMachineDataService dataService)
        {
            // If the reader is not already on the template element, it searches forward by name
            // only. The namespace is not checked for this element.
            if ((reader.Name != "MachineObjectTemplate") && !reader.ReadToFollowing("MachineObjectTemplate"))
                throw new XmlException("No template found in file.");

            // Validate version
            if (!reader.MoveToAttribute("version"))
                throw new XmlException("Missing version attribute.");

            Version version;
            try
            {
                // A malformed number becomes an XmlException. Text with fewer than two components
                // makes Version throw ArgumentException, which is not caught here.
                version = new Version(reader.ReadContentAsString() ?? string.Empty);
            }
            catch (FormatException)
            {
                throw new XmlException("Invalid version attribute.");
            }

            // Version.Equals compares every component, so "1.0" and "1.0.0" differ, because the
            // unset build number is -1.
            if (!version.Equals(XmlSerialization.Version))
                throw new XmlException("Incombatible version: template file does not match expected version.");

            if (!reader.MoveToAttribute("basedOn"))
                throw new XmlException("Missing basedOn attribute.");

            if (string.IsNullOrEmpty(reader.ReadContentAsString()))
                throw new XmlException("Invalid MachineObjectDescription Name specified in attribute basedOn.");

            reader.MoveToElement();

            // All deserialized objects in file order. The writer emits the root first, so the
            // first entry is taken as the tree root.
            var children = new List<MachineObjectData>();

            // we are not interested in the root template object. child elements are directly child elements.
            if (!reader.IsEmptyElement)
            {
                // Move to the first child element
                var isMachineObjectNode = reader.ReadToDescendant("MachineObject", "http://telbezo.ch/pal3/api/v1/");

                // After Deserialize, the reader stands on the node following the MachineObject
                // element. If that is already the next MachineObject it is used, otherwise the
                // reader searches forward for one.
                while (isMachineObjectNode)
                {
                    // Deserialize MachineObjectData
                    var data = MachineObjectData.XmlSerializer.Deserialize(reader) as MachineObjectData;
                    if (data == null)
                        throw new XmlException("Error while deserializing MachineObjectData.");

                    // Complete deserialization with local MachineObjectDescription data
                    var description = dataService.GetMachineObjectDescription(data.DescriptionName);
                    
                   // Every description named in the file must be known to the local data service;
                   // one unknown name rejects the whole template.
                   if (description == null)
                        throw new XmlException(string.Format("Unsupported child {0} found, cannot read template.", data.DescriptionName));

                    ((IPartialSerialized) data).CompleteDeserialization(description);

                    // Add to children
                    children.Add(data);

                    // Continue seeking for more MachineObjectData nodes
                    isMachineObjectNode = ((reader.NodeType == XmlNodeType.Element) &&
                                            (reader.Name == "MachineObject")) ||
                                           reader.ReadToFollowing("MachineObject",
                                                                  "http://telbezo.ch/pal3/api/v1/");
                }
            }

            // read to the end element
            reader.Read();

            // We need at least one machine object
            if (children.Count == 0 )
                throw new XmlException("The template does not contain any data.");


            // Example Template structure:
            //
            //         ST - Y
            //        /      \
            //       Z        L
            //      / \        \
            //     P   Q        R
            //    /             \
            //   T               M
            //  / \              / \
            // U   V            N   O
            //
            // Example: parent Y initially has one MachineObjectData object: P
            // P is Replaced with a tree node holding P itslef. Then the children of P are searched and P is
            // replaced with its Tree Node representation. In the example we replace T with Tree Node T.
            // This is done until all children are processed.
            // After that the children of Z are searched and Z is replaced with a complete subtree.
            Action<MachineObjectTemplateNode> restoreTree = null;

            // Define action for restoring the tree.
            restoreTree = currentRoot =>
            {
                // Find children
                foreach (var currentChildReference in currentRoot.Node.Children)
                {
                    // Find deserialized MachineObjectData
                    var currentChild =
                        children.FirstOrDefault(current => (current.ObjectId == currentChildReference.ObjectId));

                    // Child was serialized
                    if (currentChild != null)
                    {
                        // Create a tree node
                        var node = new MachineObjectTemplateNode(currentChild);

                        // Add child to current root
                        currentRoot.Add(node);

                        // Restore child
                        restoreTree(node);
                    }
                }
            };

            // Restore the template tree, starting with the first child
            var root = new MachineObjectTemplateNode(children[0]);
            // Each child reference is matched by ObjectId against the flat list. References with
            // no serialized object are dropped, and for duplicate ObjectIds the earlier entry
            // wins.
            restoreTree(root);

            return root;
        }

        #endregion

        #region inner class

        /// <summary>
        /// One object plus its ordered child nodes. Add rejects null, and Children returns the live
        /// list.
        /// </summary>
        internal class MachineObjectTemplateNode : ITree<IMachineObjectData>
        {
            private readonly IMachineObjectData root;
            private readonly List<ITree<IMachineObjectData>> children = new List<ITree<IMachineObjectData>>();

            internal MachineObjectTemplateNode(IMachineObjectData root)
            {
                if (root == null)
                    throw new ArgumentNullException("root");

                this.root = root;
            }

            internal void Add(MachineObjectTemplateNode child)
            {
                if (child == null)
                    throw new ArgumentNullException("child");

                this.children.Add(child);
            }

            #region Implementation of ITree<IMachineObjectData>

            public IMachineObjectData Node
            {
                get { return root; }
            }

            public IEnumerable<ITree<IMachineObjectData>> Children
            {
                get { return this.children; }
            }

            #endregion
        }

        #endregion
    }

}
