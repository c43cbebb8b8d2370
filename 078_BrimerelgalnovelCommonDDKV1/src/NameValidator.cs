/*
 * Checks a map of labels to channel names and returns one combined error text, empty when all
 * names pass. Each value must be non-blank and contain only letters, digits or underscores; the
 * key only prefixes its error line. Duplicate values are reported afterwards in one extra line,
 * separated by a blank line.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.galnovel.CommonDDK.V1
{
	public static class NameValidator
	{
		public static string ValidateNames(Dictionary<string, string> names)
		{
			var errorMessage = "";
			// ValidateName runs twice for each failing entry: once to filter, once to build its
			// line.
			foreach (var name in names.Where(name => !string.IsNullOrEmpty(ValidateName(name.Key, name.Value))))
			{
				errorMessage += ValidateName(name.Key, name.Value) + System.Environment.NewLine;
			}
			var duplicatedNamesMessage = CheckForDuplicatedNames(names);

			var finalErrorMessage = errorMessage;
			if (!string.IsNullOrEmpty(duplicatedNamesMessage))
			{
				if (!string.IsNullOrEmpty(finalErrorMessage))
				{
					finalErrorMessage += System.Environment.NewLine;
				}
				finalErrorMessage += duplicatedNamesMessage;
			}
			return finalErrorMessage;
		}

		private static string ValidateName(string errorHelper, string name)
		{
			// Whitespace-only names count as empty; values must not be null since Trim is called
			// on them.
			if (string.IsNullOrEmpty(name.Trim()))
			{
				return errorHelper + " name can not be empty";
			}
			if (name.Any(i => !char.IsLetterOrDigit(i) && i != '_'))
			{
				return errorHelper + " name may only contain characters: 'a'-'z', 'A'-'Z', '0'-'9' and '_'";
			}
			return null;
		}

		private static string CheckForDuplicatedNames(Dictionary<string, string> names)
		{
			var duplicatedNames = names.Values.GroupBy(i => i)
										.Where(j => j.Count() > 1)
										.Select(k => k.Key);
			var listDuplicateNames = duplicatedNames as string[] ?? duplicatedNames.ToArray();
			// Example: two labels both mapped to 'Pump' yield '...channels: Pump'; duplicated
			// empty names alone are not reported here, as ValidateName already flags them.
			if (listDuplicateNames.Any(i => !i.Equals("")))
			{
				return "it is forbidden to use the same names for two or more channels: " + string.Join(", ", listDuplicateNames.ToArray());
			}
			return null;
		}
	}
}
