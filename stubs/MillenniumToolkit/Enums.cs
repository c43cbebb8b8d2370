// Stand-in for the enums of the data-system toolkit's type library (MillenniumToolkit): the members that parts
// 045 and 104 use. The first five carry the values of part 104's embedded copies (104_Brimerel/src/
// MillenniumToolkit/MillenniumToolkit.cs), which stay out of part 104's build while this stand-in supplies them.
namespace MillenniumToolkit
{
    public enum mtkFieldType
    {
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

    public enum mtkArchiveType
    {
        mtkInjectionArcType = 0,
        mtkSampleSetArcType = 1,
        mtkMethodArcType = 2,
        mtkResultArcType = 3,
        mtkResultSetArcType = 4,
    }

    public enum mtkCriteria
    {
        mtkSearch = 0,
        mtkSelected = 1,
        mtkIds = 2,
        mtkViewFilter = 3,
    }

    public enum mtkOperator
    {
        mtkEQ = 0,
        mtkNEQ = 1,
        mtkLT = 2,
        mtkLTE = 3,
        mtkGT = 4,
        mtkGTE = 5,
    }

    public enum mtkOrderBy
    {
        mtkOrderNone = 0,
        mtkAscending = 1,
        mtkDescending = 2,
    }

    /// <summary>Channel types, numbered as part 104's Utils.GetChannelType labels them.</summary>
    public enum mtkChannelType
    {
        mtkChannel2dDerived = 1,
        mtkChannel2d = 2,
        mtkChannel3dPDA = 3,
        mtkChannel3dMS = 4,
    }

    /// <summary>Processing types, numbered as part 104's Utils.GetProcessingMethodType labels them.</summary>
    public enum mtkProcessingMethodType
    {
        mtkPMGC = 2,
    }

    /// <summary>The kinds of method that Method.Names and Method.Fetch look up by name.</summary>
    public enum mtkMethodType
    {
        mtkMethodSetMethod,
        mtkReportMethod,
        mtkSampleSetMethod,
    }

    /// <summary>The instrument setups of an instrument method; the store names them (InstSetup Type="...").</summary>
    public enum mtkInstrumentType
    {
        mtkW600,
        mtkSATIN,
        mtkW2487,
        mtkW991M,
        mtkW2690,
        mtkW2996,
        mtkPDA,
    }

    public enum mtkArcAccess
    {
        mtkArcWrite = 1,
    }
}
