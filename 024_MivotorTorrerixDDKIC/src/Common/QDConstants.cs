using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Constants for Qdetector
  /// </summary>
  [CLSCompliant(true)]
  public static class QDConstants
  {
    /// <summary>
    /// Members take values in declaration order, NotReady = 0 and Ready = 1, so reordering changes
    /// any stored or compared number.
    /// </summary>
    public enum QdReady
    {
      NotReady,   // Not Ready
      Ready       // Ready
    }

    /// <summary>
    /// Invalid comes first and so is the zero value, which is also the default of an unset field of
    /// this type.
    /// </summary>
    public enum QdBoardType
    {
      Invalid,      // QD Board Not Available or not populated in the module
      Capillary,    // QD capillary board
      Analytical    // QD analytical board
    }

    /// <summary>
    /// The numbers 0, 1 and 2 in the member comments hold only while this declaration order is
    /// kept.
    /// </summary>
    public enum Location
    {
      StandAlone, // 0, Stand Alone     
      Left,       // 1, QD located in AD Module
      Right       // 2, QD Located in the left or 2nd half of the Quad Module  
    }

    /// <summary>
    /// Capilary board type
    /// </summary>
    public static readonly string QdCapillaryBoard = "CapillaryBoard";

    /// <summary>
    /// Min limit for analogout
    /// </summary>
    public static readonly double QDAnalogOutMin = 0.001;

    /// <summary>
    /// max limit for analog out
    /// </summary>
    public static readonly double QDAnalogOutMax = 75000000;

    /// <summary>
    /// default value to Set analog out for HPIC Capi and Analytical board
    /// </summary>
    public static readonly double QDAnalogoutDefaultValue = 1.0;

    /// <summary>
    /// Analogout digist precesion
    /// </summary>
    public static readonly int QDAnalogOutDigits = 3;

    /// <summary>
    /// Default data collection rate for QD.
    /// FirmWare changes HPIC Capillary and Analytical Board
    /// specification 01.05..4 rev 87
    /// top 2 bits are used for something else- Affects 5Hz for direct
    /// Don't remove these
    /// </summary>
    public static readonly double QDDefaultDataCollectionRate = 5;

    /// <summary>
    /// module data collection rate
    /// HPIC Specification document 01.05.4-87 Rev B
    /// section 3.2.2 ICS-2500/ICS-3000 AD Data Collection 
    /// </summary>
    public static readonly double QDModuleDataCollectionRate = 100;

    /// <summary>
    ///QDetector short name
    /// </summary>
    public static readonly string QDetector = "QDetector";

    /// <summary>
    /// QDCell short name
    /// </summary>
    public static readonly string QDCell = "QDCell";

    /// <summary>
    /// Default name of QD
    /// </summary>
    public static readonly string QDDefaultName = "QD";

    /// <summary>
    /// Offset Slope calibration beginning
    /// </summary>
    public static readonly string QDOffsetSlopeCalib = "QD_OffsetSlopeCalibration";

    /// <summary>
    /// Cell Constant Calibration beginning
    /// </summary>
    public static readonly string QDCellConstantCalib = "QD_CellConstantCalibration";

    #region Status Check Related

    internal static readonly string QDPhysicalQuantity = "Electrical Current";
    /// <summary>
    /// Drift limits run from 0.00005 to 50.0 with a default of 40.0; noise limits run from 0.00003
    /// to 0.05 with a default of 0.03. Both use 5 decimal digits, so the smallest bounds still show
    /// as 0.00005 and 0.00003.
    /// </summary>
    internal static readonly double QDDriftMin = 0.00005;
    internal static readonly double QDDriftMax = 50.0;
    internal static readonly int QDDriftDigits = 5;   // Drift Max Signal Digits + 3 precesion
    internal static readonly double QDDefaultDriftLimit = 40.0;
    internal static readonly double QDNoiseMin = 0.00003;
    internal static readonly double QDNoiseMax = 0.05;
    internal static readonly int QDNoiseDigits = 5;   // Noise Max Signal Digits + 2 precesion.
    internal static readonly double QDDefaultNoiseLimit = 0.03;
    /// <summary>
    /// Delta is symmetric, from -20000.0 to 20000.0, with 3 decimal digits.
    /// </summary>
    internal static readonly double QDDeltaMin = -20000.0;
    internal static readonly double QDDeltaMax = 20000.0;
    internal static readonly int QDDeltaDigits = 3;

    /// <summary>
    /// Maximum response buffer size for HPIC
    /// HPIC specification document 01.05.2.-93 Rev C (ChannelData)
    /// </summary>
    public static readonly int QDMaxResponseBufferSize = 3952;

    /// <summary>
    /// 3952 / 8 gives 494 points with no remainder. This field must stay below
    /// QDMaxResponseBufferSize. Static readonly fields are set in textual order, and reading the
    /// size before it is set would give 0.
    /// </summary>
    public static readonly int QDDataPointsMax = QDMaxResponseBufferSize / (CDQDData.Size);

    #endregion

    /// <summary>
    /// Cell enum calues
    /// </summary>
    public enum IntegrionQdCellControls
    {
      /// <summary>
      /// 0 -Uses service Control
      /// </summary>
      Standby = 0,
      /// <summary>
      /// 1- cell On
      /// </summary>
      Cell_On,
      /// <summary>
      /// 2 -cell off
      /// </summary>
      Off_ServiceUseOnly,
      /// <summary>
      /// 3  Fine Range
      /// </summary>
      FineRange,
      /// <summary>
      /// 4 Medium Range
      /// </summary>
      MediumRange,
      /// <summary>
      /// 5 coarse Range
      /// </summary>
      CoarseRange,
      /// <summary>
      /// 6 extended Range
      /// </summary>
      ExtendedRange
    }

    /// <summary>
    /// Cell off
    /// </summary>
    public static readonly string CellOff = "Cell_Off";
    /// <summary>
    /// CellOn
    /// </summary>
    public static readonly string CellOn = "Cell_On";

    /// <summary>
    /// cell standby
    /// </summary>
    public static readonly string CellStandby = "Standby";
    /// <summary>
    /// Spelled like the enum member Off_ServiceUseOnly, just as CellStandby and CellOn match
    /// Standby and Cell_On. In ArcaQDCellControlOptions the list index equals the
    /// IntegrionQdCellControls value: 0 Standby, 1 Cell_On, 2 this entry, then "3" to "6" for the
    /// four ranges.
    /// </summary>
    public static readonly string QdCellOff = "Off_ServiceUseOnly";

    /// <summary>
    /// Cell control options
    /// </summary>
    public static readonly List<string> QDCellControlOptions = new List<string>
    {
      CellOff, CellOn,
      "0_1_uA_Dummy", "2_1_uA_Dummy",
      "18_0_uA_Dummy", "18_0_uA_Dummy_Course"
    };

    /// <summary>
    /// Arca HPIC Cell Control Options
    /// </summary>
    public static readonly List<string> ArcaQDCellControlOptions =
      new List<string> { CellStandby, CellOn, QdCellOff, "3", "4", "5", "6" };

    /// <summary>
    /// 1000000f for Micro Amp
    /// </summary>
    public static readonly float QDUnitConversionFactor = 1000000f;

    /// <summary>
    /// Min limit for signal.minvalue
    /// </summary>
    public static readonly double QDSignalMin = -10000;

    /// <summary>
    /// Max limit for signal.max value
    /// </summary>
    public static readonly double QDSignalMax = 10000;

    /// <summary>
    /// signal digist presection
    /// </summary>
    public static readonly int QDSignalDigits = 3;

    /// <summary>
    /// Arca Signal decimal precision (KL7a)
    /// </summary>
    public static readonly int ArcaQDSignalDigits = 6;

    /// <summary>
    /// Signal factor digits
    /// </summary>
    public static readonly int QDSignalFactorDigits = 6;

    #region Small Signal Corrector

    /// <summary>
    /// sustractor output name
    /// </summary>
    public static readonly string TotalCurrent = "TotalCurrent";

    /// <summary>
    /// Existing PA 460 Current variable name.
    /// </summary>
    public static readonly string Current = "Current";

    /// <summary>
    /// Existing PA 460 Voltage variable name.
    /// </summary>
    public static readonly string Voltage = "Voltage";

    /// <summary>
    /// Existing PA 460 Applied Voltage variable name.
    /// </summary>
    public static readonly string AppliedVoltage = "AppliedVoltage";

    /// <summary>
    /// Existing PA 460 Cell Running Hours variable name.
    /// </summary>
    public static readonly string CellRunningHours = "CellRunningHours";

    /// <summary>
    /// Existing PA 460 Cell Installation Date variable name.
    /// </summary>
    public static readonly string CellActivationDate = "CellActivationDate";

    /// <summary>
    /// Existing PA 460 Cell Installed variable name.
    /// </summary>
    public static readonly string CellInstalled = "CellInstalled";

    #endregion

    #region Property Command Definitions

    /// <summary>
    /// Name of the Set Cell Serial Number property (available in PA460).
    /// </summary>
    public static readonly string SetCellSerialNo = "SetCellSerialNo";

    /// <summary>
    /// Name of the Set Pre Amp Serial Number property (available in PA460).
    /// </summary>
    public static readonly string SetPreAmpSerNum = "SetPreAmpSerialNo";
    #endregion
  }
}
