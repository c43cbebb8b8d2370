/*
 * Property assignment carrying a string value; the step's value must be a string property value or
 * the cast throws.
 */
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	public class StringPropertyAssignment : Assignment
	{
		public StringPropertyAssignment(IPropertyAssignmentStep step)
			: base(step.Property, step.Retention)
		{
			ValueString = (((IStringPropertyValue)step.Value).Value);
		}

		public string ValueString { get; private set; }
	}
}
