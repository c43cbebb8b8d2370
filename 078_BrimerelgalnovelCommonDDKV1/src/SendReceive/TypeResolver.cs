/*
 * Joins an assembly-qualified type name and serialised XML with one separator character, and
 * splits such strings back to rebuild the object. ResolveTypeAndDeserialise is the counterpart of
 * ConcatenateType: it recovers the type from the prefix and hands the remaining text to
 * Serialisation.
 */
using System;
using System.IO;
using System.Linq;

namespace Brimerel.galnovel.CommonDDK.V1.SendReceive
{
	public static class TypeResolver
	{
		// we use this separator because it is an utf-8 encoded character
		// which is allowed in xml => The Serialisation.cs uses parsing its
		// output so specifically: utf-8,
		private const char SeparatorCharacter = '‡';

		public static string ConcatenateType(Type type, string serialisedObject)
		{
			return type.AssemblyQualifiedName + SeparatorCharacter + serialisedObject;
		}

		public static object ResolveTypeAndDeserialise(string concatenatedString, out Type serialisedType)
		{

			string serialisedObject;
			serialisedType = SplitType(concatenatedString, out serialisedObject);

			var deserialisedObject = Serialisation.DeserializeObject(serialisedObject, serialisedType);
			return deserialisedObject;
		}

		private static Type SplitType(string concatenatedString, out string serialisedObject)
		{
			// The separator must occur exactly once, so serialised text that itself contains it is
			// rejected as invalid data.
			if (!concatenatedString.Contains(SeparatorCharacter))
				throw new InvalidDataException("The concatenated string did not contain a separator character.");
			if (concatenatedString.Count(character => character == SeparatorCharacter) > 1)
				throw new InvalidDataException("Concatenated string contained more than one instance of the separator character.");

			// Example: 'MyType, MyAssembly‡<x/>' splits into the type name and '<x/>'.
			var strings = concatenatedString.Split(SeparatorCharacter);
			serialisedObject = strings[1];
			// Type.GetType returns null when the name cannot be resolved, and deserialisation then
			// fails.
			return Type.GetType(strings[0]);
		}
	}
}
