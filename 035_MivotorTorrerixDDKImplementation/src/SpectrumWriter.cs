using System;
using System.Xml;

using Mivotor.Torrerix.Symbols;

using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// The SpectrumWriter class provides functionality for sending spectrum data to Chromeleon. 
  /// You can also use it to subsequently send MEP data. 
  /// SpectrumWriter instances will be created by the DDK, and this SpectrumWriter objects will be used by an Instrument object for the submission of Spectra.
  /// </summary>
  public class SpectrumWriter : ISpectrumWriter
  {
    /// <summary>
    /// int.MinValue marks a retention never set; Save sends it unchanged in that case.
    /// </summary>
    private int m_retentionTime = int.MinValue;
    private string m_name;
    private string m_comment;
    private string m_unit;
    private int m_wavelengthMinimum;
    private int m_wavelengthMaximum;
    private double m_signalFactor;
    private int[] m_dataPoints;
    private List<ISpectrumMetaData> m_metaData;
    private DetectionPrinciple m_detectionPrinciple;
    private string m_spectralFieldName;
    private bool m_bIsContinuous; 

    private Device m_device;
    private string m_driverName;
    private string m_deviceName;
    private string m_serialNo;

    protected string SerialNumber
    {
      get { return m_serialNo; }
    }

    protected string DriverName
    {
      get { return m_driverName; }
    }

    protected string DeviceName
    {
      get { return m_deviceName; }
    }

    protected bool IsContinuous
    {
      get { return m_bIsContinuous; }
    }

    protected Device MyDevice
    {
      get { return m_device; }
    }

    protected List<ISpectrumMetaData> MyMetaData
    {
      get { return m_metaData; }
    }


    /// <summary>
    /// The metadata list is created here, so SetMetaDataEntry's null check cannot trigger unless a
    /// subclass clears the field.
    /// </summary>
    internal SpectrumWriter(Device device, string driverName, string deviceName, string serialNo)
    {      
      m_device     = device;
      m_deviceName = deviceName;
      m_driverName = driverName;
      m_serialNo   = serialNo;
      m_metaData   = new List<ISpectrumMetaData>();  
      m_detectionPrinciple = DetectionPrinciple.Unknown;
    }
    
    /// <summary>
    /// Name of the spectrum.
    /// </summary>
    public string Name 
    {
      get { return m_name; }
      set { m_name = value; }
    }

    /// <summary>
    /// Comment for the spectrum.
    /// </summary>
    public string Comment 
    {
      get { return m_comment; }
      set { m_comment = value; } 
    }  

    /// <summary>
    /// The minimum wavelength of the spectrum in nm.
    /// Values are rounded to nearest integer  during save.
    /// </summary>
    public virtual int WavelengthMinimum
    {
      get { return m_wavelengthMinimum; }
      set { m_wavelengthMinimum = value; }
    }

    /// <summary>
    /// The maximum wavelength of the spectrum in nm.
    /// Values are rounded to nearest integer  during save.
    /// </summary>
    public virtual int WavelengthMaximum 
    {
      get { return m_wavelengthMaximum; }
      set { m_wavelengthMaximum = value; }
    }  

    /// <summary>
    /// A factor applied to the data points for correct representation of the data points in Chromeleon.
    /// </summary>
    public double SignalFactor
    {
      get { return m_signalFactor; }
      set { m_signalFactor = value; }
    }

    /// <summary>
    /// The spectrum data points.
    /// </summary>
    public int[] DataPoints 
    {
      get { return m_dataPoints; }
      set { m_dataPoints = value; }
    }

    /// <summary>
    /// Units shown in Chromeleon for the spectrum.
    /// </summary>
    public string Unit
    {
      get { return m_unit; }
      set { m_unit = value; }
    }

    /// <summary>
    /// Retention of the spectrum.
    /// </summary>
    public RetentionTime Retention
    {
      get { return new RetentionTime(m_retentionTime); }
      // Stored in hundredths of a second; the getter builds a new RetentionTime each call, so
      // changing the returned object does not change this writer.
      set { m_retentionTime = value.HundredthSeconds; }
    }

    /// <summary>
    /// Transmit the spectrum header and data to Chromeleon.<br></br>
    /// <br>This method triggers the transmittal of the spectrum to Chromeleon.</br>
    /// </summary>
    public virtual void Save()
    {
      // Builds the header XML, normalises wavelength order, then queues header and data. A null
      // DataPoints makes Clone throw before anything is queued.
      XmlDocument doc = new XmlDocument();
      XmlNode root = doc.CreateElement("SpectrumHeader");
      doc.AppendChild(root);

      XmlAttribute att1 = doc.CreateAttribute("Name");
      att1.InnerText = Name;
      root.Attributes.Append(att1);

      XmlAttribute att2 = doc.CreateAttribute("Comment");
      att2.InnerText = Comment;
      root.Attributes.Append(att2);
   
      XmlAttribute att3 = doc.CreateAttribute("Driver");
      att3.InnerText = m_driverName;
      root.Attributes.Append(att3);

      XmlAttribute att4 = doc.CreateAttribute("Device");
      att4.InnerText = m_deviceName;
      root.Attributes.Append(att4);

      XmlAttribute att5 = doc.CreateAttribute("SerialNo");
      att5.InnerText = m_serialNo;
      root.Attributes.Append(att5);

      XmlAttribute att6 = doc.CreateAttribute("Unit");
      att6.InnerText = Unit;
      root.Attributes.Append(att6);

      XmlAttribute att7 = doc.CreateAttribute("IsContinuous");
      att7.InnerText = m_bIsContinuous ? "1" : "0";
      root.Attributes.Append(att7);


      // Works on a copy so a reversed spectrum is flipped for sending without touching the
      // caller's array.
      int[] dataPoints = (int[]) m_dataPoints.Clone();
      int wavelenghtMinimum = WavelengthMinimum;
      int wavelengthMaximum = WavelengthMaximum;

      // A descending range is swapped and the points mirrored to keep them ascending. Example: min
      // 400, max 200, points [a,b,c] are sent as 200..400 with [c,b,a].
      if (WavelengthMinimum > WavelengthMaximum)
      {
        wavelenghtMinimum = WavelengthMaximum;
        wavelengthMaximum = WavelengthMinimum;

        for (int i = 0; i < dataPoints.Length; i++ )
        {
          dataPoints[i] = m_dataPoints[dataPoints.Length - 1 - i];
        }
      }

      foreach (ISpectrumMetaData data in m_metaData)
      {
        if ((data != null) && (data.ToXml != null))
        {
          // Each fragment is appended as raw XML, so it must be well-formed; otherwise the
          // InnerXml setter throws partway through.
          root.InnerXml += data.ToXml;
        }
      }

      SpectrumHeaderFE headerFE = new SpectrumHeaderFE(m_device.Index, m_retentionTime,
                                                       wavelenghtMinimum,
                                                       wavelengthMaximum,
                                                       doc.InnerXml);                                                   
      SpectrumDataFE   dataFE   = new SpectrumDataFE(m_device.Index, 
                                                     SignalFactor, 
                                                     dataPoints                                                      
                                                    );

      // Header and data are written under one lock so another writer cannot slip an element
      // between this pair.
      lock(m_device.MyDDKImpl.ReplyFiFo)
      {
        m_device.MyDDKImpl.ReplyFifoWrite(headerFE, doc.InnerXml);
        m_device.MyDDKImpl.ReplyFifoWrite(dataFE, dataPoints);
      }
    }

    /// <summary>
    /// This method fetches the SerialNo property from the instrument symbol table and writes it on the spectrum object.<br/>
    /// Only to be used when data acquisition is not continuous, see ISpectrumWriter.IsContinuousAcq.
    /// </summary>
    public void UpdateSerialNo()
    {
      string serialNo = string.Empty;

      IProperty prop = m_device.FindProperty(StandardPropertyID.SerialNo.ToString());
      if (prop != null)
      {
        // A SerialNo property that is not an IStringProperty gives a null from the cast, and
        // reading Value then throws.
        serialNo = (prop as IStringProperty).Value;
      }

      m_serialNo = serialNo;
    }

    /// <summary>
    /// Set MEP data to the spectrum data. This method can be called without a parameter. 
    /// In this case the previously assigned MEP data will be removed. If an IMEpData object is already 
    /// assigned to the spectrum a second time, excep-tion will be thrown.
    /// </summary>
    /// <param name="newEntry">Instance of container class to store list of entries needed for spectrum destination 
    /// in Chromeleon Spectrum/MEP session.</param>
    /// <exception cref="Exception">If no container for MEP data is already created.</exception> 
    public void SetMetaDataEntry(ISpectrumMetaData newEntry)
    {
      // A null or empty entry is silently ignored; it does not clear existing metadata.
      if ((newEntry == null) || (newEntry.NumberOfEntries == 0))
      {
        return;
      }

      if (m_metaData == null)
      {
        throw new Exception("No container for MEP data created yet");
      }

      // Same instance replaces the old one. Otherwise any short name shared with a different
      // instance throws. The break after Remove keeps the enumerator from failing on the changed
      // list.
      foreach (ISpectrumMetaData data in m_metaData)
      {
        if (data.IsSameMetaDataAs(newEntry))
        {
          m_metaData.Remove(data);
          break;
        }
        
        for (int newIndex = 0; newIndex < newEntry.NumberOfEntries; newIndex++)
        {
          for (int oldIndex = 0; oldIndex < data.NumberOfEntries; oldIndex++)
          {
            if (newEntry.ShortName(newIndex).CompareTo(data.ShortName(oldIndex)) == 0)
            {
              throw new Exception(string.Format("The metadata entry '{0}' is already present, but not in the same instance", newEntry.ShortName(newIndex)));
            }
          }
        }
      }

      m_metaData.Add(newEntry);
    }

    /// <summary>
    /// Removes all previously added metadata.
    /// </summary>
    public void CleanMetaDataList()
    {
      if (m_metaData != null)
      {
        m_metaData.Clear();
      }
    }

    /// <summary>
    /// Property of the detection principle of the detector. Defines which 'Standard' property is used to represent the detectors's values in Chromeleon.
    /// Defaults to Absorbance.
    /// </summary>
    public DetectionPrinciple DetectionPrinciple
    {
      get 
      { 
        // Unknown is the internal "not set" marker, read as Absorbance; the setter below refuses
        // to store it explicitly.
        return (m_detectionPrinciple != DetectionPrinciple.Unknown) ? m_detectionPrinciple : DetectionPrinciple.Absorbance;
      }
      set
      {
        if (value == DetectionPrinciple.Unknown)
        {
          throw new Exception("'Unknown' cannot be set explicitly. If no detection principle is specified, Absorbance is used as default.");
        }

        m_detectionPrinciple = value;
      }
    }

    /// <summary>
    /// The field name for this instance in the data field to display the spectral data. This needs to be a valid chrom file field name.
    /// This can be set to differentiate between multiple instances of this device type in the symbol tree, for example
    /// 2 spectral detectors on a single acq server.
    /// </summary>
    public string SpectralFieldName
    {
      get
      {
        // A null or empty name falls back to the device name plus "_spectra", so two devices need
        // distinct names to get distinct fields.
        return (string.IsNullOrEmpty(m_spectralFieldName) ? m_device.Name + "_spectra" : m_spectralFieldName);
      }

      set
      {
        // The field name may only change before the device is submitted.
        m_device.ThrowErrorIfSubmitted();
        m_spectralFieldName = value;
      }
    }

    /// <summary>
    /// Set or get whether there is data being acquired currently and more data is expected in the future,
    /// default is false.
    /// </summary>
    public bool IsContinuousAcq
    {
      get { return m_bIsContinuous; }
      set { m_bIsContinuous = value; }
    }

    /// <summary>
    /// Send an info NoMoreData to the DDK host to notify that no more data is expected in the future.
    /// </summary>
    public void NoMoreData()
    {
      // Sent straight to the reply FIFO, without the ReplyFiFo lock Save uses.
      FifoElement fe = new FifoElement(FifoElement_Type.DDK_NoMoreDataExpected, 1, m_device.Index);
      m_device.MyDDKImpl.WriteToReplyFifo(fe, m_device.Index);
    }
  }
}
