namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// <para><b>FOR EXPERTS ONLY!</b></para>
	/// <para>
	/// Describes how to treat singularities, regions in a data channel that do not represent
	/// a single value but rather represent multiple values. In such regions, the function
	/// f(t) is no longer one-to-one. Instead it becomes many-to-one
	/// for t in [t,t+dt].
	/// </para>
	/// <para>
	/// Choices:
	/// </para>
	/// <para>
	/// AtSingularityMinTreatment: returns the minimum value
	/// </para>
	/// <para>
	/// AtSingularityMaxTreatment: returns the maximum value
	/// </para>
	/// <para>
	/// AtSingularityMidTreatment: returns the median value
	/// </para>
	/// <para>
	/// AtSingularityAverageTreatment: returns the average value
	/// </para>
	/// <para>
	/// AtSingularityFirstTreatment: returns the first value in the singularity
	/// </para>
	/// <para>
	/// AtSingularityLastTreatment: returns the last value in the singularity
	/// </para>
	/// </summary>
	public enum	TimeTableSingularityTreatment 
	{
		/// <summary>
		/// AtSingularityFirstTreatment: treat singularity as normal value and return its value
		/// </summary>
		First = 0,
		/// <summary>
		/// AtSingularityLastTreatment: treat singularity as normal value and return its value
		/// </summary>
		Last,
		/// <summary>
		/// AtSingularityMinTreatment: singularity is considered as a range between values, so
		/// return the min of this range
		/// </summary>
		Min,
		/// <summary>
		/// ATSingularityMaxTreatment: singularity is considered as a range between values, so
		/// return the max of the range
		/// </summary>
		Max,
		/// <summary>
		/// ATSingularityMidTreatment: singularity is considered as a range between values, so
		/// return the mid point of the range
		/// </summary>
		Mid,
		/// <summary>
		/// AtSingularityAverageTreatment: singularity is considered as a range between values,
		/// return the average of the min and max in this range
		/// </summary>
		Average,
		/// <summary>
		/// The name the DDK runtime uses for First: the earliest entry at the time.
		/// </summary>
		UsePrevious = First,
		/// <summary>
		/// The name the DDK runtime uses for Last: the latest entry at the time.
		/// </summary>
		UseCurrent = Last,
		UseMin = Min,
		UseMax = Max,
		UseMiddle = Mid,
		UseAverage = Average
	};
}
