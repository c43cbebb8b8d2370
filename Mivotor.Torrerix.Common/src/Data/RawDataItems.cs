using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mivotor.Torrerix.Data.Common.RawFileService;
using Mivotor.Torrerix.RawData;

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A detector channel of an injection, by name.
    /// </summary>
    public partial interface IChannel
    {
        string ChannelName { get; }
    }

    /// <summary>
    /// A peak found in a chromatogram.
    /// </summary>
    public partial interface IPeak
    {
        string Name { get; }
    }

    /// <summary>
    /// The raw data of one channel of an injection.
    /// </summary>
    public partial interface ISignal : IParentItem
    {
        ISignalMetadata Metadata { get; }
        ISignalReader SignalReader { get; }

        /// <summary>The evaluated view of the signal (its peaks).</summary>
        IChromatogram Chromatogram { get; }
    }

    /// <summary>
    /// A signal as evaluated: its points and the peaks found in it.
    /// </summary>
    public partial interface IChromatogram : IDataItem
    {
        ISignal Signal { get; }
        ISignalReader SignalReader { get; }
        IInjection Injection { get; }
        IList<IPeak> Peaks { get; }
    }

    /// <summary>
    /// The spectra a 3D detector recorded during an injection.
    /// </summary>
    public partial interface ISpectralField : IDataItem
    {
        ISpectralFieldMetadata Metadata { get; }
        IEnumerable<double> RetentionTimes { get; }
        ISpectralFieldReader SpectralFieldReader { get; }
    }

    /// <summary>
    /// A spectrum stored with what it was recorded with (a library or reference spectrum).
    /// </summary>
    public interface ISelfContainedSpectrum
    {
        string DetectorDevice { get; }
        double StepMax { get; }
        double StepMin { get; }
        string TimeUnit { get; }
    }

    public partial interface ILibrarySpectrum : IDataItem, ISpectrum
    {
        string Title { get; set; }
    }

    public partial interface IReferenceSpectrum : IDataItem, ISpectrum
    {
    }

    /// <summary>
    /// The spectra of a spectra library.
    /// </summary>
    public interface ILibrarySpectraList : IList<ILibrarySpectrum>
    {
    }

    public partial interface ISpectraLibrary : IParentItem
    {
        string Title { get; set; }
        ILibrarySpectraList Spectra { get; }
    }

    /// <summary>
    /// An item whose content can be written as binary data.
    /// </summary>
    public interface ISerializableBinaryData
    {
        void WriteBinaryDataTo(BinaryWriter writer);
    }

    /// <summary>
    /// The raw file an MS detector recorded during an injection.
    /// </summary>
    public partial interface IMSRawItem : IDataItem
    {
        IMSRawMetadata Metadata { get; }
        Interfaces.IMSFileHeader FileHeader { get; }
        IMassSpectrum GetSpectrum(int scanNumber);
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// A peak found in a chromatogram: its name and where and how large it is.
    /// </summary>
    public class Peak : IPeak
    {
        public Peak(string name, double retentionTime, double area, double height)
        {
            Name = name;
            RetentionTime = retentionTime;
            Area = area;
            Height = height;
        }

        public string Name { get; private set; }
        public double RetentionTime { get; private set; }
        public double Area { get; private set; }
        public double Height { get; private set; }
    }

    public abstract partial class VaultItem
    {
        /// <summary>
        /// Places raw data read for <paramref name="parent"/> (an injection, a signal, a library) below it.
        /// </summary>
        internal static void AttachTo(IParentItem parent, VaultItem item)
        {
            var container = parent as IVaultContainer;
            if (container != null)
            {
                container.Content.Attach(item, InVault(parent));
            }
        }

        /// <summary>
        /// True when the item lies below a data vault (so it has a URI).
        /// </summary>
        private static bool InVault(IDataItem item)
        {
            for (; item != null; item = item.Parent)
            {
                if (item is IDataSource)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public sealed partial class VaultChildren
    {
        /// <summary>
        /// Keeps raw data read for the owner among its children (known to the item cache when it has a URI).
        /// </summary>
        internal void Attach(VaultItem item, bool inVault)
        {
            if (m_Items == null)
            {
                Reload();
            }
            m_Items.RemoveAll(known => known.Id == item.Id);
            m_Items.Add(item);
            if (inVault && ItemCache.Current != null)
            {
                ItemCache.Current.Insert(item);
            }
        }
    }

    /// <summary>
    /// The raw data of one channel of an injection, with its chromatogram below it.
    /// </summary>
    public partial class Signal : VaultContainerItem, ISignal
    {
        public Signal(IParentItem injection, string name, ISignalMetadata metadata, ISignalReader signalReader)
            : base(injection as IVaultContainer, NewRecord(ItemTypeId.Signal, name))
        {
            Metadata = metadata;
            SignalReader = signalReader;
            AttachTo(injection, this);
            StoreAttached(injection);
            var chromatogram = new Chromatogram(this);
            AttachTo(this, chromatogram);
            chromatogram.StoreAttached(this);
            Chromatogram = chromatogram;
        }

        public ISignalMetadata Metadata { get; private set; }
        public ISignalReader SignalReader { get; private set; }
        public IChromatogram Chromatogram { get; private set; }
    }

    /// <summary>
    /// The evaluated view of a signal: its points and the peaks found in them.
    /// </summary>
    public partial class Chromatogram : VaultItem, IChromatogram
    {
        public Chromatogram(Signal signal)
            : base(signal, NewRecord(ItemTypeId.Chromatogram, signal.Name))
        {
            Peaks = new List<IPeak>();
        }

        public ISignal Signal
        {
            get { return (ISignal)Parent; }
        }

        public ISignalReader SignalReader
        {
            get { return Signal.SignalReader; }
        }

        public IInjection Injection
        {
            get { return Signal.Parent as IInjection; }
        }

        public IList<IPeak> Peaks { get; private set; }
    }

    public partial class SpectralFieldItem : VaultItem, ISpectralField
    {
        public SpectralFieldItem(IParentItem injection, string name, ISpectralFieldMetadata metadata, ISpectralFieldReader reader)
            : base(injection as IVaultContainer, NewRecord(ItemTypeId.SpectralField, name))
        {
            Metadata = metadata;
            SpectralFieldReader = reader;
            AttachTo(injection, this);
        }

        public ISpectralFieldMetadata Metadata { get; private set; }
        public ISpectralFieldReader SpectralFieldReader { get; private set; }

        public IEnumerable<double> RetentionTimes
        {
            get { return SpectralFieldReader.Select(spectrum => spectrum.RetentionTime).ToList(); }
        }
    }

    /// <summary>
    /// A spectrum kept as an item of its own (in a library, or as a reference), with what it was recorded with.
    /// </summary>
    public abstract partial class StoredSpectrumItem : VaultItem, ISpectrum, ISelfContainedSpectrum
    {
        private readonly ISpectrum m_Spectrum;

        internal StoredSpectrumItem(IParentItem parent, ItemTypeId type, string name, ISpectrum spectrum)
            : base(parent as IVaultContainer, NewRecord(type, name))
        {
            m_Spectrum = spectrum;
            TimeUnit = "min";
            AttachTo(parent, this);
        }

        public string DetectorDevice { get; set; }
        public double StepMax { get; set; }
        public double StepMin { get; set; }
        public string TimeUnit { get; set; }

        public Wintellect.PowerCollections.ReadOnlyDictionaryBase<string, IMetadataItem> AdditionalMetadata { get { return m_Spectrum.AdditionalMetadata; } }
        public double RetentionTime { get { return m_Spectrum.RetentionTime; } }
        public IAxis ScanAxis { get { return m_Spectrum.ScanAxis; } }
        public IAxis SignalAxis { get { return m_Spectrum.SignalAxis; } }
        public double? IntegrationTime { get { return m_Spectrum.IntegrationTime; } }
        public double? ReferenceScanAxisValue { get { return m_Spectrum.ReferenceScanAxisValue; } }
        public double? ReferenceBandwidth { get { return m_Spectrum.ReferenceBandwidth; } }
        public string Comment { get { return m_Spectrum.Comment; } }
        public int Count { get { return m_Spectrum.Count; } }
        public DataPoint this[int index] { get { return m_Spectrum[index]; } }
        public int IndexAtOrAfter(double x) { return m_Spectrum.IndexAtOrAfter(x); }
        public int IndexAtOrBefore(double x) { return m_Spectrum.IndexAtOrBefore(x); }
        public IEnumerator<DataPoint> GetEnumerator() { return m_Spectrum.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public partial class LibrarySpectrum : StoredSpectrumItem, ILibrarySpectrum
    {
        public LibrarySpectrum(IParentItem library, string name, ISpectrum spectrum)
            : base(library, ItemTypeId.LibrarySpectrum, name, spectrum)
        {
            Title = name;
        }

        public string Title { get; set; }
    }

    public partial class ReferenceSpectrum : StoredSpectrumItem, IReferenceSpectrum
    {
        public ReferenceSpectrum(IParentItem parent, string name, ISpectrum spectrum)
            : base(parent, ItemTypeId.ReferenceSpectrum, name, spectrum)
        {
        }
    }

    public sealed class LibrarySpectraList : NamedChildList<ILibrarySpectrum>, ILibrarySpectraList
    {
        public LibrarySpectraList(IParentItem owner) : base(owner) { }
    }

    public partial class SpectraLibrary : VaultContainerItem, ISpectraLibrary
    {
        public SpectraLibrary(string name)
            : this(null, NewRecord(ItemTypeId.SpectraLibrary, name))
        {
        }

        internal SpectraLibrary(IVaultContainer parent, DataItemRecord record)
            : base(parent, record)
        {
            Title = record.Name;
        }

        public string Title { get; set; }

        public ILibrarySpectraList Spectra
        {
            get { return new LibrarySpectraList(this); }
        }
    }

    /// <summary>
    /// The raw file of an MS detector: its header, metadata and the spectra of its scans.
    /// </summary>
    public partial class MSRawItem : VaultItem, IMSRawItem, ISerializableBinaryData
    {
        private readonly List<IMassSpectrum> m_Spectra;

        public MSRawItem(IParentItem injection, string name, IMSRawMetadata metadata, Interfaces.IMSFileHeader fileHeader, IEnumerable<IMassSpectrum> spectra)
            : base(injection as IVaultContainer, NewRecord(ItemTypeId.MsRawItem, name))
        {
            Metadata = metadata;
            FileHeader = fileHeader;
            m_Spectra = spectra.ToList();
            RawFileHash = string.Empty;
            AttachTo(injection, this);
        }

        public IMSRawMetadata Metadata { get; private set; }
        public Interfaces.IMSFileHeader FileHeader { get; private set; }

        /// <summary>The id of the raw file in the vault's raw-data folder.</summary>
        public Guid FileId
        {
            get { return Id; }
        }

        public string RawFileHash { get; set; }

        /// <exception cref="ArgumentOutOfRangeException">The file has no scan of that number.</exception>
        public IMassSpectrum GetSpectrum(int scanNumber)
        {
            IMassSpectrum spectrum = m_Spectra.FirstOrDefault(candidate => candidate.ScanNumber == scanNumber);
            if (spectrum == null)
            {
                throw new ArgumentOutOfRangeException("scanNumber", scanNumber, "The raw file has no such scan.");
            }
            return spectrum;
        }

        /// <summary>
        /// Writes the scans: their count, then each scan's number, retention time, point count and points (m/z, intensity).
        /// </summary>
        public void WriteBinaryDataTo(BinaryWriter writer)
        {
            writer.Write(m_Spectra.Count);
            foreach (IMassSpectrum spectrum in m_Spectra)
            {
                writer.Write(spectrum.ScanNumber);
                writer.Write(spectrum.RetentionTime);
                writer.Write(spectrum.Count);
                foreach (DataPoint point in spectrum)
                {
                    writer.Write(point.X);
                    writer.Write(point.Y);
                }
            }
        }
    }

    public abstract partial class DataItem
    {
        /// <summary>
        /// The connection to the data vault the item is stored in (null for an item not stored).
        /// </summary>
        public object ConnectionAdapter
        {
            get
            {
                IDataSource dataSource = ((IDataItem)this).DataSource;
                return dataSource == null ? null : new DbConnectionAdapter(dataSource);
            }
        }

        /// <summary>
        /// The transaction the item's raw files were written in (none here: raw files are written at once).
        /// </summary>
        public Guid FileTransactionId
        {
            get { return Guid.Empty; }
        }
    }

    /// <summary>
    /// The connection to a data vault: the vault and the raw-file server of its raw-data folder.
    /// </summary>
    public sealed class DbConnectionAdapter
    {
        public DbConnectionAdapter(IDataSource dataSource)
        {
            DataSourceInfo = dataSource;
            // The settings in force of a vault carry the folder of its raw data (FileRootPath).
            var vault = dataSource as DataSource;
            object settings = vault == null ? null : vault.EffectiveSettings;
            var folder = settings == null ? null : settings.GetType().GetProperty("FileRootPath");
            RawFileServerClient = new RawFileServerClient(folder == null ? null : (string)folder.GetValue(settings, null));
        }

        public IDataSource DataSourceInfo { get; private set; }

        public RawFileServerClient RawFileServerClient { get; private set; }
    }
}

namespace Mivotor.Torrerix.Data.Common.RawFileService
{
    /// <summary>
    /// Names a raw file of a data vault.
    /// </summary>
    public sealed class FileIdentification
    {
        public enum FileTypeEx
        {
            TorrerixFile,
        }

        public FileIdentification(string dataVaultName, Guid fileId, string hash, FileTypeEx fileType)
        {
            DataVaultName = dataVaultName;
            FileId = fileId;
            Hash = hash;
            FileType = fileType;
        }

        public string DataVaultName { get; private set; }
        public Guid FileId { get; private set; }
        public string Hash { get; private set; }
        public FileTypeEx FileType { get; private set; }
    }

    public sealed class RawFileInfo
    {
        public RawFileInfo(string location)
        {
            Location = location;
        }

        /// <summary>The path of the file.</summary>
        public string Location { get; private set; }
    }

    /// <summary>
    /// Finds raw files in a vault's raw-data folder: &lt;folder&gt;\&lt;file id&gt;.raw.
    /// </summary>
    public sealed class RawFileServerClient
    {
        private readonly string m_Root;

        public RawFileServerClient(string root)
        {
            m_Root = root;
        }

        /// <exception cref="InvalidOperationException">The vault has no raw-data folder.</exception>
        public RawFileInfo GetFileInfo(FileIdentification file, Guid fileTransactionId, bool resolveLocation, bool lockFile)
        {
            if (string.IsNullOrEmpty(m_Root))
            {
                throw new InvalidOperationException("The data vault '" + file.DataVaultName + "' has no raw-data folder.");
            }
            return new RawFileInfo(Path.Combine(m_Root, file.FileId.ToString("N") + ".raw"));
        }
    }
}

namespace Mivotor.Torrerix.Data.Interfaces
{
    public enum MSToleranceUnits
    {
        mmu,
        ppm,
        Da,
    }

    /// <summary>
    /// The header of an MS raw file: the instrument, the scans and mass range it holds.
    /// </summary>
    public interface IMSFileHeader
    {
        bool HasMSDetector { get; }
        IList<string> AutoFilters { get; }
        IList<double> RetentionTimes { get; }
        int FirstSpectrum { get; }
        int LastSpectrum { get; }
        double StartTime { get; }
        double EndTime { get; }
        double LowMass { get; }
        double HighMass { get; }
        double MassResolution { get; }
        double ExpectedRuntime { get; }
        double MaxIntegratedIntensity { get; }
        int MaxIntensity { get; }
        MSToleranceUnits ToleranceUnit { get; }
        string Name { get; }
        string Model { get; }
        string SerialNumber { get; }
        string SoftwareVersion { get; }
        string HardwareVersion { get; }
        IList<string> ChannelLabels { get; }
    }
}
