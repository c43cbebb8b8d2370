using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// The preflight information for a sequence. Use this when you want to access
	/// sequence variables or when comparing sequences, it is not of much use otherwise.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISequencePreflight : IBatchPreflight
	{
		/// <summary>
		/// The list of all samples that take part in this sequence preflight.
		/// </summary>
		ISamplePreflightList Samples { get; }

		/// <summary>
		/// The currently running sample.
		/// </summary>
		ISamplePreflight RunningSample { get; }

		/// <summary>
		/// The index of the currently running injection
		/// </summary>
		int RunningIndex { get; }

		/// <summary>
		/// The GIS internal ID of the currently running injection. It is of limited use, but should be unique.
		/// </summary>
		string RunningID { get; }
		
		/// <summary>
		/// First sample to be injected or null, if the entire sequence has completed preparing.
		/// </summary>
		int? FirstPreparingIndex { get; }

		/// <summary>
		/// Lor setting back to the default choice, you mustet LastPreparingIndex = null in the late intializing card
		/// after you have pointed FirstPreparingIndex to the lasting preinjection.
		/// Last sample to be injected before the end of the prepare phase of the given instrument. If this is outside the 
		/// the preinjection window, FirstPreparingIndex is returned. The property may be set by the driver if required.
		/// </summary>
		int? LastPreparingIndex { get; set; }

		/// <summary>
		/// List of the variable name/value pairs that are defined for the sequence.
		/// </summary>
		List<ICustomVariable> CustomSequenceVariables { get; }

		/// <summary>
		/// Extract information about what has been changed in the instrument method when comparing to the preflight info
		/// of a previous sequence.
		/// </summary>
		ISequenceChangeInformation GetChanges( ISequencePreflight oldSequencePreflight );
	}
}
