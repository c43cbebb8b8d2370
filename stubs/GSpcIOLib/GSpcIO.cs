// Stand-in for the SPC file component (COM coclass GSpcIOLib.GSpcIO behind interface IGSpcIO,
// type library 134659c3-ff30-11d3-8276-00104b7530e1), third-party code that no registry serves.
// Only the members part 081 calls. It keeps the header, the subfiles (x/y points, z and w values) and
// the log lines in memory and saves them in a plain binary layout of its own (not the vendor's SPC
// format): OpenFile and SaveBlob read back exactly what SaveFile writes.
// Compiled into part 081, which holds the interop types (IGSpcIO, spc* enums) it implements.
using System;
using System.Collections.Generic;
using System.IO;

namespace GSpcIOLib
{
    /// <summary>
    /// One SPC file held in memory: a header, one or more subfiles and log lines.
    /// </summary>
    public class GSpcIO : IGSpcIO
    {
        private const string Magic = "GSPCIO-STANDIN";
        private const int LayoutVersion = 1;

        private class SubFile
        {
            public float[] Y;
            public float[] X;
            public float Z;
            public float ZEnd;
            public float W;
        }

        private readonly List<SubFile> _subFiles = new List<SubFile>();
        private readonly List<string> _log = new List<string>();
        private spcFileType _fileType;
        private spcZIncType _zIncrementType = spcZIncType.spcZIncTypeEven;
        private int _subFileIndex;

        public GSpcIO()
        {
            CreateSpc(spcFileType.spcFileTypeEven);
        }

        public string Comment { get; set; }
        public object Date { get; set; }
        public spcTechType TechniqueType { get; set; }
        public spcFileType FileType { get { return _fileType; } }
        public double FirstPoint { get; set; }
        public double LastPoint { get; set; }
        public int LogTextSize { get { return _log.Count; } }
        public string Method { get; set; }
        public int ModificationBitmask { get; set; }
        public int NumPoints { get { return Current == null ? 0 : Current.Y.Length; } }
        public int NumScans { get; set; }
        public int NumSubfiles { get { return _subFiles.Count; } }
        public int PeakPoint { get; set; }
        public string Resolution { get; set; }
        public string Source { get; set; }

        /// <summary>
        /// The eight spare header values.
        /// </summary>
        public float[] Spare { get; private set; }

        float IGSpcIO.this[int Index]
        {
            get { return Spare[Index]; }
            set { Spare[Index] = value; }
        }

        /// <summary>
        /// Selects which subfile the per-subfile properties and points refer to.
        /// </summary>
        public int SubFileIndex
        {
            get { return _subFileIndex; }
            set
            {
                if (value < 0 || (value > 0 && value >= _subFiles.Count))
                {
                    throw new ArgumentOutOfRangeException("SubFileIndex", value, "No such subfile");
                }
                _subFileIndex = value;
            }
        }

        public string WLabel { get { return GetXTypeString(WType); } }
        public int WNumPlanes { get; set; }

        public float WPlaneValue
        {
            get { return Current == null ? 0f : Current.W; }
            set
            {
                if (Current != null)
                {
                    Current.W = value;
                }
            }
        }

        public spcXType WType { get; set; }
        public string XCustomLabel { get; set; }
        public string XLabel { get { return !string.IsNullOrEmpty(XCustomLabel) ? XCustomLabel : GetXTypeString(XType); } }

        /// <summary>
        /// X points of the selected subfile: its own (XYXY), the shared ones (XYY) or spread evenly
        /// from FirstPoint to LastPoint (even).
        /// </summary>
        public float[] XPoints
        {
            get
            {
                if (Current == null)
                {
                    return null;
                }
                if (_fileType == spcFileType.spcFileTypeXYXY)
                {
                    return Current.X;
                }
                if (_fileType == spcFileType.spcFileTypeXYY)
                {
                    return _subFiles[0].X;
                }
                int n = Current.Y.Length;
                var x = new float[n];
                for (int i = 0; i < n; i++)
                {
                    x[i] = (float)(n > 1 ? FirstPoint + (LastPoint - FirstPoint) * i / (n - 1) : FirstPoint);
                }
                return x;
            }
        }

        object IGSpcIO.XPoints { get { return XPoints; } }

        public spcXType XType { get; set; }
        public string YCustomLabel { get; set; }
        public string YLabel { get { return !string.IsNullOrEmpty(YCustomLabel) ? YCustomLabel : GetYTypeString(YType); } }

        /// <summary>
        /// Y points of the selected subfile.
        /// </summary>
        public float[] YPoints { get { return Current == null ? null : Current.Y; } }

        object IGSpcIO.YPoints { get { return YPoints; } }

        public spcYType YType { get; set; }
        public string ZCustomLabel { get; set; }
        public float ZIncrement { get; set; }

