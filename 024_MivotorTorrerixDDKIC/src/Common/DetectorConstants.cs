/*
 * Holds static, read-only defaults for detector setup: unit names looked up through
 * UnitConversionEx, data collection rates, limits for settings, and the string keys those settings
 * are stored under. ChannelsDefault maps each channel config node to its default name, unit and
 * factor, and DetectorConfigNodes groups those channel nodes under their detector node. A caller
 * can therefore go from a detector node to its channel nodes and then to each channel's defaults.
 * Every field is static and the constructor is private, so the class is never instantiated.
 */
using CmHelpers;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Contains constants pertinent to detectors, such as 
  /// units of conversion for various detectors.
  /// </summary>
  public sealed class DetectorConstants
  {
    private DetectorConstants()
    {
    }

    #region Parameter Setup
    public static readonly string IcsDetProductName = "ICS-DET";
    public static readonly string ICSDemoFileExtension = "ICS";

    public static readonly string DataPolarity = "DataPolarity";
    /// <summary>
    /// Ascending choices from 1 to 100; these pair with the DefaultHertz unit name.
    /// </summary>
    public static readonly double[] DefaultDataCollectionRates = { 1, 2, 5, 10, 20, 50, 100 };
    internal static readonly int s_DefaultDataCollectionRateDigits = 1;
    /// <summary>
    /// Unit names are resolved once, during type initialization, by calling
    /// UnitConversionEx.PhysUnitName, so their text comes from that helper.
    /// </summary>
    public static readonly string DefaultHertz = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Hertz);

    // CD Units
    public static readonly string DefaultPicoAmpere = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.PicoAmpere);
    public static readonly string DefaultCDUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.MicroSiemens);

    // ED Units
    public static readonly string DefaultEDDCAmpUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.NanoAmpere);
    /// <summary>
    /// Integrated-amperometry channels use the arbitrary unit rather than a physical current unit
    /// like the DC channels.
    /// </summary>
    public static readonly string DefaultEDIntAmpUnit =
      UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.ArbitraryUnit);

    // QD Units
    public static readonly string DefaultQDUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.MicroAmpere);

    // Channel parameters related
    public static readonly double ChannelDefaultFactor = 1.0;

    // Electrical Detector Channel output prefix
    public static readonly string ED1Prefix = "ED";  // ED1 or ED
    /// <summary>
    /// Second ED channel names are built from this prefix, e.g. "ED_2" + "_DCAmp" gives
    /// "ED_2_DCAmp".
    /// </summary>
    public static readonly string ED2Prefix = "ED_2";  // ED2

    /// <summary>
    /// Static initializers run in textual order, so the unit names and ChannelDefaultFactor above
    /// must stay declared before this table, or its entries would get null units and a factor of 0.
    /// ED entries use a factor of 1.0 / 1000.0 = 0.001, while CD and QD entries use 1.0. The
    /// ChannelParameters objects are shared, and Unit has a public setter, so changing Unit on a
    /// looked-up entry affects every later lookup.
    /// </summary>
    public static readonly IDictionary<ConfigNode, ChannelParameters>
        ChannelsDefault = new Dictionary<ConfigNode, ChannelParameters>
        {
          {
            ConfigNode.CD1Main,
            new ChannelParameters("CD", DefaultCDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.CD1Total,
            new ChannelParameters("CD_Total", DefaultCDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.ED1DCAmpMain,
            new ChannelParameters(ED1Prefix + "_DCAmp", DefaultEDDCAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED1DCAmpTotal,
            new ChannelParameters(ED1Prefix + "_DCAmp_Total", DefaultEDDCAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED1IntAmpMain,
            new ChannelParameters(ED1Prefix + "_IntAmp", DefaultEDIntAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED1IntAmpTotal,
            new ChannelParameters(ED1Prefix + "_IntAmp_Total", DefaultEDIntAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.QD1Main,
            new ChannelParameters("QD", DefaultQDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.QD1Total,
            new ChannelParameters("QD_Total", DefaultQDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.CD2Main,
            new ChannelParameters("CD_2", DefaultCDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.CD2Total,
            new ChannelParameters("CD_2_Total", DefaultCDUnit, ChannelDefaultFactor)
          },

          {
            ConfigNode.ED2DCAmpMain,
            new ChannelParameters(ED2Prefix + "_DCAmp", DefaultEDDCAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED2DCAmpTotal,
            new ChannelParameters(ED2Prefix + "_DCAmp_Total", DefaultEDDCAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED2IntAmpMain,
            new ChannelParameters(ED2Prefix + "_IntAmp", DefaultEDIntAmpUnit, 1.0 / 1000.0)
          },

          {
            ConfigNode.ED2IntAmpTotal,
            new ChannelParameters(ED2Prefix + "_IntAmp_Total", DefaultEDIntAmpUnit, 1.0 / 1000.0)
          },
        };

    // Config nodes that are part of a detector type
    public static readonly IDictionary<ConfigNode, IList<ConfigNode>>
      DetectorConfigNodes = new Dictionary<ConfigNode, IList<ConfigNode>>
    {
      { ConfigNode.CD, new List<ConfigNode> { ConfigNode.CD1Main, ConfigNode.CD1Total } },
      { ConfigNode.CD2, new List<ConfigNode> { ConfigNode.CD2Main, ConfigNode.CD2Total } },

      { ConfigNode.ED,
        new List<ConfigNode>
        {
          ConfigNode.ED1DCAmpMain,
          ConfigNode.ED1DCAmpTotal,
          ConfigNode.ED1IntAmpMain,
          ConfigNode.ED1IntAmpTotal
        }
      },

      { ConfigNode.ED2,
        new List<ConfigNode>
        {
          ConfigNode.ED2DCAmpMain,
          ConfigNode.ED2DCAmpTotal,
          ConfigNode.ED2IntAmpMain,
          ConfigNode.ED2IntAmpTotal
        }
      },

      { ConfigNode.QD, new List<ConfigNode> { ConfigNode.QD1Main, ConfigNode.QD1Total } }
    };
    #endregion

    #region Small Signal Corrector
    /// <summary>
    /// Name used for the background trend.
    /// </summary>
    public static readonly string TrendName = "Background";
    public static readonly string Autozero = "Autozero";
    public static readonly string CellControl = "CellControl";
    public static readonly string CellControlService = "CellControlService";
    public static readonly string CellStatus = "CellStatus";
    public static readonly string CellType = "CellType";
    public static readonly string HeadAmpStatus = "HeadAmpStatus";
    public static readonly string BoardType = "BoardType";
    public static readonly string Location = "Location";
    public static readonly string QdReady = "QdReady";
    public static readonly string ReadyForAcq = "ReadyForAcq";

    /// <summary>
    /// Key names for settings, compared as exact strings.
    /// </summary>
    public static readonly string DataCollectionRate = "Data_Collection_Rate";
    public static readonly string ModuleDataCollectionRate = "ModuleDataCollectionRate";

    /// <summary>
    /// Rise time is bounded to 0.0 through 10.0 sec with a default of 0.5, shown with 1 decimal
    /// digit.
    /// </summary>
    public static readonly string RiseTime = "Rise_Time";
    public static readonly double RiseTimeMin = 0.0;
    public static readonly double RiseTimeMax = 10.0;
    public static readonly double RiseTimeDefault = 0.5;
    public static readonly int RiseTimeDigits = 1;
    public static readonly string RiseTimeUnit = "sec";
    #endregion

    #region Conductivity Detector Definitions

    // Post Suppressor Flow rate
    public static readonly string FlowRate = "FlowRate";
    /// <summary>
    /// Flow rate has an upper bound of 10.0 mL/min and 3 digits; no lower bound is defined in this
    /// class.
    /// </summary>
    public static readonly double FlowRateMax = 10.0;
    public static readonly int FlowRateDigits = 3;
    public static readonly string FlowRateUnit = "mL/min";

    #endregion Conductivity Detector Related

    public static readonly string DetectorChannelHelpId = "DetectorChannel";

    /// <summary>
    /// With default enum numbering, Normal is 0 and Inverted is 1.
    /// </summary>
    public enum DataPolarityOptions
    {
      Normal,
      Inverted
    }
  }
}
