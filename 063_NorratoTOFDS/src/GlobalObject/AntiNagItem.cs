/*
 * Stores the settings of one suppressible message box: an enum key, name, caption, button set,
 * current answer and a Disallow result, which the shorter constructor sets to DialogResult.None.
 * Neither constructor sets Current, so it starts as DialogResult.None.
 */
using System;
using System.Windows.Forms;

namespace Norrato.TOFDS.GlobalObject
{
	public class AntiNagItem
	{
		public Enum ItemKey;
		public string Name;
		public string Caption;
		public MessageBoxButtons Values;
		public DialogResult Current;
		public DialogResult Disallow;

		public AntiNagItem(Enum _itemKey, string _name, string _caption, MessageBoxButtons _values, DialogResult _disallow)
		{
			ItemKey = _itemKey;
			Name = _name;
			Caption = _caption;
			Values = _values;
			Disallow = _disallow;
		}

		public AntiNagItem(Enum _itemKey, string _name, string _caption, MessageBoxButtons _values)
		{
			ItemKey = _itemKey;
			Name = _name;
			Caption = _caption;
			Values = _values;

			Disallow = DialogResult.None;
		}
	}
}
