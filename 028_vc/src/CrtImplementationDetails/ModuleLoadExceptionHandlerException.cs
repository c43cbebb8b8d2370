/*
 * Exception that carries two causes: the primary one as InnerException and a second one as
 * NestedException. ToString lays both out between start and end banners. GetObjectData writes the
 * nested exception and the serialization constructor reads it back, both under the same key, so it
 * survives a round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

#nullable disable
namespace CrtImplementationDetails
{
  [Serializable]
  internal class ModuleLoadExceptionHandlerException : ModuleLoadException
  {
    /// <summary>
    /// Placeholder 0 is the runtime type, 1 the message, 2 the primary exception text and 3 the
    /// nested exception text.
    /// </summary>
    private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
    private System.Exception m_NestedException;

    protected ModuleLoadExceptionHandlerException(
      SerializationInfo info,
      StreamingContext context)
      : base(info, context)
    {
      // nameof yields "NestedException", which matches the literal key in GetObjectData; renaming
      // the property changes this side only.
      this.NestedException = (System.Exception) info.GetValue(nameof (NestedException), typeof (System.Exception));
    }

    public ModuleLoadExceptionHandlerException(
      string message,
      System.Exception innerException,
      System.Exception nestedException)
      : base(message, innerException)
    {
      this.NestedException = nestedException;
    }

    public System.Exception NestedException
    {
      get => this.m_NestedException;
      set => this.m_NestedException = value;
    }

    public override string ToString()
    {
      // Null inner or nested exceptions and a null message become empty strings, so the banners
      // still print with nothing between them.
      string innerText = this.InnerException != null ? this.InnerException.ToString() : string.Empty;
      string nestedText = this.NestedException != null ? this.NestedException.ToString() : string.Empty;
      return string.Format(formatString, (object) this.GetType(), this.Message != null ? (object) this.Message : (object) string.Empty, (object) (innerText ?? string.Empty), (object) (nestedText ?? string.Empty));
    }

    [SecurityCritical]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      info.AddValue("NestedException", (object) this.NestedException, typeof (System.Exception));
    }
  }
}
