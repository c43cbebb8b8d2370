/*
 * Reads the on-disk headers of Windows portable executable files with a BinaryReader to answer two
 * questions: whether a file carries a CLR runtime header (and can run as 64-bit), and which names
 * its export table lists. Both public methods open the file, call LoadPHeader to parse the PE
 * signature, COFF header, optional header, data directories and section table into a PHeader, then
 * turn an RVA from a data directory into a file offset through the section that contains it and
 * read from there. Everything is static with no shared state, and each call opens and closes its
 * own reader. Read errors are swallowed, so callers get false or an empty array rather than an
 * exception.
 */
using System;
using  System.Text;
using System.Collections;
using System.IO;

namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// A selection of functions and constants for reminotoring and interrogating
    /// portable executable files (EXEs, DLLs and so on).
    /// </summary>
	public class PortableExecutable
	{
		/// <summary>
		/// Bit flags of the COFF header Characteristics field, as defined by the PE/COFF format.
		/// </summary>
		enum PECharacteristics : Int32
		{
			IMAGE_FILE_RELOCS_STRIPPED       =0x0001,
			IMAGE_FILE_EXECUTABLE_IMAGE      =0x0002,
			IMAGE_FILE_LINE_NUMS_STRIPPED    =0x0004,
			IMAGE_FILE_LOCAL_SYMS_STRIPPED   =0x0008,
			IMAGE_FILE_AGGRESSIVE_WS_TRIM    =0x0010,
			IMAGE_FILE_LARGE_ADDRESS_AWARE   =0x0020,
			IMAGE_FILE_RESERVED              =0x0040,
			IMAGE_FILE_BYTES_REVERSED_LO     =0x0080,
			IMAGE_FILE_32BIT_MACHINE         =0x0100,
			IMAGE_FILE_DEBUG_STRIPPED        =0x0200,
			IMAGE_FILE_REMOVABLE_RUN_FROM_SWAP =0x0400,
			IMAGE_FILE_NET_RUN_FROM_SWAP     =0x0800,
			IMAGE_FILE_SYSTEM                =0x1000,
			IMAGE_FILE_DLL                   =0x2000,
			IMAGE_FILE_UP_SYSTEM_ONLY        =0x4000,
			IMAGE_FILE_BYTES_REVERSED_HI     =0x8000
		}

		/// <summary>
		/// The underlying type is UInt16 because values such as 0x8664 read back as negative Int16
		/// values; casting the signed read keeps the bit pattern, so -31132 becomes AMD64.
		/// </summary>
		enum PEMachineTypes : UInt16
		{
			IMAGE_FILE_MACHINE_UNKNOWN       =0   ,
			IMAGE_FILE_MACHINE_I386          =0x014c  ,
			IMAGE_FILE_MACHINE_R4000         =0x0166  ,
			IMAGE_FILE_MACHINE_WCEMIPSV2     =0x0169  ,
			IMAGE_FILE_MACHINE_SH3           =0x01a2  ,
			IMAGE_FILE_MACHINE_SH3DSP        =0x01a3  ,
			IMAGE_FILE_MACHINE_SH4           =0x01a6  ,
			IMAGE_FILE_MACHINE_SH5           =0x01a8  ,
			IMAGE_FILE_MACHINE_ARM           =0x01c0  ,
			IMAGE_FILE_MACHINE_THUMB         =0x01c2  ,
			IMAGE_FILE_MACHINE_ARMV7         =0x01c4  ,
			IMAGE_FILE_MACHINE_AM33          =0x01D3  ,
			IMAGE_FILE_MACHINE_POWERPC       =0x01F0  ,
			IMAGE_FILE_MACHINE_POWERPCFP     =0x01f1  ,
			IMAGE_FILE_MACHINE_IA64          =0x0200  ,
			IMAGE_FILE_MACHINE_MIPS16        =0x0266  ,
			IMAGE_FILE_MACHINE_MIPSFPU       =0x0366  ,
			IMAGE_FILE_MACHINE_MIPSFPU16     =0x0466  ,
			IMAGE_FILE_MACHINE_AMD64         =0x8664  ,
			IMAGE_FILE_MACHINE_EBC           =0x0EBC  ,
			IMAGE_FILE_MACHINE_M32R          =0x9041 
		}

		/// <summary>
		/// Optional header magic: PE32 uses 32-bit image base and stack/heap sizes, PE32PLUS uses
		/// 64-bit ones, which changes how many bytes LoadPHeader reads for those fields.
		/// </summary>
		enum PEMagicNumber : Int32
		{
			PE32     = 0x010b,
			PE32PLUS = 0x020b
		}

		enum PEWindowsSubSystem : Int32
		{
			IMAGE_SUBSYSTEM_UNKNOWN               	=0,
			IMAGE_SUBSYSTEM_NATIVE                	=1,
			IMAGE_SUBSYSTEM_WINDOWS_GUI           	=2,
			IMAGE_SUBSYSTEM_WINDOWS_CUI           	=3,
			IMAGE_SUBSYSTEM_POSIX_CUI             	=7,
			IMAGE_SUBSYSTEM_WINDOWS_CE_GUI        	=9,
			IMAGE_SUBSYSTEM_EFI_APPLICATION       	=10,
			IMAGE_SUBSYSTEM_EFI_BOOT_SERVICE_DRIVER	=11,
			IMAGE_SUBSYSTEM_EFI_RUNTIME_DRIVER    	=12,
			IMAGE_SUBSYSTEM_EFI_ROM               	=13,
			IMAGE_SUBSYSTEM_XBOX                  	=14
		}

		enum PEWindowsCharacteristics : Int32
		{
			IMAGE_DLL_CHARACTERISTICS_RBIT0_0                  =	0x0001  ,
			IMAGE_DLL_CHARACTERISTICS_RBIT1_0                  =	0x0002  ,
			IMAGE_DLL_CHARACTERISTICS_RBIT2_0                  =	0x0004  ,
			IMAGE_DLL_CHARACTERISTICS_RBIT3_0                  =	0x0008  ,
			IMAGE_DLL_CHARACTERISTICS_DYNAMIC_BASE             =	0x0040  ,
			IMAGE_DLL_CHARACTERISTICS_FORCE_INTEGRITY          =	0x0080  ,
			IMAGE_DLL_CHARACTERISTICS_NX_COMPAT                =	0x0100  ,
			IMAGE_DLLCHARACTERISTICS_NO_ISOLATION              =	0x0200  ,
			IMAGE_DLLCHARACTERISTICS_NO_SEH                    =	0x0400  ,
			IMAGE_DLLCHARACTERISTICS_NO_BIND                   =	0x0800  ,
			IMAGE_DLL_CHARACTERISTICS_RBIT12_0                 =  0x1000  ,
			IMAGE_DLLCHARACTERISTICS_WDM_DRIVER                =	0x2000  ,
			IMAGE_DLLCHARACTERISTICS_TERMINAL_SERVER_AWARE     =	0x8000
		}

		/// <summary>
		/// Flattened COFF plus optional header; after a failed parse, fields read past the failure
		/// point keep their defaults and the two arrays may be null.
		/// </summary>
		class PHeader
		{
			public Int32 signature;
			public PEMachineTypes machineId;
			public Int16 numSections;
			public Int32 dateTime;
			public Int32 symTableOffset;
			public Int32 numSymbols;
			public Int16 optHeaderSize;
			public Int16 characteristics;
			public PEMagicNumber magicNumber;
			public byte majorVersion, minorVersion;
			public Int32 sizeOfCode;
			public Int32 sizeOfInitializedData;
			public Int32 sizeOfUninitializedData;
			public Int32 addrOfEntryPoint;
			public Int32 baseOfCode;
			public Int32 baseOfData; // PE32 only
			public Int64 imageBase; //changed to Int64 for 32/64bit Magic
			public Int32 sectionAlignment;
			public Int32 fileAlignment;
			public Int16 majorOperatingSystemVersion;
			public Int16 minorOperatingSystemVersion;
			public Int16 majorImageVersion;
			public Int16 minorImageVersion;
			public Int16 majorSubsystemVersion;
			public Int16 minorSubsystemVersion;
			public Int32 win32VersionValue;
			public Int32 sizeOfImage;
			public Int32 sizeOfHeaders;
			public Int32 checkSum;
			public PEWindowsSubSystem subsystem;
			public PEWindowsCharacteristics dllCharacteristics;
			public Int64 sizeOfStackReserve;
			public Int64 sizeOfStackCommit;
			public Int64 sizeOfHeapReserve;
			public Int64 sizeOfHeapCommit;
			public Int32 LoaderFlags;
			public Int32 NumberOfRvaAndSizes;
			public PEDirectoryEntry[] imageDataDirectories;
			public PESectionHeader[] sectionHeader;
		}

		/// <summary>
		/// Data directory entry; addr is an RVA, not a file offset, and must be mapped through a
		/// section header before seeking.
		/// </summary>
		class PEDirectoryEntry
		{
			public Int32 addr;
			public Int32 size;
		}


		/// <summary>
		/// Section table entry; virtualAddress and pointerToRawData together map RVAs inside the
		/// section to file positions.
		/// </summary>
		class PESectionHeader
		{
			public string name;
			public Int32 virtualSize;
			public Int32 virtualAddress;
			public Int32 sizeOfRawData;
			public Int32 pointerToRawData;
			public Int32 pointerToRelocations;
			public Int32 pointerToLinenumbers;
			public Int16 numberOfRelocations;
			public Int16 numberOfLinenumbers;
			public Int32 characteristics;
		}

		/// <summary>
		/// Returns null only for a wrong signature, an unsupported machine or an unknown magic; any
		/// other failure returns the partly filled header.
		/// </summary>
		private static PHeader LoadPHeader(BinaryReader br)
		{
			PHeader head = new PHeader();
			try
			{
				// In the DOS header, offset 0x3c holds the file offset of the PE signature.
				br.BaseStream.Position = 0x3c;
				UInt32 inx = br.ReadUInt32();
				br.BaseStream.Position = inx;
				head.signature = br.ReadInt32();
				// The signature is the bytes 'P','E',0,0, which read as a little-endian Int32 give
				// 0x00004550.
				if(head.signature != 0x00004550) // "PE/0/0"
					return null;
				PEMachineTypes mtId = (PEMachineTypes) br.ReadInt16();
				head.machineId = mtId;
				// Only x86 and x64 images are accepted; every other machine type makes the caller
				// see null.
				if((mtId != PEMachineTypes.IMAGE_FILE_MACHINE_I386) && 
					(mtId != PEMachineTypes.IMAGE_FILE_MACHINE_AMD64))
					return null;
				head.numSections = br.ReadInt16();
				head.dateTime = br.ReadInt32();
				head.symTableOffset = br.ReadInt32();
				head.numSymbols = br.ReadInt32();
				Int16 winHeadSize = br.ReadInt16();
				head.optHeaderSize = winHeadSize;
				head.characteristics = br.ReadInt16();
				// The section table starts right after the optional header, whose size comes from
				// the COFF header, so this position stays correct however much of the optional
				// header is parsed below.
				long offsetSectionsStart = br.BaseStream.Position + winHeadSize;
				if(winHeadSize > 0)
				{
					Int16 magic = br.ReadInt16();
					head.magicNumber = (PEMagicNumber) magic;
					if((magic != (Int32) PEMagicNumber.PE32) &&
						(magic != (Int32) PEMagicNumber.PE32PLUS))
						return null;
					head.majorVersion = br.ReadByte();
					head.minorVersion = br.ReadByte();
					head.sizeOfCode = br.ReadInt32();
					head.sizeOfInitializedData = br.ReadInt32();
					head.sizeOfUninitializedData = br.ReadInt32();
					head.addrOfEntryPoint = br.ReadInt32();
					head.baseOfCode = br.ReadInt32();
					// baseOfData exists only in PE32; in PE32+ that slot is the high half of the
					// 8-byte image base.
					if(head.magicNumber == PEMagicNumber.PE32)
						head.baseOfData = br.ReadInt32();
					if(head.magicNumber == PEMagicNumber.PE32)
						head.imageBase = br.ReadInt32();
					else
						head.imageBase = br.ReadInt64();
					head.sectionAlignment = br.ReadInt32();
					head.fileAlignment = br.ReadInt32();
					head.majorOperatingSystemVersion = br.ReadInt16();
					head.minorOperatingSystemVersion = br.ReadInt16();
					head.majorImageVersion = br.ReadInt16();
					head.minorImageVersion = br.ReadInt16();
					head.majorSubsystemVersion = br.ReadInt16();
					head.minorSubsystemVersion = br.ReadInt16();
					head.win32VersionValue = br.ReadInt32();
					head.sizeOfImage = br.ReadInt32();
					head.sizeOfHeaders = br.ReadInt32();
					head.checkSum = br.ReadInt32();
					head.subsystem = (PEWindowsSubSystem) br.ReadInt16();
					Int16 winCharacteristics = br.ReadInt16();
					head.dllCharacteristics = (PEWindowsCharacteristics) winCharacteristics;
					if(head.magicNumber == PEMagicNumber.PE32)
						head.sizeOfStackReserve = br.ReadInt32();
					else
						head.sizeOfStackReserve = br.ReadInt64();
					if(head.magicNumber == PEMagicNumber.PE32)
						head.sizeOfStackCommit = br.ReadInt32();
					else
						head.sizeOfStackCommit = br.ReadInt64();
					if(head.magicNumber == PEMagicNumber.PE32)
						head.sizeOfHeapReserve = br.ReadInt32();
					else
						head.sizeOfHeapReserve = br.ReadInt64();
					if(head.magicNumber == PEMagicNumber.PE32)
						head.sizeOfHeapCommit = br.ReadInt32();
					else
						head.sizeOfHeapCommit = br.ReadInt64();
					head.LoaderFlags = br.ReadInt32();
					Int32 iNumberOfRvaAndSizes = br.ReadInt32();
					head.NumberOfRvaAndSizes = iNumberOfRvaAndSizes;
					// Each directory entry is 8 bytes; for example 16 declared entries with 40
					// bytes left in the stream gives 5 entries to read.
					long lMaxEntries = (br.BaseStream.Length - br.BaseStream.Position) / 8;
					int iEntries = (iNumberOfRvaAndSizes > lMaxEntries) ?
						(int) Math.Max(lMaxEntries, 0) : iNumberOfRvaAndSizes;
					head.imageDataDirectories = new PEDirectoryEntry[iEntries];
					for(int i = 0; i < iEntries; i++)
					{
						head.imageDataDirectories[i] = new PEDirectoryEntry();
						head.imageDataDirectories[i].addr = br.ReadInt32();
						head.imageDataDirectories[i].size = br.ReadInt32();
					}
					// A truncated directory table is not treated as complete; the catch below
					// absorbs this, so the caller gets a header whose sectionHeader is null.
					if(iEntries < iNumberOfRvaAndSizes)
						throw new EndOfStreamException();
				}
				br.BaseStream.Position = offsetSectionsStart;
				head.sectionHeader = new PESectionHeader[head.numSections];
				for(int i = 0; i < head.numSections; i++)
				{
					// Section names occupy a fixed 8 bytes and are NUL padded; an 8-character name
					// has no NUL and is kept whole.
					byte[] bStr = br.ReadBytes(8);
					head.sectionHeader[i] = new PESectionHeader();
					head.sectionHeader[i].name = Encoding.UTF8.GetString(bStr);
					if(head.sectionHeader[i].name.IndexOf('\0') >= 0)
						head.sectionHeader[i].name = head.sectionHeader[i].name.Substring(
							0, head.sectionHeader[i].name.IndexOf('\0'));
					head.sectionHeader[i].virtualSize = br.ReadInt32();
					head.sectionHeader[i].virtualAddress = br.ReadInt32();
					head.sectionHeader[i].sizeOfRawData = br.ReadInt32();
					head.sectionHeader[i].pointerToRawData = br.ReadInt32();
					head.sectionHeader[i].pointerToRelocations = br.ReadInt32();
					head.sectionHeader[i].pointerToLinenumbers = br.ReadInt32();
					head.sectionHeader[i].numberOfRelocations = br.ReadInt16();
					head.sectionHeader[i].numberOfLinenumbers = br.ReadInt16();
					head.sectionHeader[i].characteristics = br.ReadInt32();
				}
			}
			catch(Exception)
			{
			}
			// After any read error the partly filled header is still returned, so callers must
			// cope with null arrays or too few directory entries.
			return head;
		}

		/// <summary>
		/// Reads at most 256 bytes from lOffset and cuts at the first NUL; longer strings are
		/// truncated, and an offset outside the stream gives an empty string.
		/// </summary>
		private static string LoadStringIndirect(BinaryReader br, long lOffset)
		{
			string sRes = "";
			try
			{
				long lRemain = br.BaseStream.Length - lOffset;
				long lAmount = (lRemain > 256) ? 256: lRemain;
				br.BaseStream.Position = lOffset;
				byte[] bStr = br.ReadBytes((int) lAmount);
				sRes = Encoding.UTF8.GetString(bStr);
				if(sRes.IndexOf('\0') >= 0)
					sRes = sRes.Substring(0, sRes.IndexOf('\0'));
			}
			catch(Exception)
			{
			}
			return sRes;
		}

        /// <summary>
        /// Determines if the file is a .NET assembly (a Portable Executable with a CLR header).
        /// </summary>
        /// <param name="sDLLPath">File path for the file.</param>
        /// <param name="b64bit">On calling, whether a 32-bit assembly should be checked
        /// for being able to run as 64-bit; when returned, whether the file is 64-bit
        /// or can run as 64-bit.</param>
        /// <returns>Whether the file is an assembly or not.</returns>
		public static bool IsAssembly(string sDLLPath, ref bool b64bit)
		{
			// The incoming value is a request, not a result, so it is saved before b64bit is
			// reused as the output.
			bool bCheckAnyCpu = b64bit;
			b64bit = false;
			bool bRes = false;
			BinaryReader br = null;
			try
			{
				br = new BinaryReader(File.OpenRead(sDLLPath));
				PHeader head = LoadPHeader(br);
				if(head != null)
				{
					byte b64bithead = 
						(head.machineId == PEMachineTypes.IMAGE_FILE_MACHINE_AMD64) ||
						(head.machineId == PEMachineTypes.IMAGE_FILE_MACHINE_IA64) ? (byte)1  : 
							(byte)0;
					b64bit = (b64bithead == 0) ? false: true;
					// Data directory 14 is the CLR runtime header; a zero RVA means no managed
					// code. Too few directories or none at all throws here and the result stays
					// false.
					int iCLR = head.imageDataDirectories[14].addr;
					bRes = (iCLR == 0) ? false : true;
					// Once bRes is true, a read failure in the flag check below is caught and the
					// assembly result is still returned, with b64bit left at the machine-type
					// value.
					if(bRes)
						if((b64bithead == 0) && bCheckAnyCpu)
						{
							int i = 1;
							// Finds the first section starting above the RVA and steps back one,
							// or falls back to the last section; e.g. sections at 0x1000, 0x2000,
							// 0x4000 and RVA 0x2500 select the section at 0x2000.
							for(; i < head.numSections; i++)
								if(head.sectionHeader[i].virtualAddress > iCLR)
								{
									i--;
									break;
								}
							if(i >= head.numSections)
								i = head.numSections - 1;
							PortableExecutable.PESectionHeader shClrDir = head.sectionHeader[i];
							// With virtualAddress 0x2000 and pointerToRawData 0x600 the origin is
							// 0x1A00, so RVA 0x2500 maps to file offset 0xB00.
							int iClrDirOrigin = shClrDir.virtualAddress - shClrDir.pointerToRawData;
							// Offset 16 in the CLR header skips the size, runtime version and
							// metadata directory to reach the Flags field.
							br.BaseStream.Position = iCLR - iClrDirOrigin + 16;
							UInt32 iflags = br.ReadUInt32();
							// If the 32BITPREFERRED bit is set the file counts as 64-bit capable
							// even when 32BITREQUIRED is also set; otherwise only a clear
							// 32BITREQUIRED bit counts.
							if((iflags & 0x00020000) != 0)
								//COMIMAGE_FLAGS_32BITPREFERRED (http://blogs.msdn.com/neworleans/archive/2007/04/09/correctly-identifying-il-only-assemblies-minus-the-pain.aspx)
								b64bit = true;
							else if((iflags & 0x0002) == 0) //COMIMAGE_FLAGS_32BITREQUIRED
								b64bit = true;
						}
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				// Closing the reader also closes the underlying file stream, on both the success
				// and the failure path.
				if(br != null)
					br.Close();
			}
			return bRes;
		}

        /// <summary>
        /// Retrieves the list of DLL exported names; i.e. public methods available
        /// in calling the assembly.
        /// </summary>
        /// <param name="sDLLPath">File path for the file.</param>
        /// <returns>Array of (string) values describing the dll exports.</returns>
		public static string[] DLLExportNames(string sDLLPath)
		{
			// The list is always created, so the method returns an empty array rather than null
			// when the file has no exports or cannot be read.
			ArrayList list = new ArrayList();
			BinaryReader br = null;
			try
			{
				br = new BinaryReader(File.OpenRead(sDLLPath));
				PHeader head = LoadPHeader(br);
				if(head != null)
				{
					// Data directory 0 is the export directory; a zero RVA means the file exports
					// nothing.
					int iExpbId = head.imageDataDirectories[0].addr;
					if(iExpbId != 0)
					{
						// Same section lookup as in IsAssembly: the section starting just at or
						// below the export RVA, or the last section.
						int i = 1;
						for(; i < head.numSections; i++)
							if(head.sectionHeader[i].virtualAddress > iExpbId)
							{
								i--;
								break;
							}
						if(i >= head.numSections)
							i = head.numSections - 1;
						PortableExecutable.PESectionHeader shExpDir = head.sectionHeader[i];
						int iExpDirOrigin = shExpDir.virtualAddress - shExpDir.pointerToRawData;
						// Offset 24 in the export directory is NumberOfNames, which sizes the name
						// pointer table.
						br.BaseStream.Position = iExpbId - iExpDirOrigin + 24;
						int iSize = br.ReadInt32();
						// Skips AddressOfFunctions so the next read returns AddressOfNames at
						// offset 32.
						br.BaseStream.Position += 4; //skip next
						int iAddrOfNames = br.ReadInt32();
						br.BaseStream.Position = iAddrOfNames - iExpDirOrigin;
						// Each name pointer is 4 bytes, so a count larger than the bytes left
						// cannot be real and aborts with no names returned.
						long lAvailable = (br.BaseStream.Length - br.BaseStream.Position) / 4;
						if((iSize < 0) || (iSize > lAvailable))
							throw new EndOfStreamException();
						// All pointers are read first because LoadStringIndirect moves the stream
						// position for each name.
						int[] nameIndx= new int[iSize];
						for(int j = 0; j < iSize; j++)
							nameIndx[j] = br.ReadInt32();
						// A name whose pointer falls outside the file is added as an empty string
						// rather than ending the loop.
						for(int j = 0; j < iSize; j++)
							list.Add(LoadStringIndirect(br, nameIndx[j] - iExpDirOrigin));
					}
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				if(br != null)
					br.Close();
			}
			// Converts the ArrayList into a typed string array; on any failure it holds only the
			// names added before the error.
			return (string[]) list.ToArray(typeof(string));
		}
	}
}
