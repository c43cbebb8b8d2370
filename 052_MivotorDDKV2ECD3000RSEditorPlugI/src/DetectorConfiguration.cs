/*
 * Reads a detector's symbol tree once, in the constructor, and turns it into fixed settings for
 * the editor pages. These settings are whether the detector runs in pulse or DC mode, which
 * channel properties the grids show and under which captions, whether an oven channel with
 * temperature control exists, and whether relay devices are present. The static predicates
 * classify child symbols and are also used from outside to sort channels. After construction every
 * property is read-only, and DisplayName looks captions up in the column list built here.
 */
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
  internal class DetectorConfiguration
  {
    public bool PulseMode { get; private set; }
    public bool TempControlAvailable { get; private set; }
    public bool HasRelayDevices { get; private set; }

    public List<ChannelGridColumnInfo> PropertiesInGrid { get; private set; }
    public double[] DataCollectionRateValues { get; private set; }

    public string OvenSymbol { get; private set; }

    public DetectorConfiguration(ISymbol deviceSymbol)
    {
      // Explicit defaults; each flag is only switched on further down, never back off.
      PulseMode = TempControlAvailable = HasRelayDevices = false;
      PropertiesInGrid = new List<ChannelGridColumnInfo>();

      INumericProperty propMode = deviceSymbol.Child("Mode") as INumericProperty;
      // Requires a numeric Mode child that carries a value, otherwise this line throws. Any value
      // of 1 or more means pulse mode, so 0 yields the five DC columns and 1 or 2 yields the ten
      // pulse columns.
      PulseMode = propMode.Value.Value >= 1;

      if (PulseMode)
      {
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E1_Potential", Properties.Resources.ColumnName_E1_Potential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E1_PulseWidth", Properties.Resources.ColumnName_E1_PulseWidth));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("AcquisitionDelay", Properties.Resources.ColumnName_AcquisitionDelay));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E2_Potential", Properties.Resources.ColumnName_E2_Potential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E2_PulseWidth", Properties.Resources.ColumnName_E2_PulseWidth));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E3_Potential", Properties.Resources.ColumnName_E3_Potential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E3_PulseWidth", Properties.Resources.ColumnName_E3_PulseWidth));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E4_Potential", Properties.Resources.ColumnName_E4_Potential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("E4_PulseWidth", Properties.Resources.ColumnName_E4_PulseWidth));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("FilterConstantPulse", Properties.Resources.ColumnName_FilterConstantPulse));
      }
      else
      {
        PropertiesInGrid.Add(new ChannelGridColumnInfo("Potential", Properties.Resources.ColumnName_Potential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("FilterConstant", Properties.Resources.ColumnName_FilterConstant));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("CellClean", Properties.Resources.ColumnName_CleanCell));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("CellCleanPotential", Properties.Resources.ColumnName_CleanCellPotential));
        PropertiesInGrid.Add(new ChannelGridColumnInfo("CellCleanDuration", Properties.Resources.ColumnName_CleanCellDuration));
      }

      // Only system controllers audited at Records level or higher count. If several qualify as
      // oven channels, the last one's name wins, and TempControlAvailable turns true as soon as
      // any of them has a numeric TempCtrl child.
      foreach (ISymbol symbol in deviceSymbol.ChildrenOfType(SymbolType.SysController))
      {
        if ((symbol.AuditLevel >= AuditLevel.Records) && IsOvenChannel(symbol))
        {
          OvenSymbol = symbol.Name;
          if (symbol.Child("TempCtrl") is INumericProperty)
            TempControlAvailable = true;
        }
      }
      int DevicesCount = 0;
      foreach (ISymbol device in deviceSymbol.ChildrenOfType(SymbolType.Device))
      {
        if ((device.AuditLevel >= AuditLevel.Records) && IsRelayDevice(device))
          DevicesCount++;
      }
      // The flag needs at least two qualifying relay devices; exactly one leaves it false.
      if (DevicesCount > 1)
        HasRelayDevices = true;

      DataCollectionRateValues = new double[] { 2.0, 5.0, 10.0, 20.0, 25.0, 50.0, 100.0, 200.0 };
    }

    /// <summary>
    /// Linear search that returns the caption of the first column whose property name matches, or
    /// null when the property is not a grid column, e.g. CellClean in pulse mode.
    /// </summary>
    public string DisplayName(string propertyName)
    {
      string displayName = null;
      foreach (ChannelGridColumnInfo pair in PropertiesInGrid)
      {
        if (pair.PropertyName == propertyName)
        {
          displayName = pair.DisplayName;
          break;
        }
      }
      return displayName;
    }

    /// <summary>
    /// A channel counts as ECD when it has a Potential child or, for pulse setups, an E1_Potential
    /// child; symbols that are not channels are always rejected.
    /// </summary>
    public static bool IsECDChannel(ISymbol symbol)
    {
      bool result = false;
      if (symbol is IChannel)
      {
        if (symbol.Child("Potential") != null /*DC and Pulse*/)
          result = true;
        if (symbol.Child("E1_Potential") != null /*Pulse*/)
          result = true;
      }
      return result;
    }

    public static bool IsOvenChannel(ISymbol symbol)
    {
      bool result = false;
      if ((symbol is IChannel) && symbol.Child("TempCtrl") != null)
        result = true;
      return result;
    }

    /// <summary>
    /// Relay devices are recognized only by carrying both a Duration and a State child.
    /// </summary>
    public static bool IsRelayDevice(ISymbol symbol)
    {
      bool result = false;
      if ((symbol is IDevice) && symbol.Child("Duration") != null && symbol.Child("State") != null)
        result = true;

      return result;
    }
  }

}
