/*
 * Carries one report entry as Key, Item and Value strings plus EndSequence, SequenceID and ItemID,
 * and each constructor overload fills any omitted field with string.Empty, 0 or Guid.Empty.
 */
using System;

namespace Norrato.TOFDS
{
	public class AddReportItemEventArgs : EventArgs
	{
		public string Key;
		public string Item;
		public string Value;
		public int EndSequence;
		public Guid SequenceID;
		public int ItemID;

		public AddReportItemEventArgs(string _key, string _item, string _value, int _endSequence, Guid _sequenceID, int _itemID)
		{
			Key = _key;
			Item = _item;
			Value = _value;
			EndSequence = _endSequence;
			SequenceID = _sequenceID;
			ItemID = _itemID;
		}

		public AddReportItemEventArgs(string _key, string _item, string _value, int _endSequence)
		{
			Key = _key;
			Item = _item;
			Value = _value;
			EndSequence = _endSequence;
			SequenceID = Guid.Empty;
			ItemID = 0;
		}

		public AddReportItemEventArgs(string _key, string _item, string _value)
		{
			Key = _key;
			Item = _item;
			Value = _value;
			EndSequence = 0;
			SequenceID = Guid.Empty;
			ItemID = 0;
		}

		/// <summary>
		/// Overloads without a key parameter set Key to string.Empty rather than leaving it null,
		/// so Key is null only if a caller passes null to one of the first three constructors.
		/// </summary>
		public AddReportItemEventArgs(string _item, string _value, int _endSequence, Guid _sequenceID, int _itemID)
		{
			Key = string.Empty;
			Item = _item;
			Value = _value;
			EndSequence = _endSequence;
			SequenceID = _sequenceID;
			ItemID = _itemID;
		}

		public AddReportItemEventArgs(string _item, string _value, int _endSequence)
		{
			Key = string.Empty;
			Item = _item;
			Value = _value;
			EndSequence = _endSequence;
			SequenceID = Guid.Empty;
			ItemID = 0;
		}

		public AddReportItemEventArgs(string _item, string _value)
		{
			Key = string.Empty;
			Item = _item;
			Value = _value;
			EndSequence = 0;
			SequenceID = Guid.Empty;
			ItemID = 0;
		}
	}
}
