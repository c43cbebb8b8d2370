using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using static CmHelpers.UnitConversion;

namespace CmHelpers
{
	/// <summary>
	/// class to describe the FlowUpdate event args in the Flows and Gradients (virtual device)
	/// </summary>
	public class FlowUpdatedEventArgs : EventArgs
	{
		/// <summary>
		/// nominal flow value
		/// </summary>
		private double m_flowNom;

		/// <summary>
		/// actual flow value
		/// </summary>
		private double m_flowAct;

		/// <summary>
		/// gradient curve points
		/// </summary>
		private double[] m_gradients;

		public double FlowNominal
		{
			get { return m_flowNom; }
		}

		public double FlowActual
		{
			get { return m_flowAct; }
		}

		public double[] Gradients
		{
			get { return m_gradients; }
		}

		public FlowUpdatedEventArgs(double flowNom, double flowAct, double[] gradients)
		{
			m_flowNom = flowNom;
			m_flowAct = flowAct;
			m_gradients = gradients;
		}
	}

	/// <summary>
	/// helpers for CM/Symbol
	/// </summary>
	[CLSCompliant(true)]
	public static class PropertyHelpers
	{
		/// <summary>
		/// static accessors for Property units
		/// </summary>
		/// <param name="property">property to access unit</param>
		/// <returns>corresponding unit</returns>
		public static UnitConversion.PhysUnitEnum GetUnit(IProperty property)
		{
			ITypeInt intType = property.ValueType as ITypeInt;
			UnitConversion.PhysUnitEnum physUnit = UnitConversion.PhysUnitEnum.PhysUnit_Unknown;
			if (intType != null)
			{
				physUnit = UnitConversionEx.PhysUnitFindLatin(intType.Unit);
			}
			else
			{
				ITypeDouble doubleType = property.ValueType as ITypeDouble;
				if (doubleType != null)
				{
					physUnit = UnitConversionEx.PhysUnitFindLatin(doubleType.Unit);
				}
			}
			return physUnit;
		}

		/// <summary>
		/// static accessors for Property digits
		/// </summary>
		/// <param name="property">property to access digits</param>
		/// <returns>corresponding digits</returns>
		public static int GetDigits(IProperty property)
		{
			IDoubleProperty dp = property as IDoubleProperty;
			if (dp != null)
			{
				ITypeDouble dvt = dp.ValueType as ITypeDouble;
				return dvt.Digits;
			}
			return 0;
		}

		/// <summary>
		/// rounds the given double value according to the digits of the given property
		/// </summary>
		public static double RoundValueAccordingToDigits(IProperty property, double val)
		{
			int digits = GetDigits(property);
			// Midpoint goes away from zero, e.g. 2.345 at 2 digits is meant to become 2.35, not
			// the banker's 2.34, though binary representation can still change the midpoint.
			return Math.Round(val, digits, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// compare both double values to the property value type digits
		/// if differences occur only in digits that are not congruent to the property value type digits
		/// then these two doubles are the same -> 0 value 
		/// </summary>
		public static int CompareDoubles(IProperty property, double first, double second)
		{
			return CompareDoubles(first, second, GetDigits(property));
		}

		/// <summary>
		/// compare both double values to the digits
		/// if differences occur only in digits that are not congruent to the digits
		/// then these two doubles are the same -> 0 value 
		/// </summary>
		public static int CompareDoubles(double first, double second, int digits)
		{
			// Both values are scaled to whole units of the last digit and rounded, so e.g. with 2
			// digits 1.004 and 0.996 both become 100 and compare equal.
			double facetCouting = GetDecimalFactor(digits);

			first = Math.Round(first * facetCouting, MidpointRounding.AwayFromZero);
			second = Math.Round(second * facetCouting, MidpointRounding.AwayFromZero);

			return first.CompareTo(second);
		}

		#region Factory methods

		/// <summary>
		/// Exact powers of ten for common digit counts; other counts, including negative ones, fall
		/// back to Math.Pow.
		/// </summary>
		static double[] DecimalFactors = new double[] { 1.0, 10.0, 100.0, 1000.0, 10000.0, 100000.0, 1000000.0, 10000000.0, 100000000.0, 1000000000.0 };

		private static double GetDecimalFactor(int digits)
		{
			if (digits >= 0 && digits < DecimalFactors.Length)
			{
				return DecimalFactors[digits];
			}
			else
			{
				return Math.Pow(10.0, (double)digits);
			}
		}

		/// <summary>
		/// creates a signed 32 bit property
		/// </summary>
		/// <param name="min">minimum value (inclusive)</param>
		/// <param name="max">maximum value (inclusive)</param>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, null, null, null, false, writable);
		}

		/// <summary>
		/// creates a signed 32 bit property with a unit
		/// </summary>
		/// <param name="min">minimum value (inclusive)</param>
		/// <param name="max">maximum value (inclusive)</param>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max, string unit, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, unit, null, null, false, writable);
		}

