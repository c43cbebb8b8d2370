using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common
{
  /// <summary>
  /// Common constants that are used in DDK 
  /// </summary>
  public static class CommonConstants
  {
    /// <summary>
    /// Includes a trailing space, for joining items as "a, b".
    /// </summary>
    public const string Comma = ", ";
    public const int Size1K = 1024;
    public const int SerialNumberSize = 32;

    public static readonly short Off = 0;
    public static readonly int None = 0;
    /// <summary>
    /// Byte sizes of the C# float, short, int and long types. CDQDData.Size equals two FloatSize
    /// values.
    /// </summary>
    public const int FloatSize = 4;
    public const int ShortSize = 2;
    public const int IntSize = 4;
    public const int LongSize = 8;     // bytes

    /// <summary>
    /// Values of binary ON OFF  that will be selected 
    /// </summary>
    public enum OffOnState
    {
      /// <summary>
      /// 0 - Off, 
      /// </summary>
      Off,
      /// <summary>
      ///1 - On
      /// </summary>
      On
    }

    /// <summary>
    /// Built from enum member names, so renaming an OperatingMode member changes these strings. The
    /// list order is fixed here.
    /// </summary>
    public static readonly IList<string>
        OperatingModes = new List<string> { OperatingMode.DirectControl.ToString(),
                                            OperatingMode.Diagnostic.ToString(),
                                            OperatingMode.Calibration.ToString()
                                             };

    public static readonly int DeviceTypeSize = 16;

    public static readonly double MilliFactor = 1000.0;
    public static readonly string Dashes = "---";
    public static readonly string Underscore = "_";

    /// <summary>
    /// This is how often the data is collected from the instrument (ms).
    /// </summary>
    public static readonly double PollInterval = 500.0;

    /// <summary>
    /// Delimiter used to separate the ConfigHost message strings.
    /// </summary>
    public static readonly string Delimiter = "#";

    /// <summary>
    /// String returned when an abort is requested.
    /// </summary>
    public static readonly string Abort = "Abort";

    /// <summary>
    /// Wait command to config server
    /// </summary>
    public static readonly string WaitCommand = "Wait";

    /// <summary>
    /// ID query response
    /// </summary>
    public static readonly string IdString = "ID String";

    /// <summary>
    /// Response returned when a command succeeded.
    /// </summary>
    public static readonly string OK = "OK";

    /// <summary>
    /// Lowercase, unlike bool.ToString(), which gives "True" and "False".
    /// </summary>
    public static readonly string True = "true";
    public static readonly string False = "false";
    public static readonly string Done = "Done";
    /// <summary>
    /// DownloadForm uses this when the version field read back is empty.
    /// </summary>
    public static readonly string DefaultFirmwareVersion = "0.0.0";
    public static readonly string DefaultModuleName = "ModuleName";
    public static readonly string DefaultModuleLocation = "Left";

    /// <summary>
    /// '#' character used to split the ConfigHost response strings
    /// </summary>
    public static readonly char DelimiterChar = '#';

    public static readonly string Demo = "Demo";
    public static readonly string[] DefaultModesText =
                                  new string[]{
                                        "Normal_Edge",
                                        "Inverted_Edge",
                                        "Normal_Pulse",
                                        "Inverted_Pulse" };

    /// <summary>
    /// Commands used with TTL setting
    /// </summary>
    public static readonly string TtlOff = "5v";
    /// <summary>
    /// The on state is "0v" and the off state is "5v".
    /// </summary>
    public static readonly string TtlOn = "0v";

    public enum ConnectMode
    {
      Local,
      Remote
    }

    public enum InstallState
    {
      Not_Installed,
      Installed
    }

    public enum ConnectionStatus
    {
      Disconnected,
      Connected
    }

    public static readonly string No = "No";
    public static readonly string Yes = "Yes";

    /// <summary>
    /// 0xFFFF is 65535, the largest ushort value.
    /// </summary>
    public static readonly ushort NotAvailable = 0xFFFF;

    public static readonly int ModelNoSize = 16;
    public static readonly int ModelVariantSize = 32;
    public static readonly int DemoFilenameSize = 260;
    public static readonly int DeviceNameSize = 32;

    public static readonly short On = 1;

    #region enum used for UI setting

    public enum enQdCellType
    {
      Invalid,            // No Cell present
      Capillary,          // HPIC Capillary Board
      Analytical_2mm,     // 2-mm Analytical Board
      Analytical_4mm,     // 4-mm Analytical Board
      Calibration,        // Calibration board
    }

    public static readonly int QdVisibleCellSerialNumberBits = 9;

    /// <summary>
    /// Must stay above InjectValve3States. Static readonly fields are set in textual order, and a
    /// later declaration would leave a null in that array.
    /// </summary>
    public static readonly string Intransit = "Intransit";

    /// <summary>
    /// The index in these arrays equals the LoadInjectState value; the three-state array adds
    /// Intransit at index 2.
    /// </summary>
    public static readonly string[] InjectValveStates =
       new string[]{ LoadInjectState.LoadPosition.ToString(), LoadInjectState.InjectPosition.ToString() };

    public static readonly string[] InjectValve3States =
        new string[]{ LoadInjectState.LoadPosition.ToString(), LoadInjectState.InjectPosition.ToString(), Intransit };

    /// <summary>
    /// LoadInjectHelpIds and RelayOpenClosedHelpIds follow the order of InjectValveStates and
    /// RelayOpenClosedStates.
    /// </summary>
    public static readonly string[] LoadInjectHelpIds =
        new string[] { HelpId.LoadPosition, HelpId.InjectPosition };

    public static readonly string[] ValveABHelpIds =
        new string[] { HelpId.ValveA, HelpId.ValveB };

    public static readonly string[] RelayOpenClosedHelpIds =
          new string[] { HelpId.RelayOpen, HelpId.RelayClosed };

    public enum LoadInjectState
    {
      LoadPosition,       // value 0        
      InjectPosition      // value 1
    }

    // Disable Enable for ComboBox
    public enum DisableEnableState
    {
      Disable,    // 0
      Enable,     // 1
    }

    // Disable Enable
    public static readonly string Enable = "Enable";
    public static readonly string Disable = "Disable";

    public static readonly string[] RelayOpenClosedStates =
    new string[]
    {
     CommonStringId.Open.ToString(),
     CommonStringId.Closed.ToString()
    };

    public static readonly char SpaceChar = ' ';

    public enum FalseTrueState
    {
      False,
      True
    }

    // Adjust Concentration Based on Flow
    public static readonly string AdjustConcentrationBasedOnFlow = "AdjustConcentrationBasedOnFlow";
    #endregion

    public static readonly string Adjust = "Adjust";
    /// <summary>
    /// Byte codes of the characters '0' (48) and '1' (49).
    /// </summary>
    public static readonly byte CharZero = (byte)'0';
    public static readonly byte CharOne = (byte)'1';

    public static readonly int EgcSerialNumberSize = 12;
  }
}
