/*
 * Turns a ramp program step into an assignment on the start value's property, reading both ends as
 * nullable doubles so integer and double ramps are handled alike. The ramp spans from its
 * retention time to retention plus duration, counted in hundredths.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments
{
	public class RampNumberAssignment : Assignment
	{
		public RampNumberAssignment(IRampStep rampStep)
			: base(rampStep.StartValue.Property, rampStep.Retention)
		{
			StartValue = ExtractNumberFromProperty(rampStep.StartValue);
			EndValue = ExtractNumberFromProperty(rampStep.EndValue);
			StartTime = rampStep.Retention;
			// Example: retention 1200 plus duration 300 hundredths gives an end time of 1500.
			EndTime = new RetentionTime(rampStep.Retention.HundredthSeconds + rampStep.Duration.HundredthSeconds);
		}

		private double? ExtractNumberFromProperty(IPropertyValue propertyValue)
		{
			if (propertyValue is IIntPropertyValue)
				return ((IIntPropertyValue)propertyValue).Value;
			if (propertyValue is IDoublePropertyValue)
				return ((IDoublePropertyValue)propertyValue).Value;

			throw new NotSupportedException("The type of IPropertyValue was not supported.");
		}

		public double? StartValue { get; private set; }

		public double? EndValue { get; private set; }

		public RetentionTime StartTime { get; private set; }

		public RetentionTime EndTime { get; private set; }
	}
}
