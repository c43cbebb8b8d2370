using Brimerel.Chromeleon.Sdk.Interfaces.Types;

namespace Brimerel.Chromeleon.Sdk.Data
{
    internal interface ISupportCustomFields
    {
        /// <summary>
        /// Looks up a custom field definition by its short name.
        /// </summary>
        IFieldDefinition GetFieldDefinition(string shortName);
    }
}
