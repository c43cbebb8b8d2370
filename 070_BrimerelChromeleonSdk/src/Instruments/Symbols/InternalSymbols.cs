using Brimerel.Torrerix.Sdk.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    /// <summary>
    /// Interface for a numeric property providing access to the value stored in the module for offline access.
    /// </summary>
    internal interface IInternalNumericProperty
    {
        /// <summary>
        /// Nullable, so callers must handle the case where no offline value is available.
        /// </summary>
        double? OfflineValue { get; }
    }

    /// <summary>
    /// Interface for a string property providing access to the value stored in the module for offline access.
    /// </summary>
    internal interface IInternalStringProperty
    {
        string OfflineValue { get; }
    }
}
