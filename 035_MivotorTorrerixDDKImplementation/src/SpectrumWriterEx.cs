using System;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// Class <c>SpectrumWriterEx</c>
  /// This class definition provides an implementation of the
  /// <see cref="ISpectrumWriterExt"/> interface.
  /// </summary>
  public class SpectrumWriterEx : SpectrumWriter, ISpectrumWriterExt
  {
    #region Construction
    internal SpectrumWriterEx(Device device, string driverName, string deviceName, string serialNo)
      : base(device, driverName, deviceName, serialNo)
    {
    }
    #endregion
    #region Fields
    int? _xmin;
    int? _xmax;
    string _scanQuantity;
    string _scanUnit;
    string _signalQuantity;
    string _scanType;
    int _divisor = 1;
    #endregion

    #region Implementation of ISpectrumWriterExt
    /// <summary>
    /// Minimum of the x-axis, in scan axis units.
    /// </summary>
    public int ScanAxisMinimum
    {
      // Reading the minimum or maximum before it is set throws InvalidOperationException from the
      // nullable Value.
      get { return _xmin.Value; }
      set { _xmin = value; }
    }

    /// <summary>
    /// Maximum of the x-axis, in scan axis units.
    /// </summary>
    public int ScanAxisMaximum
    {
      get { return _xmax.Value; }
      set { _xmax = value; }
    }

    /// <summary>
    /// The scan axis divisor.
    /// </summary>
    public int ScanAxisDivisor
    {
      set
      {
        // Zero or negative would make no sense as a divisor; the default of 1 applies when it is
        // never set.
        if (value <= 0)
          throw new ArgumentOutOfRangeException("ScanAxisDivisor", "This value must be positive");
        _divisor = value;
      }
    }

    /// <summary>
    /// Sets or gets the x-axis quantity.
    /// </summary>
    public string ScanAxisQuantity
    {
      get { return _scanQuantity; }
      set { _scanQuantity = value; }
    }

    /// <summary>
    /// Sets or gets the x-axis unit.
    /// </summary>
    public string ScanAxisUnit
    {
      get { return _scanUnit; }
      set { _scanUnit = value; }
    }

    /// <summary>
    /// Sets or gets the signal quantity.
    /// </summary>
    public string SignalQuantity
    {
      get { return _signalQuantity; }
      set { _signalQuantity = value; }
    }

    /// <summary>
    /// Spectrum type descriptor.
    /// </summary>
    public string ScanType
    {
      get { return _scanType; }
      set { _scanType = value; }
    }

    /// <summary>
    /// Minimum of the x-axis, in wavelength units. This property
    /// actually returns ScanAxisMinimum. Thus, it may not return 
    /// a valid wavelength.
    /// </summary>
    public override int WavelengthMinimum
    {
      get
      {
        // The setter is blocked because the range must come through ScanAxisMinimum and
        // ScanAxisMaximum.
        return ScanAxisMinimum;
      }
      set
      {
        throw new NotSupportedException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtWavelengthException);
      }
    }

    /// <summary>
    /// Maximum of the x-axis, in wavelength units. This property
    /// actually returns ScanAxisMaximum. Thus, it may not return 
    /// a valid wavelength.
    /// </summary>
    public override int WavelengthMaximum
    {
      get
      {
        return ScanAxisMaximum;
      }
      set
      {
        throw new NotSupportedException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtWavelengthException);
      }
    }

    public override void Save()
    {
      // throw an exception if the min/max data is not set.
      if (!_xmin.HasValue || !_xmax.HasValue)
        throw new System.InvalidOperationException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtNoMinMaxException);

      // throw exceptions for quantity/unit parameters
      if (String.IsNullOrEmpty(this.ScanAxisUnit))
        throw new System.InvalidOperationException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtNoScanAxisUnitSpecified);

      if (String.IsNullOrEmpty(this.Unit))
        throw new System.InvalidOperationException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtNoAxisUnitSpecified);

      if (String.IsNullOrEmpty(this.ScanAxisQuantity))
        throw new System.InvalidOperationException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtNoScanAxisQuantitySpecified);

      if (String.IsNullOrEmpty(this.SignalQuantity))
        throw new System.InvalidOperationException(Torrerix.DDK.Implementation.Properties.Resources.SpectrumWriterExtNoSignalQuantitySpecified);

      XmlDocument doc = new XmlDocument();
      XmlNode root = doc.CreateElement("SpectrumHeader");
      doc.AppendChild(root);

      XmlAttribute nameAttr = doc.CreateAttribute("Name");
      nameAttr.InnerText = this.Name;
      root.Attributes.Append(nameAttr);
      XmlAttribute commentAttr = doc.CreateAttribute("Comment");
      commentAttr.InnerText = this.Comment;
      root.Attributes.Append(commentAttr);

      XmlAttribute driverAttr = doc.CreateAttribute("Driver");
      driverAttr.InnerText = this.DriverName;
      root.Attributes.Append(driverAttr);

      XmlAttribute deviceAttr = doc.CreateAttribute("Device");
      deviceAttr.InnerText = this.DeviceName;
      root.Attributes.Append(deviceAttr);

      XmlAttribute serialNoAttr = doc.CreateAttribute("SerialNo");
      serialNoAttr.InnerText = this.SerialNumber;
      root.Attributes.Append(serialNoAttr);

      XmlAttribute axisUnitAttr = doc.CreateAttribute("Unit");
      axisUnitAttr.InnerText = this.Unit;
      root.Attributes.Append(axisUnitAttr);

      XmlAttribute scanUnitAttr = doc.CreateAttribute("ScanAxisUnit");
      scanUnitAttr.InnerText = this.ScanAxisUnit;
      root.Attributes.Append(scanUnitAttr);

      XmlAttribute scanAxisQuantityAttr = doc.CreateAttribute("ScanAxisQuantity");
      scanAxisQuantityAttr.InnerText = this.ScanAxisQuantity;
      root.Attributes.Append(scanAxisQuantityAttr);

      XmlAttribute divisorAttr = doc.CreateAttribute("ScanAxisDivisor");
      divisorAttr.InnerText = _divisor.ToString();
      root.Attributes.Append(divisorAttr);

      XmlAttribute signalQuantityAttr = doc.CreateAttribute("SignalQuantity");
      signalQuantityAttr.InnerText = this.SignalQuantity;
      root.Attributes.Append(signalQuantityAttr);

      // ScanType is optional and left out of the header when empty.
      if ( !String.IsNullOrEmpty(_scanType) )
      {
        XmlAttribute scanTypeAttr = doc.CreateAttribute("ScanType");
        scanTypeAttr.InnerText = this.ScanType;
        root.Attributes.Append(scanTypeAttr);
      }

      // Always save the continuous attribute
      XmlAttribute continuousAttr = doc.CreateAttribute("IsContinuous");
      continuousAttr.InnerText = this.IsContinuous ? "1" : "0";
      root.Attributes.Append(continuousAttr);

      //Automatically keep the data in ascending range.
      int[] data = (int[])DataPoints.Clone();
      int startX = ScanAxisMinimum;
      int endX = ScanAxisMaximum;
      // A descending axis is turned around, e.g. min 800 and max 200 becomes start 200 and end 800
      // with the points reversed so each value stays with its x.
      if ( ScanAxisMinimum > ScanAxisMaximum)
      {
        startX = ScanAxisMaximum;
        endX = ScanAxisMinimum;
        for (int i = 0; i < data.Length; i++)
        {
          data[i] = DataPoints[data.Length - 1 - i];
        }
      }
      // Write the meta-data
      foreach ( var metadata in MyMetaData)
      {
          if (metadata != null && metadata.ToXml != null)
            root.InnerXml = root.InnerXml + metadata.ToXml;
      }

      // The header is built from the finished document, so all attributes and metadata must be
      // added first.
      SpectrumHeaderFE header = new SpectrumHeaderFE(MyDevice.Index, Retention.HundredthSeconds,
        startX, endX, doc.InnerXml);
      SpectrumDataFE spectrumData = new SpectrumDataFE(MyDevice.Index, SignalFactor, data);

      // Header and data are written under one lock on the shared queue so no other writer can put
      // an element between them.
      lock (MyDevice.MyDDKImpl.ReplyFiFo)
      {
        MyDevice.MyDDKImpl.ReplyFifoWrite(header, doc.InnerXml);
        MyDevice.MyDDKImpl.ReplyFifoWrite(spectrumData, data);
      }
    }
    #endregion
  }

}
