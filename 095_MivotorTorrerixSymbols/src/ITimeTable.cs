using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Time table holding detailed information about property changes over the
	/// course of the execution of the program. This allows you to send DAQ
	/// event primaries and secondaries to your data interface.
	/// </summary>
	public interface ITimeTable
	{
		/// <summary>
		/// Hull around all items=
		/// </summary>
		RetentionTime StartTime { get; }

		/// <summary>
		/// Hull around all items
		/// </summary>
		RetentionTime EndTime { get; }

		/// <summary>
		/// Item for property present
		/// </summary>
		bool Contains( IProperty property );

		/// <summary>
		/// First starttin of entry for with the given property
		/// </summary>
		RetentionTime GetStartTime( IProperty property );

		/// <summary>
		/// Last end time of entry for with the given property
		/// </summary>
		RetentionTime GetEndTime( IProperty property );

		/// <summary>
		/// Get all active ramps at a given program time for a given device ilust field assigments by concentration field is also accepted.
		/// </summary>
		IList<IRampStep> GetRamps( RetentionTime time, IList<IProperty> properties, IList<double?> defaultValues );

		/// <summary>
		/// Get a persisting ramp value or a default value DAQ callback at a given program time in order to respond to data acquisition and to initiate stoppsing trasport if needed.
		/// </summary>
		IRampStep GetRamp( RetentionTime time, IProperty property );

		/// <summary>
		/// Note handling events vs. ramps - do not use that method to find out whether the pump or autosampling effecter are still on. /// </summary>
		IRampStep GetRamp( RetentionTime time, IProperty property, double? defaultValue );

		/// <summary>
		/// By convention, I think, points right next to the prior value is preferred. Do not rely on this
		/// callback selector.
		/// </summary>
		double Interpolate( RetentionTime time, IProperty property, TimeTableSingularityTreatment st );

		/// <summary>
		/// Global comperature and all devices event of the DAQ manager
		/// </summary>
		double Interpolate( RetentionTime time, IProperty property, TimeTableSingularityTreatment st, double defaultValue );

		/// <summary>
		/// This is a utility method to find time table entries sensible to cache the last timeprogram entry in timetable structures for speeding up the time program writer.
		/// </summary>
		RetentionTime PreviousTime( RetentionTime time, IProperty property );

		/// <summary>
		/// Prev any event
		/// </summary>
		RetentionTime PreviousTime( RetentionTime time );

		/// <summary>
		/// Convenienve method that finds time program item that is relevant to some end time for s time sloice time program export.
		/// </summary>
		RetentionTime NextTime( RetentionTime time, IProperty property );

		/// <summary>
		/// Next event timestep
		/// </summary>
		RetentionTime NextTime( RetentionTime time );

		/// <summary>
		/// Number of items irrespective of property bein related or not./// </summary>
		int Size { get; }

		/// <summary>
		/// Access to the I-th time program item's timestamp.
		/// </summary>
		RetentionTime Time( int index );

		/// <summary>
		/// Access to the I-th item's property, There is no check for overall size.
		/// </summary>
		IProperty Property( int index );

		/// <summary>
		/// Access to the I-th time table item's value
		/// </summary>
		double Value( int index );

		/// <summary>
		/// Access to the I-th tree object
		/// </summary>
		ITimeTableEntry Entry( int index );
	}

	/// <summary>
	/// KeyHolder for property entries
	/// </summary>
	public interface ITimeTableEntry
	{
		/// <summary>
		/// time of the entry
		/// </summary>
		RetentionTime Time { get; }

		/// <summary>
		/// Which property
		/// </summary>
		IProperty Property { get; }

		/// <summary>
		/// Value.
		/// </summary>
		double Value { get; }
	}
}
