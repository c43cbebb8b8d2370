/*
 * Declares the SDK's base exception, which adds only its type to Exception, so SDK errors can be
 * caught together.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Common
{
    /// <summary>Raised by the SDK: SdkException.</summary>
    [Serializable]
    public class SdkException : Exception
    {
        public SdkException() { }
        public SdkException(string message) : base(message) { }
        public SdkException(string message, Exception innerException) : base(message, innerException) { }
    }
}
