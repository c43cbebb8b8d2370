using System;
using Mivotor.Torrerix.Symbols;
using System.Xml;

namespace CmHelpers
{
    /// <summary>
    /// represents meta data for FLD spectra
    /// </summary>
    public class FLDSpectrumMetaData : ISpectrumMetaData
    {
        /// <summary>
        /// Entries in display order. Both constructors fill this, so it is never null after
        /// construction; index 0 is the wavelength entry and the background ID, when present, is
        /// last.
        /// </summary>
        private MetaDataContainer[] m_data;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="type">FLD scan type (excitation or emission spectrum)</param>
        /// <param name="wavelength">wavelength [nm]</param>
        /// <param name="wavelengthDigits">digits for wavelength</param>
        /// <param name="sensitivity">sensitivity</param>
        /// <param name="speed">scan speed</param>
        /// <param name="filterWheel">filter wheel</param>
        /// <param name="pmt">PMT mode</param>
        /// <param name="spectrumType">spectrum type (real or blank spectrum)</param>
        /// <param name="signalType">signal type of original spectrum</param>
        /// <param name="signalStatus">signal status of original spectrum</param>
        /// <param name="durationInSec">duration of measurement in seconds</param>
        /// <param name="durationDigits">digits for duration</param>
        public FLDSpectrumMetaData(FLDScanType type, double wavelength, int wavelengthDigits, string sensitivity, string speed,
            string filterWheel, string pmt, MetaDataSpectraType spectrumType, string signalType, string signalStatus, double durationInSec, int durationDigits) :
            this(type, wavelength, wavelengthDigits, sensitivity, speed, filterWheel, pmt, spectrumType, signalType, signalStatus, durationInSec, durationDigits, Guid.Empty)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="type">FLD scan type (excitation or emission spectrum)</param>
        /// <param name="wavelength">wavelength [nm]</param>
        /// <param name="wavelengthDigits">digits for wavelength</param>
        /// <param name="sensitivity">sensitivity</param>
        /// <param name="speed">scan speed</param>
        /// <param name="filterWheel">filter wheel</param>
        /// <param name="pmt">PMT mode</param>
        /// <param name="spectrumType">spectrum type (real or blank spectrum)</param>
        /// <param name="signalType">signal type of original spectrum</param>
        /// <param name="signalStatus">signal status of original spectrum</param>
        /// <param name="durationInSec">duration of measurement in seconds</param>
        /// <param name="durationDigits">digits for duration</param>
        /// <param name="backgroundID">associated background ID or Guid.Empty</param>
        public FLDSpectrumMetaData(FLDScanType type, double wavelength, int wavelengthDigits, string sensitivity, string speed, 
            string filterWheel, string pmt, MetaDataSpectraType spectrumType, string signalType, string signalStatus, double durationInSec, int durationDigits, Guid backgroundID)
        {
            // Supplies the localized unit names stored with the wavelength and duration entries.
            UnitConversion uc = new UnitConversion();

            // Guid.Empty means no background reference, so the list has 9 entries; any other ID
            // adds a tenth entry holding the ID as text.
            if (backgroundID == Guid.Empty)
            {
                // The wavelength entry uses the scan type's name as both short name and name, so
                // an excitation and an emission spectrum label their wavelength differently.
                m_data = new MetaDataContainer[]
                {
                    new MetaDataContainer(type.ToString(),type.ToString(),wavelength, wavelengthDigits, uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoMeter)),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SpectrumType, spectrumType ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Sensitivity, sensitivity ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Speed, speed ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.FilterWheel, filterWheel ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.PMT, pmt ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SignalType, signalType),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SignalStatus, signalStatus),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Duration, durationInSec, durationDigits, uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_Second))
                };
            }
            else
            {
                // Same nine entries in the same order as above, so index-based readers see
                // identical positions for both variants; only the trailing BackgroundID entry
                // differs.
                m_data = new MetaDataContainer[]
                {
                    new MetaDataContainer(type.ToString(),type.ToString(),wavelength, wavelengthDigits, uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoMeter)),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SpectrumType, spectrumType ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Sensitivity, sensitivity ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Speed, speed ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.FilterWheel, filterWheel ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.PMT, pmt ),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SignalType, signalType),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.SignalStatus, signalStatus),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.Duration, durationInSec, durationDigits, uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_Second)),
                    new MetaDataContainer( SpectrumMetaDataSpecialValues.BackgroundID, backgroundID.ToString())
                };
            }
        }

        /// <summary>
        /// Number of meta data entries
        /// </summary>
        public int NumberOfEntries
        {
            get
            {
                // Kept for safety although the constructors always assign the array; with no array
                // every accessor falls through to its empty-string branch.
                if (m_data == null)
                { 
                    return 0;
                }
                else
                {
                    return m_data.Length;
                }
            }
        }

        /// <summary>
        /// Short Name of n-th meta data entry
        /// </summary>
        /// <param name="idx">index of entry</param>
        /// <returns>short name of n-th meta entry or empty string if index out of range</returns>
        public String ShortName(int idx)
        {
            // Only the upper bound is checked, so a negative index is not mapped to String.Empty
            // and will throw from the array access.
            if (idx < NumberOfEntries)
            {
                return m_data[idx].m_shortName;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Name (or Text) of n-th meta data entry
        /// </summary>
        /// <param name="idx">index of entry</param>
        /// <returns>name of n-th meta entry or empty string if index out of range</returns>
        public String Name(int idx)
        {
            // Same upper-bound-only check as ShortName; callers must pass a non-negative index.
            if (idx < NumberOfEntries)
            {
                return m_data[idx].m_name;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Value of n-th meta data entry (GUIDs for BackgroundID as well as SpectrumType must be converted to String)
        /// </summary>
        /// <param name="idx">index of entry</param>
        /// <returns>value of n-th meta entry or empty string if index out of range</returns>
        public String Value(int idx)
        {
            // Values are already text here, so the GUID and spectrum type were converted when the
            // entries were built.
            if (idx < NumberOfEntries)
            {
                return m_data[idx].m_value;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Checks if Meta Data is equal.
        /// </summary>
        /// <param name="metaData">Meta data to be compared with.</param>
        /// <returns>true if meta data are equal</returns>
        public bool IsSameMetaDataAs(ISpectrumMetaData metaData)
        {
            // Compares only the runtime type, not the entry values: any two FLD metadata objects
            // count as equal, whatever their wavelengths or settings.
            return metaData is FLDSpectrumMetaData;
        }

        /// <summary>
        /// XML string representing the meta data.
        /// </summary>
        public string ToXml
        {
            get
            {
                // A throwaway document is needed only as a factory for elements and attributes.
                XmlDocument document = new XmlDocument();
                XmlNode mainNode = document.CreateElement("MainNode");

                // One element per entry, in array order; each gets all six attributes even when a
                // field such as Digits or Unit is empty for text entries.
                foreach (MetaDataContainer metaDataContainer in m_data)
                {
                    XmlNode valueNode = document.CreateElement("SpectrumMetaDataEntry");

                    XmlAttribute attribute = document.CreateAttribute("ShortName");
                    attribute.InnerText = metaDataContainer.m_shortName;
                    valueNode.Attributes.Append(attribute);

                    attribute = document.CreateAttribute("Name");
                    attribute.InnerText = metaDataContainer.m_name;
                    valueNode.Attributes.Append(attribute);

                    attribute = document.CreateAttribute("Type");
                    attribute.InnerText = metaDataContainer.m_type.ToString();
                    valueNode.Attributes.Append(attribute);

                    attribute = document.CreateAttribute("Value");
                    attribute.InnerText = metaDataContainer.m_value;
                    valueNode.Attributes.Append(attribute);

                    attribute = document.CreateAttribute("Digits");
                    attribute.InnerText = metaDataContainer.m_digits;
                    valueNode.Attributes.Append(attribute);

                    attribute = document.CreateAttribute("Unit");
                    attribute.InnerText = metaDataContainer.m_unit;
                    valueNode.Attributes.Append(attribute);

                    mainNode.AppendChild(valueNode);
                }

                // Only InnerXml of the wrapper is returned, so callers get a sequence of
                // SpectrumMetaDataEntry elements without a single root element.
                document.AppendChild(mainNode);
                return mainNode.InnerXml;
            }
        }
    }
}
