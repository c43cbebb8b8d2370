using System;
using System.Collections.Generic;
using System.ComponentModel;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Extensions;
using Mivotor.Torrerix.Help;

namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
  internal class TimetablePage : DetectorTimeTablePage
  {
    private readonly DetectorConfiguration m_DetectorConfiguration;

    /// <summary>
    /// Shows the given columns. The other constructor uses DetectorConfiguration.PropertiesInGrid
    /// instead.
    /// </summary>
    public TimetablePage(IDetector detector, IList<ChannelGridColumnInfo> propertyColumns, DetectorConfiguration detectorConfiguration)
      : base(detector, propertyColumns)
    {
      InitializeComponent();

      m_DetectorConfiguration = detectorConfiguration;

      // Every cell edit rechecks the whole grid.
      GridCellValueChanged += new EventHandler<GridCellValueChangedEventArgs>(Grid_CellValueChanged);
    }

    public TimetablePage(IDetector detector, DetectorConfiguration detectorConfiguration)
      : base(detector, detectorConfiguration.PropertiesInGrid)
    {
      InitializeComponent();

      m_DetectorConfiguration = detectorConfiguration;

      GridCellValueChanged += new EventHandler<GridCellValueChangedEventArgs>(Grid_CellValueChanged);
    }

    protected override void OnInitializePage()
    {
      if (m_DetectorConfiguration.PulseMode)
      {
        (this.Page as IPageHelpSupport).TopicId = (HelpTopicId)32000400;
        this.ShowChannelColumn = false; // no need to select the channel in Pulse mode.
      }
      else
        (this.Page as IPageHelpSupport).TopicId = (HelpTopicId)32000300;

      // Entering the page reruns the checks, so values changed since the last edit are checked
      // again.
      Page.Component.PageEnterEvent += new EventHandler<PageEnterArgs>(Component_PageEnterEvent);
    }

    void Component_PageEnterEvent(object sender, PageEnterArgs e)
    {
      // Without an activated channel, the grid is not checked on page entry. Cell edits still
      // trigger the checks.
      if (GetNumberOfActivatedChannels() > 0)
      {
        if (m_DetectorConfiguration.PulseMode)
          DoGridChecksPulseMode();
        else
          DoGridChecksDCMode();
      }
    }

    void Grid_CellValueChanged(object sender, GridCellValueChangedEventArgs e)
    {
      if (m_DetectorConfiguration.PulseMode)
        DoGridChecksPulseMode();
      else
        DoGridChecksDCMode();
    }


    /// <summary>
    /// Checks each row's E1_PulseWidth against its AcquisitionDelay. A row that sets only one of
    /// them is paired with the other value in force at that time for the same channel, and a row
    /// that sets neither passes. The pass stops at the first failing row, so later rows are not
    /// checked.
    /// </summary>
    private void DoGridChecksPulseMode()
    {
      IList<ChannelTimeGridRowValues> tableData = GetGridRowValues();

      foreach (ChannelTimeGridRowValues rowValues in tableData)
      {
        INumericSymbolValue symvalPulseWidth1 = FindSymbolValue(rowValues, "E1_PulseWidth") as INumericSymbolValue;
        INumericSymbolValue symvalAcquisitionDelay = FindSymbolValue(rowValues, "AcquisitionDelay") as INumericSymbolValue;


        if ((symvalPulseWidth1 != null) && (symvalAcquisitionDelay == null))
          symvalAcquisitionDelay = FindPreviousSymbolValue(tableData, rowValues.Channel, "AcquisitionDelay", rowValues.Time.Minutes) as INumericSymbolValue;


        if ((symvalPulseWidth1 == null) && (symvalAcquisitionDelay != null))
          symvalPulseWidth1 = FindPreviousSymbolValue(tableData, rowValues.Channel, "E1_PulseWidth", rowValues.Time.Minutes) as INumericSymbolValue;


        if (!PulseModeConstraintChecker.CheckAcquisitionDelay(symvalPulseWidth1, symvalAcquisitionDelay))
          return;
      }
    }

    private void DoGridChecksDCMode()
    {
    }

    /// <summary>
    /// Matches by symbol name and returns the first hit. Null entries are skipped, and null is
    /// returned when nothing matches.
    /// </summary>
    private static ISymbolValue FindSymbolValue(ChannelTimeGridRowValues rowValues, string symbolName)
    {
      foreach (ISymbolValue symbolValue in rowValues.Values)
      {
        if (symbolValue != null && symbolValue.Symbol.Name == symbolName)
          return symbolValue;
      }

      // not found
      return null;
    }


    /// <summary>
    /// Searches in the method for the property which has been valid for the given time step.
    /// If none is found the initial value is returned.
    /// </summary>
    /// <param name="rowValueList">
    /// Table data rows.
    /// </param>
    /// <param name="channel">
    /// Search within the this channel.
    /// </param>
    /// <param name="symbolName">
    /// Name of the symbol we are looking for.
    /// </param>
    /// <param name="timeStep">
    /// Time in minutes where the table data have to change.
    /// </param>
    private ISymbolValue FindPreviousSymbolValue(
        IList<ChannelTimeGridRowValues> rowValueList,
        IChannelDescription channel,
        string symbolName,
        double timeStep)
    {
      ISymbolValue symbolValue = null;
      double foundRowTime = 0.0;

      // go through all value rows
      foreach (ChannelTimeGridRowValues rowValues in rowValueList)
      {
        // must be the same channel and the property must be in the same row
        if (rowValues.Channel == channel)
        {
          // skip rows at or after the point where the changes should happen
          if (rowValues.Time.Minutes >= timeStep)
            continue;
          // Keeps the latest earlier row, and among equal times the later row in the list wins.
          // With rows at 0, 1 and 3 minutes and timeStep 2, the 1-minute row is used if it holds
          // the symbol. Otherwise the 0-minute row is used. Rows at negative times are never
          // taken, since foundRowTime starts at 0.
          if (rowValues.Time.Minutes < foundRowTime)
            continue;

          ISymbolValue searchResult = FindSymbolValue(rowValues, symbolName);
          if (searchResult != null)
          {
            symbolValue = searchResult;
            foundRowTime = rowValues.Time.Minutes;
          }
        }
      }

      if (symbolValue == null)
      {
        // none found -> get the initial value
        string name = channel.Name + "." + symbolName;
        // The path is the channel name, a dot, then the property, as in
        // "<channel>.AcquisitionDelay".
        ISymbol symbol = Detector.Symbol.Child(name);
        symbolValue = GetInitialSymbolValue(symbol);
      }

      return symbolValue;
    }

    /// <summary>
    /// Searches the Start stage for a property step on this symbol, compared by reference. The last
    /// match wins, and null is returned when there is none.
    /// </summary>
    private ISymbolValue GetInitialSymbolValue(ISymbol symbol)
    {
      ISymbolValue result = null;
      foreach (ITimeStep s in EditMethod.Stages.GetStage(SeparationMethodStage.Start).TimeSteps)
      {
        foreach (ISymbolStep ss in s.SymbolSteps)
        {
          IPropertyStep ps = ss as IPropertyStep;
          if (ps != null && (symbol == ss.Symbol))
            result = ps.SymbolValue;
        }
      }
      return result;
    }

    private int GetNumberOfActivatedChannels()
    {
      int result = 0;
      // Gives 0 when no method is being edited or the detector has no channel list.
      if ((EditMethod != null) && (Detector.Channels != null))
      {
        IMethodQueries methodQueries = EditMethod.Queries;
        for (int i = 0; i < Detector.Channels.Count; i++)
        {
          if (methodQueries.IsChannelActivated(Detector.Channels[i]))
            result++;
        }
      }
      return result;
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimetablePage));
      this.SuspendLayout();
      //
      // TimetablePage
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "TimetablePage";
      this.TableTitle = "&Parameter switching";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

  }
}
