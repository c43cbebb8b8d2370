using System;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Represents a sequence ready result item.
    /// </summary>
    internal class SequenceReadyResultItem : ISequenceReadyResultItem
    {
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="SequenceReadyResultItem"/> class.
        /// </summary>
        /// <param name="level">The level of the result item.</param>
        /// <param name="message">The message of the result item.</param>
        /// <param name="sourceUrl">The url of the relating data item.</param>
        public SequenceReadyResultItem(SequenceReadyResultLevel level, string message, Uri sourceUrl)
        {
            // Values are stored as given, without checks; a null message or URL is accepted. All
            // three stay settable afterwards.
            Level = level;
            Message = message;
            SourceUrl = sourceUrl;
        }

        #region ISequenceReadyResultItem Members

        /// <summary>
        /// Sets or gets the level of the result item.
        /// </summary>
        public SequenceReadyResultLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the message of the result item.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the url of the relating data item.
        /// </summary>
        public Uri SourceUrl { get; set; }

        #endregion
    }
}
