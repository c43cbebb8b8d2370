/*
 * Property assignment carrying an int value; the step's value must be an int property value or the
 * cast throws.
 */
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	public class IntPropertyAssignment : Assignment
	{
		public IntPropertyAssignment(IPropertyAssignmentStep step)
			: base(step.Property, step.Retention)
		{
			ValueInt = (((IIntPropertyValue)step.Value).Value);
		}

		public int? ValueInt { get; private set; }
	}
}
