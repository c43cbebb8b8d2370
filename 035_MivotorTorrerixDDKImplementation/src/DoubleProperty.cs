using System;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for DoubleProperty.
	/// </summary>
	public class DoubleProperty : Property, IDoubleProperty
	{
		private double? m_value;

		public double? Value
		{	get 
			{	return m_value; }
		}

		public ITypeDouble DataType
		{
			get
			{
				return SymType as ITypeDouble;
			}
			set
			{
				SymType = value;
			}
		}


		public void Update(double? newValue)
		{

			// Equal values, including null against null, send nothing to the host.
			if (newValue == m_value)
				return;

			// Before submission only the field changes and MustUpdate marks it, so the value is
			// sent once the symbol table exists.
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
				// Run context and retention time are null here because the change comes from the
				// driver, not from a program step.
				SetDoublePropertyEventArgs eventArgs = new SetDoublePropertyEventArgs(this, newValue, null, null);
				OnUpdateProperty(eventArgs);
			}


			// The field is written only after the handler returns, so a handler that throws leaves
			// the old value in place.
			m_value = newValue;
			Update();		
		}

		/// <summary>
		/// Returns the type of symbol.
		/// </summary>
		public override SymbolType Type
		{	get 
			{
				return SymbolType.DoubleProperty;
			}
		}

		internal DoubleProperty(int index, string name, string helpText, Symbol owner, ITypeDouble type)
			: base(index, name, helpText, owner, type)
		{
		}
		
		internal void SetValue(double? value)
		{
			m_value = value;
			MustUpdate = true;
		}

		/// <summary>
		/// Internal method that updates the state of the property in the module.
		/// </summary>
		internal override void Update()
		{	
			// Cleared first, so a pending SetValue is covered by this write.
			MustUpdate = false;
			if (!ExcludeFromSymbolTable)
			{
				// A null value travels to the host as Double.MaxValue.
				double value = (m_value != null ? (double)m_value : Double.MaxValue);

				SetDoublePropertyFE fe = new SetDoublePropertyFE(value, Offset, this.Owner.Index);

				MyDDKImpl.WriteToReplyFifo(fe, this.Owner.Index);
			}
				
		}


		internal override IPropertyValue PropertyValue
		{
			// Snapshots keep null as null.
			get { return new DoublePropertyValue(this, Value); }
		}

		private bool GetNamedValue(ref double newDoubleValue, string newVal)
		{
			foreach (INamedDouble value in this.DataType.NamedValues)
			{
				if(value.Name == newVal)
				{
					newDoubleValue = value.Value;
					return true;
				}
			}
			return false;

		}
	}

	/// <summary>
	/// Immutable snapshot of a double property's value, used by preconditions and program steps.
	/// </summary>
	internal class DoublePropertyValue : IDoublePropertyValue
	{
		private IDoubleProperty _iDoubleProperty;
		private double? _value;
	
		internal DoublePropertyValue(IDoubleProperty iDoubleProperty, double? value)
		{
			_iDoubleProperty = iDoubleProperty;
			_value = value;
		}

		public double? Value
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
				return _iDoubleProperty;
			}
		}

	}
}
