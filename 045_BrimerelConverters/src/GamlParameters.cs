/*
 * Turns toolkit field names and values into entries of a Parameters collection. AddFromFields
 * walks parallel name and value arrays. For names Utils reports as known, it may first add a
 * readable Description entry decoded from the raw value, then adds the raw value itself, aliased
 * inside the Peak Parameters group. The object overload of Add renders the value as text and
 * blanks certain marker values; the string overload then picks a display label before calling
 * Parameters.AddNew.
 */
using System;
using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
	internal static class GamlParameters
	{
		/// <summary>
		/// Throws IndexOutOfRangeException when fieldValues is shorter than fieldNames, and ignores
		/// values beyond the last name. The group name steers both which decoder MonitorParameter
		/// gets and whether peak fields receive aliases.
		/// </summary>
		public static void AddFromFields(Parameters parameters, string[] fieldNames, object[] fieldValues, string groupName)
		{
			var counter = 0;
			foreach (var fieldName in fieldNames)
			{
				object fieldValueObject = fieldValues[counter++];
				// A known field can emit two entries, the description first and then the raw
				// value. For example, a known PumpMode field produces PumpMode Description
				// followed by PumpMode in the same group.
				if (Utils.IsKnownParameter(fieldName))
				{
					if (fieldName.Equals("ResultType"))
					{
						Add(parameters, fieldName + " Description", Utils.GetResultType(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("ProcessedAs"))
					{
						Add(parameters, fieldName + " Description", Utils.GetProcessedAs(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("ProcessedChannelType"))
					{
						Add(parameters, fieldName + " Description", Utils.GetProcessedAs(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("PeakType"))
					{
						// PeakType is described like the other coded fields; the raw value follows
						// at the end.
						Add(parameters, fieldName + " Description", Utils.GetPeakType(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("Switch1") || fieldName.Equals("Switch2") 
						|| fieldName.Equals("Switch3") || fieldName.Equals("Switch4"))
					{
						Add(parameters, fieldName + " Description", Utils.GetSwitch(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("StrokeVolume"))
					{
						Add(parameters, fieldName + " Description", Utils.GetStrokeVolume(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("SyringeDrawRate"))
					{
						Add(parameters, fieldName + " Description", Utils.GetSyringeDrawRate(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("ChartOut"))
					{
						Add(parameters, fieldName + " Description", Utils.GetChartOut(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("Channel1Enable"))
					{
						Add(parameters, fieldName + " Description", Utils.GetChannel1Enable(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("Channel2Enable"))
					{
						Add(parameters, fieldName + " Description", Utils.GetChannel2Enable(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("SilkOn"))
					{
						Add(parameters, fieldName + " Description", Utils.GetSilkOn(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("PumpType"))
					{
						Add(parameters, fieldName + " Description", Utils.GetPumpType(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("ChartParameter"))
					{
						Add(parameters, fieldName + " Description", Utils.GetChartParameter(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("DegasMode"))
					{
						Add(parameters, fieldName + " Description", Utils.GetDegasMode(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("PumpMode"))
					{
						Add(parameters, fieldName + " Description", Utils.GetPumpMode(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("MonitorParameter") && groupName.Equals("Instrument Setup_W2690/5"))
					{
						Add(parameters, fieldName + " Description", Utils.GetMonitorParameter2690(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("MonitorParameter") && groupName.Equals("Instrument Setup_W600"))
					{
						Add(parameters, fieldName + " Description", Utils.GetMonitorParameter600(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("EventStart"))
					{
						Add(parameters, fieldName + " Description", Utils.GetEventStart(fieldValueObject), groupName);
					}
					else if (fieldName.Equals("BCDPolarity"))
					{
						Add(parameters, fieldName + " Description", Utils.GetBcdPolarity(fieldValueObject), groupName);
					}

					// need to use custom alias that are partially common
					// across vendor formats to allow the Empower to copy
					// all parameters except the unique
					string fieldNameAlias = null;
					// Aliases apply only in this exact group; elsewhere fieldNameAlias stays null
					// and the entry is added without one.
					if (groupName.Equals("Peak Parameters"))
					{
						if (fieldName.Equals("Amount"))
						{
							fieldNameAlias = "PeakAmount";
						}
						else if (fieldName.Equals("Area"))
						{
							fieldNameAlias = "PeakArea";
						}
						else if (fieldName.Equals("BaselineStart"))
						{
							fieldNameAlias = "BaselineStartRT";
						}
						else if (fieldName.Equals("BaselineEnd"))
						{
							fieldNameAlias = "BaselineEndRT";
						}
						else if (fieldName.Equals("Height"))
						{
							fieldNameAlias = "PeakHeight";
						}
						else if (fieldName.Equals("Name"))
						{
							fieldNameAlias = "PeakName";
						}
						else if (fieldName.Equals("Type"))
						{
							fieldNameAlias = "PeakType";
						}
						else if (fieldName.Equals("RelativeRT"))
						{
							fieldNameAlias = "PeakRRT";
						}
						else if (fieldName.Equals("RetentionTime"))
						{
							fieldNameAlias = "PeakRT";
						}
						else if (fieldName.Equals("Width"))
						{
							fieldNameAlias = "PeakWidth";
						}
						else if (fieldName.Equals("Resolution"))
						{
							fieldNameAlias = "PeakResolution";
						}
						else if (fieldName.Equals("Id"))
						{
							fieldNameAlias = "PeakNumber";
						}
					}

					// The raw value is added for every known field, after any description,
					// carrying the alias if one was chosen.
					Add(parameters, fieldName, fieldValueObject, groupName, null, fieldNameAlias);

				}
				else if (!groupName.Equals("Result"))
				{
					// Unknown fields are kept in every group except Result, where they are
					// dropped.
					Add(parameters, fieldName, fieldValueObject, groupName);
				}
			}
		}

		/// <summary>
		/// Renders a value as text before adding it; a null value becomes an empty string.
		/// </summary>
		public static void Add(Parameters parameters, string parameterName, object parameterValueObject, 
			string parameterGroup, string parameterLabel = null,
			string parameterAlias = null)
		{
			string parameterValueString = "";
			if (parameterValueObject != null)
			{
				var type = parameterValueObject.GetType();

				// The checks compare exact runtime types, so blanking applies only to boxed int,
				// long, float and double, and a short or decimal holding the same number is
				// printed as is. For example, a boxed int -32768 becomes an empty string, while a
				// boxed double 1.5 becomes "1.5".
				if (type == typeof(int) &&
					(Convert.ToInt32(parameterValueObject) == -32768 ||	// wave
					Convert.ToInt32(parameterValueObject) == int.MinValue))	// empower
				{
					parameterValueString = "";
				}
				else if (type == typeof(Int64) && Convert.ToInt64(parameterValueObject) == -2147483648)
				{
					parameterValueString = "";
				}
				else if (type == typeof(float) && Convert.ToSingle(parameterValueObject) == -50000f)
				{
					parameterValueString = "";
				}
				else if (type == typeof(double) && Convert.ToDouble(parameterValueObject) == -50000)
				{
					parameterValueString = "";
				}
				else
				{
					// For float and double, ToString uses the current culture, so the decimal
					// separator follows the machine's settings.
					parameterValueString = parameterValueObject.ToString();
				}
			}

			Add(parameters, parameterName, parameterValueString, parameterGroup, parameterLabel, parameterAlias);
		}

		/// <summary>
		/// An explicit label wins. Otherwise Utils.GetParameterLabel is tried, with the parameter
		/// name as the last fallback, so the label is empty only when the name itself is.
		/// </summary>
		public static void Add(Parameters parameters, string parameterName, string parameterValueString, 
			string parameterGroup, string parameterLabel = null,
			string parameterAlias = null)
		{
			// convert from Wave field names to Empower field names for labels
			string label = parameterLabel;
			if (string.IsNullOrEmpty(label))
			{
				label = Utils.GetParameterLabel(parameterName);
				if (string.IsNullOrEmpty(label))
				{
					label = parameterName;
				}
			}

		    // The caller's name, not the resolved label, stays the parameter's name; the label and
		    // alias are passed alongside it.
		    parameters.AddNew(parameterName, parameterValueString, parameterGroup, label, parameterAlias);
		}
	}
}
