/*
 * Declares the COM interface used to read and write SPC files: header properties, axis and subfile
 * data passed as VARIANTs, a text log, and methods to create, open, add subfiles to and save a
 * file. ComImport with TypeIdentifier makes it an embedded, type-equivalent interop type matched
 * by its GUID. Every call crosses into the COM object, so member order, DispIds and marshalling
 * attributes form a binary contract with it.
 */
namespace GSpcIOLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With no InterfaceType attribute the interface is dual, so declaration order fixes vtable
    /// slots; inserting or reordering members shifts every later slot.
    /// </summary>
    [ComImport, Guid("134659CF-FF30-11D3-8276-00104B7530E1"), TypeIdentifier]
    public interface IGSpcIO
    {
        string Comment { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1)] set; }

        /// <summary>
        /// Marshalled as a VARIANT, so the runtime type of the returned object depends on what the
        /// COM side stores.
        /// </summary>
        object Date { [return: MarshalAs(UnmanagedType.Struct)] [DispId(2)] get; [param: MarshalAs(UnmanagedType.Struct), In] [DispId(2)] set; }

        spcTechType TechniqueType { [DispId(4)] get; [param: In] [DispId(4)] set; }

        /// <summary>
        /// Read-only; in this interface the file type is set only through CreateSpc's argument.
        /// </summary>
        spcFileType FileType { [DispId(5)] get; }

        double FirstPoint { [DispId(6)] get; [param: In] [DispId(6)] set; }

        double LastPoint { [DispId(7)] get; [param: In] [DispId(7)] set; }

        int LogTextSize { [DispId(13)] get; }

        string Method { [return: MarshalAs(UnmanagedType.BStr)] [DispId(14)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(14)] set; }

        int ModificationBitmask { [DispId(15)] get; [param: In] [DispId(15)] set; }

        int NumPoints { [DispId(0x10)] get; }

        int NumScans { [DispId(0x11)] get; [param: In] [DispId(0x11)] set; }

        int NumSubfiles { [DispId(0x12)] get; }

        int PeakPoint { [DispId(0x13)] get; [param: In] [DispId(0x13)] set; }

        string Resolution { [return: MarshalAs(UnmanagedType.BStr)] [DispId(20)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(20)] set; }

        string Source { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x15)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x15)] set; }

        /// <summary>
        /// IndexerName exposes this indexer to COM and late-bound callers as Spare, while C# still
        /// uses it as io[i].
        /// </summary>
        [IndexerName("Spare")]
        float this[[In] int Index] { [DispId(0x16)] get; [param: In] [DispId(0x16)] set; }

        int SubFileIndex { [DispId(0x17)] get; [param: In] [DispId(0x17)] set; }

        string WLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x19)] get; }

        int WNumPlanes { [DispId(0x1a)] get; [param: In] [DispId(0x1a)] set; }

        float WPlaneValue { [DispId(0x1b)] get; [param: In] [DispId(0x1b)] set; }

        spcXType WType { [DispId(0x1c)] get; [param: In] [DispId(0x1c)] set; }

        string XCustomLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x1d)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x1d)] set; }

        string XLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(30)] get; }

        /// <summary>
        /// XPoints and YPoints are read-only VARIANTs; in this interface axis values go in only
        /// through AddSubFile.
        /// </summary>
        object XPoints { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x1f)] get; }

        spcXType XType { [DispId(0x20)] get; [param: In] [DispId(0x20)] set; }

        string YCustomLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x21)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x21)] set; }

        string YLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x22)] get; }

        object YPoints { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x23)] get; }

        spcYType YType { [DispId(0x25)] get; [param: In] [DispId(0x25)] set; }

        string ZCustomLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x26)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x26)] set; }

        float ZIncrement { [DispId(40)] get; [param: In] [DispId(40)] set; }

        spcZIncType ZIncrementType { [DispId(0x29)] get; [param: In] [DispId(0x29)] set; }

        spcZIncType ZIncrementTypeDefault { [DispId(0x2a)] get; [param: In] [DispId(0x2a)] set; }

        string ZLabel { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x2b)] get; }

        float ZStart { [DispId(0x2c)] get; [param: In] [DispId(0x2c)] set; }

        spcXType ZType { [DispId(0x2d)] get; [param: In] [DispId(0x2d)] set; }

        /// <summary>
        /// Xvals may be omitted and ZStart and ZEnd default to 0; Y and X values both cross as
        /// VARIANTs.
        /// </summary>
        [DispId(102)]
        void AddSubFile([In, MarshalAs(UnmanagedType.Struct)] object Yvals, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Xvals, [In] float ZStart = 0f, [In] float ZEnd = 0f);
        [DispId(103)]
        void AppendLogKey([In, MarshalAs(UnmanagedType.BStr)] string Key, [In, MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(104)]
        void AppendLogLine([In, MarshalAs(UnmanagedType.BStr)] string LineText);
        [DispId(105)]
        void CreateSpc([In] spcFileType FileType);
        /// <summary>
        /// The technique is the return value, and its label comes back through TechLabel.
        /// </summary>
        [DispId(106)]
        spcTechType DetermineTechnique([Optional, MarshalAs(UnmanagedType.BStr), DefaultParameterValue("")] out string TechLabel);
        [DispId(108)]
        int GetLogLine([In] int LineNum, [MarshalAs(UnmanagedType.BStr)] out string LineText);
        [DispId(110)]
        void OpenFile([In, MarshalAs(UnmanagedType.BStr)] string SpcFile);
        [DispId(111)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object SaveBlob([In] int SubFileIndex = -1);
        /// <summary>
        /// SpcFile defaults to an empty string and SubFileIndex to -1, the same default SaveBlob
        /// uses.
        /// </summary>
        [DispId(112)]
        void SaveFile([In, MarshalAs(UnmanagedType.BStr)] string SpcFile = "", [In] int SubFileIndex = -1);
        /// <summary>
        /// Enum arguments cross as their int values, so the spcXType and spcYType numbers must
        /// match the COM side.
        /// </summary>
        [DispId(114)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetXTypeString([In] spcXType XType);
        [DispId(115)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetYTypeString([In] spcYType YType);
    }
}
