using Mivotor.Torrerix.DDK;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Instance to contain the requested value using asynchronous calls <see cref="IPollRequest"/> with status update and
    /// <see cref="IPropertySendReceive"/>. 
    /// </summary>
    public interface IPropertyRequest
    {
        InstrumentID InstrumentId { get; }        // Index of requester in requester's array
        string InstrumentName { get; }
        string DevicePath { get; }                // Path to Device object that did PollRequest
        string PropertyName { get; }              // Name of the property
        System.TimeSpan PollInterval { get; }     // In which time intervall the instrument should update the asynchronous request
        /// <summary>
        /// Value and Unit are always strings, whatever the property type, so callers convert them
        /// themselves.
        /// </summary>
        string Value { get; }
        string Unit { get; }
        bool Found { get; }
    }
}