        /// <summary>
        /// Not multi for a file of one subfile, else the z spacing set through ZIncrementTypeDefault.
        /// </summary>
        public spcZIncType ZIncrementType
        {
            get { return _subFiles.Count > 1 ? _zIncrementType : spcZIncType.spcZIncTypeNotMulti; }
            set { _zIncrementType = value; }
        }

        public spcZIncType ZIncrementTypeDefault
        {
            get { return _zIncrementType; }
            set { _zIncrementType = value; }
        }

        public string ZLabel { get { return !string.IsNullOrEmpty(ZCustomLabel) ? ZCustomLabel : GetXTypeString(ZType); } }

        /// <summary>
        /// Z value of the selected subfile; with even z spacing and an increment it counts on from the
        /// first subfile's z.
        /// </summary>
        public float ZStart
        {
            get
            {
                if (Current == null)
                {
                    return 0f;
                }
                if (_zIncrementType == spcZIncType.spcZIncTypeEven && ZIncrement != 0f)
                {
                    return _subFiles[0].Z + ZIncrement * _subFileIndex;
                }
                return Current.Z;
            }
            set
            {
                if (Current != null)
                {
                    Current.Z = value;
                }
            }
        }

        public spcXType ZType { get; set; }

        private SubFile Current
        {
            get { return _subFileIndex < _subFiles.Count ? _subFiles[_subFileIndex] : null; }
        }

        /// <summary>
        /// Adds a subfile. Xvals may be null where the file type shares or spreads the x values.
        /// </summary>
        public void AddSubFile(object Yvals, object Xvals = null, float ZStart = 0f, float ZEnd = 0f)
        {
            float[] y = ToFloats(Yvals);
            float[] x = ToFloats(Xvals);
            if (y == null)
            {
                throw new ArgumentException("AddSubFile: no y values");
            }
            if (x != null && x.Length != y.Length)
            {
                throw new ArgumentException(string.Format("AddSubFile: {0} x values for {1} y values", x.Length, y.Length));
            }
            bool needsX = _fileType == spcFileType.spcFileTypeXYXY || (_fileType == spcFileType.spcFileTypeXYY && _subFiles.Count == 0);
            if (needsX && x == null)
            {
                throw new ArgumentException("AddSubFile: this file type needs x values");
            }
            if (_fileType == spcFileType.spcFileTypeXYY && _subFiles.Count > 0 && y.Length != _subFiles[0].Y.Length)
            {
                throw new ArgumentException("AddSubFile: subfiles sharing x values need the same number of points");
            }
            _subFiles.Add(new SubFile { Y = y, X = x, Z = ZStart, ZEnd = ZEnd });
        }

        public void AppendLogKey(string Key, string Value)
        {
            _log.Add(string.Format("{0}={1}", Key, Value));
        }

        public void AppendLogLine(string LineText)
        {
            _log.Add(LineText ?? string.Empty);
        }

        /// <summary>
        /// Starts a new, empty file of the given type.
        /// </summary>
        public void CreateSpc(spcFileType FileType)
        {
            _fileType = FileType;
            _subFiles.Clear();
            _log.Clear();
            _subFileIndex = 0;
            _zIncrementType = spcZIncType.spcZIncTypeEven;
            Comment = Method = Resolution = Source = string.Empty;
            XCustomLabel = YCustomLabel = ZCustomLabel = string.Empty;
            Date = DateTime.Now;
            TechniqueType = spcTechType.spcTechGen;
            XType = ZType = WType = spcXType.spcXArb;
            YType = spcYType.spcYArb;
            FirstPoint = LastPoint = 0d;
            ModificationBitmask = NumScans = PeakPoint = WNumPlanes = 0;
            ZIncrement = 0f;
            Spare = new float[8];
        }

        public spcTechType DetermineTechnique(out string TechLabel)
        {
            TechLabel = TechniqueType.ToString().Replace("spcTech", string.Empty);
            return TechniqueType;
        }

        public int GetLogLine(int LineNum, out string LineText)
        {
            LineText = LineNum >= 0 && LineNum < _log.Count ? _log[LineNum] : string.Empty;
            return LineText.Length;
        }

        public void OpenFile(string SpcFile)
        {
            using (var stream = File.OpenRead(SpcFile))
            {
                Read(stream);
            }
        }

        /// <summary>
        /// The file's bytes (all subfiles, or the one given) as SaveFile writes them.
        /// </summary>
        public object SaveBlob(int SubFileIndex = -1)
        {
            using (var stream = new MemoryStream())
            {
                Write(stream, SubFileIndex);
                return stream.ToArray();
            }
        }

        public void SaveFile(string SpcFile = "", int SubFileIndex = -1)
        {
            using (var stream = File.Create(SpcFile))
            {
                Write(stream, SubFileIndex);
            }
        }

