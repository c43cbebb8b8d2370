/*
 * Edits an XML driver configuration in a dialog and writes the edits back into the same XML. The
 * host first sets Configuration, which parses the string and keeps its /Configuration element,
 * then calls ShowConfigurationDialog. That call walks the Driver element's children with FillTree:
 * elements whose children are all elements become tree nodes, and other nodes become string
 * PropertyData entries in a PropertyRepository stored in the parent tree node's Tag. The
 * PropertyGrid reads a repository through ICustomTypeDescriptor and PropertyDataDescriptor.
 * Pressing OK copies each edited value into its source XmlNode's InnerText, so the Configuration
 * getter then returns the changed XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
    public sealed partial class CmDDKGenericCfg : Form, IConfigurationPlugin
    {
        /// <summary>
        /// Holds the /Configuration element parsed by the Configuration setter, and stays null
        /// until that setter runs. PropertyData.UserData points at nodes inside this same document,
        /// so ApplyChanges changes what the getter's OuterXml returns.
        /// </summary>
        XmlNode m_ConfigurationNode;

        /// <summary>
        /// Set at the start of ShowConfigurationDialog, before FillTree runs, because BuildTreeNode
        /// reads its DebugMode while the tree is built. bu_Send_Click also uses it.
        /// </summary>
        IConfigDriverExchange m_DriverExchangeProxy;

        public CmDDKGenericCfg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Recursive walk that skips comments. A node whose non-comment children are all elements
        /// becomes a child tree node, and the walk descends into it. Any other node becomes a
        /// parameter of actNavigationNode. Example: &lt;Port
        /// name="Serial"&gt;&lt;Baud&gt;9600&lt;/Baud&gt;&lt;/Port&gt; yields tree node "Serial"
        /// whose Tag repository holds property "Baud" with value "9600".
        /// </summary>
        private void FillTree(XmlNodeList nodeList, TreeNode actNavigationNode)
        {
            TreeNode actTreeNode;
            IEnumerator nodeEnumerator;

            nodeEnumerator = nodeList.GetEnumerator();
            while (nodeEnumerator.MoveNext())
            {
                XmlNode actNode = (XmlNode)nodeEnumerator.Current;
                if (actNode.NodeType != XmlNodeType.Comment)
                {
                    if (this.HasXmlElements(actNode) == true)
                    {
                        actTreeNode = this.BuildTreeNode(actNode);
                        // A null result means the element is hidden, so its whole subtree is left
                        // out, including its parameters.
                        if (actTreeNode != null)
                        {
                            actNavigationNode.Nodes.Add(actTreeNode);
                            this.FillTree(actNode.ChildNodes, actTreeNode);
                        }
                    }
                    else
                    {
                        this.BuildParameterList(actNavigationNode, actNode);
                    }
                }
            }
        }

        /// <summary>
        /// The label is the "name" attribute when present and non-empty, otherwise the element
        /// name. Returns null for hidden="true" unless the proxy reports DebugMode; an empty hidden
        /// value counts as not hidden.
        /// </summary>
        private TreeNode BuildTreeNode(XmlNode actNode)
        {
            TreeNode storeElement;
            XmlAttribute actNodeAttribute;

            storeElement = new TreeNode();
            actNodeAttribute = actNode.Attributes["name"];
            if (actNodeAttribute == null)
            {
                storeElement.Text = actNode.Name;
            }
            else if (actNodeAttribute.Value.Length == 0)
            {
                storeElement.Text = actNode.Name;
            }
            else
            {
                storeElement.Text = actNodeAttribute.Value;
            }

            actNodeAttribute = actNode.Attributes["hidden"];
            if (actNodeAttribute != null)
            {
                if (actNodeAttribute.Value.Length > 0)
                {
                    // bool.Parse ignores case, so "True" and "false" are accepted. Any other text,
                    // such as "1", throws FormatException, which propagates out of
                    // ShowConfigurationDialog.
                    if (bool.Parse(actNodeAttribute.Value) == true)
                    {
                        // Only show elements without hidden attribute if driver is not in debug mode
                        if (m_DriverExchangeProxy.DebugMode == false)
                        {
                            return null;
                        }
                    }
                }
            }


            return storeElement;
        }

        /// <summary>
        /// Unlike BuildTreeNode, this skips hidden parameters even in debug mode. The repository is
        /// created on the first visible parameter, so a tree node without visible parameters keeps
        /// a null Tag, and selecting it clears the grid.
        /// </summary>
        private void BuildParameterList(TreeNode storeElement, XmlNode actNode)
        {
            PropertyRepository paramRepository = null;
            string propertyDescription = string.Empty;
            string propertyName = string.Empty;
            bool readOnlyFlag = false;
            XmlAttribute actNodeAttribute;
            bool storeParameter = true;

            actNodeAttribute = actNode.Attributes["hidden"];
            if (actNodeAttribute != null)
            {
                if (actNodeAttribute.Value.Length > 0)
                {
                    if (bool.Parse(actNodeAttribute.Value) == true)
                    {
                        storeParameter = false;
                    }
                }
            }

            if (storeParameter == true)
            {
                // Reuses the repository already attached by an earlier sibling parameter, so all
                // leaves under one tree node share one grid view.
                if (storeElement.Tag is PropertyRepository)
                {
                    paramRepository = (storeElement.Tag as PropertyRepository);
                }
                else
                {
                    paramRepository = new PropertyRepository();
                    storeElement.Tag = paramRepository;
                }

                actNodeAttribute = actNode.Attributes["name"];
                if (actNodeAttribute == null)
                {
                    propertyName = actNode.Name;
                }
                else if (actNodeAttribute.Value.Length == 0)
                {
                    propertyName = actNode.Name;
                }
                else
                {
                    propertyName = actNodeAttribute.Value;
                }

                actNodeAttribute = actNode.Attributes["readonly"];
                if (actNodeAttribute != null)
                {
                    // Unlike hidden, this value is not checked for emptiness first, so readonly=""
                    // reaches bool.Parse and throws FormatException.
                    readOnlyFlag = bool.Parse(actNodeAttribute.Value);
                }

                actNodeAttribute = actNode.Attributes["description"];
                if (actNodeAttribute != null)
                {
                    propertyDescription = actNodeAttribute.Value;
                }

                // Every parameter is typed string in category "General". Value and default both
                // start as InnerText, so the grid shows it unmodified until it is edited. The
                // XmlNode is kept as UserData so ApplyProperty can write back to it.
                PropertyData param = new PropertyData(propertyName, typeof(string), "General", propertyDescription, actNode.InnerText, readOnlyFlag, actNode);
                paramRepository.Properties.Add(param);
            }
        }

        /// <summary>
        /// True only when the node has children and every non-comment child is an element.
        /// &lt;A&gt;&lt;B/&gt;&lt;/A&gt; gives true, &lt;A&gt;text&lt;/A&gt; and &lt;A/&gt; give
        /// false. A node with only comment children also gives true and becomes an empty tree node.
        /// </summary>
        private bool HasXmlElements(XmlNode actNode)
        {
            IEnumerator nodeEnumerator;

            if (actNode.HasChildNodes == true)
            {
                nodeEnumerator = actNode.GetEnumerator();
                while (nodeEnumerator.MoveNext())
                {
                    if (((XmlNode)nodeEnumerator.Current).NodeType != XmlNodeType.Comment)
                    {
                        if (((XmlNode)nodeEnumerator.Current).NodeType != XmlNodeType.Element)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The only root is "Driver Configuration". It can own a repository itself, for leaves
        /// directly under Driver, so the walk starts at the roots rather than their children.
        /// </summary>
        private void ApplyChanges()
        {
            foreach (TreeNode actNode in trVi_ConfigList.Nodes)
            {
                this.ApplyProperty(actNode);
            }
        }

        /// <summary>
        /// Depth-first: the node's own properties are written first, then its children. Grid edits
        /// exist only in PropertyData.Value until this runs, so the XML is unchanged before OK.
        /// </summary>
        private void ApplyProperty(TreeNode recTreeNode)
        {
            PropertyRepository propertyRepository;

            propertyRepository = (recTreeNode.Tag as PropertyRepository);
            if (propertyRepository != null)
            {
                foreach (PropertyData actProperty in propertyRepository.Properties)
                {
                    XmlNode actNode = (actProperty.UserData as XmlNode);
                    // UserData is the XmlNode that BuildParameterList stored. Setting InnerText
                    // replaces that element's content with the edited string.
                    actNode.InnerText = (actProperty.Value as string);
                }
            }

            foreach (TreeNode actNode in recTreeNode.Nodes)
            {
                this.ApplyProperty(actNode);
            }
        }

        /// <summary>
        /// Sends the raw text box contents and shows the reply. The tab holding this button is
        /// removed when the proxy lacks IConfigSendReceive, so the cast normally succeeds here.
        /// </summary>
        private void bu_Send_Click(object sender, EventArgs e)
        {
            IConfigSendReceive configSendReceive;
            string sendString;
            string receiveString;

            sendString = riTeBo_SendString.Text;
            receiveString = null;

            configSendReceive = m_DriverExchangeProxy as IConfigSendReceive;
            if (configSendReceive != null)
            {
                configSendReceive.SendReceive(sendString, out receiveString);
                riTeBo_ReceiveString.Text = receiveString;
            }
        }

        private void trVi_ConfigList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The grid reads the repository through its ICustomTypeDescriptor members rather than
            // by reflecting over its class. A null Tag clears the grid.
            if (e.Node.Tag != null)
            {
                PropertyRepository paramRepository = (e.Node.Tag as PropertyRepository);
                prGr_NodeParameter.SelectedObject = paramRepository;
            }
            else
            {
                prGr_NodeParameter.SelectedObject = null;
            }
        }

        /// <summary>
        /// ApplyChanges must run before Close, so the XML is updated by the time ShowDialog returns
        /// to ShowConfigurationDialog.
        /// </summary>
        private void bu_Ok_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// No write-back happens here, so grid edits are discarded and the XML keeps its earlier
        /// text.
        /// </summary>
        private void bu_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Implementation of IConfigurationPlugin

        /// <summary>
        /// The setter must run before the getter or ShowConfigurationDialog. LoadXml throws
        /// XmlException on malformed input, and a document whose root is not Configuration leaves
        /// the field null.
        /// </summary>
        string IConfigurationPlugin.Configuration
        {
            get { return m_ConfigurationNode.OuterXml; }
            set
            {
                XmlDocument xmlConfigDocument = new XmlDocument();
                xmlConfigDocument.LoadXml(value);
                m_ConfigurationNode = xmlConfigDocument.SelectSingleNode(@"/Configuration");
            }
        }

        string IConfigurationPlugin.ConfigurationReport
        {
            get
            {
                // The resource text gets a leading tab character.
                return "\t" + Properties.Resources.GenericConfigurationReport;
            }
        }

        /// <summary>
        /// Requires a Driver element under Configuration. The tree is built before the modal
        /// ShowDialog, and the OK handler updates the XML before the dialog closes. Returns false
        /// only for a Cancel result; any other result, such as OK, returns true.
        /// </summary>
        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange driverExchangeProxy)
        {
            XmlNode configurationNode;
            TreeNode newNode;
            TreeNodeCollection treeNodes;

            m_DriverExchangeProxy = driverExchangeProxy;

            if ((driverExchangeProxy is IConfigSendReceive) == false)
            {
                // Remove Send/Receive tab if driver does not support this
                taCo_DriverConfig.TabPages.Remove(taPa_SendReceive);
            }

            // SelectSingleNode with a relative path finds only a direct Driver child of
            // Configuration.
            configurationNode = m_ConfigurationNode.SelectSingleNode(@"Driver");

            // Build tree view for configuration
            treeNodes = trVi_ConfigList.Nodes;

            newNode = new TreeNode("Driver Configuration");
            FillTree(configurationNode.ChildNodes, newNode);
            newNode.Expand();

            treeNodes.Add(newNode);


            this.ShowDialog(driverExchangeProxy.ParentWindow);
            if (this.DialogResult == DialogResult.Cancel)
            {
                return false;
            }

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Plain holder for one grid entry. Every constructor funnels into the first one, and the Type
    /// overloads pass the type's AssemblyQualifiedName. Value starts equal to DefaultValue.
    /// </summary>
    public class PropertyData
    {
        public PropertyData(string name, string type, string category, string description, object defaultValue, bool readOnly, object userData)
        {
            this.m_ReadOnly = readOnly;
            this.m_Name = name;
            this.m_Type = type;
            this.m_Category = category;
            this.m_Description = description;
            this.m_DefaultValue = defaultValue;
            this.m_Value = defaultValue;
            this.m_UserData = userData;
        }

        /// <summary>
        /// The assembly-qualified name lets PropertyDataDescriptor.PropertyType resolve the type
        /// with Type.GetType. A null type throws NullReferenceException here.
        /// </summary>
        public PropertyData(string name, Type type, string category, string description, object defaultValue, bool readOnly, object userData)
            : this(name, type.AssemblyQualifiedName, category, description, defaultValue, readOnly, userData)
        { }

        public PropertyData(string name, string type)
            : this(name, type, null, null, null, false, null)
        { }

        public PropertyData(string name, Type type)
            : this(name, type.AssemblyQualifiedName, null, null, null, false, null)
        { }

        public PropertyData(string name, string type, string category)
            : this(name, type, category, null, null, false, null)
        { }

        public PropertyData(string name, Type type, string category)
            : this(name, type.AssemblyQualifiedName, category, null, null, false, null)
        { }

        public PropertyData(string name, string type, string category, string description)
            : this(name, type, category, description, null, false, null)
        { }

        public PropertyData(string name, Type type, string category, string description)
            : this(name, type.AssemblyQualifiedName, category, description, null, false, null)
        { }

        public PropertyData(string name, string type, string category, string description, object defaultValue, bool readOnly)
            : this(name, type, category, description, defaultValue, readOnly, null)
        { }

        public PropertyData(string name, Type type, string category, string description, object defaultValue, bool readOnly)
            : this(name, type.AssemblyQualifiedName, category, description, defaultValue, readOnly, null)
        { }

        public PropertyData(string name, Type type, string category, string description, object defaultValue)
            : this(name, type.AssemblyQualifiedName, category, description, defaultValue, false, null)
        { }

        /// <summary>
        /// Extra attributes that GetProperties appends after Category and Description and before
        /// ReadOnly.
        /// </summary>
        private Attribute[] m_Attributes;
        public Attribute[] Attributes
        {
            get { return m_Attributes; }
            set { m_Attributes = value; }
        }

        private string m_Category;
        public string Category
        {
            get { return m_Category; }
            set { m_Category = value; }
        }

        private bool m_ReadOnly;
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        private object m_UserData;
        public object UserData
        {
            get { return m_UserData; }
            set { m_UserData = value; }
        }

        private object m_DefaultValue;
        public object DefaultValue
        {
            get { return m_DefaultValue; }
            set { m_DefaultValue = value; }
        }

        private object m_Value;
        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        private string m_Description;
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_Type;
        public string TypeName
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
    }

    /// <summary>
    /// Adapter that exposes one PropertyData to the PropertyGrid. All value operations go straight
    /// to that PropertyData and ignore the component argument.
    /// </summary>
    public class PropertyDataDescriptor : PropertyDescriptor
    {
        PropertyData m_PropertyItem;

        public PropertyDataDescriptor(PropertyData propertyItem, string name, Attribute[] attrs)
            : base(name, attrs)
        {
            this.m_PropertyItem = propertyItem;
        }

        public override Type ComponentType
        {
            get { return this.m_PropertyItem.GetType(); }
        }

        /// <summary>
        /// Reads the ReadOnlyAttribute that GetProperties adds from PropertyData.ReadOnly. The
        /// descriptor from GetDefaultProperty has no attributes, so it reports false.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return this.Attributes.Matches(ReadOnlyAttribute.Yes); }
        }

        public override Type PropertyType
        {
            get
            {
                // Type.GetType returns null when the stored name cannot be resolved.
                return Type.GetType(this.m_PropertyItem.TypeName);
            }
        }

        /// <summary>
        /// False when there is no default. Otherwise, example: default "9600" edited to "19200"
        /// makes this true, and ResetValue restores "9600".
        /// </summary>
        public override bool CanResetValue(object component)
        {
            if (this.m_PropertyItem.DefaultValue == null)
            {
                return false;
            }

            return !object.Equals(this.GetValue(component), this.m_PropertyItem.DefaultValue);
        }

        public override object GetValue(object component)
        {
            return this.m_PropertyItem.Value;
        }

        public override void ResetValue(object component)
        {
            this.SetValue(component, this.m_PropertyItem.DefaultValue);
        }

        public override void SetValue(object component, object value)
        {
            this.m_PropertyItem.Value = value;
        }

        /// <summary>
        /// Controls whether the grid shows the value as modified. It is false while the value is
        /// null or equal to the default, and true once, for example, "9600" becomes "19200".
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            if (this.m_PropertyItem.DefaultValue == null && this.m_PropertyItem.Value == null)
            {
                return false;
            }

            if (this.m_PropertyItem.Value == null)
            {
                return false;
            }

            return !this.m_PropertyItem.Value.Equals(this.m_PropertyItem.DefaultValue);
        }
    }

    /// <summary>
    /// Lets the PropertyGrid show the list's entries as properties instead of this class's own
    /// members. The TypeDescriptor calls pass noCustomTypeDesc true so they describe the class
    /// itself without calling back into this implementation.
    /// </summary>
    public class PropertyRepository : ICustomTypeDescriptor
    {
        List<PropertyData> m_PropertyList;

        public PropertyRepository()
        {
            m_PropertyList = new List<PropertyData>();
        }

        public List<PropertyData> Properties
        {
            get { return this.m_PropertyList; }
        }

        AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Uses the first entry, built without attributes. An empty list yields null.
        /// </summary>
        PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
        {
            if (this.Properties != null)
            {
                if (this.Properties.Count > 0)
                {
                    return new PropertyDataDescriptor(this.Properties[0], this.Properties[0].Name, null);
                }
            }

            return null;
        }

        object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attributes filter is ignored. Each entry gets Category and Description when
        /// non-null, then its extra Attributes, then ReadOnly, so the grid groups, describes and
        /// locks it.
        /// </summary>
        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            ArrayList properties = new ArrayList();

            foreach (PropertyData propertyData in m_PropertyList)
            {
                ArrayList attributeList = new ArrayList();

                if (propertyData.Category != null)
                {
                    attributeList.Add(new CategoryAttribute(propertyData.Category));
                }

                if (propertyData.Description != null)
                {
                    attributeList.Add(new DescriptionAttribute(propertyData.Description));
                }

                if (propertyData.Attributes != null)
                {
                    attributeList.AddRange(propertyData.Attributes);
                }

                attributeList.Add(new ReadOnlyAttribute(propertyData.ReadOnly));

                Attribute[] att = (Attribute[])attributeList.ToArray(typeof(Attribute));
                PropertyDataDescriptor pd = new PropertyDataDescriptor(propertyData, propertyData.Name, att);
                properties.Add(pd);
            }

            return new PropertyDescriptorCollection(
                (PropertyDescriptor[])properties.ToArray(typeof(PropertyDescriptor)));
        }

        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
        {
            // Passes an empty filter, which the overload above ignores.
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[] { });
        }

        /// <summary>
        /// The grid passes this repository as the component, and the descriptors ignore it in
        /// favour of their own PropertyData.
        /// </summary>
        object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }

}
