/*
 * Pairs a predicate over a list of symbol values with the error message that the checker sets on
 * those values when the predicate fails. The numeric subclass gives its base a static forwarding
 * function and overrides CheckConstraint to turn the values into doubles first. The Binary helpers
 * compare the first two numbers.
 */
namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	using System;
	using System.Collections.Generic;
	using Mivotor.Torrerix.DDK.V2.Symbols;

	/// <summary>
	/// Defines a constraint condition given as Func delegate and an error message.
	/// </summary>
	public class SymbolValueConstraint
	{
		private string m_ErrorMessage;
		private Func<IList<ISymbolValue>, object, bool> m_Condition;

		public SymbolValueConstraint(Func<IList<ISymbolValue>, object, bool> condition, string errorMessage)
		{
			if (condition == null)
			{
				throw new ArgumentNullException("condition");
			}

			this.m_Condition = condition;

			// Goes through the setter, so a null or empty message throws ArgumentNullException.
			this.ErrorMessage = errorMessage;
		}

		/// <summary>
		/// Gets or sets error message for SetError method.
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return this.m_ErrorMessage;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException("value");
				}

				this.m_ErrorMessage = value;
			}
		}

		public virtual bool CheckConstraint(IList<ISymbolValue> funcParams, object hint)
		{
			return m_Condition(funcParams, hint);
		}
	}

	/// <summary>
	/// Specialized version of SymbolValueConstraint handling numeric symbol values for simplification.
	/// </summary>
	public class SymbolValueNumericConstraint : SymbolValueConstraint
	{
		private Func<IList<double>, object, bool> m_NumericCondition;

		public SymbolValueNumericConstraint(Func<IList<double>, object, bool> condition, string errorMessage)
			: base(StaticCheckFunction, errorMessage)
		{
			m_NumericCondition = condition;
		}

		public override bool CheckConstraint(IList<ISymbolValue> funcParams, object hint)
		{
			bool result = true;
			List<double> numericValues = new List<double>();
			foreach (ISymbolValue param in funcParams)
			{
				//
				// Get numeric values from the symbol values.
				//
				INumericSymbolValue nsv = param as INumericSymbolValue;
				// Any value that is not numeric or has no value makes the constraint count as
				// satisfied; for example [5.0, null] returns true without calling the numeric
				// condition.
				if (nsv == null || nsv.Value == null)
				{
					result = false;
					break;
				}

				numericValues.Add(nsv.Value.Value);
			}

			return !result || m_NumericCondition(numericValues, hint);
		}

		internal static bool StaticCheckFunction(IList<ISymbolValue> funcParams, object hint)
		{
			return !(hint is SymbolValueNumericConstraint) || (hint as SymbolValueNumericConstraint).CheckConstraint(funcParams, hint);
		}

		/// <summary>
		/// Needs at least two values, otherwise the indexer throws; for example [1, 2] gives true
		/// and [2, 2] gives false.
		/// </summary>
		public static bool BinaryFirstLower(IList<double> values, object hint)
		{
			return values[0] < values[1];
		}

		public static bool BinaryFirstLowerEqual(IList<double> values, object hint)
		{
			return values[0] <= values[1];
		}

		public static bool BinaryFirstNotLower(IList<double> values, object hint)
		{
			return values[0] >= values[1];
		}
	}
}
