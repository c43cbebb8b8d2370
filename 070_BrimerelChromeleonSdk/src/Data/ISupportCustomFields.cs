/*
 * Looks up a field definition by its short name.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal interface ISupportCustomFields
    {
        IFieldDefinition GetFieldDefinition(string shortName);
    }
}
