/*
 * Builds and renders an instrument method as a tree of nodes. Method is both root and factory:
 * every node is created bound to its method and joins the tree only through NodeCollection.
 * NodeCollection asks the owner's Accepts whether the child fits, asks InsertIndex where it goes,
 * then sets Parent. Errors are never stored. Each GetErrors call recomputes them from the current
 * symbol table, because ValueExpression reads its target type through a delegate on every use.
 * Plug-in data blocks sit beside the tree in the method's MethodDataCollection, and
 * MethodDataBlockHandler creates and refreshes them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Expressions;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.InstrumentMethod.Implementation;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks;
using Mivotor.Torrerix.InstrumentMethod.Interfaces.FormattedData;

// An instrument method as a syntax tree: the method holds stages, a stage its time steps (in time order), a time
// step its steps (property and command steps on the symbols of the method's symbol table, comments, if blocks,
// while and trigger steps). Each node checks what it holds; its text is the method's line syntax
// ("0.000 Pump.Flow = 1.000").
namespace Mivotor.Torrerix.InstrumentMethod.Interfaces
{
    public enum MethodType
    {
        InstrumentMethod,
        EmergencyMethod,
        /// <summary>A method built to send steps to a running instrument at once.</summary>
        Online,
        /// <summary>
        /// Invalid is declared as this same value, so Invalid == maxValue; MethodFactory refuses
        /// it.
        /// </summary>
        maxValue,
        /// <summary>No method type (e.g. for a script type without one).</summary>
        Invalid = maxValue,
    }

    /// <summary>
    /// If, ElseIf and Else are accepted only by an IfBlock; While and Trigger both count as steps
    /// and hold steps themselves.
    /// </summary>
    public enum NodeType
    {
        Method,
        Stage,
        TimeStep,
        PropertyStep,
        CommandStep,
        UnresolvedStep,
        Comment,
        IfBlock,
        If,
        ElseIf,
        Else,
        While,
        Trigger,
    }

    public enum SyntaxNodeEditContext
    {
        None,
    }

    /// <summary>The part of a node an error is about.</summary>
    public enum SyntaxNodeProperty
    {
        None,
        Symbol,
        Command,
        PropertyValue,
        ParameterList,
        Condition,
        Comment,
        SequenceElement,
        SequenceElementList,
    }

    /// <summary>
    /// Nodes append these in GetErrors; Property names the part of the node the message is about.
    /// </summary>
    public struct SyntaxNodeError
    {
        public SyntaxNodeError(SyntaxNodeProperty property, string message)
            : this()
        {
            Property = property;
            Message = message;
        }

        public SyntaxNodeProperty Property { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>An edit the method's structure does not allow (a node in the wrong place, two time steps at one time).</summary>
    [Serializable]
    public class SemanticException : Exception
    {
        public SemanticException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// In the implementation, GetErrors and HasError look at the node's own state only, never at
    /// its children, so checking a whole method means walking Descendants.
    /// </summary>
    public interface ISyntaxNode
    {
        NodeType NodeType { get; }
        ISyntaxNode Parent { get; }
        ISyntaxNodeCollection Children { get; }
        string DisplayName { get; }
        string Comment { get; set; }
        bool HasError { get; }
        /// <summary>
        /// Appends to the caller's list rather than returning one, so errors of many nodes can be
        /// gathered into a single list.
        /// </summary>
        void GetErrors(IList<SyntaxNodeError> errors);
        /// <summary>Takes the node out of its parent.</summary>
        void Remove();
    }

    /// <summary>The children of a node; adding or inserting a node that does not belong there throws <see cref="SemanticException"/>.</summary>
    public interface ISyntaxNodeCollection : IList<ISyntaxNode>
    {
    }

    /// <summary>
    /// MethodDataCollection matches on ID (together with whether the block is binary) when deciding
    /// to replace an existing block.
    /// </summary>
    public interface IMethodDataBlock
    {
        string ID { get; }
    }

    /// <summary>The data blocks stored with a method (plug-in data besides its steps).</summary>
    public interface IMethodDataCollection : IEnumerable<IMethodDataBlock>
    {
        /// <summary>Adds the block, or replaces the block of the same ID.</summary>
        void SetData(IMethodDataBlock block);
        /// <summary>
        /// Returns whether a matching block was found and removed.
        /// </summary>
        bool RemoveData(IMethodDataBlock block);
    }

    public interface IMethod : ISyntaxNode
    {
        MethodType Type { get; }
        /// <summary>
        /// Assigning a different instance raises SymbolTableChanged; assigning the same one does
        /// nothing.
        /// </summary>
        ISymbolTable SymbolTable { get; set; }
        event EventHandler SymbolTableChanged;
        IMethodDataCollection MethodData { get; }
        /// <summary>The stage of that name; a new one (with a first time step) when absent and <paramref name="create"/>.</summary>
        IStageNode GetStage(string name, bool create, SyntaxNodeEditContext editContext);
        /// <summary>A new step on the symbol of the path (property or command step); null when the path names no symbol.</summary>
        ISymbolStepNode CreateSymbolStep(string symbolPath);
        /// <summary>
        /// Returns null for a null symbol; a symbol that is neither property nor command gives an
        /// unresolved step, not null.
        /// </summary>
        ISymbolStepNode CreateSymbolStep(ISymbol symbol);
        /// <summary>
        /// The new time step is detached; adding it to a stage that already has that time throws
        /// SemanticException.
        /// </summary>
        ITimeStepNode CreateTimeStep(MethodTime time);
        ICommentNode CreateComment();
        IIfBlockNode CreateIfBlock();
        /// <summary>A new If, ElseIf, Else, While or Trigger node.</summary>
        ISyntaxNode CreateConditional(NodeType nodeType);
    }

    /// <summary>
    /// Method.GetStage sets IsTimeTableSection for the names Run, Method and Gradient, compared
    /// case-sensitively.
    /// </summary>
    public sealed class StageDefinition
    {
        public StageDefinition(string name, bool isTimeTableSection)
        {
            Name = name;
            IsTimeTableSection = isTimeTableSection;
        }

        public string Name { get; private set; }
        /// <summary>Whether the stage is the run's time table (its steps are timed from the injection).</summary>
        public bool IsTimeTableSection { get; private set; }
    }

    public interface IStageNode : ISyntaxNode
    {
        StageDefinition Definition { get; }
        /// <summary>The time of the stage's last time step; setting it adds a time step there.</summary>
        MethodTime Time { get; set; }
        /// <summary>
        /// The last time step's time, or zero when the stage has no time step or only an initial
        /// one.
        /// </summary>
        MethodTime Duration { get; }
        /// <summary>
        /// Finds the time step at exactly that time; when absent and create is true it makes one
        /// and inserts it in time order, otherwise it returns null.
        /// </summary>
        ITimeStepNode GetOrCreateTimeStepNode(MethodTime time, bool create, SyntaxNodeEditContext editContext);
    }

    public interface ITimeStepNode : ISyntaxNode
    {
        /// <summary>Setting a time another time step of the stage has throws <see cref="SemanticException"/>.</summary>
        MethodTime Time { get; set; }
    }

    public interface IValueExpression
    {
        /// <summary>Reads the text; an invalid text throws <see cref="ExpressionException"/> and keeps the old value.</summary>
        void Parse(string text, ExpressionParseOptions options);
        string Format(ExpressionFormatOptions options);
        /// <summary>What is wrong with the current value; null when nothing.</summary>
        ExpressionException ValueError { get; }
        /// <summary>
        /// In the implementation both getters return null while the value is a symbol reference.
        /// </summary>
        double? ValueAsConstantDouble { get; set; }
        string ValueAsConstantString { get; set; }
        /// <summary>The type the value must have; null for a condition.</summary>
        IType ResultType { get; }
    }

    public interface ISymbolStepNode : ISyntaxNode
    {
        /// <summary>The step's symbol in the method's symbol table; null when the table has none of its path.</summary>
        ISymbol Symbol { get; }
        /// <summary>
        /// Kept as given at creation; Symbol is looked up again on each read, so replacing the
        /// method's table re-resolves it.
        /// </summary>
        string SymbolPath { get; }
    }

    public interface IPropertyStepNode : ISymbolStepNode
    {
        IValueExpression ValueExpression { get; }
    }

    public interface ICommandStepParameter
    {
        ISymbol Symbol { get; }
        IValueExpression Expression { get; }
    }

    public interface ICommandStepParameterCollection : IEnumerable<ICommandStepParameter>
    {
        /// <summary>
        /// The number of parameters the command's symbol declares, whether or not they have values.
        /// </summary>
        int Count { get; }
        /// <summary>The whole list ("A = 1, B = 2"): its error is the first parameter's error.</summary>
        IValueExpression Expression { get; }
    }

    public interface ICommandStepNode : ISymbolStepNode
    {
        ICommandStepParameterCollection StepParameters { get; }
        IValueExpression ParameterListExpression { get; }
        /// <summary>Reads "name = value" pairs separated by the list separator of the culture.</summary>
        void Parse(string parameterList, bool currentCulture);
    }

    public interface IUnresolvedStepNode : ISymbolStepNode
    {
    }

    public interface ICommentNode : ISyntaxNode
    {
    }

    public interface IIfBlockNode : ISyntaxNode
    {
    }

    public interface IConditionNode : ISyntaxNode
    {
        IValueExpression ConditionExpression { get; }
    }

    public interface IIfNode : IConditionNode
    {
    }

    public interface IElseIfNode : IConditionNode
    {
    }

    public interface IElseNode : ISyntaxNode
    {
    }

    public interface IWhileNode : IConditionNode
    {
    }

    /// <summary>Steps run when the condition (an external signal) becomes true.</summary>
    public interface ITriggerNode : IConditionNode
    {
        /// <summary>
        /// For every condition node in the implementation, this is an empty list whose Expression
        /// is the condition itself.
        /// </summary>
        ICommandStepParameterCollection StepParameters { get; }
    }

    /// <summary>
    /// Children are read live, so changing the tree while enumerating makes the underlying list
    /// enumerator throw InvalidOperationException.
    /// </summary>
    public static class SyntaxNodeExtensions
    {
        /// <summary>All nodes below the node, depth first.</summary>
        public static IEnumerable<ISyntaxNode> Descendants(this ISyntaxNode node)
        {
            foreach (ISyntaxNode child in node.Children)
            {
                yield return child;
                foreach (ISyntaxNode descendant in child.Descendants())
                    yield return descendant;
            }
        }
    }
}

namespace Mivotor.Torrerix.InstrumentMethod.Interfaces.DataBlocks
{
    /// <summary>Names a plug-in's data block: the driver, the symbol (if any) and the data type.</summary>
    public sealed class PlugInDataBlockId : IEquatable<PlugInDataBlockId>
    {
        public PlugInDataBlockId(string driverId, string symbolName, string dataTypeId)
        {
            DriverId = driverId;
            SymbolName = symbolName;
            DataTypeId = dataTypeId;
        }

        public string DriverId { get; private set; }
        public string SymbolName { get; private set; }
        public string DataTypeId { get; private set; }

        /// <summary>
        /// All three parts are compared with string ==, which is ordinal; a null part equals only
        /// null.
        /// </summary>
        public bool Equals(PlugInDataBlockId other)
        {
            return other != null && DriverId == other.DriverId && SymbolName == other.SymbolName && DataTypeId == other.DataTypeId;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PlugInDataBlockId);
        }

        /// <summary>
        /// Hashes the joined text, so IDs that are Equal hash alike; a null and an empty part give
        /// the same text but are not Equal, which only costs a collision.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        /// <summary>"driver/symbol/data type": the block's ID in the method.</summary>
        public override string ToString()
        {
            // ("Pump", null, "Curve") gives "Pump//Curve"; null parts become empty text in the
            // concatenation.
            return DriverId + "/" + SymbolName + "/" + DataTypeId;
        }
    }

    /// <summary>A plug-in block of the older form: binary data under the ID "driver.datatype".</summary>
    public interface IPlugInBinaryDataBlock : IMethodDataBlock
    {
        byte[] Data { get; set; }
    }

    /// <summary>A plug-in block: binary data and its readable form.</summary>
    public interface IPlugInDataBlock : IFormattableMethodDataBlock
    {
        PlugInDataBlockId DataBlockId { get; }
        byte[] BinaryData { get; }
    }
}

namespace Mivotor.Torrerix.InstrumentMethod.Interfaces.FormattedData
{
    /// <summary>A data block with a readable (printable) form.</summary>
    public interface IFormattableMethodDataBlock : IMethodDataBlock
    {
        string TypeLongDisplayName { get; }
        string TypeShortDisplayName { get; }
        string FormattedXmlData { get; }
    }
}

namespace Mivotor.Torrerix.InstrumentMethod.Implementation
{
    /// <summary>
    /// Assigning the table through the property raises SymbolTableChanged, but no one can have
    /// subscribed to the new object yet; a null table leaves the field as it was.
    /// </summary>
    public static class MethodFactory
    {
        public static IMethod CreateMethod(ISymbolTable symbolTable, MethodType methodType)
        {
            if (methodType == MethodType.Invalid)
                throw new ArgumentOutOfRangeException("methodType");
            return new Method(methodType) { SymbolTable = symbolTable };
        }
    }

    /// <summary>The older plug-in blocks: binary "driver.datatype" and its readable form "driver.datatype.Formatted".</summary>
    public static class BinaryPlugInDataBlockHelper
    {
        public const string FormattedSuffix = ".Formatted";

        /// <summary>The driver of a binary block's ID (the part before the first dot); null when the ID has none.</summary>
        public static string GetBinaryDataBlockDriverId(string id)
        {
            // "Pump.Curve" has its dot at 4 and gives "Pump"; ".Curve" (dot at 0), text without a
            // dot and a null ID all give null.
            int dot = id == null ? -1 : id.IndexOf('.');
            return dot > 0 ? id.Substring(0, dot) : null;
        }

        public static IFormattableMethodDataBlock FindLegacyFormattableDataBlock(IMethodDataCollection methodData, string binaryId)
        {
            // IPlugInDataBlock also implements IFormattableMethodDataBlock, so it is excluded to
            // find only the older form. For binaryId "Pump.Curve" this looks for ID
            // "Pump.Curve.Formatted" with ordinal equality, and the first match wins.
            return methodData.OfType<IFormattableMethodDataBlock>().FirstOrDefault(block => !(block is IPlugInDataBlock) && block.ID == binaryId + FormattedSuffix);
        }
    }

    /// <summary>
    /// Keeps the array reference it is given; writing Data replaces that reference.
    /// </summary>
    public sealed class BinaryDataBlock : IPlugInBinaryDataBlock
    {
        public BinaryDataBlock(string id, byte[] data)
        {
            ID = id;
            Data = data;
        }

        public string ID { get; private set; }
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// All values are fixed at construction; changing the readable form means creating a new block.
    /// </summary>
    public sealed class FormattableDataBlock : IFormattableMethodDataBlock
    {
        public FormattableDataBlock(string id, string shortName, string longName, string xml)
        {
            ID = id;
            TypeShortDisplayName = shortName;
            TypeLongDisplayName = longName;
            FormattedXmlData = xml;
        }

        public string ID { get; private set; }
        public string TypeLongDisplayName { get; private set; }
        public string TypeShortDisplayName { get; private set; }
        public string FormattedXmlData { get; private set; }
    }

    public sealed class PlugInDataBlock : IPlugInDataBlock
    {
        public PlugInDataBlock(PlugInDataBlockId id, byte[] data)
        {
            DataBlockId = id;
            // Goes through Update so BinaryData and FormattedXmlData are set together from the
            // first moment.
            Update(data);
        }

        public string ID
        {
            // Computed from DataBlockId on every read, so it always has the form
            // driver/symbol/data type.
            get { return DataBlockId.ToString(); }
        }

        public PlugInDataBlockId DataBlockId { get; private set; }
        public byte[] BinaryData { get; private set; }

        public string TypeShortDisplayName
        {
            get { return DataBlockId.DataTypeId; }
        }

        public string TypeLongDisplayName
        {
            // ("Pump", "", "Curve") gives "Pump Curve"; with symbol "Valve1" it gives "Pump Valve1
            // Curve".
            get { return string.IsNullOrEmpty(DataBlockId.SymbolName) ? DataBlockId.DriverId + " " + DataBlockId.DataTypeId : DataBlockId.DriverId + " " + DataBlockId.SymbolName + " " + DataBlockId.DataTypeId; }
        }

        public string FormattedXmlData { get; private set; }

        public void Update(byte[] data)
        {
            BinaryData = data;
            // Rebuilding the XML on each update keeps the readable form matching the binary data;
            // nothing else sets either property.
            FormattedXmlData = Format(DataBlockId.DriverId, DataBlockId.SymbolName, DataBlockId.DataTypeId, data);
        }

        /// <summary>The readable form of a block: its names and its data (Base64).</summary>
        public static string Format(string driverId, string symbolName, string dataTypeId, byte[] data)
        {
            // XAttribute throws ArgumentNullException on a null value, hence the empty-string
            // fallbacks. Null data and an empty array both give Size 0 and no content. Three bytes
            // give Size 3 and four Base64 characters.
            var element = new System.Xml.Linq.XElement("PlugInData",
                new System.Xml.Linq.XAttribute("DriverId", driverId ?? string.Empty),
                new System.Xml.Linq.XAttribute("SymbolName", symbolName ?? string.Empty),
                new System.Xml.Linq.XAttribute("DataTypeId", dataTypeId ?? string.Empty),
                new System.Xml.Linq.XAttribute("Size", data == null ? 0 : data.Length),
                data == null ? string.Empty : Convert.ToBase64String(data));
            return element.ToString();
        }
    }

    internal sealed class MethodDataCollection : IMethodDataCollection
    {
        private readonly List<IMethodDataBlock> m_Blocks = new List<IMethodDataBlock>();

        public void SetData(IMethodDataBlock block)
        {
            // Matches on ID and on being binary or not. A binary block "X" and a formatted block
            // "X" both stay, while a second formatted "X" replaces the first at its position,
            // keeping the order.
            int index = m_Blocks.FindIndex(existing => existing.ID == block.ID && (existing is IPlugInBinaryDataBlock) == (block is IPlugInBinaryDataBlock));
            if (index >= 0)
                m_Blocks[index] = block;
            else
                m_Blocks.Add(block);
        }

        public bool RemoveData(IMethodDataBlock block)
        {
            // List.Remove uses Equals; none of the block classes here override it, so for them the
            // same instance must be passed.
            return m_Blocks.Remove(block);
        }

        public IEnumerator<IMethodDataBlock> GetEnumerator()
        {
            // Enumerates a snapshot copy, so SetData or RemoveData during a foreach does not break
            // the loop.
            return m_Blocks.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The children of a node: what a node may hold is the node's rule.</summary>
    internal sealed class NodeCollection : Collection<ISyntaxNode>, ISyntaxNodeCollection
    {
        private readonly Node m_Owner;

        public NodeCollection(Node owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Add, Insert, the indexer setter, Remove and Clear of Collection&lt;T&gt; all route
        /// through these overrides, so every change to a tree passes the checks.
        /// </summary>
        protected override void InsertItem(int index, ISyntaxNode item)
        {
            var node = item as Node;
            // Only Node instances can enter, and the owner's Accepts decides which ones; a null
            // item is reported as "nothing".
            if (node == null || !m_Owner.Accepts(node))
                throw new SemanticException(string.Format(CultureInfo.InvariantCulture, "{0} cannot hold {1}.", m_Owner.NodeType, item == null ? "nothing" : item.NodeType.ToString()));
            // A node must be detached first, so moving one means Remove and then Add.
            if (node.Parent != null)
                throw new SemanticException(string.Format(CultureInfo.InvariantCulture, "The {0} is part of the method already.", node.DisplayName));
            // For the root the owner's Method is null, which skips this test; Method.Accepts then
            // compares node.Method with itself.
            if (node.Method != m_Owner.Method && m_Owner.Method != null)
                throw new SemanticException("The node belongs to another method.");
            // The requested index is only a hint: a stage re-sorts by time and an if block always
            // appends.
            base.InsertItem(m_Owner.InsertIndex(node, index), item);
            // Parent is set only after the insert succeeded, so a throw above leaves the node
            // detached.
            node.Parent = m_Owner;
        }

        protected override void SetItem(int index, ISyntaxNode item)
        {
            // A replacement is a removal followed by a checked insert, so the new node meets the
            // same rules and ordering as an added one.
            RemoveItem(index);
            InsertItem(index, item);
        }

        /// <summary>
        /// The parent link is cleared before the list entry goes, so Parent is null exactly for
        /// detached nodes.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            ((Node)this[index]).Parent = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Every child is detached, so each can be added elsewhere afterwards.
            foreach (Node node in this)
                node.Parent = null;
            base.ClearItems();
        }
    }

    internal abstract class Node : ISyntaxNode
    {
        protected Node(Method method, NodeType nodeType)
        {
            Method = method;
            NodeType = nodeType;
            Children = new NodeCollection(this);
            // Starts empty rather than null, because Write reads Comment.Length.
            Comment = string.Empty;
        }

        /// <summary>
        /// The owning method, given at creation and never changed; null only for the Method root
        /// itself.
        /// </summary>
        public Method Method { get; private set; }
        public NodeType NodeType { get; private set; }
        public ISyntaxNode Parent { get; internal set; }
        public ISyntaxNodeCollection Children { get; private set; }
        public string Comment { get; set; }
        public abstract string DisplayName { get; }

        /// <summary>
        /// Builds a fresh list on each read, so the answer follows the current symbol table and
        /// values.
        /// </summary>
        public bool HasError
        {
            get
            {
                var errors = new List<SyntaxNodeError>();
                GetErrors(errors);
                return errors.Count > 0;
            }
        }

        public virtual void GetErrors(IList<SyntaxNodeError> errors)
        {
        }

        /// <summary>
        /// Does nothing when detached; removing through the parent's collection is what clears
        /// Parent.
        /// </summary>
        public void Remove()
        {
            if (Parent != null)
                Parent.Children.Remove(this);
        }

        /// <summary>
        /// Leaf nodes (symbol steps, comments) keep this, so anything added to them throws
        /// SemanticException.
        /// </summary>
        public virtual bool Accepts(Node node)
        {
            return false;
        }

        /// <summary>
        /// Keeps the caller's index; only StageNode and IfBlockNode reorder.
        /// </summary>
        public virtual int InsertIndex(Node node, int index)
        {
            return index;
        }

        /// <summary>The node and what it holds, one line each, indented by depth.</summary>
        public virtual void Write(StringBuilder text, string indent)
        {
            // A step "Pump.Flow = 1.000" with comment "start" writes "Pump.Flow = 1.000  ;start".
            // A CommentNode skips the suffix because its line already is the comment. Children go
            // 4 spaces deeper.
            text.Append(indent).Append(Line());
            if (Comment.Length > 0 && !(this is CommentNode))
                text.Append("  ;").Append(Comment);
            text.AppendLine();
            foreach (Node child in Children)
                child.Write(text, indent + "    ");
        }

        protected abstract string Line();

        /// <summary>
        /// Only the node's own line, without comment or children; Method overrides this to give the
        /// whole text.
        /// </summary>
        public override string ToString()
        {
            return Line();
        }

        // steps that a time step, a branch, a while or a trigger hold
        protected static bool IsStep(Node node)
        {
            // && binds tighter than ||, so the last clause reads "a condition node that is While
            // or Trigger". If and ElseIf nodes are condition nodes yet are no steps, and Else,
            // stages and time steps are no steps either.
            return node is SymbolStepNode || node is CommentNode || node is IfBlockNode || node is ConditionNode && (node.NodeType == NodeType.While || node.NodeType == NodeType.Trigger);
        }
    }

    internal sealed class Method : Node, IMethod
    {
        /// <summary>
        /// Stage names that GetStage marks as time table sections.
        /// </summary>
        private static readonly string[] s_TimeTableStages = { "Run", "Method", "Gradient" };
        private ISymbolTable m_SymbolTable;
        private readonly MethodDataCollection m_MethodData = new MethodDataCollection();

        /// <summary>
        /// Passes null as the owning method, so Method.Method is null for the root; NodeCollection
        /// relies on that.
        /// </summary>
        public Method(MethodType type) : base(null, NodeType.Method)
        {
            Type = type;
        }

        public MethodType Type { get; private set; }

        public event EventHandler SymbolTableChanged;

        public ISymbolTable SymbolTable
        {
            get { return m_SymbolTable; }
            set
            {
                if (m_SymbolTable == value)
                    return;
                m_SymbolTable = value;
                // The null-conditional call makes a change with no subscribers a plain assignment.
                SymbolTableChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IMethodDataCollection MethodData
        {
            get { return m_MethodData; }
        }

        public override string DisplayName
        {
            get { return Type.ToString(); }
        }

        public override bool Accepts(Node node)
        {
            // Takes only stages created by this method whose name (ordinal) is not present yet, so
            // stage names stay unique.
            return node is StageNode && node.Method == this && !Children.OfType<StageNode>().Any(stage => stage.Definition.Name == ((StageNode)node).Definition.Name);
        }

        public IStageNode GetStage(string name, bool create, SyntaxNodeEditContext editContext)
        {
            IStageNode stage = Children.OfType<IStageNode>().FirstOrDefault(node => node.Definition.Name == name);
            if (stage == null && create)
            {
                // The new stage gets a time step at 0 minutes before it joins the method, so a
                // created stage never starts empty. Absent with create false gives null.
                var node = new StageNode(this, new StageDefinition(name, s_TimeTableStages.Contains(name)));
                node.Children.Add(new TimeStepNode(this, MethodTime.FromMinutes(0)));
                Children.Add(node);
                stage = node;
            }
            return stage;
        }

        public ISymbolStepNode CreateSymbolStep(string symbolPath)
        {
            // Looks the path up with the table's Child; no table or no symbol gives null rather
            // than an unresolved step.
            ISymbol symbol = m_SymbolTable == null ? null : m_SymbolTable.Child(symbolPath);
            return symbol == null ? null : CreateSymbolStep(symbol);
        }

        public ISymbolStepNode CreateSymbolStep(ISymbol symbol)
        {
            if (symbol == null)
                return null;
            // Property is tested before command. The node keeps only the path, and its symbol is
            // looked up again whenever read.
            if (symbol is IProperty)
                return new PropertyStepNode(this, symbol.Path);
            if (symbol is ICommand)
                return new CommandStepNode(this, symbol.Path);
            return new UnresolvedStepNode(this, symbol.Path);
        }

        public ITimeStepNode CreateTimeStep(MethodTime time)
        {
            return new TimeStepNode(this, time);
        }

        public ICommentNode CreateComment()
        {
            return new CommentNode(this);
        }

        public IIfBlockNode CreateIfBlock()
        {
            return new IfBlockNode(this);
        }

        public ISyntaxNode CreateConditional(NodeType nodeType)
        {
            switch (nodeType)
            {
                case NodeType.If:
                    return new IfNode(this);
                case NodeType.ElseIf:
                    return new ElseIfNode(this);
                case NodeType.While:
                    return new WhileNode(this);
                case NodeType.Trigger:
                    return new TriggerNode(this);
                case NodeType.Else:
                    return new ElseNode(this);
                default:
                    // IfBlock is made by CreateIfBlock; steps, stages and time steps have their
                    // own factories and are rejected here.
                    throw new ArgumentOutOfRangeException("nodeType");
            }
        }

        protected override string Line()
        {
            // ";InstrumentMethod" for example; Method.ToString writes only the stages, so this
            // line never appears in the method text.
            return ";" + Type;
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            // Each stage starts at column 0. A stage "Run" with a step at 0 minutes gives "[Run]"
            // and then "       0.000 Pump.Flow = 1.000".
            foreach (Node stage in Children)
                stage.Write(text, string.Empty);
            return text.ToString();
        }
    }

    internal sealed class StageNode : Node, IStageNode
    {
        public StageNode(Method method, StageDefinition definition) : base(method, NodeType.Stage)
        {
            Definition = definition;
        }

        public StageDefinition Definition { get; private set; }

        public override string DisplayName
        {
            get { return Definition.Name; }
        }

        /// <summary>
        /// Reading gives the last time step's time; setting adds a time step at the value, or
        /// nothing when one is there. With steps at 0 and 5, setting 2 adds a step and Time still
        /// reads 5.
        /// </summary>
        public MethodTime Time
        {
            get { return Duration; }
            set { GetOrCreateTimeStepNode(value, true, SyntaxNodeEditContext.None); }
        }

        public MethodTime Duration
        {
            get
            {
                var last = Children.OfType<ITimeStepNode>().LastOrDefault();
                // The last in list order is the latest, because InsertIndex keeps the list sorted
                // by time.
                return last == null || last.Time.IsInitial ? MethodTime.FromMinutes(0) : last.Time;
            }
        }

        public ITimeStepNode GetOrCreateTimeStepNode(MethodTime time, bool create, SyntaxNodeEditContext editContext)
        {
            // Exact Equals, so a time step only matches an identical time.
            ITimeStepNode step = Children.OfType<ITimeStepNode>().FirstOrDefault(node => node.Time.Equals(time));
            if (step == null && create)
            {
                step = new TimeStepNode(Method, time);
                // Going through Children.Add applies Accepts and InsertIndex, so the new step
                // lands in time order.
                Children.Add(step);
            }
            return step;
        }

        public override bool Accepts(Node node)
        {
            var timeStep = node as TimeStepNode;
            // Rejects anything but time steps, and any time already present; the rejection
            // surfaces as SemanticException from NodeCollection.
            return timeStep != null && !Children.OfType<ITimeStepNode>().Any(other => other.Time.Equals(timeStep.Time));
        }

        // time steps stand in time order, whatever index they are inserted at
        public override int InsertIndex(Node node, int index)
        {
            // Ignores the caller's index and finds the first step not earlier than the new time.
            // Times 0, 2, 5 and a new 3 give position 2, and equal times cannot occur because
            // Accepts refused them.
            MethodTime time = ((TimeStepNode)node).Time;
            int position = 0;
            while (position < Children.Count && ((ITimeStepNode)Children[position]).Time.CompareTo(time) < 0)
                position++;
            return position;
        }

        protected override string Line()
        {
            // The stage's header line, e.g. "[Run]".
            return "[" + Definition.Name + "]";
        }
    }

    internal sealed class TimeStepNode : Node, ITimeStepNode
    {
        private MethodTime m_Time;

        public TimeStepNode(Method method, MethodTime time) : base(method, NodeType.TimeStep)
        {
            m_Time = time;
        }

        public MethodTime Time
        {
            get { return m_Time; }
            set
            {
                // Only an attached step with a changed time needs the stage's rules; a detached
                // step or an unchanged time just stores the value.
                var stage = Parent as StageNode;
                if (stage != null && !value.Equals(m_Time))
                {
                    // Checked before removal, so a clash throws and the step stays where it was.
                    if (stage.Children.OfType<ITimeStepNode>().Any(other => other != this && other.Time.Equals(value)))
                        throw new SemanticException(string.Format(CultureInfo.InvariantCulture, "The stage has a time step at {0} already.", Text(value)));
                    // The step leaves the stage, takes the new time, and re-enters through Add, so
                    // InsertIndex re-sorts it by that time. Parent is null in between, which
                    // passes NodeCollection's "already part" check.
                    stage.Children.Remove(this);
                    m_Time = value;
                    stage.Children.Add(this);
                    return;
                }
                m_Time = value;
            }
        }

        public override string DisplayName
        {
            get { return Text(m_Time); }
        }

        public override bool Accepts(Node node)
        {
            return IsStep(node);
        }

        /// <summary>
        /// Writes no line of its own and drops its own comment. The time, padded to 8 characters,
        /// prefixes every child line instead, and a time step without children writes nothing. At 0
        /// minutes the prefix is indent plus "   0.000 ".
        /// </summary>
        public override void Write(StringBuilder text, string indent)
        {
            foreach (Node child in Children)
                child.Write(text, indent + Text(m_Time).PadLeft(8) + " ");
        }

        protected override string Line()
        {
            return Text(m_Time);
        }

        internal static string Text(MethodTime time)
        {
            // 1.5 minutes gives "1.500" in every culture; an initial time gives "Initial".
            return time.IsInitial ? "Initial" : time.Minutes.ToString("F3", CultureInfo.InvariantCulture);
        }
    }

    internal abstract class SymbolStepNode : Node, ISymbolStepNode
    {
        protected SymbolStepNode(Method method, NodeType nodeType, string symbolPath) : base(method, nodeType)
        {
            SymbolPath = symbolPath;
        }

        public string SymbolPath { get; private set; }

        public ISymbol Symbol
        {
            // Looked up on each read, so the result follows the method's current table; no table
            // gives null.
            get { return Method.SymbolTable == null ? null : Method.SymbolTable.Child(SymbolPath); }
        }

        public override string DisplayName
        {
            get { return SymbolPath; }
        }

        public override void GetErrors(IList<SyntaxNodeError> errors)
        {
            // A missing table counts too, since Symbol is then null.
            if (Symbol == null)
                errors.Add(new SyntaxNodeError(SyntaxNodeProperty.Symbol, string.Format(CultureInfo.InvariantCulture, "The instrument has no symbol {0}.", SymbolPath)));
        }
    }

    internal sealed class PropertyStepNode : SymbolStepNode, IPropertyStepNode
    {
        public PropertyStepNode(Method method, string symbolPath) : base(method, NodeType.PropertyStep, symbolPath)
        {
            // The type delegate reads Symbol on each call, so the value's type follows the table.
            // With no such property the type is null, and the expression then takes any non-empty
            // text the way a condition does.
            ValueExpression = new ValueExpression(method, () => { var property = Symbol as IProperty; return property == null ? null : property.ValueType; }, false);
        }

        public IValueExpression ValueExpression { get; private set; }

        public override void GetErrors(IList<SyntaxNodeError> errors)
        {
            base.GetErrors(errors);
            // Value errors are added only when the symbol resolves, so a missing symbol gives one
            // error, not two.
            if (Symbol != null && ValueExpression.ValueError != null)
                errors.Add(new SyntaxNodeError(SyntaxNodeProperty.PropertyValue, ValueExpression.ValueError.Message));
        }

        protected override string Line()
        {
            // Gives, for a numeric type with 3 digits, "Pump.Flow = 1.000"; an unset value gives
            // "Pump.Flow = ".
            return SymbolPath + " = " + ValueExpression.Format(ExpressionFormatOptions.Inline);
        }
    }

    internal sealed class CommandStepNode : SymbolStepNode, ICommandStepNode
    {
        private ParameterCollection m_Parameters;

        public CommandStepNode(Method method, string symbolPath) : base(method, NodeType.CommandStep, symbolPath)
        {
        }

        public ICommandStepParameterCollection StepParameters
        {
            // Rebuilt when never built, or when it was built empty and the symbol now has
            // IParameter children (a table set later). Once non-empty it is kept, with its values,
            // even if the table changes.
            get
            {
                // built from the command's parameters when first read (the table may come later)
                if (m_Parameters == null || m_Parameters.Count == 0 && Symbol != null && Symbol.Children.OfType<IParameter>().Any())
                    m_Parameters = new ParameterCollection(Method, Symbol == null ? Enumerable.Empty<ISymbol>() : Symbol.Children.OfType<IParameter>());
                return m_Parameters;
            }
        }

        public IValueExpression ParameterListExpression
        {
            get { return StepParameters.Expression; }
        }

        public void Parse(string parameterList, bool currentCulture)
        {
            // The culture decides both the list separator and, through the parse option, the
            // number format; the invariant separator is ",".
            CultureInfo culture = currentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
            var values = new List<KeyValuePair<ICommandStepParameter, string>>();
            // All pairs are resolved before any value is parsed, so an unknown name or a pair
            // without '=' throws with nothing changed. "Volume = 5, Speed = 2" yields names
            // "Volume" and "Speed", matched case-insensitively, and values "5" and "2".
            foreach (string pair in parameterList.Split(new[] { culture.TextInfo.ListSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string name = (equals < 0 ? pair : pair.Substring(0, equals)).Trim();
                ICommandStepParameter parameter = StepParameters.FirstOrDefault(candidate => string.Equals(candidate.Symbol.Name, name, StringComparison.OrdinalIgnoreCase));
                if (parameter == null || equals < 0)
                    throw new ExpressionException(string.Format(CultureInfo.InvariantCulture, "{0} has no parameter {1}.", SymbolPath, name));
                values.Add(new KeyValuePair<ICommandStepParameter, string>(parameter, pair.Substring(equals + 1).Trim()));
            }
            foreach (KeyValuePair<ICommandStepParameter, string> value in values)
                value.Key.Expression.Parse(value.Value, currentCulture ? ExpressionParseOptions.CurrentCulture : ExpressionParseOptions.None);
        }

        public override void GetErrors(IList<SyntaxNodeError> errors)
        {
            base.GetErrors(errors);
            // The list's error is that of the first parameter in error, such as a required
            // parameter left unset.
            if (Symbol != null && ParameterListExpression.ValueError != null)
                errors.Add(new SyntaxNodeError(SyntaxNodeProperty.ParameterList, ParameterListExpression.ValueError.Message));
        }

        protected override string Line()
        {
            string parameters = ParameterListExpression.Format(ExpressionFormatOptions.Inline);
            // "Valve.Open" with no set parameters, or "Valve.Open Position = 2.000" when one has a
            // value.
            return parameters.Length == 0 ? SymbolPath : SymbolPath + " " + parameters;
        }
    }

    internal sealed class UnresolvedStepNode : SymbolStepNode, IUnresolvedStepNode
    {
        public UnresolvedStepNode(Method method, string symbolPath) : base(method, NodeType.UnresolvedStep, symbolPath)
        {
        }

        /// <summary>
        /// Does not call the base, so an unresolved step always has exactly this one symbol error.
        /// </summary>
        public override void GetErrors(IList<SyntaxNodeError> errors)
        {
            errors.Add(new SyntaxNodeError(SyntaxNodeProperty.Symbol, string.Format(CultureInfo.InvariantCulture, "{0} is no property or command.", SymbolPath)));
        }

        protected override string Line()
        {
            return SymbolPath;
        }
    }

    internal sealed class CommentNode : Node, ICommentNode
    {
        public CommentNode(Method method) : base(method, NodeType.Comment)
        {
        }

        public override string DisplayName
        {
            get { return Comment; }
        }

        protected override string Line()
        {
            // The comment itself on its own line, e.g. ";start"; Write skips the trailing comment
            // for this node so it is not doubled.
            return ";" + Comment;
        }
    }

    internal sealed class IfBlockNode : Node, IIfBlockNode
    {
        public IfBlockNode(Method method) : base(method, NodeType.IfBlock)
        {
        }

        public override string DisplayName
        {
            get { return "If"; }
        }

        // an If first, then ElseIf branches, an Else last
        public override bool Accepts(Node node)
        {
            switch (node.NodeType)
            {
                case NodeType.If:
                    // An If only as the first child; since nothing else is accepted while empty,
                    // the block always starts with If.
                    return Children.Count == 0;
                case NodeType.ElseIf:
                case NodeType.Else:
                    // ElseIf and Else may follow anything but an Else, so after an Else the block
                    // takes nothing more.
                    return Children.Count > 0 && Children[Children.Count - 1].NodeType != NodeType.Else;
                default:
                    return false;
            }
        }

        public override int InsertIndex(Node node, int index)
        {
            // Always appends, matching Accepts, which judged the node against the current last
            // child.
            return Children.Count;
        }

        public override void Write(StringBuilder text, string indent)
        {
            // No header line of its own: each branch writes "If …", "ElseIf …" or "Else" at the
            // block's indent with its steps deeper, then "EndIf" closes the block.
            foreach (Node child in Children)
                child.Write(text, indent);
            text.Append(indent).AppendLine("EndIf");
        }

        protected override string Line()
        {
            return "If";
        }
    }

    internal sealed class IfNode : ConditionNode, IIfNode
    {
        public IfNode(Method method) : base(method, NodeType.If)
        {
        }
    }

    internal sealed class ElseIfNode : ConditionNode, IElseIfNode
    {
        public ElseIfNode(Method method) : base(method, NodeType.ElseIf)
        {
        }
    }

    internal sealed class WhileNode : ConditionNode, IWhileNode
    {
        public WhileNode(Method method) : base(method, NodeType.While)
        {
        }
    }

    internal sealed class TriggerNode : ConditionNode, ITriggerNode
    {
        public TriggerNode(Method method) : base(method, NodeType.Trigger)
        {
        }
    }

    internal abstract class ConditionNode : Node, IConditionNode
    {
        private readonly ValueExpression m_Condition;

        protected ConditionNode(Method method, NodeType nodeType) : base(method, nodeType)
        {
            // A null type and required true make the condition free text: empty text throws on
            // Parse, and an unset condition reports "A value is missing.".
            m_Condition = new ValueExpression(method, () => null, true);
            // An empty parameter list whose Expression is the condition, so a trigger's list
            // expression and its ConditionExpression are the same object.
            StepParameters = new ParameterCollection(method, Enumerable.Empty<ISymbol>(), m_Condition);
        }

        public IValueExpression ConditionExpression
        {
            get { return m_Condition; }
        }

        public ICommandStepParameterCollection StepParameters { get; private set; }

        public override string DisplayName
        {
            get { return NodeType.ToString(); }
        }

        public override bool Accepts(Node node)
        {
            return IsStep(node);
        }

        public override void GetErrors(IList<SyntaxNodeError> errors)
        {
            // Only a missing condition can be reported; the text is not checked against symbols.
            if (m_Condition.ValueError != null)
                errors.Add(new SyntaxNodeError(SyntaxNodeProperty.Condition, m_Condition.ValueError.Message));
        }

        protected override string Line()
        {
            // "While Pump.Pressure > 10", or "If " with nothing after it while unset.
            return NodeType + " " + m_Condition.Format(ExpressionFormatOptions.Inline);
        }
    }

    internal sealed class ElseNode : Node, IElseNode
    {
        public ElseNode(Method method) : base(method, NodeType.Else)
        {
        }

        public override string DisplayName
        {
            get { return "Else"; }
        }

        /// <summary>
        /// Holds steps like a branch, but has no condition and so reports no errors.
        /// </summary>
        public override bool Accepts(Node node)
        {
            return IsStep(node);
        }

        protected override string Line()
        {
            return "Else";
        }
    }

    internal sealed class StepParameter : ICommandStepParameter
    {
        public StepParameter(ISymbol symbol, IValueExpression expression)
        {
            Symbol = symbol;
            Expression = expression;
        }

        public ISymbol Symbol { get; private set; }
        public IValueExpression Expression { get; private set; }
    }

    internal sealed class ParameterCollection : ICommandStepParameterCollection
    {
        private readonly List<ICommandStepParameter> m_Parameters;

        public ParameterCollection(Method method, IEnumerable<ISymbol> parameters, IValueExpression listExpression = null)
        {
            // ToList runs the casts here, so every symbol must be an IParameter. The type is read
            // lazily on each use, while Required is read once now.
            m_Parameters = parameters.Select(symbol => (ICommandStepParameter)new StepParameter(symbol,
                new ValueExpression(method, () => ((IParameter)symbol).ValueType, ((IParameter)symbol).Required))).ToList();
            // Without a given list expression, the list reads and formats its own parameters
            // through a ListExpression.
            Expression = listExpression ?? new ListExpression(this);
        }

        public int Count
        {
            get { return m_Parameters.Count; }
        }

        public IValueExpression Expression { get; private set; }

        public IEnumerator<ICommandStepParameter> GetEnumerator()
        {
            return m_Parameters.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A command's parameter list as one expression ("A = 1, B = 2").</summary>
    internal sealed class ListExpression : IValueExpression
    {
        private readonly ParameterCollection m_Parameters;

        public ListExpression(ParameterCollection parameters)
        {
            m_Parameters = parameters;
        }

        public ExpressionException ValueError
        {
            get
            {
                // The first parameter error in declaration order, or null when every parameter is
                // fine.
                return m_Parameters.Select(parameter => parameter.Expression.ValueError).FirstOrDefault(error => error != null);
            }
        }

        public double? ValueAsConstantDouble
        {
            get { return null; }
            // The list has no single constant: the getters give null and the setters throw
            // ArgumentException.
            set { throw new ArgumentException("A parameter list has no single value."); }
        }

        public string ValueAsConstantString
        {
            get { return null; }
            set { throw new ArgumentException("A parameter list has no single value."); }
        }

        public IType ResultType
        {
            get { return null; }
        }

        public void Parse(string text, ExpressionParseOptions options)
        {
            // Values enter one parameter at a time, through each parameter's expression or
            // CommandStepNode.Parse.
            throw new ExpressionException("A parameter list is set parameter by parameter.");
        }

        public string Format(ExpressionFormatOptions options)
        {
            // Unset parameters format empty and are left out, and pairs are joined with ", " in
            // any culture. An unset Speed and a Position of 2 give "Position = 2.000".
            return string.Join(", ", m_Parameters.Where(parameter => parameter.Expression.Format(options).Length > 0)
                .Select(parameter => parameter.Symbol.Name + " = " + parameter.Expression.Format(options)));
        }
    }

    /// <summary>
    /// A value in a method: a constant of the target's type (a number or a named value of a numeric type, a string
    /// of a string type), or a symbol path taken as a reference; a condition's text (no type) is kept as given.
    /// </summary>
    internal sealed class ValueExpression : IValueExpression
    {
        private readonly Method m_Method;
        private readonly Func<IType> m_Type;
        private readonly bool m_Required;
        /// <summary>
        /// Null means no value set; otherwise it is the trimmed text as given, which conditions and
        /// references format back as is.
        /// </summary>
        private string m_Text;
        /// <summary>
        /// For a typed value exactly one of number, string or reference is set alongside the text;
        /// for a condition all three stay null.
        /// </summary>
        private double? m_Number;
        private string m_String;
        private string m_Reference;
        /// <summary>
        /// Remembered so ValueError also skips validation for a value parsed with SkipTypeCheck.
        /// </summary>
        private bool m_SkipTypeCheck;

        public ValueExpression(Method method, Func<IType> type, bool required)
        {
            m_Method = method;
            m_Type = type;
            m_Required = required;
        }

        public IType ResultType
        {
            get { return m_Type(); }
        }

        public ExpressionException ValueError
        {
            get
            {
                IType type = ResultType;
                // Unset is an error when the value is required or untyped, so an optional property
                // left empty is fine and an empty condition is not.
                if (m_Text == null)
                    return m_Required || type == null ? new ExpressionException("A value is missing.") : null;
                // A reference is checked only while a table exists, and it gives an error only
                // when the table lacks that symbol.
                if (m_Reference != null)
                    return m_Method.SymbolTable != null && m_Method.SymbolTable.Child(m_Reference) == null
                        ? new ExpressionException(string.Format(CultureInfo.InvariantCulture, "The instrument has no symbol {0}.", m_Reference)) : null;
                if (type == null || m_SkipTypeCheck)
                    return null;
                // Validation reruns on every read against the current type, so a stored value can
                // turn invalid when the table changes. A number is passed as invariant round-trip
                // ("R") text.
                ParseResult result = type.Validate(m_Number.HasValue ? m_Number.Value.ToString("R", CultureInfo.InvariantCulture) : m_String, null);
                return result.Success ? null : new ExpressionException(Message(result));
            }
        }

        public double? ValueAsConstantDouble
        {
            get { return m_Reference == null ? m_Number : null; }
            set
            {
                // Only numeric types take a number; null clears the value. "R" text makes Parse
                // read back exactly the same double.
                if (!(ResultType is ITypeNumeric))
                    throw new ArgumentException("The value is no number.");
                if (value.HasValue)
                    Parse(value.Value.ToString("R", CultureInfo.InvariantCulture), ExpressionParseOptions.None);
                else
                    Clear();
            }
        }

        public string ValueAsConstantString
        {
            get { return m_Reference == null ? m_String : null; }
            set
            {
                // Any non-numeric type (including none) takes a string; it is quoted so Parse
                // strips the quotes again, and null clears.
                if (ResultType is ITypeNumeric)
                    throw new ArgumentException("The value is no string.");
                if (value != null)
                    Parse("\"" + value + "\"", ExpressionParseOptions.None);
                else
                    Clear();
            }
        }

        public void Parse(string text, ExpressionParseOptions options)
        {
            if (text == null)
                throw new ExpressionException("A value is missing.");
            // Surrounding spaces never count, so "  1.5 " and "1.5" store the same text.
            text = text.Trim();
            IType type = ResultType;
            bool skip = (options & ExpressionParseOptions.SkipTypeCheck) != 0;
            // No type means a condition: any non-empty text is kept verbatim.
            if (type == null)
            {
                if (text.Length == 0)
                    throw new ExpressionException("A condition is missing.");
                Set(text, null, null, null, skip);
                return;
            }
            // A reference only when asked for and the table has a symbol of that path; otherwise
            // the text is read as a constant.
            if ((options & ExpressionParseOptions.SetParameterReference) != 0 && m_Method.SymbolTable != null && m_Method.SymbolTable.Child(text) != null)
            {
                Set(text, null, null, text, skip);
                return;
            }
            var numeric = type as ITypeNumeric;
            if (numeric != null)
            {
                CultureInfo culture = (options & ExpressionParseOptions.CurrentCulture) != 0 ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture;
                // A named discrete value wins over number parsing. Otherwise "1.5" parses in the
                // invariant culture, and with CurrentCulture a German user would type "1,5".
                IDiscreteValue<double> named = numeric.DiscreteValues.FindByName(text);
                double number;
                if (named != null)
                    number = named.Value;
                else if (!double.TryParse(text, NumberStyles.Float, culture, out number))
                    throw new ExpressionException(string.Format(CultureInfo.InvariantCulture, "'{0}' is no number.", text));
                // Check throws before Set, so a rejected value leaves the previous value in place.
                if (!skip)
                    Check(type, number.ToString("R", CultureInfo.InvariantCulture));
                // The text keeps what was typed (e.g. a value's name), but Format rebuilds the
                // output from the number.
                Set(text, number, null, null, skip);
                return;
            }
            // Strips one pair of surrounding quotes, "\"abc\"" becoming abc; unquoted text is
            // taken as it is, and a lone quote stays.
            string value = text.Length >= 2 && text.StartsWith("\"", StringComparison.Ordinal) && text.EndsWith("\"", StringComparison.Ordinal) ? text.Substring(1, text.Length - 2) : text;
            if (!skip)
                Check(type, value);
            Set(text, null, value, null, skip);
        }

        public string Format(ExpressionFormatOptions options)
        {
            // Empty when unset; ListExpression relies on this to leave a parameter out.
            if (m_Text == null)
                return string.Empty;
            if (m_Reference != null || ResultType == null)
                return m_Text;
            var numeric = ResultType as ITypeNumeric;
            if (m_Number.HasValue && numeric != null)
            {
                IDiscreteValue<double> named = numeric.DiscreteValues.Find(m_Number.Value);
                // A value with a name formats as that name; otherwise it uses the type's fixed
                // digits, 3.14159 with 2 digits giving "3.14".
                return named != null ? named.Name : m_Number.Value.ToString("F" + numeric.Digits, CultureInfo.InvariantCulture);
            }
            // Inline output quotes strings so they read as strings within a step line.
            return (options & ExpressionFormatOptions.Inline) != 0 ? "\"" + m_String + "\"" : m_String;
        }

        private static void Check(IType type, string bindingValue)
        {
            ParseResult result = type.Validate(bindingValue, null);
            if (!result.Success)
                throw new ExpressionException(Message(result));
        }

        private static string Message(ParseResult result)
        {
            // Falls back to the error code when the type gives no message.
            return string.IsNullOrEmpty(result.ErrorMessage) ? "The value is invalid (" + result.Error + ")." : result.ErrorMessage;
        }

        private void Set(string text, double? number, string value, string reference, bool skipTypeCheck)
        {
            // All fields are written together, so nothing stale from an earlier kind of value
            // survives.
            m_Text = text;
            m_Number = number;
            m_String = value;
            m_Reference = reference;
            m_SkipTypeCheck = skipTypeCheck;
        }

        private void Clear()
        {
            // Back to the unset state; required or untyped values then report a missing value.
            Set(null, null, null, null, false);
        }
    }
}

namespace Mivotor.Torrerix.InstrumentMethodEditor.DDK
{
    /// <summary>The driver's editor plug-in that makes or reads a data block could not be had.</summary>
    [Serializable]
    public class DDKHostException : Exception
    {
        public DDKHostException(string message) : base(message)
        {
        }
    }

    /// <summary>Makes and updates a method's plug-in data blocks (the binary data and its readable form).</summary>
    public class MethodDataBlockHandler
    {
        /// <summary>The blocks that store the data: the plug-in block first.</summary>
        public IList<IMethodDataBlock> CreateNewPlugInDataBlocks(IMethod method, PlugInDataBlockId id, byte[] binaryData)
        {
            // Fails fast on a missing driver; the only block returned is the combined plug-in
            // block, carrying binary and readable data.
            CheckDriver(id);
            return new List<IMethodDataBlock> { new PlugInDataBlock(id, binaryData) };
        }

        public void UpdateCombinedDataBlock(IMethod method, IPlugInDataBlock block, byte[] binaryData)
        {
            var plugInBlock = block as PlugInDataBlock;
            // Only the PlugInDataBlock class here can be updated; another implementation of the
            // interface throws DDKHostException.
            if (plugInBlock == null)
                throw new DDKHostException("The data block was not made by a plug-in of this method.");
            plugInBlock.Update(binaryData);
        }

        /// <summary>The readable form of an older binary block ("driver.datatype").</summary>
        public IFormattableMethodDataBlock CreateLegacyFormattableDataBlock(IMethod method, PlugInDataBlockId id, byte[] binaryData)
        {
            CheckDriver(id);
            // Driver "Pump" and type "Curve" give binary ID "Pump.Curve" and block ID
            // "Pump.Curve.Formatted", the ID FindLegacyFormattableDataBlock looks for. The XML
            // names the symbol, though the ID does not.
            string binaryId = id.DriverId + "." + id.DataTypeId;
            return new FormattableDataBlock(binaryId + BinaryPlugInDataBlockHelper.FormattedSuffix, id.DataTypeId, id.DriverId + " " + id.DataTypeId,
                PlugInDataBlock.Format(id.DriverId, id.SymbolName, id.DataTypeId, binaryData));
        }

        private static void CheckDriver(PlugInDataBlockId id)
        {
            // Only the driver is required; symbol and data type may be null or empty.
            if (string.IsNullOrEmpty(id.DriverId))
                throw new DDKHostException("A data block needs the driver whose plug-in it belongs to.");
        }
    }
}
