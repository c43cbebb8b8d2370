/*
 * Defines the integer error codes, each tagged with a fixed Guid for interop. Zero means no error.
 * Every failure code lies in the contiguous range 20001 through 20050, with one distinct value for
 * each condition.
 */
using System.Runtime.InteropServices;

namespace SELDEVEX 
{
    [Guid("B96F4D1E-7A8E-4B55-AE22-1DAD515991D3")]
    public enum F1ErrorConstants
    {
        /// <summary>
        /// Zero is the only success value, so comparing a result with it separates success from
        /// every failure.
        /// </summary>
        F1ErrorNone = 0,
        /// <summary>
        /// Failure codes start at 20001. A caller can therefore test whether a code falls within
        /// 20001 to 20050 instead of naming each member.
        /// </summary>
        F1ErrorGeneral = 20001,
        F1ErrorBadArgument = 20002,
        F1ErrorNoMemory = 20003,
        F1ErrorBadFormula = 20004,
        F1ErrorBufTooShort = 20005,
        F1ErrorNotFound = 20006,
        F1ErrorBadRC = 20007,
        F1ErrorBadHSS = 20008,
        F1ErrorTooManyHSS = 20009,
        F1ErrorNoTable = 20010,
        F1ErrorUnableToOpenFile = 20011,
        F1ErrorInvalidFile = 20012,
        F1ErrorInsertShiftOffTable = 20013,
        F1ErrorOnlyOneRange = 20014,
        F1ErrorNothingToPaste = 20015,
        F1ErrorBadNumberFormat = 20016,
        F1ErrorTooManyFonts = 20017,
        F1ErrorTooManySelectedRanges = 20018,
        F1ErrorUnableToWriteFile = 20019,
        F1ErrorNoTransaction = 20020,
        F1ErrorNothingToPrint = 20021,
        F1ErrorPrintMarginsDontFit = 20022,
        F1ErrorCancel = 20023,
        F1ErrorUnableToInitializePrinter = 20024,
        F1ErrorStringTooLong = 20025,
        F1ErrorFormulaTooLong = 20026,
        F1ErrorUnableToOpenClipboard = 20027,
        F1ErrorPasteWouldOverflowSheet = 20028,
        F1ErrorLockedCellsCannotBeModified = 20029,
        F1ErrorLockedDocCannotBeModified = 20030,
        F1ErrorInvalidName = 20031,
        F1ErrorCannotDeleteNameInUse = 20032,
        F1ErrorUnableToFindName = 20033,
        F1ErrorNoWindow = 20034,
        F1ErrorSelection = 20035,
        F1ErrorTooManyObjects = 20036,
        F1ErrorInvalidObjectType = 20037,
        F1ErrorObjectNotFound = 20038,
        F1ErrorInvalidRequest = 20039,
        F1ErrorBadValidationRule = 20040,
        F1ErrorBadInputMask = 20041,
        F1ErrorValidationFailed = 20042,
        F1ErrorNoODBCConnection = 20043,
        F1ErrorUnableToLoadODBC = 20044,
        F1ErrorUnsupportedFeature = 20045,
        F1ErrorBadArray = 20046,
        /// <summary>
        /// From here on the names drop the Error infix, but the values keep counting up by one.
        /// </summary>
        F1InvalidODBCParameterBinding = 20047,
        F1InvalidStatementHandle = 20048,
        F1BadPrepareStatement = 20049,
		/// <summary>
		/// This is the highest code. A new code would take 20051 to keep the range free of gaps.
		/// </summary>
		F1NotAvailableInSafeMode = 20050
    }
}
