using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	/// <summary>
	/// A program step turned into a form that preflight checks can read. The symbol may be null, as
	/// for broadcasts.
	/// </summary>
	public abstract class Assignment
	{
		protected Assignment(ISymbol symbol, RetentionTime retention)
		{
			Symbol = symbol;
			RetentionTime = retention;
		}

		protected ISymbol Symbol { get; private set; }

		private RetentionTime RetentionTime { get; set; }

		/// <summary>
		/// Gets the name of the parent within the original symbol. The parent symbol should always be a device symbol in the use cases for the Preflight Checker.
		/// </summary>
		/// <value>
		/// The name of the parent within the original symbol.
		/// </value>
		public string DeviceName
		{
			get
			{
				// Walks the owner chain and returns the nearest device, or null when there is none
				// or the symbol is null.
				for (var parent = Symbol; parent != null; parent = parent.Owner)
				{
					if (parent.Type == SymbolType.Device)
						return parent.Name;
				}
				return null;
			}
		}

		/// <summary>
		/// Determines whether the the specified symbol name is present within 
		/// the assignment; only symbols above and including the must contain symbol will appear.
		/// </summary>
		/// <param name="symbolName">Name of the symbol.</param>
		/// <returns><c>true</c> if the specified symbol is present; otherwise, <c>false</c>.</returns>
		public bool ContainsSymbolWithName(string symbolName)
		{
			// Matches the symbol or any of its owners, but never its children.
			for (var parent = Symbol; parent != null; parent = parent.Owner)
			{
				if (parent.Name == symbolName)
					return true;
			}
			return false;
		}

		public bool ContainsSymbolWithName(StandardCommandID command)
		{
			return ContainsSymbolWithName(command.ToString());
		}

		public static Assignment[] ConvertProgramStepsToAssignments(IProgramSteps steps)
		{
			// Unknown step types are dropped, so the result can be shorter than the step count.
			var assignments = new List<Assignment>(steps.Count);
			foreach (IProgramStep step in steps)
			{
				var converted = ConvertProgramStepToAssignment(step);
				if (converted != null)
					assignments.Add(converted);
			}
			return assignments.ToArray();
		}

		public static Assignment ConvertProgramStepToAssignment(IProgramStep step)
		{
			var commandStep = step as ICommandStep;
			if (commandStep != null)
				return new CommandAssignment(commandStep);

			var rampStep = step as IRampStep;
			if (rampStep != null)
				return new RampNumberAssignment(rampStep);

			var broadcastStep = step as IBroadcastStep;
			if (broadcastStep != null)
				return new BroadcastAssignment(broadcastStep);

			var propertyStep = step as IPropertyAssignmentStep;

			if (propertyStep != null)
			{
				// An unknown value type throws instead of being skipped, unlike an unknown step
				// type.
				if (propertyStep.Value is IIntPropertyValue) return new IntPropertyAssignment(propertyStep);
				if (propertyStep.Value is IDoublePropertyValue) return new DoublePropertyAssignment(propertyStep);
				if (propertyStep.Value is IStringPropertyValue) return new StringPropertyAssignment(propertyStep);

				throw new NotSupportedException("Value of IPropertyAssignmentStep is neither int, double, nor string.");
			}

			return null;
		}
	}
}
