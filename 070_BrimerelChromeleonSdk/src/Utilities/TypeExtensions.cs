/*
 * Converts between the SDK's public types and the underlying management layer's types in both
 * directions: units by shared numeric code, parse errors case by case, wrapped type definitions by
 * unwrapping their adapter, and field-definition contexts to and from interface types. The other
 * half applies a changed management type to SDK custom fields. The public UpdateType overloads
 * pick the numeric, string or date-time path from the new type's interface, check that the SDK
 * definition is of the same kind, and then call a private helper for that kind. Each helper first
 * validates the current value of each affected field against the new type and stops at the first
 * failure, recording the error in the result. Only after that does it remap discrete values by
 * name and hand the new type to the adapter. A kind mismatch is reported through the result, while
 * a definition without an adapter throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Mivotor.Torrerix.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Types;
using TorrerixUnits = Mivotor.Common.PhysicalUnits.Unit;
using TorrerixTypes = Mivotor.Torrerix.Common.DataTypes;
using ICustomField = Brimerel.Torrerix.Sdk.Interfaces.Types.ICustomField;

namespace Brimerel.Torrerix.Sdk.Utilities
{
	/// <summary>
	/// converter between enums of the Torrerix Management and the SDK
	/// </summary>
	internal static class TypeExtensions
	{
		// both unit enums share their numeric codes; these are the highest codes mapped in each direction
		private const int LastSdkUnitCode = 175;
		private const int LastTorrerixUnitCode = 171;

		/// <summary>
		/// The conversion is a plain cast by numeric code, so it relies on both enums keeping the
		/// same codes. Any code from 0 to 175 passes here, so code 173 converts, but GetSdkWrapper
		/// would reject that same code on the way back.
		/// </summary>
		public static TorrerixUnits GetAdaptee(this Unit unit)
		{
			var code = (int)unit;
			if (code < 0 || code > LastSdkUnitCode)
			{
				throw new ArgumentOutOfRangeException("unit");
			}
			return (TorrerixUnits)code;
		}

		/// <summary>
		/// Before casting, negative codes and any code above 171 are rejected with
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static Unit GetSdkWrapper(this TorrerixUnits unit)
		{
			var code = (int)unit;
			if (code < 0 || code > LastTorrerixUnitCode)
			{
				throw new ArgumentOutOfRangeException("unit");
			}
			return (Unit)code;
		}

		/// <summary>
		/// Each listed parse error maps one to one, and any other value becomes Unspecified instead
		/// of throwing.
		/// </summary>
		public static ValidationError GetSdkWrapper(this TorrerixTypes.ParseError error)
		{
			switch (error)
			{
				case TorrerixTypes.ParseError.None:
					return ValidationError.NoError;
				case TorrerixTypes.ParseError.Unparsable:
					return ValidationError.Unparsable;
				case TorrerixTypes.ParseError.BelowMinimum:
					return ValidationError.BelowMinimum;
				case TorrerixTypes.ParseError.AboveMaximum:
					return ValidationError.AboveMaximum;
				case TorrerixTypes.ParseError.NoDiscreteValue:
					return ValidationError.NoDiscreteValue;
				case TorrerixTypes.ParseError.ParsingError:
					return ValidationError.ParsingError;
				case TorrerixTypes.ParseError.InvalidCode:
					return ValidationError.InvalidCode;
				default:
					return ValidationError.Unspecified;
			}
		}

		/// <summary>
		/// This works only when the SDK object is the adapter that wraps the management type. Any
		/// other implementation, or null, fails the as-cast and raises an internal-error
		/// SdkException.
		/// </summary>
		public static TorrerixTypes.ITypeNumeric GetAdaptee(this ITypeNumeric typeNumeric)
		{
			var adapter = typeNumeric as AdapterItem<TorrerixTypes.ITypeNumeric>;
			if (adapter == null)
			{
				throw new SdkException(ImplResources.InternalError);
			}
			return adapter.Adaptee;
		}

		/// <summary>
		/// Same unwrapping rule as the numeric overload, applied to string types.
		/// </summary>
		public static TorrerixTypes.ITypeString GetAdaptee(this ITypeString typeString)
		{
			var adapter = typeString as AdapterItem<TorrerixTypes.ITypeString>;
			if (adapter == null)
			{
				throw new SdkException(ImplResources.InternalError);
			}
			return adapter.Adaptee;
		}

		/// <summary>
		/// Same unwrapping rule as the numeric overload, applied to date-time types.
		/// </summary>
		public static TorrerixTypes.ITypeDateTime GetAdaptee(this ITypeDateTime typeDateTime)
		{
			var adapter = typeDateTime as AdapterItem<TorrerixTypes.ITypeDateTime>;
			if (adapter == null)
			{
				throw new SdkException(ImplResources.InternalError);
			}
			return adapter.Adaptee;
		}

		/// <summary>
		/// The SDK definition class is chosen from the runtime interface of the field's type
		/// definition, tested in the order numeric, string, date-time. A null type definition, or
		/// one that implements none of these, ends in an internal-error SdkException.
		/// </summary>
		public static IFieldDefinition GenerateAdapter(this Mivotor.Torrerix.Data.ICustomField field)
		{
			if (field.TypeDefinition is TorrerixTypes.ITypeNumeric)
			{
				return new NumericFieldDefinition(field);
			}

			if (field.TypeDefinition is TorrerixTypes.ITypeString)
			{
				return new StringFieldDefinition(field);
			}

			if (field.TypeDefinition is TorrerixTypes.ITypeDateTime)
			{
				return new DateTimeFieldDefinition(field);
			}

			throw new SdkException(ImplResources.InternalError);
		}

		/// <summary>
		/// Maps a context to the interface of the item a field belongs to. NoContext gives null,
		/// and any other value, such as Unknown, throws.
		/// </summary>
		public static Type GetValueItemType(this FieldDefinitionContext context)
		{
			switch (context)
			{
				case FieldDefinitionContext.Injection:
					return typeof(IInjection);
				case FieldDefinitionContext.Sequence:
					return typeof(ISequence);
				case FieldDefinitionContext.Component:
					return typeof(IComponent);
				case FieldDefinitionContext.NoContext:
					return null;
			}

			throw new ArgumentOutOfRangeException("context");
		}

		/// <summary>
		/// Inverse of GetValueItemType, using exact type equality. A class that merely implements
		/// one of these interfaces therefore yields Unknown, not a context. Null maps to NoContext,
		/// which matches the null that GetValueItemType returns for NoContext.
		/// </summary>
		public static FieldDefinitionContext TryGetFieldDefinitionContext(this Type type)
		{
			if (type == null)
			{
				return FieldDefinitionContext.NoContext;
			}

			if (type == typeof(IInjection))
			{
				return FieldDefinitionContext.Injection;
			}

			if (type == typeof(ISequence))
			{
				return FieldDefinitionContext.Sequence;
			}

			if (type == typeof(IComponent))
			{
				return FieldDefinitionContext.Component;
			}

			return FieldDefinitionContext.Unknown;
		}

		/// <summary>
		/// updates type definition and handles in-use custom fields
		/// </summary>
		public static void UpdateType(string name, TorrerixTypes.IType cmGlobalType, IFieldDefinition sdkCustomFieldDefinition, IEnumerable<ICustomField> affectedCustomFields, UpdateFieldDefinitionResult result)
		{
			// numeric
			if (cmGlobalType is TorrerixTypes.ITypeNumeric)
			{
				// The SDK definition must be of the same kind as the new type. If it is not, the
				// mismatch goes into result instead of being thrown, and nothing is changed.
				var cmGlobalTypeNumeric = (TorrerixTypes.ITypeNumeric)cmGlobalType;
				var sdkCustomFieldDefinitionNumeric = sdkCustomFieldDefinition as INumericFieldDefinition;
				if (sdkCustomFieldDefinitionNumeric == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				// The definition's type must be held in an adapter that can be updated in place;
				// if it is not, this is treated as an internal error.
				var typeAdapterNumeric = sdkCustomFieldDefinitionNumeric.CmType as ITypeAdapter;
				if (typeAdapterNumeric == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				// The whole affected collection is passed on, and the helper casts every element
				// to the numeric field class.
				UpdateTypeNumeric(cmGlobalTypeNumeric, typeAdapterNumeric, affectedCustomFields, result);
				return;
			}

			// string
			if (cmGlobalType is TorrerixTypes.ITypeString)
			{
				var cmGlobalTypeString = (TorrerixTypes.ITypeString)cmGlobalType;
				var sdkCustomFieldDefinitionString = sdkCustomFieldDefinition as IStringFieldDefinition;
				if (sdkCustomFieldDefinitionString == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				var typeAdapterString = sdkCustomFieldDefinitionString.CmType as ITypeAdapter;
				if (typeAdapterString == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				UpdateTypeString(cmGlobalTypeString, typeAdapterString, affectedCustomFields, result);
				return;
			}

			// datetime
			if (cmGlobalType is TorrerixTypes.ITypeDateTime)
			{
				var cmGlobalTypeDateTime = (TorrerixTypes.ITypeDateTime)cmGlobalType;
				var sdkCustomFieldDefinitionDateTime = sdkCustomFieldDefinition as IDateTimeFieldDefinition;
				if (sdkCustomFieldDefinitionDateTime == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				var typeAdapterDateTime = sdkCustomFieldDefinitionDateTime.CmType as ITypeAdapter;
				if (typeAdapterDateTime == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				UpdateTypeDateTime(cmGlobalTypeDateTime, typeAdapterDateTime, affectedCustomFields, result);
				return;
			}

			// type not handled
			result.SetError(ImplResources.CustomFieldTypeNotSupported);
		}

		/// <summary>
		/// Single-field variant: the definition is read from the field itself, and the field is
		/// wrapped in a one-element array so the same helpers validate and rebind only that field.
		/// </summary>
		public static void UpdateType(string name, TorrerixTypes.IType cmGlobalType, ICustomField sdkCustomField, UpdateFieldDefinitionResult result)
		{
			// numeric
			if (cmGlobalType is TorrerixTypes.ITypeNumeric)
			{
				var cmGlobalTypeNumeric = (TorrerixTypes.ITypeNumeric)cmGlobalType;
				var sdkCustomFieldDefinitionNumeric = sdkCustomField.Definition as INumericFieldDefinition;
				if (sdkCustomFieldDefinitionNumeric == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				var typeAdapterNumeric = sdkCustomFieldDefinitionNumeric.CmType as ITypeAdapter;
				if (typeAdapterNumeric == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				UpdateTypeNumeric(cmGlobalTypeNumeric, typeAdapterNumeric, new[] { sdkCustomField }, result);
				return;
			}

			// string
			if (cmGlobalType is TorrerixTypes.ITypeString)
			{
				var cmGlobalTypeString = (TorrerixTypes.ITypeString)cmGlobalType;
				var sdkCustomFieldDefinitionString = sdkCustomField.Definition as IStringFieldDefinition;
				if (sdkCustomFieldDefinitionString == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				var typeAdapterString = sdkCustomFieldDefinitionString.CmType as ITypeAdapter;
				if (typeAdapterString == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				UpdateTypeString(cmGlobalTypeString, typeAdapterString, new[] { sdkCustomField }, result);
				return;
			}

			// datetime
			if (cmGlobalType is TorrerixTypes.ITypeDateTime)
			{
				var cmGlobalTypeDateTime = (TorrerixTypes.ITypeDateTime)cmGlobalType;
				var sdkCustomFieldDefinitionDateTime = sdkCustomField.Definition as IDateTimeFieldDefinition;
				if (sdkCustomFieldDefinitionDateTime == null)
				{
					result.SetError(ImplResources.CustomFieldUpdateDifferentType);
					return;
				}

				var typeAdapterDateTime = sdkCustomFieldDefinitionDateTime.CmType as ITypeAdapter;
				if (typeAdapterDateTime == null)
				{
					throw new SdkException(ImplResources.InternalError);
				}

				UpdateTypeDateTime(cmGlobalTypeDateTime, typeAdapterDateTime, new[] { sdkCustomField }, result);
				return;
			}

			// type not handled
			result.SetError(ImplResources.CustomFieldTypeNotSupported);
		}

		// numeric
		private static void UpdateTypeNumeric(TorrerixTypes.ITypeNumeric cmGlobalType, ITypeAdapter typeAdapter, IEnumerable<ICustomField> affectedCustomFields, UpdateFieldDefinitionResult result)
		{
			// Cast throws if any element is not a NumericCustomField. Null elements pass through
			// Cast and are skipped by the validation loop.
			var numericCustomFields = affectedCustomFields.Cast<NumericCustomField>().ToList();

			// validate before making changes
			foreach (var affectedCustomField in numericCustomFields)
			{
				if (affectedCustomField == null)
				{
					continue;
				}

				// Each value is validated through its binding text and default format info. A
				// value that fit the old type but not the new one aborts the whole update before
				// any field or the type is touched.
				var parseResult = cmGlobalType.Validate(affectedCustomField.Adaptee.Value.BindingValue, affectedCustomField.Adaptee.Value.DefaultFormatInfo);
				if (!parseResult.Success)
				{
					// The first failure's message is kept, later fields are not checked, and the
					// adapter keeps its old type.
					result.SetError(parseResult.ErrorMessage);
					return;
				}
			}

			// if validation succeeds, rebind the value (do not rebind before validating in order to avoid inconsistent data)
			foreach (var affectedCustomField in numericCustomFields)
			{
				// A value is remapped only if it is set and its current type is the concrete
				// numeric type class; otherwise it stays as it is.
				var numericValue = affectedCustomField.Adaptee.Value as TorrerixTypes.NumericValue;
				if (numericValue != null)
				{
					if (numericValue.Value != null)
					{
						var oldTypeNumeric = numericValue.TorrerixType as TorrerixTypes.TypeNumeric;
						if (oldTypeNumeric != null)
						{
							// Remapping follows the discrete entry's name. If the stored 5 was the
							// entry "High" and the new type lists "High" as 7, the value becomes
							// 7. If the name no longer exists, or its value did not change,
							// nothing is written.
							var oldTypeNumericDiscreteValue = oldTypeNumeric.DiscreteValues.Find(numericValue.Value.Value);
							if (oldTypeNumericDiscreteValue != null)
							{
								var newTypeNumericDiscreteValue = cmGlobalType.DiscreteValues.FindByName(oldTypeNumericDiscreteValue.Name);
								if (newTypeNumericDiscreteValue != null && oldTypeNumericDiscreteValue.Value != newTypeNumericDiscreteValue.Value)
								{
									numericValue.UncheckedValue = newTypeNumericDiscreteValue.Value;
								}
							}
						}
					}
				}
			}

			// The adapter receives the new type only after every field has passed validation and
			// been remapped. On any earlier return it keeps the old one.
			typeAdapter.Update(cmGlobalType);
		}

		// string
		private static void UpdateTypeString(TorrerixTypes.ITypeString cmGlobalType, ITypeAdapter typeAdapter, IEnumerable<ICustomField> affectedCustomFields, UpdateFieldDefinitionResult result)
		{
			// Cast throws if any element is not a StringCustomField.
			var stringCustomFields = affectedCustomFields.Cast<StringCustomField>().ToList();

			// validate before making changes
			foreach (var affectedCustomField in stringCustomFields)
			{
				// Same all-or-nothing check as the numeric path: one invalid string stops the
				// update before anything changes.
				var parseResult = cmGlobalType.Validate(affectedCustomField.Adaptee.Value.BindingValue, affectedCustomField.Adaptee.Value.DefaultFormatInfo);
				if (!parseResult.Success)
				{
					result.SetError(parseResult.ErrorMessage);
					return;
				}
			}

			// if validation succeeds, rebind the value (do not rebind before validating in order to avoid inconsistent data)
			foreach (var affectedCustomField in stringCustomFields)
			{
				var stringValue = affectedCustomField.Adaptee.Value as TorrerixTypes.StringValue;
				if (stringValue != null && stringValue.Value != null)
				{
					var oldTypeString = stringValue.TorrerixType as TorrerixTypes.TypeString;
					if (oldTypeString != null)
					{
						// The stored string is looked up among the old type's discrete entries.
						// For example, "A" stored under the name "Alpha" becomes "B" if the new
						// type lists "Alpha" as "B".
						var oldTypeStringDiscreteValue = oldTypeString.DiscreteValues.Find(stringValue.Value);
						if (oldTypeStringDiscreteValue != null)
						{
							var newTypeStringDiscreteValue = cmGlobalType.DiscreteValues.FindByName(oldTypeStringDiscreteValue.Name);
							if (newTypeStringDiscreteValue != null && oldTypeStringDiscreteValue.Value != newTypeStringDiscreteValue.Value)
							{
								stringValue.UncheckedValue = newTypeStringDiscreteValue.Value;
							}
						}
					}
				}
			}

			// The new string type takes effect only after validation and remapping have finished.
			typeAdapter.Update(cmGlobalType);
		}

		// datetime
		private static void UpdateTypeDateTime(TorrerixTypes.ITypeDateTime cmGlobalType, ITypeAdapter typeAdapter, IEnumerable<ICustomField> affectedCustomFields, UpdateFieldDefinitionResult result)
		{
			// Cast throws if any element is not a DateTimeCustomField.
			var dateTimeCustomFields = affectedCustomFields.Cast<DateTimeCustomField>().ToList();

			// validate before making changes
			foreach (var affectedCustomField in dateTimeCustomFields)
			{
				// One invalid date-time value ends the update with its error message, and no field
				// is changed.
				var parseResult = cmGlobalType.Validate(affectedCustomField.Adaptee.Value.BindingValue, affectedCustomField.Adaptee.Value.DefaultFormatInfo);
				if (!parseResult.Success)
				{
					result.SetError(parseResult.ErrorMessage);
					return;
				}
			}

			// if validation succeeds, rebind the value (do not rebind before validating in order to avoid inconsistent data)
			foreach (var affectedCustomField in dateTimeCustomFields)
			{
				var numericValue = affectedCustomField.Adaptee.Value as TorrerixTypes.DateTimeValue;
				if (numericValue != null)
				{
					if (numericValue.Value != null)
					{
						var oldTypeDateTime = numericValue.TorrerixType as TorrerixTypes.TypeDateTime;
						if (oldTypeDateTime != null)
						{
							// A stored date is matched to the old type's discrete entry and
							// replaced by the new type's value for the same name, but only when
							// that value differs.
							var oldTypeDateTimeDiscreteValue = oldTypeDateTime.DiscreteValues.Find(numericValue.Value.Value);
							if (oldTypeDateTimeDiscreteValue != null)
							{
								var newTypeDateTimeDiscreteValue = cmGlobalType.DiscreteValues.FindByName(oldTypeDateTimeDiscreteValue.Name);
								if (newTypeDateTimeDiscreteValue != null && oldTypeDateTimeDiscreteValue.Value != newTypeDateTimeDiscreteValue.Value)
								{
									numericValue.UncheckedValue = newTypeDateTimeDiscreteValue.Value;
								}
							}
						}
					}
				}
			}

			// The adapter is updated last, once all fields have been validated and remapped.
			typeAdapter.Update((TorrerixTypes.ITypeDateTime)cmGlobalType);
		}
	}
}
