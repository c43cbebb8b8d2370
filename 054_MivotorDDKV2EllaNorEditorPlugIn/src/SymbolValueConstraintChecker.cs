namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using System;
	using System.Collections.Generic;
	using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
	using Mivotor.Torrerix.DDK.V2.Symbols;

	/// <summary>
	/// Provides a constraint validation mechanism for symbol values.
	/// </summary>
	public class SymbolValueConstraintChecker
	{
		/// <summary>
		/// Constraint index lists refer to positions here, so symbol values must be added in the
		/// order the constraints expect.
		/// </summary>
		protected IList<ISymbolValue> m_SymbolValues;
		private List<ConstraintStorageItem> m_Constraints;

		public SymbolValueConstraintChecker()
		{
			m_SymbolValues = new List<ISymbolValue>();
			m_Constraints = new List<ConstraintStorageItem>();
			this.CheckOnAddConstraint = false;
		}

		public bool CheckOnAddConstraint
		{
			get;
			set;
		}

		/// <summary>
		/// Symbol value count.
		/// </summary>
		public int SymbolValueCount
		{
			get { return this.m_SymbolValues.Count; }
		}

		public void AddSymbolValue(ISymbolValue symbolValue)
		{
			if (symbolValue == null)
			{
				throw new ArgumentNullException("symbolValue");
			}

			this.m_SymbolValues.Add(symbolValue);
			symbolValue.OnValidation += SymbolValue_OnValidation;
		}

		public void AddConstraint(SymbolValueConstraint constraint)
		{
			if (constraint == null)
			{
				throw new ArgumentNullException("constraint");
			}

			this.m_Constraints.Add(new ConstraintStorageItem(constraint, null, null));
			if (this.CheckOnAddConstraint)
			{
				this.Check();
			}
		}

		public void AddConstraint(SymbolValueConstraint constraint, IEnumerable<int> usedValues)
		{
			if (constraint == null)
			{
				throw new ArgumentNullException("constraint");
			}

			// This overload never checks on add, even when CheckOnAddConstraint is set.
			this.m_Constraints.Add(new ConstraintStorageItem(constraint, usedValues, null));
		}

		public void AddConstraint(SymbolValueConstraint constraint, IEnumerable<int> usedValues, object hint)
		{
			if (constraint == null)
			{
				throw new ArgumentNullException("constraint");
			}

			ConstraintStorageItem storageItem = new ConstraintStorageItem(constraint, usedValues, hint);
			this.m_Constraints.Add(storageItem);
			if (this.CheckOnAddConstraint)
			{
				// Checks only the new constraint and does not reset errors set earlier.
				this.CheckConstraint(storageItem);
			}
		}

		/// <summary>
		/// Removes all symbol values and constraints.
		/// </summary>
		public virtual void Clear()
		{
			this.ClearSymbols();
			this.m_Constraints.Clear();
		}

		/// <summary>
		/// Clears assigned symbols.
		/// </summary>
		public void ClearSymbols()
		{
			foreach (ISymbolValue symbolValue in this.m_SymbolValues)
			{
				if (symbolValue != null)
				{
					symbolValue.OnValidation -= this.SymbolValue_OnValidation;
				}
			}
			this.m_SymbolValues.Clear();
		}

		/// <summary>
		/// Checks all registered constraints.
		/// </summary>
		/// <returns>True if all constraints are fulfilled. If false, an error is set on the symbol values of the violated constraint.</returns>
		public virtual bool Check()
		{
			//
			// Reset any constraint errors.
			//
			foreach (ISymbolValue symbolValue in this.m_SymbolValues)
			{
				// Every stored value must implement ISupportConstraintError, or the cast throws.
				// Errors are reset first so values that have been corrected lose their old
				// message.
				if (symbolValue != null)
				{
					((ISupportConstraintError)symbolValue).ConstraintError.ResetError();
				}
			}

			// Check all constraints
			foreach (ConstraintStorageItem constraintItem in this.m_Constraints)
			{
				// Stops at the first violated constraint, so only its error is shown and later
				// constraints are not evaluated until it is resolved.
				if (!this.CheckConstraint(constraintItem))
				{
					return false;
				}
			}

			return true;
		}

		#region private members

		/// <summary>
		/// Validation of any watched value re-runs every constraint, because a change to one value
		/// can break or repair a rule on another.
		/// </summary>
		protected void SymbolValue_OnValidation(object sender, ValidationEventArgs e)
		{
			this.Check();
		}

		private bool CheckConstraint(ConstraintStorageItem constraintItem)
		{
			bool result = true;
			IList<ISymbolValue> usedSymbolValues = this.m_SymbolValues;

			//
			// Use hand picked symbol values?
			//
			if (constraintItem.UsedValues != null)
			{
				usedSymbolValues = new List<ISymbolValue>();
				foreach (int index in constraintItem.UsedValues)
				{
					// An index at or beyond the stored count also skips the constraint rather than
					// failing.
					if (index >= this.m_SymbolValues.Count)
					{
						result = false;
						break;
					}

					usedSymbolValues.Add(this.m_SymbolValues[index]);
				}
			}

			//
			// Symbol value must not be null.
			//
			foreach (ISymbolValue symbolValue in usedSymbolValues)
			{
				// A null slot skips the constraint, and it is reported as fulfilled.
				// ChannelGridConstraintChecker nulls slots for a deactivated channel, which
				// switches its constraints off.
				if (symbolValue == null)
				{
					result = false;
					break;
				}
			}

			//
			// Does the constraint fulfilled?
			//
			if (result && !constraintItem.Constraint.CheckConstraint(usedSymbolValues, constraintItem.Hint))
			{
				//
				// Symbol value does not fulfill constraint. Set error on all symbols having wrong value.
				//
				foreach (ISymbolValue symbolValue in usedSymbolValues)
				{
					((ISupportConstraintError)symbolValue).ConstraintError.SetError(constraintItem.Constraint.ErrorMessage);
				}

				// The error is set on every value the constraint uses, not only the one that
				// changed.
				return false;
			}

			return true;
		}
		#endregion

		/// <summary>
		/// Internal storage item containing a constraint and a list of related symbol values referenced by indices.
		/// </summary>
		private class ConstraintStorageItem
		{
			public SymbolValueConstraint Constraint
			{
				get;
				private set;
			}

			public IEnumerable<int> UsedValues
			{
				get;
				private set;
			}

			public object Hint
			{
				get;
				private set;
			}

			public ConstraintStorageItem(SymbolValueConstraint constraint, IEnumerable<int> usedValues, object hint)
			{
				this.Constraint = constraint;
				this.UsedValues = usedValues;
				this.Hint = hint;
			}
		}
	}
}
