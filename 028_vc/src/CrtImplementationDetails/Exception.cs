/*
 * Serializable exception that, by sharing the name Exception, hides System.Exception for
 * unqualified use in this namespace, which is why the neighbouring types write System.Exception.
 */
using System;
using System.Runtime.Serialization;

#nullable disable
namespace CrtImplementationDetails
{
  [Serializable]
  internal class Exception : System.Exception
  {
    protected Exception(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public Exception(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    public Exception(string message)
      : base(message)
    {
    }
  }
}
