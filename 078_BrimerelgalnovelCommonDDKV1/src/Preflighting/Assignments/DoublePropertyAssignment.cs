/*
 * Property assignment carrying a double value; the step's value must be a double property value or
 * the cast throws.
 */
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	public class DoublePropertyAssignment : Assignment
	{
		public DoublePropertyAssignment(IPropertyAssignmentStep step)
			: base(step.Property, step.Retention)
		{
			ValueDouble = (((IDoublePropertyValue)step.Value).Value);
		}

		public double? ValueDouble { get; private set; }
	}
}
