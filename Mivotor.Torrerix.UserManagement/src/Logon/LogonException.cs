using System;
using System.Runtime.Serialization;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// A logon was refused or could not be made; the message says why.
    /// </summary>
    [Serializable]
    public class LogonException : Exception
    {
        public LogonException(string message)
            : base(message)
        {
        }

        protected LogonException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
