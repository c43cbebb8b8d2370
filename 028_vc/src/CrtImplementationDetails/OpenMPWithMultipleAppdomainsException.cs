/*
 * Serializable exception taking no message; the parameterless constructor keeps the base default
 * message, the protected one restores serialized state.
 */
using System;
using System.Runtime.Serialization;

#nullable disable
namespace CrtImplementationDetails
{
  [Serializable]
  internal class OpenMPWithMultipleAppdomainsException : System.Exception
  {
    protected OpenMPWithMultipleAppdomainsException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
    }

    public OpenMPWithMultipleAppdomainsException()
    {
    }
  }
}
