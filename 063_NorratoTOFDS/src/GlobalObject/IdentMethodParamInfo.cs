/*
 * Holds the settings for identifying one compound: a target ion and qualifier ions with mass
 * tolerances, retention time and retention index windows, reference spectra, a library record
 * position and peak integration settings. Instances come from the parameterless constructor with
 * defaults, from a versioned binary record, or from NUL-separated text. Save writes the binary
 * record as version 11, in exactly the order the binary constructor reads for versions 10 and up.
 * ToString writes the text that the string constructor parses. The qualifier accessors share one
 * array: setters grow it on demand, and getters fall back to defaults for absent slots.
 */
using Norrato.TOFDS.Interop;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Save and the binary constructor together form the complete persisted form. ToString and the
/// string constructor carry a smaller subset. Neither form writes FileId or CalibMethodParamKey.
/// </summary>
public class IdentMethodParamInfo
{
    private Guid m_paramid;

    private IdentificationParameterType m_paramType;

    private string m_sLibName;

    /// <summary>
    /// Persisted field by field: loc, then ftype and lib as single bytes, then nsc. Binary records
    /// older than version 4 carry only loc, leaving the other three at 0.
    /// </summary>
    private NIST_RECLOC m_iLibPos;

    /// <summary>
    /// Binary versions before 10 and the text form store the retention time only as a plain double,
    /// which is wrapped in a new RetentionTimeData when read.
    /// </summary>
    private RetentionTimeData m_dblRT;

    private RetentionTimeData m_dblRI;

    private bool m_bMatchByRT;

    private bool m_bQuantIon;

    private int m_CalibMethodParamKey;

    private string m_strCompoundName;

    private string m_strMass;

    private RetentionWindow m_RTWindow;

    private RetentionWindow m_RIWindow;

    private int m_nType;

    private Guid m_guidReference;

    /// <summary>
    /// Stored in binary records from version 2 on. Earlier records and every text record leave it
    /// 0.
    /// </summary>
    private int m_nUncetaintyType;

    private double m_dblTemplatePeakWidth;

    /// <summary>
    /// Every constructor creates this object, so TargetIon and TargetTolerance dereference it
    /// without a null check.
    /// </summary>
    private QIon m_targetIon;

    /// <summary>
    /// The parameterless constructor sets this to -1. The string and binary constructors leave it
    /// 0.
    /// </summary>
    private int m_nFileId;

    private bool m_bFileSpectrum;

    /// <summary>
    /// Slots may be null: the parameterless constructor makes three empty slots, and setters that
    /// grow the array leave gaps. Getters treat a null slot as mass, ratio and uncertainty 0 with
    /// tolerance 0.5/0.5. Save and ToString write those values, so a reload turns every gap into a
    /// real QIon.
    /// </summary>
    private QIon[] m_arrQualifiers;

    /// <summary>
    /// Pairs of mass (key) and intensity (value). In binary, each pair is packed into one 32-bit
    /// word; the layout is traced at the read loop in the binary constructor.
    /// </summary>
    private KeyValuePair<float, int>[] m_arrSpectrum;

    private KeyValuePair<float, int>[] m_arrFileSpectrum;

    /// <summary>
    /// Shared with GroupIds, which edits its group name array in place, and with Detector, which
    /// replaces the whole object with a copy.
    /// </summary>
    private RegionSettingsData m_integrationSettings;

    public RetentionTimeData RTx
    {
        get
        {
            return m_dblRT;
        }
        set
        {
            m_dblRT = value;
        }
    }

    public RetentionTimeData RI
    {
        get
        {
            return m_dblRI;
        }
        set
        {
            m_dblRI = value;
        }
    }

