/*
 * Holds the settings for an online import as plain properties over private fields, with no logic
 * between them. Each getter returns its field and each setter stores the value unchanged, with no
 * validation, range check or change notice. Until set, numbers read as zero, flags as false,
 * strings as null, and SaveFileType as the enum's zero value.
 */
using System.Runtime.InteropServices;

namespace Norrato.TOFDS.GlobalObject
{
    public class OnlineImportConfiguration
    {
        // Fields
        private int nImportTimeInterval;
        /// <summary>
        /// Zero and negative values are stored as given; nothing here limits the retry count.
        /// </summary>
        private int m_NoOfRetry;
        /// <summary>
        /// Exposed as ApplicationMode; any int is accepted because no enumeration or allowed set is
        /// tied to it here.
        /// </summary>
        private int m_AppMode;
        /// <summary>
        /// SourcePath and DestinationPath are kept as raw strings; no check that the paths exist or
        /// are well formed.
        /// </summary>
        private string m_strSourcePath;
        private string m_strDestPath;
        private DataFileTagType m_eFileType;
        private bool m_boolConvertToAgilentDotD;
        private bool m_boolConvertToANDI;
        private bool m_boolConvertToRAW;
        private bool m_boolDeleteLSCFile;
        private bool m_boolImportIntoDB;
        private bool m_boolKeepOriginalLSCFilename;
        private string m_strOutputDirectory;
        private bool m_boolOverwriteExistingFile;
        /// <summary>
        /// Stored as a bare int with no unit recorded here, so callers must agree on what one unit
        /// means.
        /// </summary>
        private int m_nLockedFileTimeout;
        private bool m_boolConvertToCalvetix;

        // Properties
        public int ImportTimeInterval
        {
            get { return this.nImportTimeInterval; }
            set { this.nImportTimeInterval = value; }
        }

        public int NoOfRetry
        {
            get { return this.m_NoOfRetry; }
            set { this.m_NoOfRetry = value; }
        }

        public int ApplicationMode
        {
            get { return this.m_AppMode; }
            set { this.m_AppMode = value; }
        }

        public string SourcePath
        {
            get { return this.m_strSourcePath; }
            set { this.m_strSourcePath = value; }
        }

        public string DestinationPath
        {
            get { return this.m_strDestPath; }
            set { this.m_strDestPath = value; }
        }

        public DataFileTagType SaveFileType
        {
            get { return this.m_eFileType; }
            set { this.m_eFileType = value; }
        }

        public bool ConvertToAgilentDotD
        {
            // Asks interop marshaling to pass the returned bool as a single byte instead of the
            // default four-byte form; managed callers just see an ordinary bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolConvertToAgilentDotD; }
            // Applies the same one-byte layout to the incoming value, so reads and writes across
            // the interop boundary match.
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolConvertToAgilentDotD = value; }
        }

        public bool ConvertToANDI
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolConvertToANDI; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolConvertToANDI = value; }
        }

        public bool ConvertToRAW
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolConvertToRAW; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolConvertToRAW = value; }
        }

        public bool DeleteLSCFile
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolDeleteLSCFile; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolDeleteLSCFile = value; }
        }

        public bool ImportIntoDB
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolImportIntoDB; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolImportIntoDB = value; }
        }

        public bool KeepOriginalLSCFilename
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolKeepOriginalLSCFilename; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolKeepOriginalLSCFilename = value; }
        }

        public string OutputDirectory
        {
            // Null until set; an empty or relative path is stored unchanged.
            get { return this.m_strOutputDirectory; }
            set { this.m_strOutputDirectory = value; }
        }

        public bool OverwriteExistingFile
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolOverwriteExistingFile; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolOverwriteExistingFile = value; }
        }

        public int LockedFileTimeout
        {
            get { return this.m_nLockedFileTimeout; }
            set { this.m_nLockedFileTimeout = value; }
        }

        /// <summary>
        /// Uses the same one-byte bool marshaling as the other flag properties, so it behaves alike
        /// for interop callers.
        /// </summary>
        public bool ConvertToCalvetix
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.m_boolConvertToCalvetix; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { this.m_boolConvertToCalvetix = value; }
        }
    }



}
