/*
 * Groups the driver's exception types as nested classes under ICException, which holds no members
 * of its own. Abort, Busy and Communication carry only a message. FirmwareError also carries a
 * numeric code and a severity, taken from a FirmwareErrorEx or given one by one, and saves both
 * when serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Mivotor.Torrerix.DDK.IC.CommonV2;

namespace Mivotor.Torrerix.DDK.IC
{
  public class ICException
  {
    [Serializable]
    public class Abort : Exception
    {
      public Abort(string message) : base(message)
      {
      }
    }

    [Serializable]
    public class Busy : Exception
    {
      public Busy(string message) : base(message)
      {
      }
    }

    [Serializable]
    public class Communication : Exception
    {
      public Communication(string message) : base(message)
      {
      }
    }

    [Serializable]
    public class FirmwareError : Exception
    {
      public int Code { get; private set; }
      public FirmwareErrorEx.SeverityLevel Severity { get; private set; }

      /// <summary>
      /// Copies Code, Severity and Text from the error object, with Text becoming the exception
      /// message.
      /// </summary>
      public FirmwareError(FirmwareErrorEx error) : this(error.Code, error.Severity, error.Text)
      {
      }

      public FirmwareError(int errCode, FirmwareErrorEx.SeverityLevel errSeverity, string errText) : base(errText)
      {
        Code = errCode;
        Severity = errSeverity;
      }

      /// <summary>
      /// Reads the "Code" and "Severity" keys written by GetObjectData, so the key names in both
      /// places must match.
      /// </summary>
      protected FirmwareError(SerializationInfo info, StreamingContext context) : base(info, context)
      {
        Code = info.GetInt32("Code");
        Severity = (FirmwareErrorEx.SeverityLevel)info.GetInt32("Severity");
      }

      [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
        base.GetObjectData(info, context);
        info.AddValue("Code", Code);
        // Severity is stored as an enum value and read back with GetInt32 and cast back to the
        // enum in the deserialization constructor.
        info.AddValue("Severity", Severity);
      }
    }
  }
}
