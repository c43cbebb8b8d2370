using System;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// This enumeration defines the types of values available in the framework
    /// </summary>
    public enum MetadataValueType
    {
       /// <summary>
       /// A numeric value
       /// </summary>
       Numeric,

       /// <summary>
       /// A string value
       /// </summary>
       String,

       /// <summary>
       /// A date and time value
       /// </summary>
       Time,

       /// <summary>
       /// A boolean value
       /// </summary>
       Boolean
    }
}
