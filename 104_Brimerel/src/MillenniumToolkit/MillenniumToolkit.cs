/*
 * Enumerations that mirror types from a COM type library, declared locally so managed code can
 * pass them to that library as plain 32-bit integers. Each enum carries the same library GUID plus
 * its own qualified name, and every member has an explicit value.
 */
namespace MillenniumToolkit {
    /// <summary>
    /// TypeIdentifier marks this as an embedded copy that the runtime treats as equivalent to the
    /// library's type with this GUID and name, so the name string must match the library exactly.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("984ef3b1-c6e4-11d0-8713-0020afee2c2a", "MillenniumToolkit.mtkFieldType")]
    public enum mtkFieldType : int {
        /// <summary>
        /// Values run contiguously from 0 to 60 and must match the library's numbering, since only
        /// the integer crosses the COM boundary; renumbering or inserting a member would shift
        /// every later value.
        /// </summary>
        mtkResult = 0,
        mtkChannel = 1,
        mtkPeak = 2,
        mtkSampleSetLine = 3,
        mtkMoments = 4,
        mtkMoment = 5,
        mtkCumPercent = 6,
        mtkComponent = 7,
        mtkKAlpha = 8,
        mtkMoleWeight = 9,
        mtkPMComponent = 10,
        mtkAlterSample = 11,
        mtkInstSetup = 12,
        mtkEventLine = 13,
        mtkDefaultAmount = 14,
        mtkIntEvent = 15,
        mtkIntParam = 16,
        mtkNameGroup = 17,
        mtkSuitLimit = 18,
        mtkSuitParam = 19,
        mtkTimeGroup = 20,
        mtkInterval = 21,
        mtkSignOff = 22,
        mtkExportMeth = 23,
        mtkISChannel = 24,
        mtkSampleSet = 25,
        mtkResultSet = 26,
        mtkPlateLayout = 27,
        mtkDerivedChannel = 28,
        mtkPDATimedWavelength = 29,
        mtkSSQEntry = 30,
        mtkApexTrackIntParam = 31,
        mtkHP6890Detector = 32,
        mtkHPInjector = 33,
        mtkHP6890Column = 34,
        mtkHP6890Inlet = 35,
        mtkDissolutionComponent = 36,
        mtkDissolutionBath = 37,
        mtkInjection = 38,
        mtkValidationProtocolMeth = 39,
        mtkProtocolTestLine = 40,
        mtkSampleSetRequestLine = 41,
        mtkAcqParSetBase = 42,
        mtkAcqParSetLin = 43,
        mtkAcqParSetAcc = 44,
        mtkAcqParSetLinCom = 45,
        mtkAcqParSetSysSuit = 46,
        mtkAcqParSetRepeat = 47,
        mtkAcqParSetIntPrec = 48,
        mtkAcqParSetIntPrecDOE = 49,
        mtkAcqParSetRepro = 50,
        mtkAcqParSetRobust = 51,
        mtkAcqParSetLodLoqDet = 52,
        mtkAcqParSetSpec = 53,
        mtkAcqParSetSolStab = 54,
        mtkAcqParSetFilter = 55,
        mtkRequiredApprovalSet = 56,
        mtkFactor = 57,
        mtkValidationResult = 58,
        mtkCustomField = 59,
        mtkInstConfig = 60,
    }

    /// <summary>
    /// Uses the same GUID as the other enums, so all five resolve against one type library and
    /// differ only by name.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("984ef3b1-c6e4-11d0-8713-0020afee2c2a", "MillenniumToolkit.mtkArchiveType")]
    public enum mtkArchiveType : int {
        mtkInjectionArcType = 0,
        mtkSampleSetArcType = 1,
        mtkMethodArcType = 2,
        mtkResultArcType = 3,
        mtkResultSetArcType = 4,
    }

    [System.Runtime.InteropServices.TypeIdentifier("984ef3b1-c6e4-11d0-8713-0020afee2c2a", "MillenniumToolkit.mtkCriteria")]
    public enum mtkCriteria : int {
        mtkSearch = 0,
        mtkSelected = 1,
        mtkIds = 2,
        mtkViewFilter = 3,
    }

    /// <summary>
    /// Six comparison operators numbered 0 to 5; mtkLTE is 3, so code passing raw integers must use
    /// these exact numbers.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("984ef3b1-c6e4-11d0-8713-0020afee2c2a", "MillenniumToolkit.mtkOperator")]
    public enum mtkOperator : int {
        mtkEQ = 0,
        mtkNEQ = 1,
        mtkLT = 2,
        mtkLTE = 3,
        mtkGT = 4,
        mtkGTE = 5,
    }

    [System.Runtime.InteropServices.TypeIdentifier("984ef3b1-c6e4-11d0-8713-0020afee2c2a", "MillenniumToolkit.mtkOrderBy")]
    public enum mtkOrderBy : int {
        mtkOrderNone = 0,
        mtkAscending = 1,
        mtkDescending = 2,
    }
}