		/// <summary>
		/// creates a signed 32 bit property with a unit
		/// </summary>
		/// <param name="min">minimum value (inclusive)</param>
		/// <param name="max">maximum value (inclusive)</param>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max, string unit, int[] enumValues, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, unit, null, enumValues, false, writable);
		}

		/// <summary>
		/// creates an enumerated 32 bit property
		/// </summary>
		/// <param name="min">minimum value (inclusive)</param>
		/// <param name="max">maximum value (inclusive)</param>
		/// <param name="enumType">a typeof(T), where T is a valid C# enum with int or uint as underlying Integer type.</param>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max, string unit, Type enumType, bool writable)
		{
			// The unit argument is not passed on here, so the created property has no unit.
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, null, enumType, null, false, writable);
		}

		/// <summary>
		/// creates an enumerated 32-bit property. The maximum and minimum values are derived from all values
		/// that are contained within the C# enum definition (e.g. typeof(MyTestEnum)).
		/// </summary>
		/// <param name="cmDDK">IDDK object (ipDDKSO)</param>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="enumType">a typeof(T), where T is a valid C# enum with int or uint as underlying Integer type.</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <returns>newly-created property</returns>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, Type enumType, bool writable)
		{
			return CreateIntProperty(cmDDK, parentDevice, name, helpString, level, enumType, writable, null);
		}
		/// <summary>
		/// creates an enumerated 32-bit property. The maximum and minimum values are derived from all values
		/// that are contained within the C# enum definition (e.g. typeof(MyTestEnum)).
		/// </summary>
		/// <param name="cmDDK">IDDK object (ipDDKSO)</param>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="enumType">a typeof(T), where T is a valid C# enum with int or uint as underlying Integer type.</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <param name="namedValues">array of values that are valid for this property..</param>
		/// <returns>newly-created property</returns>
		public static IIntProperty CreateIntProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, Type enumType, bool writable, int[] namedValues)
		{
			//Get an array of all values that are contained within the enum
			List<int> allowedValues = null;
			if (namedValues != null)
			{
				allowedValues = new List<int>(namedValues);
			}

			Array values = Enum.GetValues(enumType);

			//Initialize the minimum and maximum values
			int minValue = Int32.MaxValue;
			int maxValue = Int32.MinValue;

			//Track whether any legal values were found in the enumeration
			bool foundNamedValues = false;

			//Find the minimum and maximum values
			for (int i = 0; i < values.Length; ++i)
			{
				int val = Convert.ToInt32(values.GetValue(i));

				// Without a namedValues list every enum value counts; with one, only values
				// present in both the enum and the list set the range.
				if ((allowedValues == null) || allowedValues.Contains(val)) {
					foundNamedValues = true;

					if (minValue > val)
						minValue = val;

					if (maxValue < val)
						maxValue = val;
				}
			}

			//If the enumeration was empty, there are no legal values, and 0..0 is the legal range
			if (!foundNamedValues)
			{
				// With no matching enum value the range would stay inverted (MaxValue..MinValue),
				// so it is collapsed to 0..0.
				minValue = maxValue = 0;
			}

			//No units are passed here
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, minValue, maxValue, null, enumType, namedValues, true, writable);
		}

		/// <summary>
		/// Create an integer property
		/// </summary>
		/// <param name="cmDDK">IDDK object (ipDDKSO)</param>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="min">minimum value</param>
		/// <param name="max">maximum value</param>
		/// <param name="unit">value units. Defaults to empty string.</param>
		/// <param name="enumType">for enumerated values, a typeof(T), where T is a valid C# enum with int or uint as underlying Integer type.</param>
		/// <param name="namedValues">integers for which symbolic names are provided by the corresponding enumType argument.</param>
		/// <param name="namedValuesOnly">only the named values are accepted.</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <returns>newly-created property</returns>
		private static IIntProperty CreateSymbol(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max, string unit, Type enumType, int[] namedValues, bool namedValuesOnly, bool writable)
		{
			//Check whether the DDK exists
			if (cmDDK == null)
				throw new ArgumentNullException("cmDDK");

			//Check whether the parent device exists
			if (parentDevice == null)
				throw new ArgumentNullException("parentDevice");

			//Build list of possible values for this symbol from enum
			List<int> allowedValues = null;
			if (namedValues != null)
			{
				allowedValues = new List<int>(namedValues);
			}

			string[] names = null;
			Array values = null;

			//If an enum was provided
			if (enumType != null)
			{
				//Get the list of names and values
				names = Enum.GetNames(enumType);
				values = Enum.GetValues(enumType);
			}
			else if (namedValues != null)
			{
				values = namedValues;
			}

			//Create integer value type
			ITypeInt intType = cmDDK.CreateInt(min, max);

			//If a unit has been given
			if (!String.IsNullOrEmpty(unit))
			{
				//Set the unit on the value type
				intType.Unit = unit;
			}

			//If an enum was provided
			if (enumType != null && values != null)
			{
				//Add every value from the enum and the corresponding name to the value type
				for (int i = 0; i < values.Length; ++i)
				{
					// Only enum members also found in namedValues get a name; names and values
					// arrays share the same order, so index i pairs them.
					if ((allowedValues == null) || (allowedValues.Contains(Convert.ToInt32(values.GetValue(i)))))
					{
						string name2 = names[i];
						intType.AddNamedValue(name2, Convert.ToInt32(values.GetValue(i)));
					}
				}

				//If the value type shouldn't accept other values than these named values
				intType.NamedValuesOnly = namedValuesOnly;
			}
			else if (namedValues != null)
			{
				// With no enum the raw values become legal values instead of named values, and
				// they are enforced only when namedValuesOnly is set.
				intType.LegalValues = namedValues;
				intType.EnforceLegalValues = namedValuesOnly;
			}


			IIntProperty newProp;
			StandardPropertyID altID;
			// A name matching a standard property ID, ignoring case, creates the standard property
			// and helpString is then not used.
			if (GetStandardId(name, out altID))
				newProp = parentDevice.CreateStandardProperty(altID, intType);
			else
				newProp = parentDevice.CreateProperty(name, helpString, intType);

			//Audit level
			newProp.AuditLevel = level;

			//Denote whether the symbol is read/write
			newProp.Writeable = writable;

			return newProp;
		}

		private static bool GetStandardId(string name, out StandardPropertyID id)
		{
			id = StandardPropertyID.Unknown;
			if (string.IsNullOrEmpty(name)) return false;
			foreach (string n in Enum.GetNames(typeof(StandardPropertyID)))
			{
				// Only the matched name is parsed back, so the lookup returns the enum member
				// spelled as declared.
				if (string.Compare(name, n, StringComparison.InvariantCultureIgnoreCase) == 0)
				{
					id = (StandardPropertyID)System.Enum.Parse(typeof(StandardPropertyID), n);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// create double precision floating point property
		/// </summary>
		/// <param name="cmDDK">IDDK object (ipDDKSO)</param>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="min">minimum value.</param>
		/// <param name="max">maximum value.</param>
		/// <param name="digits">number of display digits.</param>
		/// <param name="unit">value units. Defaults to empty string.</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <returns>newly-created property</returns>
		public static IDoubleProperty CreateDoubleProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, double min,
			double max, int digits, string unit, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, null, null, false, writable);
		}

		/// <summary>
		/// create double precision floating point property with legal values
		/// </summary>
		/// <param name="cmDDK">IDDK object (ipDDKSO)</param>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="min">minimum value.</param>
		/// <param name="max">maximum value.</param>
		/// <param name="digits">number of display digits.</param>
		/// <param name="unit">value units. Defaults to empty string.</param>
		/// <param name="enumValues">double values of the named values</param>
		/// <param name="enumValuesOnly">if enforced, only the given values are accepted</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <returns>newly-created property</returns>
		public static IDoubleProperty CreateDoubleProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int min, int max,
			int digits, string unit, double[] enumValues, bool enumValuesOnly, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, null, enumValues, enumValuesOnly, writable);
		}

		/// <summary>
		/// creates an enumerated double property
		/// </summary>
		/// <param name="parentDevice">Device object to attach the property to (this)</param>
		/// <param name="name">symbol name</param>
		/// <param name="helpString">symbol help ID string. Defaults to empty string.</param>
		/// <param name="level">symbol audit level. Defaults to AuditLevelInfoPlus.</param>
		/// <param name="min">minimum value.</param>
		/// <param name="max">maximum value.</param>
		/// <param name="digits">number of display digits.</param>
		/// <param name="unit">value units. Defaults to empty string.</param>
		/// <param name="enumType">for enumerated values, a typeof(T), where T is a valid C# enum with int or uint as underlying Integer type.</param>
		/// <param name="writable">whether the symbol is read/write. Defaults to read/write.</param>
		/// <returns>newly-created property</returns>
		public static IDoubleProperty CreateDoubleProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, double min,
			double max, int digits, string unit, Type enumType, bool writable)
		{
			return CreateSymbol(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, enumType, null, false, writable);
		}

		private static IDoubleProperty CreateSymbol(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, double min,
			double max, int digits, string unit, Type enumType, double[] namedValues, bool namedValuesOnly, bool writable)
		{
			//Check whether the DDK exists
			if (cmDDK == null)
				throw new ArgumentNullException("cmDDK");

			//Check whether the parent device exists
			if (parentDevice == null)
				throw new ArgumentNullException("parentDevice");

			//Declarations
			string[] names = null;
			Array values = null;

			//If an enum was provided
			if (enumType != null)
			{
				//Get the list of names and values
				names = Enum.GetNames(enumType);
				values = Enum.GetValues(enumType);
			}
			else if (namedValues != null)
			{
				values = namedValues;
			}

			//Create double value type
			ITypeDouble doubleType = cmDDK.CreateDouble(min, max, digits);

			//If a unit has been given
			if (!String.IsNullOrEmpty(unit))
			{
				//Set the unit on the value type
				doubleType.Unit = unit;
			}

			//If an enum was provided
			if (enumType != null && values != null)
			{
				//Add every value from the enum and the corresponding name to the value type
				for (int i = 0; i < values.Length; ++i)
				{
					// Every enum value is added as a named double; namedValues is not used to
					// filter in this path.
					string name2 = names == null ? string.Empty : names[i];
					doubleType.AddNamedValue(name2, Convert.ToDouble(values.GetValue(i)));
				}

				//If the value type shouldn't accept other values than these named values
				doubleType.NamedValuesOnly = namedValuesOnly;
			}
			else if (namedValues != null)
			{
				doubleType.LegalValues = namedValues;
				doubleType.EnforceLegalValues = namedValuesOnly;
			}

			IDoubleProperty newProp;
			StandardPropertyID altID;
			if (GetStandardId(name, out altID))
				newProp = parentDevice.CreateStandardProperty(altID, doubleType);
			else
				newProp = parentDevice.CreateProperty(name, helpString, doubleType);

			//Audit level
			newProp.AuditLevel = level;

			//Denote whether the symbol is read/write
			newProp.Writeable = writable;

			return newProp;
		}

		public static IDoubleProperty CreateDoubleProperty(IDDK cmDDK, IStruct parentStruct, StandardPropertyID id, AuditLevel level, double min, double max, int digits, string unit, bool writable)
		{
			//Sanity test
			if (cmDDK == null) throw new ArgumentException("cmDDK");
			if (parentStruct == null) throw new ArgumentException("parentStruct");

			//Create a value type
			ITypeDouble valType = cmDDK.CreateDouble(min, max, digits);

			//If there's a unit then set it
			if (!String.IsNullOrEmpty(unit)) valType.Unit = unit;

			//Create the symbol
			IDoubleProperty retVal = parentStruct.CreateStandardProperty(id, valType);

			//Configure
			retVal.AuditLevel = level;
			retVal.Writeable = writable;

			//Done
			return retVal;
		}

		public static IStringProperty CreateStringProperty(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level, int length, bool writable)
		{
			//Sanity test
			if (cmDDK == null) throw new ArgumentException("cmDDK");
			if (parentDevice == null) throw new ArgumentException("parentDevice");

			//Create a value type
			ITypeString valType = cmDDK.CreateString(length);

			//Create the symbol
			IStringProperty retVal;
			StandardPropertyID altID;
			if (GetStandardId(name, out altID))
				retVal = parentDevice.CreateStandardProperty(altID, valType);
			else
				retVal = parentDevice.CreateProperty(name, helpString, valType);

			//Configure
			retVal.AuditLevel = level;
			retVal.Writeable = writable;

			//Done
			return retVal;
		}

		/// <summary>
		/// Create a struct property with StdSetValue and StdGetValue and a min/max eq limits.
		/// The created symbol is immutable.
		/// </summary>
		/// <param name="supportRampSyntax">Support Ramp Syntax for StdSetValue</param>
		/// <returns>The created struct</returns>
		public static IStruct CreateStruct(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level,
			double min, double max, int digits, string unit, bool writable, bool supportRampSyntax)
		{
			//Sanity test
			if (cmDDK == null) throw new ArgumentException("cmDDK");
			if (parentDevice == null) throw new ArgumentException("parentDevice");

			//Create the struct
			IStruct retVal = parentDevice.CreateStruct(name, helpString);

			//Config it
			retVal.AuditLevel = level;

			//Create the set prop
			IDoubleProperty setMember = CreateDoubleProperty(cmDDK, retVal, StandardPropertyID.StdSetValue, level, min, max, digits, unit, writable);

			//Create the get prop
			IDoubleProperty getMember = CreateDoubleProperty(cmDDK, retVal, StandardPropertyID.StdGetValue, level, min, max, digits, unit, false);

			//Configure the set property
			if (setMember != null)
			{
				// The ramp flag applies only to the set member; the get member is always
				// read-only.
				setMember.RampSyntax = supportRampSyntax;
				retVal.DefaultSetProperty = setMember;
			}

			//Configure the get property
			if (getMember != null)
			{
				retVal.DefaultGetProperty = getMember;
			}

			//Done
			return retVal;
		}

		/// <summary>
		/// Create a struct property with StdSetValue and StdGetValue and a min/max eq limits.
		/// </summary>
		/// <returns>Returns an IStructWithLimits handle otherwise null</returns>
		public static IStructWithLimits CreateStruct(IDDK cmDDK, IDevice parentDevice, string name, string helpString, AuditLevel level,
			double min, double max, int digits, string unit, bool writable, bool lowerLimit, bool upperLimit, bool supportRampSyntax)
		{
			//Create the struct
			IStruct parentStruct = CreateStruct(cmDDK, parentDevice, name, helpString, level, min, max, digits, unit, writable, supportRampSyntax);

			//Parent struct created?
			if (parentStruct == null) return null;

			//Attach the wrapper package
			StructWithLimits retVal = new StructWithLimits(parentStruct);

			//Create the limits if requested
			if (lowerLimit)
			{
				// Limit members reuse the same range, digits and unit as the value itself.
				retVal.LowerLimitProperty = CreateDoubleProperty(cmDDK, parentStruct, StandardPropertyID.StdLowerLimit, level, min, max, digits, unit, writable);
			}
			if (upperLimit)
			{
				retVal.UpperLimitProperty = CreateDoubleProperty(cmDDK, parentStruct, StandardPropertyID.StdUpperLimit, level, min, max, digits, unit, writable);
			}

			//Return the struct
			return retVal;
		}

		#endregion Factory methods

		#region Utility methods

		public static string GetHelpTextForSymbol(string symbolName, System.Resources.ResourceManager resourceManager)
		{
			if (String.IsNullOrEmpty(symbolName))
				return String.Empty;

			if (resourceManager == null)
				return String.Empty;

			// Help texts are looked up under the "HID_" prefix plus the symbol name; a missing key
			// yields null rather than an empty string.
			return resourceManager.GetString("HID_" + symbolName);
		}

		#endregion

		#region ITypeInt from an enum

		/// <summary>
		/// Creates an ITypeInt with a named values from an IEnum.
		/// </summary>
		/// <param name="cmDDK">The IDDK to use to create the type</param>
		/// <param name="enumType">The enum that provides the possible values</param>
		/// <returns>An ITypeInt object with the min and max from the IEnum and named values from the IEnum</returns>
		public static ITypeInt CreateIntFromEnum(IDDK cmDDK, Type enumType)
		{
			//Declarations
			string[] names = null;
			Array values = null;

			//If an enum was provided
			if (enumType != null)
			{
				//Get the list of names and values
				names = Enum.GetNames(enumType);
				values = Enum.GetValues(enumType);
			}
			else
			{
				return null;
			}

			//The max
			int? max = null;

			//The min
			int? min = null;

			//For each value in the enum
			foreach (int val in values)
			{
				//If this value is greater than max
				if (max == null || val > max)
				{
					//Set this as max
					max = val;
				}

				//If this value is less than min
				if (min == null || val < min)
				{
					//Set this as min
					min = val;
				}
			}

			//If either are null
			if (min == null || max == null)
			{
				//Return now
				return null;
			}

			//Create the integer type
			ITypeInt intType = cmDDK.CreateInt(min.Value, max.Value);

			//If an enum was provided
			if (enumType != null && values != null)
			{
				//Add every value from the enum and the corresponding name to the value type
				foreach (int val in values)
				{
					// For duplicate values Enum.GetName returns one name, so the same value may be
					// added more than once under that name.
					string label = Enum.GetName(enumType, val);
					intType.AddNamedValue(label, val);
				}

				//Denote that this type is only allowed the enumerated values
				intType.NamedValuesOnly = true;
			}

			//Done
			return intType;
		}

		public static int? GetIntFromSetPropertyEventArgs(SetPropertyEventArgs args)
		{
			if (args == null) return null;

			SetIntPropertyEventArgs intArgs = args as SetIntPropertyEventArgs;
			if (intArgs == null) return null;

			return intArgs.NewValue;
		}

		#endregion ITypeInt from an enum

		#region SetDoublePropertyEventArgs help methods

		public static double? GetDoubleFromSetPropertyEventArgs(SetPropertyEventArgs args)
		{
			//Null
			if (args == null) return null;

			//Try to cast the object to a SetDoublePropertyEventArgs object
			SetDoublePropertyEventArgs doubleArgs = args as SetDoublePropertyEventArgs;
			if (doubleArgs == null) return null;

			//Done
			return doubleArgs.NewValue;
		}

		#endregion SetDoublePropertyEventArgs help methods
	}
	/// <summary>
	/// Smoothing cubic spline over diode wavelengths; call setLambdaLUT and setWeightsLUT before
	/// cubSplineSmooth.
	/// </summary>
	[CLSCompliant(false)]
	public class SmoothingSpline
	{
		int Ndiodes;
		int Nequ;

		/// <summary>
		/// Smoothing weight constants for the UV and visible ranges and the allowed weight bounds;
		/// not used inside this class.
		/// </summary>
		public const double WgtDltUV = 5e-05;
		public const double WgtDltVIS = 5e-08;
		public const double MAX_SMOOTH_WEIGHT = 0.1;
		public const double MIN_SMOOTH_WEIGHT = 1E-9;

		#region local variables
		double[] p;     // weights at knots (after dd calculation) array[Nknots]                  
		uint[] x;     // lambda x axis info array[Nknots]                     
		double[] diag;  // array[Nequ] 
		double[] sdiag; // array[Nequ]
		double[] ssdiag; // array[Nequ]
		int[] h; // h[Nknots]
		#endregion

		// constructor

		public SmoothingSpline(int Nknots)
		{
			// Nknots is the number of diodes; there are two fewer equations because the end
			// curvatures are fixed at zero, so at least three knots are needed.
			Ndiodes = Nknots;
			Nequ = Ndiodes - 2;
			p = new double[Ndiodes];
			// One slot larger than the knot count to hold the end sentinel set in setLambdaLUT.
			x = new uint[Ndiodes + 1];

			diag = new double[Nequ];
			sdiag = new double[Nequ];
			ssdiag = new double[Nequ];

			h = new int[Ndiodes];

		}

		public void cubSplineSmooth(double[] y, int minLam, int delLam, int nDlam, double[] sy)
		{
			double a = 0.0, b = 0.0, c = 0.0, d = 0.0;
			double delta, tempat, ydel, nextC;
			int myi, i, l, delm;
			double[] ddy = new double[Nequ + 3];  /* second derivatives at knots */

			// Second-difference right-hand side: each entry is the slope of the next interval
			// minus the slope of the previous one, giving Nequ equations for the interior knots.
			tempat = (y[1] - y[0]) / h[0];
			for (i = 1; i <= Nequ; i++)
			{
				myi = i;
				ydel = (y[myi + 1] - y[myi]) / h[myi];
				ddy[myi - 1] = ydel - tempat;
				tempat = ydel;
			}

			// Solves in place; on return ddy holds the second derivatives shifted up by one index,
			// with ddy[Nequ] filled by the back substitution.
			pentaDiagSolve(ddy);

			// Zero curvature at both ends gives the natural spline; the extra zeros past Nequ let
			// the loop below read ddy[myi + 2] at the last segment.
			ddy[0] = ddy[Nequ + 2] = ddy[Nequ + 1] = 0.0;  /* "natural" cubic */

			// The output wavelengths run from minLam to minLam + nDlam * delLam inclusive, so sy
			// must hold nDlam + 1 values; e.g. minLam 200, delLam 2, nDlam 3 writes 200, 202, 204,
			// 206.
			l = minLam + nDlam * delLam;  /* calculate here the end of lambdas */
			tempat = (ddy[1] - ddy[0]) / h[0];
			// The smoothed value at a knot is the raw value minus the jump in slope divided by
			// that knot's weight, so a larger weight keeps the curve closer to the reading.
			nextC = y[0] - tempat / p[0];

			delm = minLam;  // i.e. lambda0
			i = 0;
			myi = 0;	// i counts new wavelengths, myi counts diode numbers
			while (delm <= l)
			{
				// Advances across knots until the segment containing the current wavelength is
				// reached; the myi == 0 clause forces at least one pass so that x[myi - 1] below
				// is valid.
				while ((myi < Ndiodes - 1 && delm > x[myi]) || myi == 0)
				{
					d = tempat / 6.0;
					a = ddy[myi] / 2.0;
					c = nextC;
					ydel = tempat;
					tempat = (ddy[myi + 2] - ddy[myi + 1]) / h[myi + 1];
					nextC = y[myi + 1] - (tempat - ydel) / p[myi + 1];
					/* calculate the linear coefficient b */
					b = (nextC - c) / h[myi] - h[myi] * (ddy[myi + 1] + 2 * ddy[myi]) / 6.0;
					myi++;
				}

				delta = delm - x[myi - 1];
				// Evaluates the cubic in Horner form relative to the left knot of the segment, so
				// delta is the distance from x[myi - 1], not from minLam.
				sy[i] = c + delta * (b + delta * (a + delta * d));
				i++;
				delm = delm + delLam;   // i.e. the new wavelength
			}
		}

		/// <summary>
		/// Must be run again whenever x or p changes; both setters do this.
		/// </summary>
		public void computeCoefficients()
		{
			int myi, i;
			double[] t = new double[Nequ + 2];   /* inverse of h */

			for (myi = 0; myi < Nequ + 1; myi++)
			{
				// Knot spacing must be non-zero and fit an int; equal consecutive lambdas give a
				// zero h and an infinite inverse.
				h[myi] = (int)(x[myi + 1] - x[myi]);
				t[myi] = 1.0 / h[myi];
			}
			// Placeholder spacing for the row past the last interval so the band formulas can read
			// h[Nequ + 1]; its inverse is forced to zero so it adds nothing.
			h[Nequ + 1] = 32767;   /* fake, just to avoid out of range */
			t[Nequ + 1] = 0.0;   /* last one should be zero for natural cubic spline */
			myi = 0;
			for (i = 0; i < Nequ; i++, myi++)
			{
				double temptht = t[myi + 1] + t[myi];

				// Main, first and second off-diagonals of the symmetric pentadiagonal system that
				// couples spline curvature with the inverse weights at three neighbouring knots.
				diag[i] = (double)((h[myi] + h[myi + 1]) / 3.0 + (t[myi] * t[myi] / p[i] + temptht *
					temptht / p[i + 1] + t[myi + 1] * t[myi + 1] / p[i + 2]));

				sdiag[i] = (double)(h[myi + 1] / 6.0 - t[myi + 1] * (temptht / p[i + 1] +
					(t[myi + 1] + t[myi + 2]) / p[i + 2]));

				ssdiag[i] = (double)(t[myi + 1] * t[myi + 2] / p[i + 2]);
			}
		}

		public void setWeightsLUT(double[] wgt)
		{
			// Weights are kept by reference and the band coefficients are recomputed at once, so
			// the lambda table must already be set for the result to be meaningful.
			p = wgt;
			computeCoefficients();
		}

		public void setLambdaLUT(uint[] lam)
		{
			// Stores the caller's array, so the sentinel written below also changes the caller's
			// table.
			x = lam;
			// The extra slot set to a large value lets computeCoefficients and the evaluation loop
			// index x[Ndiodes] without running off the array; lam must therefore have Ndiodes + 1
			// entries.
			x[Ndiodes] = 99999; /* fake, just for avoid out of range */
			computeCoefficients();
		}

		/// <summary>
		/// Banded elimination of the pentadiagonal system in place on y, using the diag, sdiag and
		/// ssdiag bands from computeCoefficients; the result is written shifted one slot up.
		/// </summary>
		void pentaDiagSolve(double[] y)
		{
			/*
			Algorithm has two stages: forward sweep and backward substitution.

			Forward sweep denotes the process how to calculate the last column,
			last two columns and first column; backward substitution denotes the
			process of how to get back the other values of RHS
			*/

			int i;
			double m_by, temps, temp_y, temp_diag, temp_ssdiag, temp_su, aux1, aux2, prev_by, prev_ssdiag;
			double[] whd = new double[Nequ];
			double[] wha = new double[Nequ];

			aux1 = aux2 = m_by = temps = temp_y = temp_diag = temp_ssdiag = temp_su = prev_by = prev_ssdiag = 0.0;

			for (i = 0; i < Nequ; i++)
			{
				/* temp_diag denotes the element of A' in row i+1, column i+1 */
				temp_diag = diag[i] - temps * m_by - aux1 * aux2;
				prev_by = m_by;
				m_by = (sdiag[i] - temps * temp_su) / temp_diag;
				wha[i] = m_by;
				aux2 = temp_su;
				temp_su = ssdiag[i] / temp_diag;
				whd[i] = temp_su;
				y[i] = (y[i] - temp_y * aux1 - temp_ssdiag * temps) / temp_diag;
				temp_y = temp_ssdiag;
				temp_ssdiag = y[i];
				temps = sdiag[i] - prev_ssdiag * prev_by;
				aux1 = prev_ssdiag;
				prev_ssdiag = ssdiag[i];
			}

			/* last one first */
			aux2 = 0.0;
			// Back substitution starts from the last unknown and moves each solved value one index
			// higher, leaving y[0] for the caller to overwrite.
			y[Nequ] = temp_su = y[Nequ - 1];

			for (i = Nequ - 2; i >= 0; i--)
			{
				/* temp_su denotes the element in RHS in row i+1+1 */
				y[i + 1] = y[i] - wha[i] * temp_su - whd[i] * aux2;
				aux2 = temp_su;
				temp_su = y[i + 1];
			}
		}
	}

	internal struct MetaDataContainer
	{
		internal SpectrumMetaDataType m_type;
		internal string m_name;
		internal string m_shortName;
		internal string m_value;
		internal string m_digits;
		internal string m_unit;

		internal MetaDataContainer(SpectrumMetaDataSpecialValues specValue, string value)
			: this(specValue.ToString(), specValue.ToString(), value)
		{
		}
		internal MetaDataContainer(SpectrumMetaDataSpecialValues specValue, double value, int digits, string unit)
			: this(specValue.ToString(), specValue.ToString(), value, digits, unit)
		{
		}
		internal MetaDataContainer(SpectrumMetaDataSpecialValues specValue, Enum value)
			: this(specValue.ToString(), specValue.ToString(), value != null ? value.ToString() : string.Empty)
		{
		}

		internal MetaDataContainer(string shortName, string name, string value)
		{
			m_type = SpectrumMetaDataType.String;
			m_shortName = shortName;
			// An empty display name falls back to the short name, so m_name is never empty unless
			// shortName is.
			if (!string.IsNullOrEmpty(name))
			{
				m_name = name;
			}
			else
			{
				m_name = m_shortName;
			}
			m_value = value;
			m_digits = "";
			m_unit = String.Empty;
		}

		internal MetaDataContainer(string shortName, string name, double value, int digits, string unit)
		{
			m_type = SpectrumMetaDataType.Double;
			m_shortName = shortName;
			if (!string.IsNullOrEmpty(name))
			{
				m_name = name;
			}
			else
			{
				m_name = m_shortName;
			}
			// The digit count becomes the fixed-point format, e.g. 3 digits gives "{0:f3}" and 1.5
			// is stored as "1.500" in invariant culture.
			m_digits = System.Convert.ToString(digits);
			string stringFormat = "{0:f" + m_digits + "}";
			m_value = String.Format(CultureInfo.InvariantCulture, stringFormat, value);
			m_unit = unit;
		}

	}
}
