/*
 * Holds enum member and method mode records and MethodPropertyEntry, which is built from an
 * instrument method variable's description. PropertyCollection indexes entries three ways: by
 * Chromeleon key, by Bonanza key and by linked IProperty. All three indexes are guarded by one
 * lock. AddOrUpdate first strips every key the entry already holds, then inserts it into each
 * index that applies, and throws on a collision. The name lookups rebuild keys as method-mode id +
 * ":" + name, the same form MethodPropertyEntry uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CmHelpers;
using Norrato.ThermalDesorber.Properties;

namespace Norrato.ThermalDesorber.Symbols
{
	/// <summary>
	/// ChromeleonValue stays null until AddEnumValues numbers the member.
	/// </summary>
	public class EnumValue
	{
		public EnumValue()
		{
		}

		internal EnumValue(string chromeleonName, string bonanzaName)
		{
			ChromeleonName = chromeleonName;
			BonanzaName = bonanzaName;
		}

		public string ChromeleonName { get; set; }
		public string BonanzaName { get; set; }
		public int? ChromeleonValue { get; set; }
	}

	/// <summary>
	/// Id is the prefix of both keys of every method property belonging to this mode.
	/// </summary>
	public class MethodMode
	{
		public string Id { get; set; }
		public string BonanzaName { get; set; }
		public string ChromeleonName { get; set; }
		public string MethodFile { get; set; }
	}

	[Serializable]
	public class MethodPropertyEntry : BonanzaPropertyEntry
	{
		public MethodMode MethodMode { get; set; }
		public double Value { get; set; }
		public MethodPropertyType MethodPropertyType { get; set; }

		/// <summary>
		/// Reference entries get ":REF:" so that a copy sharing its source's BonanzaName gets a
		/// different key. With mode "A" and name "Temp", the keys are "A:Temp" and "A:REF:Temp".
		/// </summary>
		internal override string BonanzaKey
		{
			get
			{
				if (MethodPropertyType == MethodPropertyType.CustomVariableReference)
				{
					return (MethodMode?.Id ?? string.Empty) + ":REF:" + BonanzaName;
				}

				return (MethodMode?.Id ?? string.Empty) + ":" + BonanzaName;
			}
		}

		/// <summary>
		/// The method mode id takes the place of the device name used by the base key. CreateCopy's
		/// "Ref" prefix keeps a copy's Chromeleon key distinct as well.
		/// </summary>
		internal override string ChromeleonKey
		{
			get { return (MethodMode?.Id ?? string.Empty) + ":" + ChromeleonName; }
		}

		public MethodPropertyEntry()
		{
		}

		/// <summary>
		/// EnumValues becomes a new list that holds the same EnumValue objects. MethodMode and
		/// Property are shared references, and the copy starts with an empty error list.
		/// </summary>
		internal static MethodPropertyEntry CreateCopy(MethodPropertyEntry other)
		{
			return new MethodPropertyEntry
			{
				MethodPropertyType = other.MethodPropertyType,
				ChromeleonName = "Ref" + other.ChromeleonName,
				BonanzaName = other.BonanzaName,
				MethodMode = other.MethodMode,
				Value = other.Value,
				// From the base classes
				EnumValues = other.EnumValues?.ToList(),
				Type = other.Type,
				BonanzaUnit = other.BonanzaUnit,
				ChromeleonDevice = other.ChromeleonDevice,
				ChromeleonUnit = other.ChromeleonUnit,
				Digits = other.Digits,
				HelpText = other.HelpText,
				Max = other.Max,
				Min = other.Min,
				Property = other.Property,
				UnitName = other.UnitName
			};
		}


		/// <summary>
		/// Changing the type after copying is what gives the result its ":REF:" Bonanza key.
		/// </summary>
		internal static MethodPropertyEntry CreateSequenceVariableReferenceProperty(MethodPropertyEntry sequenceVariableProperty)
		{
			var result = CreateCopy(sequenceVariableProperty);
			result.MethodPropertyType = MethodPropertyType.CustomVariableReference;

			return result;
		}

		/// <summary>
		/// Starts from full-range min/max, empty strings and zero digits. Any of these the
		/// instrument call leaves untouched keep those defaults.
		/// </summary>
		internal MethodPropertyEntry(string bonanzaName, Norrato.TOFDS.Instrument.BonanzaTDInstrument.BonanzaVolatileData tdmethod,
			string value, MethodMode methodMode, UnitConversion.PhysUnitEnum pressureUnit)
		{
			MethodPropertyType = MethodPropertyType.Standard;

			MethodMode = methodMode;

			ChromeleonName = CleanupName(bonanzaName, enumValue: false);
			BonanzaName = bonanzaName;

			var descr = string.Empty;
			var unit = string.Empty;
			Type type = null;
			var min = double.MinValue;
			var max = double.MaxValue;
			var vals = new List<string>();
			var hasVals = false;
			var digits = 0;

			tdmethod.MethodVariableDescription(bonanzaName, ref descr, ref unit, ref type, ref min, ref max, ref vals, 
				ref hasVals, ref digits);

			HelpText = descr;
			// The unit pair must be set before the range is converted, because ConvertToChromeleon
			// reads it.
			SetUnit(unit, pressureUnit);

			Max = ConvertToChromeleon(max);
			Min = ConvertToChromeleon(min);

			Type = GetPropertyType(type);
			// An enum type with no member strings records a warning and leaves EnumValues unset.
			if (type == typeof(List<string>))
			{
				if (vals != null && vals.Any())
				{
					AddEnumValues(vals);
				}
				else
				{
					AddError(true, methodMode.ChromeleonName, ErrorMessages.EnumTypeHasNoMembers);
				}
			}

			// Only double properties get display digits; all other types keep 0.
			Digits = 0;
			if (type == typeof(double))
			{
				Digits = AdjustDigitsForChromeleonUnit(digits);
				// A reversed range after conversion is recorded as a warning, and Max is raised to
				// Min, which leaves a single allowed value.
				if (Min > Max)
				{
					AddError(true, methodMode.ChromeleonName, ErrorMessages.MinGreaterThanMax, Min, Max);
					Max = Min;
				}
			}

			// The value text is parsed with the invariant culture, so "1.5" works regardless of
			// locale. Unparseable text, such as an enum string, leaves Value at 0.
			if (double.TryParse(value, System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out var dvalue))
			{
				Value = ConvertToChromeleon(dvalue);
			}
		}

		/// <summary>
		/// Value is rescaled with the same new unit pair as Max and Min.
		/// </summary>
		internal override void UpdateUnit(string unit, UnitConversion.PhysUnitEnum pressureUnit)
		{
			base.UpdateUnit(unit, pressureUnit);
			Value = ConvertToChromeleon(Value);
		}
	}

	/// <summary>
	/// Each entry can sit in up to three dictionaries at once, and every read and write takes
	/// m_Sync.
	/// </summary>
	[Serializable]
	internal class PropertyCollection
	{
		/// <summary>
		/// Only BonanzaPropertyEntry instances are stored here, keyed by BonanzaKey.
		/// </summary>
		private readonly Dictionary<string, BonanzaPropertyEntry> m_PropertyEntriesByBonanzaName = new Dictionary<string, BonanzaPropertyEntry>();
		private readonly Dictionary<string, PropertyEntry> m_PropertyEntriesByChromeleonName = new Dictionary<string, PropertyEntry>();
		private readonly Dictionary<Mivotor.Torrerix.Symbols.IProperty, PropertyEntry> m_PropertyEntriesByChromeleonProperty = new Dictionary<Mivotor.Torrerix.Symbols.IProperty, PropertyEntry>();
		/// <summary>
		/// AddOrUpdate calls Remove while holding this lock. That works because a C# lock can be
		/// re-entered by the thread that holds it.
		/// </summary>
		private readonly object m_Sync = new object();

		public void AddOrUpdate(PropertyEntry propertyEntry)
		{
			lock (m_Sync)
			{
				// Removing first lets the same object be re-added after its keys change. A
				// different object with an equal key still throws.
				Remove(propertyEntry);

				if (m_PropertyEntriesByChromeleonName.ContainsKey(propertyEntry.ChromeleonKey))
				{
					throw new InvalidOperationException("Trying to add duplicate entries to PropertyCollection");
				}

				m_PropertyEntriesByChromeleonName.Add(propertyEntry.ChromeleonKey, propertyEntry);

				// Entries without a Bonanza key or without a linked IProperty are only indexed by
				// Chromeleon key.
				if (propertyEntry is BonanzaPropertyEntry)
				{
					var bonanzaPropertyEntry = (BonanzaPropertyEntry) propertyEntry;
					if (m_PropertyEntriesByBonanzaName.ContainsKey(bonanzaPropertyEntry.BonanzaKey))
					{
						throw new InvalidOperationException("Trying to add duplicate entries to PropertyCollection");
					}

					m_PropertyEntriesByBonanzaName.Add(bonanzaPropertyEntry.BonanzaKey, bonanzaPropertyEntry);
				}

				if (propertyEntry.Property != null)
				{
					if (m_PropertyEntriesByChromeleonProperty.ContainsKey(propertyEntry.Property))
					{
						throw new InvalidOperationException("Trying to add duplicate entries to PropertyCollection");
					}

					m_PropertyEntriesByChromeleonProperty.Add(propertyEntry.Property, propertyEntry);
				}
			}
		}

		public BonanzaPropertyEntry GetByBonanzaName(MethodMode methodMode,string bonanzaName)
		{
			lock (m_Sync)
			{
				// For a Standard method entry this equals its BonanzaKey. Reaching a reference
				// entry needs a name of the form "REF:" + name. Returns null when nothing matches.
				var key = (methodMode?.Id ?? string.Empty) + ":" + bonanzaName;
				m_PropertyEntriesByBonanzaName.TryGetValue(key, out var propertyEntry);
				return propertyEntry;
			}
		}

		public PropertyEntry GetByChromeleonName(MethodMode methodMode,string chromeleonName)
		{
			lock (m_Sync)
			{
				// Returns null when no entry has this key.
				var key = (methodMode?.Id ?? string.Empty) + ":" + chromeleonName;
				m_PropertyEntriesByChromeleonName.TryGetValue(key, out var propertyEntry);
				return propertyEntry;
			}
		}

		public PropertyEntry GetByProperty(Mivotor.Torrerix.Symbols.IProperty property)
		{
			lock (m_Sync)
			{
				// A null property throws, because Dictionary rejects null keys.
				m_PropertyEntriesByChromeleonProperty.TryGetValue(property, out var propertyEntry);
				return propertyEntry;
			}
		}

		public bool Contains(Mivotor.Torrerix.Symbols.IProperty property)
		{
			lock (m_Sync)
			{
				return m_PropertyEntriesByChromeleonProperty.ContainsKey(property);
			}
		}

		public bool Contains(PropertyEntry propertyEntry)
		{
			lock (m_Sync)
			{
				// On purpose: Just ChromeleonKey is considered
				return m_PropertyEntriesByChromeleonName.ContainsKey(propertyEntry.ChromeleonKey);
			}
		}

		/// <summary>
		/// Returns only properties of type <see cref="MethodPropertyEntry"/>
		/// </summary>
		public IEnumerable<Mivotor.Torrerix.Symbols.IProperty> MethodProperties
		{
			// This is a lazy iterator, so the lock is held while the caller loops over it. Other
			// threads block during that time, and changing the collection from inside the loop
			// invalidates the enumerator. Only entries linked to an IProperty appear.
			get
			{
				lock (m_Sync)
				{
					foreach (var pair in m_PropertyEntriesByChromeleonProperty)
					{
						if (pair.Value is MethodPropertyEntry)
						{
							yield return pair.Key;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns only properties of type <see cref="StatusPropertyEntry"/>
		/// </summary>
		internal IEnumerable<StatusPropertyEntry> StatusPropertyEntries
		{
			get
			{
				lock (m_Sync)
				{
					// This reads from the Chromeleon index, so status entries without a linked
					// IProperty are included.
					foreach (var pair in m_PropertyEntriesByChromeleonName.Values)
					{
						if (pair is StatusPropertyEntry)
						{
							yield return (StatusPropertyEntry) pair;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns only properties of type <see cref="MethodPropertyEntry"/>
		/// </summary>
		public IEnumerable<MethodPropertyEntry> MethodPropertyEntries
		{
			get
			{
				lock (m_Sync)
				{
					foreach (var pair in m_PropertyEntriesByChromeleonName.Values)
					{
						if (pair is MethodPropertyEntry)
						{
							yield return (MethodPropertyEntry) pair;
						}
					}
				}
			}
		}

		/// <summary>
		/// Matches by reference in all three indexes. Each match list is built with ToList before
		/// removal, because a dictionary cannot be changed while it is being enumerated.
		/// </summary>
		public void Remove(PropertyEntry entry)
		{
			lock (m_Sync)
			{
				foreach (var pair in m_PropertyEntriesByBonanzaName.Where(pair => pair.Value == entry).ToList())
				{
					m_PropertyEntriesByBonanzaName.Remove(pair.Key);
				}

				foreach (var pair in m_PropertyEntriesByChromeleonName.Where(pair => pair.Value == entry).ToList())
				{
					m_PropertyEntriesByChromeleonName.Remove(pair.Key);
				}

				foreach (var pair in m_PropertyEntriesByChromeleonProperty.Where(pair => pair.Value == entry).ToList())
				{
					m_PropertyEntriesByChromeleonProperty.Remove(pair.Key);
				}
			}
		}
	}
}
