/*
 * Gives a combo box a typed item list so callers add, read and enumerate ColoredComboBoxItem
 * objects. Every call goes straight through to the base ComboBox.ObjectCollection, so the wrapper
 * keeps no list of its own and always matches what the box holds. When no DisplayMember is set,
 * the box lists each entry by ToString, which returns Text.
 */
namespace Brimerel.GCMS.Controls
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>An entry of a <see cref="ColoredComboBox"/>: the text it shows and the object it stands for.</summary>
    public class ColoredComboBoxItem
    {
        public ColoredComboBoxItem(string text, object tag)
        {
            Text = text;
            Tag = tag;
        }

        public string Text { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    public partial class ColoredComboBox
    {
        private ItemCollection m_Items;

        /// <summary>The entries (each with its text and object).</summary>
        public new ItemCollection Items
        {
            // Created on first read and then kept, so every caller shares one wrapper bound to
            // this box.
            get { return m_Items ?? (m_Items = new ItemCollection(this)); }
        }

        public new ColoredComboBoxItem SelectedItem
        {
            // The `as` cast gives null both when nothing is selected and when the base selection
            // is an object of another type.
            get { return base.SelectedItem as ColoredComboBoxItem; }
            set { base.SelectedItem = value; }
        }

        public class ItemCollection : IEnumerable<ColoredComboBoxItem>
        {
            private readonly ColoredComboBox m_Owner;

            internal ItemCollection(ColoredComboBox owner)
            {
                m_Owner = owner;
            }

            private ComboBox.ObjectCollection BaseItems
            {
                // The cast to ComboBox is what reaches the base list. Through the ColoredComboBox
                // type, Items would name this wrapper instead.
                get { return ((ComboBox)m_Owner).Items; }
            }

            public int Count
            {
                get { return BaseItems.Count; }
            }

            public ColoredComboBoxItem this[int index]
            {
                // Throws InvalidCastException if the base list holds an object that is not a
                // ColoredComboBoxItem, for example one added through the base Items. Enumeration
                // does the same when it reaches such an object.
                get { return (ColoredComboBoxItem)BaseItems[index]; }
            }

            public void Add(ColoredComboBoxItem item)
            {
                BaseItems.Add(item);
            }

            public void Clear()
            {
                BaseItems.Clear();
            }

            public IEnumerator<ColoredComboBoxItem> GetEnumerator()
            {
                return BaseItems.Cast<ColoredComboBoxItem>().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
