/*
 * Loads an instrument method from the toolkit by id, copies its instrument setups into a
 * Parameters collection and returns the method's name. GetSetup walks the method's setups and adds
 * each setup's name and top-level fields under a group named after the setup. It then dispatches
 * on instrument type to a helper that casts the setup to its concrete class and adds each event,
 * gradient or threshold line as its own numbered group. Any exception stops the walk and is only
 * traced, so parameters added before the failure remain in the collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MillenniumToolkit;
using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
	internal static class GamlInstrumentSetup
	{
		private static readonly Dbg Dbg = new Dbg();

		public static string GetSetup(long mtkInstrumentMethodId, Parameters parameters)
		{
			// Stays null when the fetch fails, so callers get null for a method that could not be
			// loaded; once the name is read, it is returned even if a later setup throws.
			string instrumentMethodName = null;

			try
			{
				// The toolkit object (COM class FBA8E39B-E141-11D2-9231-00104B279F41) needs the toolkit
				// on the machine.
				var mtkInstrumentMethod = new InstrumentMethod();
				// Convert.ToInt32 throws OverflowException for an id outside the int range; like a
				// failing fetch, this lands in the catch below.
				mtkInstrumentMethod.FetchById(Convert.ToInt32(mtkInstrumentMethodId));

				instrumentMethodName = mtkInstrumentMethod.Name;

				// Records instrument types already handled, so a second setup of the same type is
				// skipped entirely and only the first setup per type reaches the parameters.
				var instrumentSetup = new List<mtkInstrumentType>();

				foreach (InstSetup mtkInstSetup in mtkInstrumentMethod.InstSetups)
				{
					mtkInstrumentType mtkInstrumentSetupType = mtkInstSetup.Type;
					string mtkInstrumentSetupName = mtkInstSetup.Name;
					// Every parameter of this setup shares this prefix, including the groups the
					// helpers build from it. A setup named W600 gives the group Instrument
					// Setup_W600, which AddFromFields matches exactly when choosing how to
					// describe MonitorParameter.
					var group = "Instrument Setup_" + mtkInstrumentSetupName;

					if (instrumentSetup.Contains(mtkInstrumentSetupType))
					{
						continue;
					}

					instrumentSetup.Add(mtkInstrumentSetupType);

					GamlParameters.Add(parameters, "InstrumentName", mtkInstrumentSetupName, group);

					string[] fieldNames = mtkInstSetup.Fields.Value;
					// Names and values are paired by position, so both arrays must be in the same
					// order and the values must have at least as many entries as the names.
					object[] fieldValues = mtkInstSetup.Value;

					// add parameters to the GAML result to show what was done with the instrument.
					GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);

					// Types with no case here, and the W991M case, get only the generic fields
					// added above.
					switch (mtkInstrumentSetupType)
					{
						case mtkInstrumentType.mtkW600:
							GetSetupForW600(mtkInstSetup, parameters);
							break;

						case mtkInstrumentType.mtkSATIN:
							GetSetupForSatin(mtkInstSetup, parameters);
							break;

						case mtkInstrumentType.mtkW2487:
							GetSetupForW2487(mtkInstSetup, parameters);
							break;

						case mtkInstrumentType.mtkW991M:
							break;

						case mtkInstrumentType.mtkW2690:
							GetSetupForW2690(mtkInstSetup, parameters);
							break;

						case mtkInstrumentType.mtkW2996:
							GetSetupForW2996(mtkInstSetup, parameters);
							break;

						case mtkInstrumentType.mtkPDA:
							GetSetupForPda(mtkInstSetup, parameters);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				// Swallows the error, so a method that fails part-way yields a partial parameter
				// set instead of aborting the caller.
				Dbg.Trace("[GetSetup] ERROR: " + ErrorMessages.GetMessage(ex));
			}

			return instrumentMethodName;
		}

		/// <summary>
		/// Adds each event line and then each gradient line of a 2690 setup as its own group. The
		/// cast throws for a setup that is not this concrete class, and GetSetup's handler catches
		/// it.
		/// </summary>
		private static void GetSetupForW2690(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetup2690 = (InstSetup2690) mtkInstSetup;
			var i = 0;

			foreach (EventLine2690 eventLine in instSetup2690.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				// The index i numbers lines of each kind from zero. For example, a setup named X
				// with two event lines and one gradient line produces the suffixes X_EventLine_0,
				// X_EventLine_1 and X_GradientLine_0 after the prefix.
				var group = $"Instrument Setup_{name}_EventLine_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
			
			// Reset so that gradient groups are numbered from zero independently of the event
			// lines.
			i = 0;
			foreach (GradientLine gradientLine in instSetup2690.GradientLines)
			{
				var fields = gradientLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = gradientLine.Value;

				var group = $"Instrument Setup_{name}_GradientLine_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}

		/// <summary>
		/// Follows the same pattern for the PDA type, which is handled through the 996 setup class
		/// and its EventLine996 lines; only event lines are added.
		/// </summary>
		private static void GetSetupForPda(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetup996 = (InstSetup996) mtkInstSetup;
			var i = 0;

			foreach (EventLine996 eventLine in instSetup996.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				var group = $"Instrument Setup_{name}_EventLine996_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}

		/// <summary>
		/// Uses the same line class and EventLine996 group suffix as GetSetupForPda and differs
		/// only in the concrete setup class it casts to.
		/// </summary>
		private static void GetSetupForW2996(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetup2996 = (InstSetup2996) mtkInstSetup;
			var i = 0;

			foreach (EventLine996 eventLine in instSetup2996.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				var group = $"Instrument Setup_{name}_EventLine996_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}

		/// <summary>
		/// Unlike the 2690 helper, the event-line groups here carry an EventLine600 suffix, while
		/// gradient groups use the same GradientLine suffix.
		/// </summary>
		private static void GetSetupForW600(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetup600 = (InstSetup600) mtkInstSetup;
			var i = 0;

			foreach (EventLine600 eventLine in instSetup600.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				var group = $"Instrument Setup_{name}_EventLine600_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}

			i = 0;
			foreach (GradientLine gradientLine in instSetup600.GradientLines)
			{
				var fields = gradientLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = gradientLine.Value;

				var group = $"Instrument Setup_{name}_GradientLine_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}

		/// <summary>
		/// Adds only event lines, grouped with an EventLineSatin suffix.
		/// </summary>
		private static void GetSetupForSatin(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetupSatin = (InstSetupSatin) mtkInstSetup;
			var i = 0;

			foreach (EventLineSatin eventLine in instSetupSatin.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				var group = $"Instrument Setup_{name}_EventLineSatin_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}

		/// <summary>
		/// Adds event lines and then threshold lines, each kind numbered from zero in its own
		/// groups.
		/// </summary>
		private static void GetSetupForW2487(InstSetup mtkInstSetup, Parameters parameters)
		{
			var name = mtkInstSetup.Name;
			var instSetup2487 = (InstSetup2487) mtkInstSetup;
			var i = 0;

			foreach (EventLine2487 eventLine in instSetup2487.EventLines)
			{
				var fields = eventLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = eventLine.Value;

				var group = $"Instrument Setup_{name}_EventLine2487_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
			
			// thresholds
			i = 0;
			foreach (ThresholdLine thresholdLine in instSetup2487.ThresholdLines)
			{
				var fields = thresholdLine.Fields;
				string[] fieldNames = fields.Value;
				object[] fieldValues = thresholdLine.Value;

				var group = $"Instrument Setup_{name}_ThresholdLine_{i}";
				GamlParameters.AddFromFields(parameters, fieldNames, fieldValues, group);
				i++;
			}
		}
	}
}
