/*
 * Read-only wrapper over an instrument-server audit trail message; the adaptee goes straight to
 * the base constructor. Most properties return the adaptee's values unchanged. Level and Category
 * are converted to SDK enums through GetSdkWrapper, and ToString forwards as well.
 */
using System;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.InstrumentServerInterfaces;
using AuditTrailMessageCategory = Brimerel.Torrerix.Sdk.Interfaces.Instruments.AuditTrailMessageCategory;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class AuditTrailMessage : AdapterItem<Mivotor.InstrumentServerInterfaces.AuditTrailMessage>,
                                    IAuditTrailMessage
  {
    #region Constructor

    public AuditTrailMessage(Mivotor.InstrumentServerInterfaces.AuditTrailMessage adaptee) : base (adaptee)
    {}
    #endregion

    #region IAuditTrailMessage Members

    public AuditLevel Level
    {
      get { return Adaptee.Level.GetSdkWrapper(); }
    }

    /// <summary>
    /// The nullable value is passed through as it is, so callers must handle null.
    /// </summary>
    public double? GradientDuration
    {
      get { return Adaptee.GradientDuration; }
    }

    public string GradientEndValue
    {
      get { return Adaptee.GradientEndValue; }
    }

    public string PropertyName
    {
      get { return Adaptee.PropertyName; }
    }

    public string PropertyUnit
    {
      get { return Adaptee.PropertyUnit; }
    }

    public string PropertyValue
    {
      get { return Adaptee.PropertyValue; }
    }
    #endregion

    #region IAuditTrailMessage Members

    public bool IsOverlapped
    {
      get { return Adaptee.IsOverlapped; }
    }

    public string Message
    {
      get { return Adaptee.Message; }
    }

    /// <summary>
    /// Like GradientDuration, this is passed through as a nullable value, null included.
    /// </summary>
    public double? RetentionTime
    {
      get { return Adaptee.RetentionTime; }
    }

    public DateTimeOffset Time
    {
      get { return Adaptee.Time; }
    }

    /// <summary>
    /// Converted the same way as Level; the alias at the top of the file makes the SDK enum the
    /// return type.
    /// </summary>
    public AuditTrailMessageCategory Category
    {
      get { return Adaptee.Category.GetSdkWrapper(); }
    }

    public string Device
    {
      get { return Adaptee.Device; }
    }

    public string Id
    {
      get { return Adaptee.Id; }
    }

    public string ResourceId
    {
      get { return Adaptee.ResourceId; }
    }

	/// <summary>
	/// Forwards to the adaptee, so the wrapper prints the same text as the underlying message.
	/// </summary>
	public override string ToString()
    {
      return Adaptee.ToString();
    }
    #endregion
  }
}
