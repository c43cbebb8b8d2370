using System;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{

	/// <summary>
	/// Summary description for IntProperty.
	/// </summary>
	public class IntProperty : Property, IIntProperty
	{
		private int? m_value;

		public int? Value
		{	get 
			{	return m_value; }
		}

		public ITypeInt DataType
		{
			get
			{
				return SymType as ITypeInt;
			}
			set
			{
				SymType = value;
			}
		}



		#region IIntProperty Members

		public void Update(int? newValue)
		{

			// Equal values, null included, cause no update.
			if (newValue == m_value)
				return;

			// Before submission the value is only stored and flagged for a later Update.
			if (!MyDDKImpl.Submitted) 
			{
				SetValue(newValue);
				return;
			}

			// Inform the module of the new value.
			// Normally it would be better to inform the module after the value is set, but that would prevent us from
			// throwing an exception in the case of a FlowNotify method.
			// This isn't intended as 
			// part of the public interface, so we don't document it.
			if(OnUpdateProperty != null)
			{
				SetIntPropertyEventArgs eventArgs = new SetIntPropertyEventArgs(this, newValue, null, null);
				OnUpdateProperty(eventArgs);
			}

			// Set after the handler, so an exception from the handler keeps the old value.
			m_value = newValue;
			Update();		
		}

		/// <summary>
		/// Returns the type of symbol.
		/// </summary>
		public override SymbolType Type
		{	get 
			{
				return SymbolType.IntProperty;
			}
		}

		internal IntProperty(int index, string name, string helpText, Symbol owner, ITypeInt type)
			: base(index, name, helpText, owner, type)
		{
		}

		
		internal void SetValue(int? value)
		{
			m_value = value;
			MustUpdate = true;
		}

		/// <summary>
		/// Internal method that updates the state of the property in the module.
		/// </summary>
		internal override void Update()
		{	
			MustUpdate = false;
			if (!ExcludeFromSymbolTable)
			{
				// Null is sent as TypeInt.s_internalInvalidValue.
				SetIntPropertyFE fe = new SetIntPropertyFE(m_value ?? TypeInt.s_internalInvalidValue, Offset, this.Owner.Index);

				MyDDKImpl.WriteToReplyFifo(fe, this.Owner.Index);
			}
		}

		#endregion
		internal override IPropertyValue PropertyValue
		{
			// Snapshots keep null as null.
			get { return new IntPropertyValue(this, m_value); }
		}
		private bool GetNamedValue(ref int newIntValue, string newValue)
		{
			foreach (INamedInt value in this.DataType.NamedValues)
			{
				if(value.Name == newValue)
				{
					newIntValue = value.Value;
					return true;
				}
			}
			return false;

		}
	}


	/// <summary>
	/// Immutable snapshot of an int property's value.
	/// </summary>
	internal class IntPropertyValue : IIntPropertyValue
	{
		private IIntProperty _iIntProperty;
		private int? _value;
	
		internal IntPropertyValue(IIntProperty iIntProperty, int? value)
		{
			_iIntProperty = iIntProperty;
			_value = value;
		}

		public int? Value
		{
			get 
			{
				return _value;
			}
		}


		public IProperty Property
		{
			get 
			{
				return _iIntProperty;
			}
		}

	}

}