        /// <summary>
        /// Loads a file from the bytes SaveBlob gave.
        /// </summary>
        internal void OpenBlob(byte[] blob)
        {
            using (var stream = new MemoryStream(blob))
            {
                Read(stream);
            }
        }

        public string GetXTypeString(spcXType XType)
        {
            switch (XType)
            {
                case spcXType.spcXArb: return "Arbitrary";
                case spcXType.spcXWaven: return "Wavenumber (cm-1)";
                case spcXType.spcXUMetr: return "Micrometers (um)";
                case spcXType.spcXNMetr: return "Nanometers (nm)";
                case spcXType.spcXSecs: return "Seconds";
                case spcXType.spcXMinuts: return "Minutes";
                case spcXType.spcXHertz: return "Hertz (Hz)";
                case spcXType.spcXKHertz: return "Kilohertz (KHz)";
                case spcXType.spcXMHertz: return "Megahertz (MHz)";
                case spcXType.spcXMUnits: return "Mass (M/z)";
                case spcXType.spcXPPM: return "Parts per million (PPM)";
                case spcXType.spcXDays: return "Days";
                case spcXType.spcXYears: return "Years";
                case spcXType.spcXRamans: return "Raman Shift (cm-1)";
                case spcXType.spcXeV: return "eV";
                case spcXType.spcZTextL: return "Text label";
                case spcXType.spcXDiode: return "Diode Number";
                case spcXType.spcXChanl: return "Channel";
                case spcXType.spcXDegrs: return "Degrees";
                case spcXType.spcXDegrF: return "Temperature (F)";
                case spcXType.spcXDegrC: return "Temperature (C)";
                case spcXType.spcXDegrK: return "Temperature (K)";
                case spcXType.spcXPoint: return "Data Points";
                case spcXType.spcXMSec: return "Milliseconds (mSec)";
                case spcXType.spcXUSec: return "Microseconds (uSec)";
                case spcXType.spcXNSec: return "Nanoseconds (nSec)";
                case spcXType.spcXGHertz: return "Gigahertz (GHz)";
                case spcXType.spcXCM: return "Centimeters (cm)";
                case spcXType.spcXMeters: return "Meters (m)";
                case spcXType.spcXMMetr: return "Millimeters (mm)";
                case spcXType.spcXHours: return "Hours";
                case spcXType.spcXAngst: return "Angstroms";
                case spcXType.spcXDblIgm: return "Double interferogram";
                default: return string.Empty;
            }
        }

        public string GetYTypeString(spcYType YType)
        {
            switch (YType)
            {
                case spcYType.spcYArb: return "Arbitrary Intensity";
                case spcYType.spcYIgram: return "Interferogram";
                case spcYType.spcYAbsrb: return "Absorbance";
                case spcYType.spcYKMonk: return "Kubelka-Munk";
                case spcYType.spcYCount: return "Counts";
                case spcYType.spcYVolts: return "Volts";
                case spcYType.spcYDegrs: return "Degrees";
                case spcYType.spcYAmps: return "Milliamps";
                case spcYType.spcYMeters: return "Millimeters";
                case spcYType.spcYMVolts: return "Millivolts";
                case spcYType.spcYLogdr: return "Log(1/R)";
                case spcYType.spcYPercnt: return "Percent";
                case spcYType.spcYIntens: return "Intensity";
                case spcYType.spcYRelInt: return "Relative Intensity";
                case spcYType.spcYEnergy: return "Energy";
                case spcYType.spcYDecbl: return "Decibel";
                case spcYType.spcYAbund: return "Abundance";
                case spcYType.spcYRelAbn: return "Relative Abundance";
                case spcYType.spcYDegrF: return "Temperature (F)";
                case spcYType.spcYDegrC: return "Temperature (C)";
                case spcYType.spcYDegrK: return "Temperature (K)";
                case spcYType.spcYIdxRf: return "Index of Refraction";
                case spcYType.spcYExtCf: return "Extinction Coeff.";
                case spcYType.spcYReal: return "Real";
                case spcYType.spcYImag: return "Imaginary";
                case spcYType.spcYCmplx: return "Complex";
                case spcYType.spcYMgram: return "Milligrams";
                case spcYType.spcYGram: return "Grams";
                case spcYType.spcYKGram: return "Kilograms";
                case spcYType.spcYSRot: return "Specific Rotation";
                case spcYType.spcYTrans: return "Transmittance";
                case spcYType.spcYReflec: return "Reflectance";
                case spcYType.spcYValley: return "Valley";
                case spcYType.spcYEmisn: return "Emission";
                default: return string.Empty;
            }
        }

