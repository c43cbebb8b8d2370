/*
 * Defines the enumerations passed through IGSpcIO: file layout, technique, X, Y and Z axis types,
 * and Z increment kind. Each member's number is what crosses into the COM object, so the explicit
 * values, gaps included, are part of that contract and must not be renumbered. TypeIdentifier ties
 * each enum to the COM type library by GUID and name for type equivalence.
 */
namespace GSpcIOLib
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("134659c3-ff30-11d3-8276-00104b7530e1", "GSpcIOLib.spcFileType")]
    public enum spcFileType
    {
        spcFileTypeEven,
        spcFileTypeXYY,
        spcFileTypeXYXY,
        // Names the callers use for the evenly spaced single file (first and last X only)
        spcFileTypeGeneral = spcFileTypeEven,
        ftSPCData_SingleFile_YY = spcFileTypeEven
    }

    [TypeIdentifier("134659c3-ff30-11d3-8276-00104b7530e1", "GSpcIOLib.spcTechType")]
    public enum spcTechType
    {
        spcTechGen = 0,
        spcTechGC = 1,
        spcTechCgm = 2,
        spcTechHPLC = 3,
        spcTechFTIR = 4,
        spcTechNIR = 5,
        spcTechUV = 7,
        spcTechXry = 8,
        spcTechMS = 9,
        spcTechNMR = 10,
        spcTechRmn = 11,
        spcTechFlr = 12,
        spcTechAtm = 13,
        spcTechDAD = 14,
        spcTechThrm = 15,
        spcTechCD = 0x10,
        spcTechCNMR = 20,
        spcTechHNMR = 0x15,
        spcTechDNMR = 0x16,
        spcTechANMR = 0x17
    }

    [TypeIdentifier("134659c3-ff30-11d3-8276-00104b7530e1", "GSpcIOLib.spcXType")]
    public enum spcXType
    {
        spcXArb = 0,
        spcXWaven = 1,
        spcXUMetr = 2,
        spcXNMetr = 3,
        spcXSecs = 4,
        spcXMinuts = 5,
        spcXHertz = 6,
        spcXKHertz = 7,
        spcXMHertz = 8,
        spcXMUnits = 9,
        spcXPPM = 10,
        spcXDays = 11,
        spcXYears = 12,
        spcXRamans = 13,
        spcXeV = 14,
        spcZTextL = 15,
        spcXDiode = 0x10,
        spcXChanl = 0x11,
        spcXDegrs = 0x12,
        spcXDegrF = 0x13,
        spcXDegrC = 0x14,
        spcXDegrK = 0x15,
        spcXPoint = 0x16,
        spcXMSec = 0x17,
        spcXUSec = 0x18,
        spcXNSec = 0x19,
        spcXGHertz = 0x1a,
        spcXCM = 0x1b,
        spcXMeters = 0x1c,
        spcXMMetr = 0x1d,
        spcXHours = 30,
        spcXAngst = 0x1f,
        spcXDblIgm = 0xff
    }

    [TypeIdentifier("134659c3-ff30-11d3-8276-00104b7530e1", "GSpcIOLib.spcYType")]
    public enum spcYType
    {
        spcYArb = 0,
        spcYIgram = 1,
        spcYAbsrb = 2,
        spcYKMonk = 3,
        spcYCount = 4,
        spcYVolts = 5,
        spcYDegrs = 6,
        spcYAmps = 7,
        spcYMeters = 8,
        spcYMVolts = 9,
        spcYLogdr = 10,
        spcYPercnt = 11,
        spcYIntens = 12,
        spcYRelInt = 13,
        spcYEnergy = 14,
        spcYDecbl = 0x10,
        spcYAbund = 0x11,
        spcYRelAbn = 0x12,
        spcYDegrF = 0x13,
        spcYDegrC = 20,
        spcYDegrK = 0x15,
        spcYIdxRf = 0x16,
        spcYExtCf = 0x17,
        spcYReal = 0x18,
        spcYImag = 0x19,
        spcYCmplx = 0x1a,
        spcYMgram = 0x1b,
        spcYGram = 0x1c,
        spcYKGram = 0x1d,
        spcYSRot = 30,
        spcYTrans = 0x80,
        spcYReflec = 0x81,
        spcYValley = 130,
        spcYEmisn = 0x83
    }

    [TypeIdentifier("134659c3-ff30-11d3-8276-00104b7530e1", "GSpcIOLib.spcZIncType")]
    public enum spcZIncType
    {
        spcZIncTypeNotMulti = -1,
        spcZIncTypeEven = 0,
        spcZIncTypeOrdered = 1,
        spcZIncTypeRandom = 2
    }
}
