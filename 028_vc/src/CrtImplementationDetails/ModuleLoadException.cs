/*
 * Serializable exception for a failed module load, with message, message-plus-inner and
 * deserialization constructors, plus a preset text for a second exception raised while the first
 * is being handled.
 */
using System;
using System.Runtime.Serialization;

#nullable disable
namespace CrtImplementationDetails
{
  [Serializable]
  internal class ModuleLoadException : System.Exception
  {
    public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

    protected ModuleLoadException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    public ModuleLoadException(string message, System.Exception innerException)
      : base(message, innerException)
    {
    }

    public ModuleLoadException(string message)
      : base(message)
    {
    }
  }
}