        private static float[] ToFloats(object values)
        {
            if (values == null)
            {
                return null;
            }
            var floats = values as float[];
            if (floats != null)
            {
                return (float[])floats.Clone();
            }
            var doubles = values as double[];
            if (doubles != null)
            {
                return Array.ConvertAll(doubles, d => (float)d);
            }
            throw new ArgumentException("Points must be an array of float or double");
        }

        private void Write(Stream stream, int subFileIndex)
        {
            var w = new BinaryWriter(stream);
            w.Write(Magic);
            w.Write(LayoutVersion);
            w.Write((int)_fileType);
            w.Write((int)TechniqueType);
            w.Write(Comment ?? string.Empty);
            w.Write(Date is DateTime ? ((DateTime)Date).ToString("o") : Convert.ToString(Date) ?? string.Empty);
            w.Write(Method ?? string.Empty);
            w.Write(Resolution ?? string.Empty);
            w.Write(Source ?? string.Empty);
            w.Write((int)XType);
            w.Write((int)YType);
            w.Write((int)ZType);
            w.Write((int)WType);
            w.Write(XCustomLabel ?? string.Empty);
            w.Write(YCustomLabel ?? string.Empty);
            w.Write(ZCustomLabel ?? string.Empty);
            w.Write(FirstPoint);
            w.Write(LastPoint);
            w.Write(ModificationBitmask);
            w.Write(NumScans);
            w.Write(PeakPoint);
            foreach (float spare in Spare)
            {
                w.Write(spare);
            }
            w.Write(ZIncrement);
            w.Write((int)_zIncrementType);
            w.Write(WNumPlanes);
            w.Write(_log.Count);
            foreach (string line in _log)
            {
                w.Write(line);
            }
            var subFiles = subFileIndex >= 0 ? _subFiles.GetRange(subFileIndex, 1) : _subFiles;
            w.Write(subFiles.Count);
            foreach (SubFile subFile in subFiles)
            {
                w.Write(subFile.Z);
                w.Write(subFile.ZEnd);
                w.Write(subFile.W);
                WriteFloats(w, subFile.Y);
                // x values of an XYY file live with the first subfile
                WriteFloats(w, subFile.X ?? (_fileType == spcFileType.spcFileTypeXYY ? _subFiles[0].X : null));
            }
            w.Flush();
        }

        private static void WriteFloats(BinaryWriter w, float[] values)
        {
            w.Write(values == null ? -1 : values.Length);
            if (values != null)
            {
                foreach (float value in values)
                {
                    w.Write(value);
                }
            }
        }

        private void Read(Stream stream)
        {
            var r = new BinaryReader(stream);
            if (r.ReadString() != Magic || r.ReadInt32() != LayoutVersion)
            {
                throw new InvalidDataException("Not a file of the SPC stand-in's layout");
            }
            CreateSpc((spcFileType)r.ReadInt32());
            TechniqueType = (spcTechType)r.ReadInt32();
            Comment = r.ReadString();
            string date = r.ReadString();
            DateTime parsed;
            Date = DateTime.TryParse(date, null, System.Globalization.DateTimeStyles.RoundtripKind, out parsed) ? (object)parsed : null;
            Method = r.ReadString();
            Resolution = r.ReadString();
            Source = r.ReadString();
            XType = (spcXType)r.ReadInt32();
            YType = (spcYType)r.ReadInt32();
            ZType = (spcXType)r.ReadInt32();
            WType = (spcXType)r.ReadInt32();
            XCustomLabel = r.ReadString();
            YCustomLabel = r.ReadString();
            ZCustomLabel = r.ReadString();
            FirstPoint = r.ReadDouble();
            LastPoint = r.ReadDouble();
            ModificationBitmask = r.ReadInt32();
            NumScans = r.ReadInt32();
            PeakPoint = r.ReadInt32();
            for (int i = 0; i < Spare.Length; i++)
            {
                Spare[i] = r.ReadSingle();
            }
            ZIncrement = r.ReadSingle();
            _zIncrementType = (spcZIncType)r.ReadInt32();
            WNumPlanes = r.ReadInt32();
            int logCount = r.ReadInt32();
            for (int i = 0; i < logCount; i++)
            {
                _log.Add(r.ReadString());
            }
            int count = r.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var subFile = new SubFile { Z = r.ReadSingle(), ZEnd = r.ReadSingle(), W = r.ReadSingle() };
                subFile.Y = ReadFloats(r);
                subFile.X = ReadFloats(r);
                _subFiles.Add(subFile);
            }
        }

        private static float[] ReadFloats(BinaryReader r)
        {
            int n = r.ReadInt32();
            if (n < 0)
            {
                return null;
            }
            var values = new float[n];
            for (int i = 0; i < n; i++)
            {
                values[i] = r.ReadSingle();
            }
            return values;
        }
    }
}