    public bool MatchByRT
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_bMatchByRT;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_bMatchByRT = value;
        }
    }

    public bool UseQuantIon
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_bQuantIon;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_bQuantIon = value;
        }
    }

    public int CalibMethodParamKey
    {
        get
        {
            return m_CalibMethodParamKey;
        }
        set
        {
            m_CalibMethodParamKey = value;
        }
    }

    public string CompoundName
    {
        get
        {
            return m_strCompoundName;
        }
        set
        {
            m_strCompoundName = value;
        }
    }

    public string Mass
    {
        get
        {
            return m_strMass;
        }
        set
        {
            m_strMass = value;
        }
    }

    public RetentionWindow RTWindow
    {
        get
        {
            return m_RTWindow;
        }
        set
        {
            m_RTWindow = value;
        }
    }

    public RetentionWindow RIWindow
    {
        get
        {
            return m_RIWindow;
        }
        set
        {
            m_RIWindow = value;
        }
    }

    public int Type
    {
        get
        {
            return m_nType;
        }
        set
        {
            m_nType = value;
        }
    }

    /// <summary>
    /// The setter stores a copy of the array, so later edits to the caller's array do not reach the
    /// settings. The getter returns the stored array itself. A null value clears the groups.
    /// </summary>
    public string[] GroupIds
    {
        get
        {
            return m_integrationSettings.groupName;
        }
        set
        {
            if (value == null)
            {
                m_integrationSettings.groupName = null;
            }
            else
            {
                m_integrationSettings.groupName = new string[value.Length];
                Array.Copy(value, m_integrationSettings.groupName, value.Length);
            }
        }
    }

    public Guid Reference
    {
        get
        {
            return m_guidReference;
        }
        set
        {
            m_guidReference = value;
        }
    }

    public int UncertaintyType
    {
        get
        {
            return m_nUncetaintyType;
        }
        set
        {
            m_nUncetaintyType = value;
        }
    }

    public double TemplatePeakWidth
    {
        get
        {
            return m_dblTemplatePeakWidth;
        }
        set
        {
            m_dblTemplatePeakWidth = value;
        }
    }

    /// <summary>
    /// Setting a count truncates or extends the array, keeping existing entries and leaving new
    /// slots null; a negative count throws. The getter reports 0 for a null array and counts null
    /// slots as well.
    /// </summary>
    public int NumQualifiers
    {
        get
        {
            QIon[] arrQualifiers = m_arrQualifiers;
            if (arrQualifiers == null)
            {
                return 0;
            }
            return arrQualifiers.Length;
        }
        set
        {
            if (m_arrQualifiers == null)
            {
                m_arrQualifiers = new QIon[value];
            }
            else
            {
                Array.Resize(ref m_arrQualifiers, value);
            }
        }
    }

    /// <summary>
    /// The index must not be negative: a negative value passes the upper-bound test and then throws
    /// on the array access. An index past the end, or an empty slot, yields 0.
    /// </summary>
    public double getQMass(int iIndex)
    {
        QIon[] arrQualifiers = m_arrQualifiers;
        if (arrQualifiers != null && iIndex < arrQualifiers.Length)
        {
            QIon qIon = arrQualifiers[iIndex];
            if (qIon != null)
            {
                return qIon.Mass;
            }
        }
        return 0.0;
    }

    /// <summary>
    /// Grows the array to iIndex + 1 when needed and creates the slot's QIon if it is absent, then
    /// sets only the mass. For example, with a null array, setQMass(2, 55.0) yields three slots.
    /// Slots 0 and 1 stay null, and slot 2 gets mass 55 with the default 0.5/0.5 tolerance.
    /// </summary>
    public void setQMass(int iIndex, double dMass)
    {
        if (m_arrQualifiers == null)
        {
            m_arrQualifiers = new QIon[iIndex + 1];
        }
        if (iIndex >= m_arrQualifiers.Length)
        {
            Array.Resize(ref m_arrQualifiers, iIndex + 1);
        }
        if (m_arrQualifiers[iIndex] == null)
        {
            m_arrQualifiers[iIndex] = new QIon();
        }
        m_arrQualifiers[iIndex].Mass = dMass;
    }

    /// <summary>
    /// Same lookup and fallback as getQMass, returning the qualifier's ratio.
    /// </summary>
    public double getQRatio(int iIndex)
    {
        QIon[] arrQualifiers = m_arrQualifiers;
        if (arrQualifiers != null && iIndex < arrQualifiers.Length)
        {
            QIon qIon = arrQualifiers[iIndex];
            if (qIon != null)
            {
                return qIon.Ratio;
            }
        }
        return 0.0;
    }

    /// <summary>
    /// Same growth and slot creation as setQMass, changing only the ratio.
    /// </summary>
    public void setQRatio(int iIndex, double dRatio)
    {
        if (m_arrQualifiers == null)
        {
            m_arrQualifiers = new QIon[iIndex + 1];
        }
        if (iIndex >= m_arrQualifiers.Length)
        {
            Array.Resize(ref m_arrQualifiers, iIndex + 1);
        }
        if (m_arrQualifiers[iIndex] == null)
        {
            m_arrQualifiers[iIndex] = new QIon();
        }
        m_arrQualifiers[iIndex].Ratio = dRatio;
    }

    /// <summary>
    /// Same lookup and fallback as getQMass, returning the qualifier's uncertainty.
    /// </summary>
    public double getQUncertainty(int iIndex)
    {
        QIon[] arrQualifiers = m_arrQualifiers;
        if (arrQualifiers != null && iIndex < arrQualifiers.Length)
        {
            QIon qIon = arrQualifiers[iIndex];
            if (qIon != null)
            {
                return qIon.Uncertainty;
            }
        }
        return 0.0;
    }

    /// <summary>
    /// Same growth and slot creation as setQMass, changing only the uncertainty.
    /// </summary>
    public void setQUncertainty(int iIndex, double dUncertainty)
    {
        if (m_arrQualifiers == null)
        {
            m_arrQualifiers = new QIon[iIndex + 1];
        }
        if (iIndex >= m_arrQualifiers.Length)
        {
            Array.Resize(ref m_arrQualifiers, iIndex + 1);
        }
        if (m_arrQualifiers[iIndex] == null)
        {
            m_arrQualifiers[iIndex] = new QIon();
        }
        m_arrQualifiers[iIndex].Uncertainty = dUncertainty;
    }

    /// <summary>
    /// Returns the qualifier's own Tolerance when the slot exists. Otherwise it returns a fresh
    /// 0.5/0.5 tolerance, the same bounds QIon's constructor assigns.
    /// </summary>
    public Tolerance getQTolerance(int iIndex)
    {
        QIon[] arrQualifiers = m_arrQualifiers;
        if (arrQualifiers != null && iIndex < arrQualifiers.Length)
        {
            QIon qIon = arrQualifiers[iIndex];
            if (qIon != null)
            {
                return qIon.tolMass;
            }
        }
        return new Tolerance(0.5, 0.5);
    }

    /// <summary>
    /// Copies the two bounds into the slot's existing tolerance instead of storing tolMass itself,
    /// so the qualifier does not keep the caller's object.
    /// </summary>
    public void setQTolerance(int iIndex, Tolerance tolMass)
    {
        if (m_arrQualifiers == null)
        {
            m_arrQualifiers = new QIon[iIndex + 1];
        }
        if (iIndex >= m_arrQualifiers.Length)
        {
            Array.Resize(ref m_arrQualifiers, iIndex + 1);
        }
        if (m_arrQualifiers[iIndex] == null)
        {
            m_arrQualifiers[iIndex] = new QIon();
        }
        m_arrQualifiers[iIndex].tolMass.LoBound = tolMass.LoBound;
        m_arrQualifiers[iIndex].tolMass.HiBound = tolMass.HiBound;
    }

    /// <summary>
    /// Precondition: the qualifier array is not null, because its Length is read before any check.
    /// An out-of-range index is ignored. Otherwise later qualifiers shift down one place and the
    /// array shrinks by one.
    /// </summary>
    public void RemoveQIon(int iIndex)
    {
        if (iIndex >= 0 && iIndex < m_arrQualifiers.Length)
        {
            List<QIon> list = new List<QIon>();
            list.AddRange(m_arrQualifiers);
            list.RemoveAt(iIndex);
            m_arrQualifiers = list.ToArray();
        }
    }

    public double TargetIon
    {
        get
        {
            return m_targetIon.Mass;
        }
        set
        {
            m_targetIon.Mass = value;
        }
    }

    /// <summary>
    /// The getter hands out the target ion's own tolerance. The setter copies the bounds, as
    /// setQTolerance does.
    /// </summary>
    public Tolerance TargetTolerance
    {
        get
        {
            return m_targetIon.tolMass;
        }
        set
        {
            m_targetIon.tolMass.LoBound = value.LoBound;
            m_targetIon.tolMass.HiBound = value.HiBound;
        }
    }

    public int FileId
    {
        get
        {
            return m_nFileId;
        }
        set
        {
            m_nFileId = value;
        }
    }

    public KeyValuePair<float, int>[] Spectrum
    {
        get
        {
            return m_arrSpectrum;
        }
        set
        {
            m_arrSpectrum = value;
        }
    }

    public KeyValuePair<float, int>[] FileSpectrum
    {
        get
        {
            return m_arrFileSpectrum;
        }
        set
        {
            m_arrFileSpectrum = value;
        }
    }

    public bool UsingFileSpectrum
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get
        {
            return m_bFileSpectrum;
        }
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            m_bFileSpectrum = value;
        }
    }

    public IdentificationParameterType ParameterType
    {
        get
        {
            return m_paramType;
        }
        set
        {
            m_paramType = value;
        }
    }

    public string KnownLibrary
    {
        get
        {
            return m_sLibName;
        }
        set
        {
            m_sLibName = value;
        }
    }

    public NIST_RECLOC KnownLibraryPos
    {
        get
        {
            return m_iLibPos;
        }
        set
        {
            m_iLibPos = value;
        }
    }

    public Guid ParamId
    {
        get
        {
            return m_paramid;
        }
        set
        {
            m_paramid = value;
        }
    }

    /// <summary>
    /// The setter makes an independent copy: it serializes value into a memory stream, rewinds to
    /// position 0, and constructs a new RegionSettingsData from the bytes. Without the rewind, the
    /// reader would start at the end of the written data and fail. The getter returns the stored
    /// settings directly.
    /// </summary>
    public RegionSettingsData Detector
    {
        get
        {
            return m_integrationSettings;
        }
        set
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            value.Serialize(binaryWriter);
            memoryStream.Position = 0L;
            BinaryReader binaryReader = new BinaryReader(memoryStream);
            m_integrationSettings = new RegionSettingsData(binaryReader);
            binaryReader.Close();
            binaryWriter.Close();
            if (binaryReader != null)
            {
                binaryReader.Dispose();
            }
            if (binaryWriter != null)
            {
                binaryWriter.Dispose();
            }
            if (memoryStream != null)
            {
                memoryStream.Dispose();
            }
        }
    }

    /// <summary>
    /// Reads a record laid out according to its leading 16-bit version, and the stream must be
    /// positioned at that version number. Fields added in later versions are read only when the
    /// version is high enough. Fields dropped later are read into locals and folded into the
    /// integration settings at the end. A truncated stream throws EndOfStreamException from the
    /// reader.
    /// </summary>
    public IdentMethodParamInfo(BinaryReader br)
    {
        short version = br.ReadInt16();
        // Legacy values that versions before 9 store inline. They are collected here and become
        // the integration settings at the end.
        string oldGroupName = string.Empty;
        DetectionType detector = null;
        IntegrationBaseLine peakBaseline = IntegrationBaseLine.Natural;
        double areaThresholdAbs = 0.0;
        double widthThresholdAbs = 0.0;
        double heightThresholdAbs = 0.0;
        m_paramid = new Guid(br.ReadBytes(16));
        m_paramType = (IdentificationParameterType)br.ReadInt32();
        m_sLibName = br.ReadString();
        if (version > 3)
        {
            m_iLibPos.loc = br.ReadInt32();
            m_iLibPos.ftype = (sbyte)br.ReadByte();
            m_iLibPos.lib = (sbyte)br.ReadByte();
            m_iLibPos.nsc = br.ReadInt16();
        }
        else
        {
            m_iLibPos.loc = br.ReadInt32();
        }
        if (version < 10)
        {
            m_dblRT = new RetentionTimeData(br.ReadDouble());
        }
        else
        {
            m_dblRT = RetentionTimeData.Deserialize(br);
        }
        m_strCompoundName = br.ReadString();
        m_targetIon = new QIon();
        m_targetIon.Mass = br.ReadDouble();
        m_targetIon.tolMass = new Tolerance(br.ReadString());
        m_targetIon.Ratio = br.ReadDouble();
        m_targetIon.Uncertainty = br.ReadDouble();
        m_RTWindow.Left = br.ReadDouble();
        m_RTWindow.Right = br.ReadDouble();
        // Versions before 8 store no bottom or top for this window, so both default to 0.
        m_RTWindow.Bottom = 0.0;
        m_RTWindow.Top = 0.0;
        if (version > 7)
        {
            m_RTWindow.Bottom = br.ReadDouble();
            m_RTWindow.Top = br.ReadDouble();
        }
        // The retention time window's outer factors appear only from version 10. For version 9,
        // they are copied from the retention index window further down.
        if (version > 9)
        {
            m_RTWindow.OuterHorizontalFactor = br.ReadDouble();
            m_RTWindow.OuterVerticalFactor = br.ReadDouble();
        }
        m_nType = br.ReadInt32();
        // Versions before 9 store a single group name string at this point. It is kept in oldGroupName and
        // becomes the one-element groupName when the integration settings are rebuilt below.
        if (version < 9)
        {
            oldGroupName = br.ReadString();
        }
        if (version > 1)
        {
            m_nUncetaintyType = br.ReadInt32();
        }
        m_guidReference = new Guid(br.ReadBytes(16));
        m_dblTemplatePeakWidth = br.ReadDouble();
        // Each qualifier is stored as mass, tolerance text, ratio and uncertainty, the order Save
        // writes. A count of 0 gives an empty array.
        int qualifierCount = br.ReadInt32();
        m_arrQualifiers = new QIon[qualifierCount];
        int qualifierIndex = 0;
        if (0 < qualifierCount)
        {
            do
            {
                m_arrQualifiers[qualifierIndex] = new QIon();
                m_arrQualifiers[qualifierIndex].Mass = br.ReadDouble();
                m_arrQualifiers[qualifierIndex].tolMass = new Tolerance(br.ReadString());
                m_arrQualifiers[qualifierIndex].Ratio = br.ReadDouble();
                m_arrQualifiers[qualifierIndex].Uncertainty = br.ReadDouble();
                qualifierIndex++;
            }
            while (qualifierIndex < qualifierCount);
        }
        m_bFileSpectrum = br.ReadBoolean();
        int spectrumCount = br.ReadInt32();
        m_arrSpectrum = new KeyValuePair<float, int>[spectrumCount];
        int spectrumIndex = 0;
        if (0 < spectrumCount)
        {
            do
            {
                // The low 22 bits hold mass times 1000 and the high 10 bits hold the intensity.
                // For example, mass 73.047 with intensity 5 is stored as 5 << 22 | 73047 =
                // 21044567. The mask recovers 73047, so the mass is 73.047, and the shift recovers
                // 5.
                uint packedPeak = br.ReadUInt32();
                KeyValuePair<float, int> keyValuePair = default(KeyValuePair<float, int>);
                keyValuePair = new KeyValuePair<float, int>((float)((double)(packedPeak & 0x3FFFFFu) / 1000.0), (int)(packedPeak >> 22));
                m_arrSpectrum[spectrumIndex] = keyValuePair;
                spectrumIndex++;
            }
            while (spectrumIndex < spectrumCount);
        }
        int fileSpectrumCount = br.ReadInt32();
        m_arrFileSpectrum = new KeyValuePair<float, int>[fileSpectrumCount];
        int fileSpectrumIndex = 0;
        if (0 < fileSpectrumCount)
        {
            do
            {
                uint packedFilePeak = br.ReadUInt32();
                KeyValuePair<float, int> keyValuePair = default(KeyValuePair<float, int>);
                keyValuePair = new KeyValuePair<float, int>((float)((double)(packedFilePeak & 0x3FFFFFu) / 1000.0), (int)(packedFilePeak >> 22));
                m_arrFileSpectrum[fileSpectrumIndex] = keyValuePair;
                fileSpectrumIndex++;
            }
            while (fileSpectrumIndex < fileSpectrumCount);
        }
        // Versions before 9 keep peak detection settings inline. Version 3 and up store the PDA
        // text. Version 6 and up add a mass, a mass tolerance and a counted parameter list, while
        // versions 3 to 5 hold exactly one parameter. Records before version 3 store none of this
        // and get a single zero parameter.
        if (version < 9)
        {
            detector = new DetectionType(string.Empty, null, double.MinValue, new Tolerance(0.5, 0.5), new DetectorBounds(0.0, 0.0));
            peakBaseline = IntegrationBaseLine.Natural;
            areaThresholdAbs = 0.0;
            widthThresholdAbs = 0.0;
            heightThresholdAbs = 0.0;
            if (version > 2)
            {
                detector.PDA = br.ReadString();
                if (version > 5)
                {
                    detector.Mass = br.ReadDouble();
                    detector.MassTolerance.LoBound = br.ReadDouble();
                    detector.MassTolerance.HiBound = br.ReadDouble();
                    // fileSpectrumCount is reused here as the detector parameter count. The file spectrum has
                    // already been fully read, so its earlier value is no longer needed.
                    fileSpectrumCount = br.ReadInt32();
                    // A count of zero or less leaves Params as the DetectionType constructor set
                    // it.
                    if (fileSpectrumCount > 0)
                    {
                        detector.Params = new double[fileSpectrumCount];
                        int paramIndex = 0;
                        if (0 < fileSpectrumCount)
                        {
                            do
                            {
                                detector.Params[paramIndex] = br.ReadDouble();
                                paramIndex++;
                            }
                            while (paramIndex < fileSpectrumCount);
                        }
                    }
                }
                else
                {
                    detector.Params = new double[1] { br.ReadDouble() };
                }
                // Baseline and the three absolute thresholds follow the detector in versions 3 to
                // 8 only.
                peakBaseline = (IntegrationBaseLine)br.ReadInt16();
                areaThresholdAbs = br.ReadDouble();
                widthThresholdAbs = br.ReadDouble();
                heightThresholdAbs = br.ReadDouble();
            }
            else
            {
                detector.Params = new double[1];
            }
        }
        // Defaults for records before version 5, which carry no retention index data: a zero
        // index, matching by retention time, and using the quant ion.
        m_dblRI = RetentionTimeData.Zero;
        m_bMatchByRT = true;
        m_bQuantIon = true;
        m_RIWindow.Left = 0.0;
        m_RIWindow.Right = 0.0;
        m_RIWindow.Bottom = 0.0;
        m_RIWindow.Top = 0.0;
        if (version > 4)
        {
            if (version < 10)
            {
                m_dblRI = new RetentionTimeData(br.ReadDouble());
            }
            else
            {
                m_dblRI = RetentionTimeData.Deserialize(br);
            }
            m_bMatchByRT = br.ReadBoolean();
            m_RIWindow.Left = br.ReadDouble();
            m_RIWindow.Right = br.ReadDouble();
            if (version > 7)
            {
                m_RIWindow.Bottom = br.ReadDouble();
                m_RIWindow.Top = br.ReadDouble();
            }
            // The quant ion flag is stored only from version 7, so versions 5 and 6 keep the
            // default true.
            if (version > 6)
            {
                m_bQuantIon = br.ReadBoolean();
            }
        }
        // In version 9, the stream holds no outer factors for the retention time window, so that
        // window takes the retention index window's factors.
        if (version > 8)
        {
            m_RIWindow.OuterHorizontalFactor = br.ReadDouble();
            double outerVerticalFactor = (m_RIWindow.OuterVerticalFactor = br.ReadDouble());
            if (version < 10)
            {
                m_RTWindow.OuterHorizontalFactor = m_RIWindow.OuterHorizontalFactor;
                m_RTWindow.OuterVerticalFactor = outerVerticalFactor;
            }
            // From version 9, the integration settings follow as their own serialized block, which
            // replaces the legacy group name and detector fields.
            m_integrationSettings = new RegionSettingsData(br);
        }
        else
        {
            // Older records build the settings from the legacy locals. An empty or missing old
            // group name becomes a null group list, not a one-element list holding an empty
            // string.
            m_integrationSettings = new RegionSettingsData(Guid.Empty);
            string[] oneGroupName = new string[1] { oldGroupName };
            string[] groupName = (string.IsNullOrEmpty(oldGroupName) ? null : oneGroupName);
            RegionSettingsData integrationSettings = m_integrationSettings;
            integrationSettings.groupName = groupName;
            integrationSettings.peakDetector = detector;
            integrationSettings.peakBaseline = peakBaseline;
            integrationSettings.areaThresholdAbs = areaThresholdAbs;
            integrationSettings.heightThresholdAbs = heightThresholdAbs;
            integrationSettings.widthThresholdAbs = widthThresholdAbs;
        }
    }

    /// <summary>
    /// Parses the NUL-separated text written by ToString, using fixed field positions with the
    /// qualifier count at index 27. Field 0 is converted only to confirm it is numeric, and its
    /// value is discarded. Fields parsed with TryParse become 0 when unreadable. Bad GUID text, a
    /// non-numeric type, ftype or lib field, or too few fields throws. Parsing uses the current
    /// culture, as ToString's formatting does.
    /// </summary>
    public IdentMethodParamInfo(string sData)
    {
        string[] fields = sData.Split('\0');
        Convert.ToInt16(fields[0]);
        m_paramType = (IdentificationParameterType)Convert.ToInt32(fields[1]);
        m_paramid = new Guid(fields[2]);
        m_sLibName = fields[3];
        int.TryParse(fields[4], out m_iLibPos.loc);
        m_iLibPos.ftype = (sbyte)Convert.ToInt32(fields[5]);
        m_iLibPos.lib = (sbyte)Convert.ToInt32(fields[6]);
        short.TryParse(fields[7], out m_iLibPos.nsc);
        double.TryParse(fields[8], out var retentionTime);
        m_dblRT = new RetentionTimeData(retentionTime);
        m_strCompoundName = fields[9];
        QIon qIon = (m_targetIon = new QIon());
        double.TryParse(fields[10], out qIon.Mass);
        string targetToleranceText = fields[11];
        QIon qIon2 = m_targetIon;
        qIon2.tolMass = new Tolerance(targetToleranceText);
        double.TryParse(fields[12], out qIon2.Ratio);
        double.TryParse(fields[13], out m_targetIon.Uncertainty);
        double.TryParse(fields[14], out var rtLeft);
        double.TryParse(fields[15], out var rtRight);
        double.TryParse(fields[16], out var rtBottom);
        double.TryParse(fields[17], out var rtTop);
        double.TryParse(fields[18], out var riLeft);
        double.TryParse(fields[19], out var riRight);
        double.TryParse(fields[20], out var riBottom);
        double.TryParse(fields[21], out var riTop);
        double.TryParse(fields[22], out var outerHorizontalFactor);
        double.TryParse(fields[23], out var outerVerticalFactor);
        // The text holds one pair of outer factors, taken from the retention time window, and both
        // windows receive that pair.
        m_RTWindow = new RetentionWindow(rtLeft, rtRight, rtTop, rtBottom, outerHorizontalFactor, outerVerticalFactor);
        m_RIWindow = new RetentionWindow(riLeft, riRight, riTop, riBottom, outerHorizontalFactor, outerVerticalFactor);
        int.TryParse(fields[24], out m_nType);
        m_guidReference = new Guid(fields[25]);
        double.TryParse(fields[26], out m_dblTemplatePeakWidth);
        int qualifierCount = 0;
        int.TryParse(fields[27], out qualifierCount);
        // Qualifiers start at fieldIndex 28 and take four fields each, so qualifier i begins at 28 +
        // 4*i.
        int fieldIndex = 28;
        m_arrQualifiers = new QIon[qualifierCount];
        int qualifierIndex = 0;
        if (0 < qualifierCount)
        {
            do
            {
                m_arrQualifiers[qualifierIndex] = new QIon();
                double.TryParse(fields[fieldIndex], out m_arrQualifiers[qualifierIndex].Mass);
                fieldIndex++;
                string toleranceText = fields[fieldIndex];
                fieldIndex++;
                m_arrQualifiers[qualifierIndex].tolMass = new Tolerance(toleranceText);
                double.TryParse(fields[fieldIndex], out m_arrQualifiers[qualifierIndex].Ratio);
                fieldIndex++;
                double.TryParse(fields[fieldIndex], out m_arrQualifiers[qualifierIndex].Uncertainty);
                fieldIndex++;
                qualifierIndex++;
            }
            while (qualifierIndex < qualifierCount);
        }
        // The text form carries no spectra, retention index value, flags or integration settings,
        // so these get the same values the parameterless constructor assigns.
        m_arrSpectrum = new KeyValuePair<float, int>[0];
        m_arrFileSpectrum = new KeyValuePair<float, int>[0];
        m_bFileSpectrum = true;
        m_integrationSettings = new RegionSettingsData(Guid.Empty);
        m_dblRI = RetentionTimeData.Zero;
        m_bMatchByRT = true;
        m_bQuantIon = true;
    }

    /// <summary>
    /// Starts as an ion-ratio parameter with a new random id, a target ratio of 100, three empty
    /// qualifier slots and FileId -1. The spectrum arrays start empty rather than null, because
    /// Save and ToString read array lengths without a null check.
    /// </summary>
    public IdentMethodParamInfo()
    {
        m_paramid = Guid.NewGuid();
        m_paramType = IdentificationParameterType.IonRatio;
        m_sLibName = null;
        m_iLibPos.loc = 0;
        m_dblRT = RetentionTimeData.Zero;
        m_dblRI = RetentionTimeData.Zero;
        m_bMatchByRT = true;
        m_bQuantIon = true;
        m_CalibMethodParamKey = 0;
        m_strCompoundName = "";
        m_targetIon = new QIon()
        {
            Ratio = 100.0
        };
        m_RTWindow = RetentionWindow.Empty;
        m_RIWindow = RetentionWindow.Empty;
        m_nType = 0;
        m_guidReference = Guid.Empty;
        m_arrQualifiers = new QIon[3];
        m_nFileId = -1;
        m_dblTemplatePeakWidth = 0.0;
        m_arrSpectrum = new KeyValuePair<float, int>[0];
        m_arrFileSpectrum = new KeyValuePair<float, int>[0];
        m_bFileSpectrum = true;
        m_integrationSettings = new RegionSettingsData(Guid.Empty);
    }

    /// <summary>
    /// The version field is always written as 1. Every value, including the last qualifier field,
    /// is followed by a NUL, so splitting the result leaves one trailing empty field. With the
    /// default three empty slots, the qualifier count is 3, and each slot writes mass 0, the
    /// default tolerance text, ratio 0 and uncertainty 0.
    /// </summary>
    public override string ToString()
    {
        string text = $"1\0{(int)m_paramType}\0";
        text = $"{text}{m_paramid}\0";
        text = $"{text}{m_sLibName}\0";
        text = $"{text}{m_iLibPos.loc}\0";
        text = $"{text}{m_iLibPos.ftype}\0";
        text = $"{text}{m_iLibPos.lib}\0";
        text = $"{text}{m_iLibPos.nsc}\0";
        text = $"{text}{m_dblRT.RetentionTime}\0";
        text = $"{text}{m_strCompoundName}\0";
        text = $"{text}{m_targetIon.Mass}\0";
        text = $"{text}{m_targetIon.tolMass}\0";
        text = $"{text}{m_targetIon.Ratio}\0";
        text = $"{text}{m_targetIon.Uncertainty}\0";
        text = $"{text}{m_RTWindow.Left}\0";
        text = $"{text}{m_RTWindow.Right}\0";
        text = $"{text}{m_RTWindow.Bottom}\0";
        text = $"{text}{m_RTWindow.Top}\0";
        text = $"{text}{m_RIWindow.Left}\0";
        text = $"{text}{m_RIWindow.Right}\0";
        text = $"{text}{m_RIWindow.Bottom}\0";
        text = $"{text}{m_RIWindow.Top}\0";
        text = $"{text}{m_RTWindow.OuterHorizontalFactor}\0";
        text = $"{text}{m_RTWindow.OuterVerticalFactor}\0";
        text = $"{text}{m_nType}\0";
        text = $"{text}{m_guidReference}\0";
        text = $"{text}{m_dblTemplatePeakWidth}\0";
        text = $"{text}{m_arrQualifiers.Length}\0";
        int qualifierIndex = 0;
        QIon[] arrQualifiers = m_arrQualifiers;
        if (0 < arrQualifiers.Length)
        {
            do
            {
                text = $"{text}{getQMass(qualifierIndex)}\0";
                text = $"{text}{getQTolerance(qualifierIndex)}\0";
                text = $"{text}{getQRatio(qualifierIndex)}\0";
                text = $"{text}{getQUncertainty(qualifierIndex)}\0";
                qualifierIndex++;
                arrQualifiers = m_arrQualifiers;
            }
            while (qualifierIndex < arrQualifiers.Length);
        }
        return text;
    }

    /// <summary>
    /// Writes version 11, field for field in the order the binary constructor reads for versions 10
    /// and above, so a change to either side must be matched on the other. The qualifier and
    /// spectrum arrays must not be null, because their lengths are written directly.
    /// </summary>
    public void Save(BinaryWriter bw)
    {
        bw.Write((short)11);
        bw.Write(m_paramid.ToByteArray());
        bw.Write((int)m_paramType);
        string libName;
        // A null library name is written as empty text, because BinaryWriter throws on a null
        // string.
        if (string.IsNullOrEmpty(m_sLibName))
        {
            libName = "";
        }
        else
        {
            libName = m_sLibName;
        }
        bw.Write(libName);
        bw.Write(m_iLibPos.loc);
        bw.Write((byte)m_iLibPos.ftype);
        bw.Write((byte)m_iLibPos.lib);
        bw.Write(m_iLibPos.nsc);
        m_dblRT.Serialize(bw);
        bw.Write(m_strCompoundName);
        bw.Write(m_targetIon.Mass);
        bw.Write(m_targetIon.tolMass.ToString());
        bw.Write(m_targetIon.Ratio);
        bw.Write(m_targetIon.Uncertainty);
        bw.Write(m_RTWindow.Left);
        bw.Write(m_RTWindow.Right);
        bw.Write(m_RTWindow.Bottom);
        bw.Write(m_RTWindow.Top);
        bw.Write(m_RTWindow.OuterHorizontalFactor);
        bw.Write(m_RTWindow.OuterVerticalFactor);
        bw.Write(m_nType);
        // No legacy group name string is written here; the reader expects one only for versions
        // before 9.
        bw.Write(m_nUncetaintyType);
        bw.Write(m_guidReference.ToByteArray());
        bw.Write(m_dblTemplatePeakWidth);
        bw.Write(m_arrQualifiers.Length);
        int qualifierIndex = 0;
        QIon[] arrQualifiers = m_arrQualifiers;
        if (0 < arrQualifiers.Length)
        {
            do
            {
                bw.Write(getQMass(qualifierIndex));
                bw.Write(getQTolerance(qualifierIndex).ToString());
                bw.Write(getQRatio(qualifierIndex));
                bw.Write(getQUncertainty(qualifierIndex));
                qualifierIndex++;
                arrQualifiers = m_arrQualifiers;
            }
            while (qualifierIndex < arrQualifiers.Length);
        }
        bw.Write(m_bFileSpectrum);
        bw.Write(m_arrSpectrum.Length);
        int spectrumIndex = 0;
        KeyValuePair<float, int>[] arrSpectrum = m_arrSpectrum;
        if (0 < arrSpectrum.Length)
        {
            do
            {
                // Packs the intensity into the high 10 bits, and the mass rounded to three
                // decimals and multiplied by 1000 into the low 22 bits. This is the inverse of the
                // read loop. To round-trip, the mass must stay below 4194.304 and the intensity
                // must lie between 0 and 1023; a larger intensity loses its high bits in the
                // shift.
                uint value = ((uint)arrSpectrum[spectrumIndex].Value << 22) | (uint)(int)(Math.Round(m_arrSpectrum[spectrumIndex].Key, 3) * 1000.0);
                bw.Write(value);
                spectrumIndex++;
                arrSpectrum = m_arrSpectrum;
            }
            while (spectrumIndex < arrSpectrum.Length);
        }
        bw.Write(m_arrFileSpectrum.Length);
        int fileSpectrumIndex = 0;
        KeyValuePair<float, int>[] arrFileSpectrum = m_arrFileSpectrum;
        if (0 < arrFileSpectrum.Length)
        {
            do
            {
                uint value2 = ((uint)arrFileSpectrum[fileSpectrumIndex].Value << 22) | (uint)(int)(Math.Round(m_arrFileSpectrum[fileSpectrumIndex].Key, 3) * 1000.0);
                bw.Write(value2);
                fileSpectrumIndex++;
                arrFileSpectrum = m_arrFileSpectrum;
            }
            while (fileSpectrumIndex < arrFileSpectrum.Length);
        }
        // The retention index block and flags follow, in the order read for versions 5 and up. The
        // integration settings block, read from version 9 on, comes last.
        m_dblRI.Serialize(bw);
        bw.Write(m_bMatchByRT);
        bw.Write(m_RIWindow.Left);
        bw.Write(m_RIWindow.Right);
        bw.Write(m_RIWindow.Bottom);
        bw.Write(m_RIWindow.Top);
        bw.Write(m_bQuantIon);
        bw.Write(m_RIWindow.OuterHorizontalFactor);
        bw.Write(m_RIWindow.OuterVerticalFactor);
        m_integrationSettings.Serialize(bw);
    }

    /// <summary>
    /// One ion used as the target or a qualifier. Its fields are public so the parsing code can
    /// pass them straight to TryParse as out arguments. Each new instance starts with a 0.5/0.5
    /// mass tolerance.
    /// </summary>
    private class QIon
    {
        public double Mass;

        public Tolerance tolMass;

        public double Ratio;

        public double Uncertainty;

        public QIon()
        {
            tolMass = new Tolerance(0.5, 0.5);
        }
    }
}
}
