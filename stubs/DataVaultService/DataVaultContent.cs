// Stand-in for the content of the data vaults (folders, sequences, injections, methods, reports): the data-vault
// service of this machine keeps each item as an <Item Id= Type= Name=> element inside its vault's database file
// Databases/<id>.xml, nested as the items are; an item's name is unique among the items of its parent. The values
// an item keeps beside its id, type and name are <Value Name=>text</Value> elements of its <Item>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Data;

namespace Stubs.DataVaultService
{
    public sealed partial class DataVaultManagementServer : IDataVaultContentService
    {
        public IList<DataItemRecord> GetChildren(Guid dataVaultId, Guid parentId)
        {
            lock (s_Sync)
            {
                return Node(Find(dataVaultId), parentId).Elements("Item").Select(ToItemRecord).ToList();
            }
        }

        public DataItemRecord CreateItem(Guid dataVaultId, Guid parentId, ItemTypeId type, string name, Guid id = default(Guid))
        {
            lock (s_Sync)
            {
                XElement vault = Find(dataVaultId);
                XElement parent = Node(vault, parentId);
                CheckName(parent, name, Guid.Empty);
                var item = new XElement("Item", new XAttribute("Id", id == Guid.Empty ? Guid.NewGuid() : id), new XAttribute("Type", type), new XAttribute("Name", name));
                parent.Add(item);
                Write(vault);
                return ToItemRecord(item);
            }
        }

        public void RenameItem(Guid dataVaultId, Guid id, string name)
        {
            ChangeItem(dataVaultId, id, (vault, item) =>
            {
                CheckName(item.Parent, name, id);
                item.SetAttributeValue("Name", name);
            });
        }

        public void MoveItem(Guid dataVaultId, Guid id, Guid newParentId)
        {
            ChangeItem(dataVaultId, id, (vault, item) =>
            {
                XElement target = Node(vault, newParentId);
                if (target.AncestorsAndSelf().Contains(item))
                {
                    throw new InvalidOperationException("An item can't be moved into itself.");
                }
                item.Remove();
                target.Add(item);
            });
        }

        public void DeleteItem(Guid dataVaultId, Guid id)
        {
            ChangeItem(dataVaultId, id, (vault, item) => item.Remove());
        }

        public void SetItemValues(Guid dataVaultId, Guid id, IDictionary<string, string> values)
        {
            ChangeItem(dataVaultId, id, (vault, item) =>
            {
                item.Elements("Value").Remove();
                item.AddFirst(values.Select(value => new XElement("Value", new XAttribute("Name", value.Key), value.Value)));
            });
        }

        private static void ChangeItem(Guid dataVaultId, Guid id, Action<XElement, XElement> change)
        {
            lock (s_Sync)
            {
                XElement vault = Find(dataVaultId);
                if (id == dataVaultId)
                {
                    throw new InvalidOperationException("The data vault itself is changed by its management.");
                }
                change(vault, Node(vault, id));
                Write(vault);
            }
        }

        private static XElement Node(XElement vault, Guid id)
        {
            XElement node = (Guid)vault.Attribute("Id") == id ? vault : vault.Descendants("Item").FirstOrDefault(e => (Guid)e.Attribute("Id") == id);
            if (node == null)
            {
                throw new InvalidOperationException("The data vault " + (string)vault.Attribute("Name") + " holds no item " + id + ".");
            }
            return node;
        }

        private static void CheckName(XElement parent, string name, Guid id)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("An item needs a name.");
            }
            if (parent.Elements("Item").Any(e => (Guid)e.Attribute("Id") != id && string.Equals((string)e.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException("An item " + name + " exists already in " + (string)parent.Attribute("Name") + ".");
            }
        }

        private static DataItemRecord ToItemRecord(XElement e)
        {
            return new DataItemRecord
            {
                Id = (Guid)e.Attribute("Id"),
                Type = (ItemTypeId)Enum.Parse(typeof(ItemTypeId), (string)e.Attribute("Type")),
                Name = (string)e.Attribute("Name"),
                Values = e.Elements("Value").ToDictionary(value => (string)value.Attribute("Name"), value => value.Value)
            };
        }
    }
}
