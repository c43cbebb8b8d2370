using System;
using System.Runtime.Serialization;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// A licence could not be asked for.
    /// </summary>
    [Serializable]
    public class LicenseException : Exception
    {
        public LicenseException(string message)
            : base(message)
        {
        }

        protected LicenseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
