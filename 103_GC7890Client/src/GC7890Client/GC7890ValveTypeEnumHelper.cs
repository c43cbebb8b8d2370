/*
 * Maps each valve type to a display name and back, and builds two arrays of type/name pairs, one
 * that includes REMOTE_START and one that leaves it out. The static constructor fills the forward
 * dictionary, finds the longest name length, then walks that dictionary once to fill both arrays
 * and the reverse dictionary. Nothing changes after that, so every member is ready before first
 * use. Lookups of an unmapped key return "Missing type" or UNKNOWN instead of throwing.
 */
using System;
using System.Collections.Generic;

using Agilent.Analytical.WS7890.Client;

namespace GC7890Client
{
	public static class GC7890ValveTypeEnumHelper
	{
		private static Dictionary<ValveType, string> m_ValveType_To_String_Mapping = new Dictionary<ValveType, string>();
		private static Dictionary<string, ValveType> m_String_To_ValveType_Mapping = new Dictionary<string, ValveType>();

		private static ValvePair[] m_Valve1_To_6_TypePairs;
		private static ValvePair[] m_Valve7_8_TypePairs;
        public static readonly int MaxFriendlyNameSize;

		public static ValvePair[] Valve1_To_6_TypePairs { get { return m_Valve1_To_6_TypePairs; } }
		public static ValvePair[] Valve7_8_TypePairs { get { return m_Valve7_8_TypePairs; } }
		/// <summary>
		/// Returns the same array as Valve7_8_TypePairs, which already holds every mapped type,
		/// REMOTE_START included.
		/// </summary>
		public static ValvePair[] AllTypePairs { get { return m_Valve7_8_TypePairs; } }

		static GC7890ValveTypeEnumHelper()
		{
			m_ValveType_To_String_Mapping.Add(ValveType.GAS_SAMPLING, "Generic Gas Sampling Valve");
			m_ValveType_To_String_Mapping.Add(ValveType.MULTIPOSITION, "Generic Multi Position Valve");
			m_ValveType_To_String_Mapping.Add(ValveType.NONE, "None");
			m_ValveType_To_String_Mapping.Add(ValveType.OTHER, "Other");
			m_ValveType_To_String_Mapping.Add(ValveType.REMOTE_START, "Remote Start Valve");
			m_ValveType_To_String_Mapping.Add(ValveType.SWITCH, "Switching Valve");
			m_ValveType_To_String_Mapping.Add(ValveType.UNKNOWN, "Unknown Valve");

			// The longest name wins: with the current names this is 28, from "Generic Multi
			// Position Valve".
			MaxFriendlyNameSize = 0;
			foreach (string s in m_ValveType_To_String_Mapping.Values)
			{
				if (s.Length > MaxFriendlyNameSize)
				{
					MaxFriendlyNameSize = s.Length;
				}
			}

			// The size is one less than the mapping count because exactly one key, REMOTE_START,
			// is skipped below: seven entries give six slots. Removing that key without resizing
			// makes the fill overrun the array, and adding a second skipped key leaves a default
			// slot.
			m_Valve1_To_6_TypePairs = new ValvePair[m_ValveType_To_String_Mapping.Count-1];
			m_Valve7_8_TypePairs = new ValvePair[m_ValveType_To_String_Mapping.Count];

			int index1To6, index;
			index1To6 = 0;
			index = 0;
			foreach (KeyValuePair<ValveType, string> kVP in m_ValveType_To_String_Mapping)
			{
				m_Valve7_8_TypePairs[index++] = new ValvePair(kVP.Key, kVP.Value);

				if (kVP.Key != ValveType.REMOTE_START)
				{
					m_Valve1_To_6_TypePairs[index1To6++] = new ValvePair(kVP.Key, kVP.Value);
				}

				// Add throws on a duplicate friendly name, and inside the static constructor that
				// makes every later use of the class fail, so display names must stay distinct.
				m_String_To_ValveType_Mapping.Add(kVP.Value, kVP.Key);
			} // end foreach


		} // static constructor

		/// <summary>
		/// This method and GetFriendyNames enumerate the same dictionary, which is never changed
		/// after construction, so index i of the two results refers to the same type.
		/// </summary>
		public static int[] GetValues()
		{
			int[] values = new int[m_ValveType_To_String_Mapping.Count];

			int i = 0;
			foreach (KeyValuePair<ValveType, string> kVP in m_ValveType_To_String_Mapping)
			{
				values[i++] = (int)kVP.Key;
			}
			return values;
		} // end GetValues

		public static string GetFriendlyName(ValveType type)
		{
			string retval;
			if (m_ValveType_To_String_Mapping.ContainsKey(type))
			{
				retval = m_ValveType_To_String_Mapping[type];
			}
			else
			{
				retval = "Missing type";
			}
			return retval;
		} // end GetFriendlyName

		public static string[] GetFriendyNames()
		{
			string[] retval = new string[m_ValveType_To_String_Mapping.Count];
			int i = 0;
			foreach (KeyValuePair<ValveType, string> kVP in m_ValveType_To_String_Mapping)
			{
				retval[i++] = kVP.Value;
			}
			return retval;
		} // end method GetFriendlyNames

		/// <summary>
		/// A name that is not mapped, including one that differs only in case, yields UNKNOWN; a
		/// null name makes ContainsKey throw ArgumentNullException.
		/// </summary>
		public static ValveType GetValveType(string friendlyName)
		{
			ValveType retval;
			if (m_String_To_ValveType_Mapping.ContainsKey(friendlyName))
			{
				retval = m_String_To_ValveType_Mapping[friendlyName];
			}
			else
			{
				retval = ValveType.UNKNOWN;
			}
			return retval;
		} // end method GetValveType
	};

	public struct ValvePair
	{
		private ValveType m_Type;
		private string m_FriendlyName;

		public ValveType Type { get { return m_Type; } }

		public string FriendlyName { get { return m_FriendlyName; } }

		public ValvePair(ValveType type, string friendlyName)
		{
			m_Type = type;
			m_FriendlyName = friendlyName;
		}
	}

	
}
