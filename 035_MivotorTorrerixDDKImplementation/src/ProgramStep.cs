/*
 * Models timed program steps. Every step holds its retention time. An assignment step also holds a
 * property value and derives the property being set from that value.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Summary description for ProgramStep.
	/// </summary>
	internal class ProgramStep : IProgramStep
	{
		private RetentionTime m_retentionTime;

		internal ProgramStep(RetentionTime retentionTime)
		{
			m_retentionTime = retentionTime;
		}

		#region IProgramStep Members

		public RetentionTime Retention
		{
			get { return m_retentionTime; }
		}

		#endregion
	}

	internal class PropertyAssignmentStep : ProgramStep, IPropertyAssignmentStep
	{
		
		private IPropertyValue m_value;

		internal PropertyAssignmentStep(RetentionTime retentionTime, IPropertyValue value) : base(retentionTime)
		{
			m_value = value;
		}

		#region IPropertyAssignmentStep Members

		public IProperty Property
		{
			// The property is read from the stored value and not kept separately, so the two
			// always match.
			get { return m_value.Property; }
		}

		public IPropertyValue Value
		{
			get { return m_value; }
		}

		#endregion
	}
}
