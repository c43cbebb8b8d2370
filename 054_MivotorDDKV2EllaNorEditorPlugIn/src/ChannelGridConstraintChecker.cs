/*
 * Extends the base constraint checker so that its symbol values are read from one channel of a
 * channel grid and track that channel as the grid replaces them. AddSymbolValues stores the
 * property names, looks up each value by name and channel index, and hooks its validation event.
 * When the grid reports a property change on this channel, the slot at that name's position is
 * swapped for the grid's current value and Check runs again. Deactivating the channel unhooks
 * every value and nulls its slot. AddSymbolValues must run before property changes are acted on.
 */
namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using System;
	using System.Collections.Generic;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
	using Mivotor.Torrerix.DDK.V2.Symbols;

	public class ChannelGridConstraintChecker : SymbolValueConstraintChecker
	{
		private ChannelGridControl m_ChannelGrid;
		private int m_ChannelIndex;
		private IList<string> m_PropertyNames;

		public ChannelGridConstraintChecker(ChannelGridControl channelGrid, int channelIndex)
		{
			m_ChannelGrid = channelGrid;
			m_ChannelIndex = channelIndex;
			// Subscribed at construction, but the handler ignores events until AddSymbolValues has
			// set the property names.
			this.m_ChannelGrid.PropertyValueChanged += this.ChannelGrid_PropertyValueChanged;
		}

		public void AddSymbolValues(params string[] propertyList)
		{
			// Positions in this array double as indices into the symbol value list, so constraint
			// index lists should follow the same order.
			this.m_PropertyNames = propertyList;
			IChannelEditor channelEditor = this.m_ChannelGrid.ChannelsEditors[this.m_ChannelIndex];
			if (channelEditor != null)
			{
				channelEditor.ActivatedChanged += this.ChannelEditor_ActivatedChanged;
			}

			foreach (string propertyName in this.m_PropertyNames)
			{
				ISymbolValue symbolValue = this.m_ChannelGrid.GetSymbolValue(propertyName, this.m_ChannelIndex);
				if (symbolValue != null)
				{
					symbolValue.OnValidation += this.SymbolValue_OnValidation;
				}

				// Null values are still added so that each slot position keeps matching its
				// property name position.
				this.m_SymbolValues.Add(symbolValue);
			}
		}

		public override void Clear()
		{
			IChannelEditor channelEditor = this.m_ChannelGrid.ChannelsEditors[this.m_ChannelIndex];
			if (channelEditor != null)
			{
				channelEditor.ActivatedChanged -= this.ChannelEditor_ActivatedChanged;
			}

			base.Clear();
		}

		private void ChannelGrid_PropertyValueChanged(object sender, ChannelGridPropertyChangedArgs e)
		{
			if (e.ChannelIndex != this.m_ChannelIndex || this.m_PropertyNames == null)
			{
				return;
			}

			// IndexOf gives -1 for a property this checker does not track; e.g. with names
			// {"A","B"}, a change to "B" gives 1 and replaces slot 1.
			int index = this.m_PropertyNames.IndexOf(e.PropertyName);
			if (index < 0 || index >= this.m_SymbolValues.Count)
			{
				return;
			}

			ISymbolValue newSymbolValue = this.m_ChannelGrid.GetSymbolValue(e.PropertyName, this.m_ChannelIndex);
			ISymbolValue oldSymbolValue = this.m_SymbolValues[index];
			// Reference comparison: handlers are only moved when the grid now returns a different
			// object.
			if (newSymbolValue != oldSymbolValue)
			{
				if (oldSymbolValue != null)
				{
					oldSymbolValue.OnValidation -= this.SymbolValue_OnValidation;
				}

				if (newSymbolValue != null)
				{
					newSymbolValue.OnValidation += this.SymbolValue_OnValidation;
				}

				this.m_SymbolValues[index] = newSymbolValue;
				this.Check();
			}
		}

		private void ChannelEditor_ActivatedChanged(object sender, EventArgs e)
		{
			// Only deactivation is handled; the nulled slots stay null until PropertyValueChanged
			// brings a new value for that property, and the base check skips constraints that
			// touch a null slot.
			if (!this.m_ChannelGrid.ChannelsEditors[this.m_ChannelIndex].Activated)
			{
				for (int i = 0; i < this.m_SymbolValues.Count; i++)
				{
					ISymbolValue symbolValue = this.m_SymbolValues[i];
					if (symbolValue != null)
					{
						symbolValue.OnValidation -= this.SymbolValue_OnValidation;
					}

					this.m_SymbolValues[i] = null;
				}
			}
		}
	}
}
