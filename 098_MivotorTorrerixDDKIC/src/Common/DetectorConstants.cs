/*
 * Holds the detector driver's shared constants: data collection rates, unit names built from
 * physical-unit enums, property-name strings, rise-time and flow-rate limits, and two lookup
 * tables. ChannelsDefault maps each channel config node to its default name, unit and factor.
 * DetectorConfigNodes groups those channel nodes under their detector node, so a caller can go
 * from a detector to its channels and then to each channel's defaults. The private constructor
 * stops instances being made, and every member is static readonly. Static initializers run in the
 * order they are written, so the units and the default factor must be declared before the tables
 * that read them.
 */
using System.Collections.Generic;
using CmDDK.Acquisition;
using CmDDK.Public;
using CmHelpers;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Detector related constants
  /// </summary>
  public sealed class DetectorConstants
  {
    /// <summary>
    /// A private constructor so that the compiler no longer provides a default public one
    /// </summary>
    private DetectorConstants()
    {
    }

    public static readonly string IcsDetProductName = "ICS-DET";
    public static readonly string ICSDemoFileExtension = "ICS";
    public static readonly string DataPolarity = "DataPolarity";
    /// <summary>
    /// Available data collection rates.
    /// </summary>
    public static readonly double[] DefaultDataCollectionRates = new double[7]{ 1.0, 2.0, 5.0, 10.0, 20.0, 50.0, 100.0 };
    /// <summary>
    /// The digits for rounding the data collection rate.
    /// </summary>
    internal static readonly int s_DefaultDataCollectionRateDigits = 1;
    /// <summary>
    /// The default unit for frequency
    /// </summary>
    public static readonly string DefaultHertz = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Hertz);
    public static readonly string DefaultPicoAmpere = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.PicoAmpere);
    /// <summary>
    /// The ChannelsDefault entries read these unit names while the class is being initialized.
    /// Moving one below the table would leave it null for those entries.
    /// </summary>
    public static readonly string DefaultCDUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.MicroSiemensPerCentimeter);
    public static readonly string DefaultEDDCAmpUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.MicroAmpere);
    public static readonly string DefaultEDIntAmpUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.NanoCoulombEd);
    public static readonly string DefaultQDUnit = UnitConversionEx.PhysUnitName(UnitConversion.PhysUnitEnum.Degrees);
    /// <summary>
    /// The default conversion factor
    /// </summary>
    public static readonly double ChannelDefaultFactor = 1.0;
    /// <summary>
    /// The first ED prefix
    /// </summary>
    public static readonly string ED1Prefix = "ED";
    /// <summary>
    /// The second ED prefix
    /// </summary>
    public static readonly string ED2Prefix = "ED_2";
    /// <summary>
    /// A dictionary of channel names to default parameters (unit and factor)
    /// </summary>
    public static readonly IDictionary<ConfigNode, ChannelParameters> ChannelsDefault = (IDictionary<ConfigNode, ChannelParameters>) new Dictionary<ConfigNode, ChannelParameters>()
    {
      {
        // Each key is a channel config node; each value holds the channel name shown for that
        // node, its unit, and its conversion factor.
        ConfigNode.CD1Main,
        new ChannelParameters("CD", DetectorConstants.DefaultCDUnit)
      },
      {
        ConfigNode.CD1Total,
        new ChannelParameters("CD_Total", DetectorConstants.DefaultCDUnit)
      },
      {
        // The ED entries pass a factor of 0.001. The CD and QD entries use the two-argument
        // constructor and so get ChannelDefaultFactor, which is 1.0 and is declared above this
        // table.
        ConfigNode.ED1DCAmpMain,
        new ChannelParameters("ED_DCAmp", DetectorConstants.DefaultEDDCAmpUnit, 0.001)
      },
      {
        ConfigNode.ED1DCAmpTotal,
        new ChannelParameters("ED_DCAmp_Total", DetectorConstants.DefaultEDDCAmpUnit, 0.001)
      },
      {
        ConfigNode.ED1IntAmpMain,
        new ChannelParameters("ED_IntAmp", DetectorConstants.DefaultEDIntAmpUnit, 0.001)
      },
      {
        ConfigNode.ED1IntAmpTotal,
        new ChannelParameters("ED_IntAmp_Total", DetectorConstants.DefaultEDIntAmpUnit, 0.001)
      },
      {
        ConfigNode.QD1Main,
        new ChannelParameters("QD", DetectorConstants.DefaultQDUnit)
      },
      {
        ConfigNode.QD1Total,
        new ChannelParameters("QD_Total", DetectorConstants.DefaultQDUnit)
      },
      {
        // The second-detector entries repeat the first set with a "_2" in each name. For ED this
        // matches ED2Prefix.
        ConfigNode.CD2Main,
        new ChannelParameters("CD_2", DetectorConstants.DefaultCDUnit)
      },
      {
        ConfigNode.CD2Total,
        new ChannelParameters("CD_2_Total", DetectorConstants.DefaultCDUnit)
      },
      {
        ConfigNode.ED2DCAmpMain,
        new ChannelParameters("ED_2_DCAmp", DetectorConstants.DefaultEDDCAmpUnit, 0.001)
      },
      {
        ConfigNode.ED2DCAmpTotal,
        new ChannelParameters("ED_2_DCAmp_Total", DetectorConstants.DefaultEDDCAmpUnit, 0.001)
      },
      {
        ConfigNode.ED2IntAmpMain,
        new ChannelParameters("ED_2_IntAmp", DetectorConstants.DefaultEDIntAmpUnit, 0.001)
      },
      {
        ConfigNode.ED2IntAmpTotal,
        new ChannelParameters("ED_2_IntAmp_Total", DetectorConstants.DefaultEDIntAmpUnit, 0.001)
      }
    };
    /// <summary>
    /// A dictionary of ED or QD names to particular config nodes
    /// </summary>
    public static readonly IDictionary<ConfigNode, IList<ConfigNode>> DetectorConfigNodes = (IDictionary<ConfigNode, IList<ConfigNode>>) new Dictionary<ConfigNode, IList<ConfigNode>>()
    {
      {
        // Every channel key in ChannelsDefault appears in exactly one list here, 14 in all, and
        // each list puts Main before Total. Adding a channel means adding it to both tables.
        ConfigNode.CD,
        (IList<ConfigNode>) new List<ConfigNode>()
        {
          ConfigNode.CD1Main,
          ConfigNode.CD1Total
        }
      },
      {
        ConfigNode.CD2,
        (IList<ConfigNode>) new List<ConfigNode>()
        {
          ConfigNode.CD2Main,
          ConfigNode.CD2Total
        }
      },
      {
        ConfigNode.ED,
        (IList<ConfigNode>) new List<ConfigNode>()
        {
          // ED lists the DCAmp pair first, then the IntAmp pair, so code that walks this list sees
          // the channels in that order.
          ConfigNode.ED1DCAmpMain,
          ConfigNode.ED1DCAmpTotal,
          ConfigNode.ED1IntAmpMain,
          ConfigNode.ED1IntAmpTotal
        }
      },
      {
        ConfigNode.ED2,
        (IList<ConfigNode>) new List<ConfigNode>()
        {
          ConfigNode.ED2DCAmpMain,
          ConfigNode.ED2DCAmpTotal,
          ConfigNode.ED2IntAmpMain,
          ConfigNode.ED2IntAmpTotal
        }
      },
      {
        // QD has a single detector entry, with no second-detector counterpart as CD and ED have.
        ConfigNode.QD,
        (IList<ConfigNode>) new List<ConfigNode>()
        {
          ConfigNode.QD1Main,
          ConfigNode.QD1Total
        }
      }
    };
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
    public static readonly string DataCollectionRate = "Data_Collection_Rate";
    public static readonly string ModuleDataCollectionRate = "ModuleDataCollectionRate";
    public static readonly string RiseTime = "Rise_Time";
    /// <summary>
    /// Rise time is in seconds. The default of 0.5 lies inside the 0.0 to 10.0 range, and one digit
    /// allows steps of 0.1 s.
    /// </summary>
    public static readonly double RiseTimeMin = 0.0;
    public static readonly double RiseTimeMax = 10.0;
    public static readonly double RiseTimeDefault = 0.5;
    public static readonly int RiseTimeDigits = 1;
    public static readonly string RiseTimeUnit = "sec";
    public static readonly string FlowRate = "FlowRate";
    /// <summary>
    /// Only an upper flow-rate limit is declared here. Three digits allow steps of 0.001 mL/min.
    /// </summary>
    public static readonly double FlowRateMax = 10.0;
    public static readonly int FlowRateDigits = 3;
    public static readonly string FlowRateUnit = "mL/min";
    public static readonly string DetectorChannelHelpId = "DetectorChannel";

    /// <summary>
    /// With default enum numbering, Normal is 0 and Inverted is 1. Any stored or transmitted
    /// integer value therefore depends on this order.
    /// </summary>
    public enum DataPolarityOptions
    {
      Normal,
      Inverted,
    }
  }
}
