/*
 * Names a Chromeleon property by device and name, can link a live IProperty, and collects warnings
 * and messages raised while the entry is built. CleanupName turns free instrument text into
 * identifier-like names used as Chromeleon names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Properties;
using CmHelpers;

namespace Norrato.ThermalDesorber.Symbols
{
	[Serializable]
	public class PropertyEntry
	{
		private readonly List<ErrorMessage> m_Errors = new List<ErrorMessage>();

		public string ChromeleonName { get; set; }
		public string ChromeleonDevice { get; set; }

		/// <summary>
		/// This only matters when MS devices are represented by IProperties 
		/// and the Plugin receives events pointed at its IProperties
		/// </summary>
		[XmlIgnore]
		internal IProperty Property { get; set; }

		internal ReadOnlyCollection<ErrorMessage> Errors => m_Errors.AsReadOnly();

		protected PropertyEntry()
		{

		}

		internal PropertyEntry(IProperty property)
		{
			ChromeleonName = property.Name;
			Property = property;
			// When there is no owner, the device is empty and the key becomes ":" + name.
			ChromeleonDevice = property.Owner != null ? property.Owner.Name : string.Empty;
		}

		internal virtual string ChromeleonKey => ChromeleonDevice + ":" + ChromeleonName;

		/// <summary>
		/// A true flag is logged as Warning and false as Message. A non-empty method mode selects
		/// the format that includes the mode name.
		/// </summary>
		protected void AddError(bool error, string methodMode, string format, params object[] args)
		{
			var errorString = string.IsNullOrEmpty(methodMode) ?
				string.Format(ErrorMessages.PropertyAddError, ChromeleonName, string.Format(format, args)) :
				string.Format(ErrorMessages.PropertyMethodModeAddError, ChromeleonName, methodMode, string.Format(format, args));
			m_Errors.Add(new ErrorMessage(error ? AuditLevel.Warning : AuditLevel.Message, errorString));
		}

		/// <summary>
		/// Keeps letters, digits, '_' and '%', plus '.', ',' and ':' for enum values. A space is
		/// dropped and capitalises only the very next character, and anything inside parentheses is
		/// skipped. "flow rate (ml/min)" becomes "flowRate". The space sets toUpper to 2 and the
		/// same pass lowers it to 1, so 'r' is uppercased. The '(' is consumed, and everything
		/// through ')' is skipped.
		/// </summary>
		internal static string CleanupName(string name, bool enumValue)
		{
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}

			var resultName = new System.Text.StringBuilder();
			var toUpper = 0;
			var inBrackets = 0;
			foreach (var c in name)
			{
				if (inBrackets == 0)
				{
					if (Char.IsDigit(c) || (c == '_') || c == '%' || (enumValue && ((c == '.') || (c == ',') || (c == ':'))))
					{
						resultName.Append(c);
					}
					else if (Char.IsLetter(c))
					{
						resultName.Append((toUpper > 0) ? Char.ToUpper(c) : c);
					}
					else if (c == ' ')
					{
						toUpper = 2;
					}

					toUpper--;
				}

				if (c == '(')
				{
					inBrackets++;
				}

				if (c == ')')
				{
					inBrackets--;
				}
			}

			return resultName.ToString();
		}

		internal class ErrorMessage
		{
			public AuditLevel Level { get; private set; }

			public string Message { get; private set; }

			public ErrorMessage(AuditLevel level, string message)
			{
				Level = level;
				Message = message;
			}
		}
	}
}
