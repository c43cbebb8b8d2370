/*
 * Turns exceptions, system messages, status messages and model descriptions into display text
 * through ModelTranslations. When no translation is produced, it falls back to raw text or keys.
 */
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.Messaging;
using Telbezo.Palplus.Resources;

namespace Telbezo.Palplus.PalPlusApi
{
	public static class LocalizationExtensions
	{
		public static string GetLocalizedMessage(this PalException exception)
		{
			// Without a localization key, the exception's own Message is returned untranslated.
			if (string.IsNullOrEmpty(exception.LocalizationKey))
			{
				return exception.Message;
			}
			return ModelTranslations.FormatMessage(exception.LocalizationKey, exception.LocalizationArguments);
		}

		public static string GetLocalizedMessage(this ISystemMessage systemMessage)
		{
			return ModelTranslations.FormatMessage(systemMessage.LocalizationKey, systemMessage.Arguments) ?? systemMessage.LocalizationKey;
		}

		public static string GetLocalizedMessage(this StatusMessage statusMessage)
		{
			// When formatting returns null, falls back to the message text and then to the key.
			return ModelTranslations.FormatMessage(statusMessage.LocalizationKey, statusMessage.Arguments) ?? statusMessage.Message ?? statusMessage.LocalizationKey;
		}

		public static string GetDisplayName(this IActivityDescriptionData activity)
		{
			// Falls back to the raw activity name when no resource text is found.
			return ModelTranslations.ResolveText(CoreActivityResources.ResourceManager, activity.ActivityName, null, null) ?? activity.ActivityName;
		}

		public static string GetDisplayName(this IMachineObjectDescriptionData machineObjectDescription)
		{
			return ModelTranslations.ResolveText(CoreMachineObjectResources.ResourceManager, machineObjectDescription.Name, null, null) ?? machineObjectDescription.Name;
		}
		public static string GetDisplayCategoryName(this IMachineObjectDescriptionData machineObjectDescription)
		{
			// Looks up the category under the MOCategories entry and falls back to the raw
			// category string.
			return ModelTranslations.ResolveText(CoreMachineObjectResources.ResourceManager, "MOCategories", machineObjectDescription.Category, null) ?? machineObjectDescription.Category;
		}
	}
}
